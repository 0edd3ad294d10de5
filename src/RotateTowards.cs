/*
 * Each frame eases the rotation toward facing followTarget plus a fixed 90/90/-90 degree offset,
 * at a Slerp factor of twice smoothDeltaTime.
 */
using UnityEngine;

public class RotateTowards : MonoBehaviour {

    public Transform followTarget;
    Vector3 world = Vector3.back;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        if (followTarget != null)
        {
            // The goal is found by turning the transform itself, so the current rotation is kept
            // here and restored before blending.
            Quaternion target = transform.rotation;
            transform.LookAt(followTarget, world);
            transform.Rotate(90f, 90f, -90f);

            Quaternion lerped = transform.rotation;
            transform.rotation = target;

            transform.rotation = Quaternion.Slerp(transform.rotation, lerped, Time.smoothDeltaTime * 2f);
        }
	}
}
