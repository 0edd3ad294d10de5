using UnityEngine;

/// <summary>
/// Holds a static flag the loader sets when loading ends.
/// </summary>
public class DemoMain : MonoBehaviour {

	public DemoMain()
	{
		
	}
	
    public static bool startDemo = false; 

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
