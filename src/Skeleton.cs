using UnityEngine;

public class Skeleton : MonoBehaviour {

    public float yForce = 10f;

    Rigidbody mainRB;

    // Use this for initialization
    void Start()
    {
        // Needs children named Torso/Head with a Rigidbody on the head, or this throws.
        mainRB = transform.FindChild("Torso").FindChild("Head").gameObject.GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {

        // Scaling by fixedDeltaTime makes yForce about 0.2 per step at the default 0.02 s, which
        // keeps the head pulled upward.
        mainRB.AddForce(Vector3.up * yForce * Time.fixedDeltaTime);
	}
}
