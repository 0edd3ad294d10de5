using UnityEngine;

/// <summary>
/// Stays hidden until ShowLastLanding places it at targetVector.
/// </summary>
public class LastLandingPoint : MonoBehaviour
{
	public static LastLandingPoint currentInstance = null;


    public Vector3 targetVector = Vector3.zero;

    // Use this for initialization
    void Start()
    {
		currentInstance = this;
        gameObject.renderer.enabled = false;
    }

    public void ShowLastLanding()
    {
        transform.position = targetVector;
        gameObject.renderer.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
