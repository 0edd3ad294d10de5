/*
 * Grows this object's scale from its initial value to (1, 1, 1) over loadDuration seconds. It then
 * sets DemoMain.startDemo, raises the demo-start event and destroys its whole hierarchy.
 */
using UnityEngine;


public class Loader : MonoBehaviour
{
	public static Loader latestInstance = null;

    public float loadDuration = 1.337f;

    private float loadTime = 0.00f;

    private Vector3 originalLocalScale = Vector3.zero;

	void Awake()
	{
		latestInstance = this;
		originalLocalScale = transform.localScale;
	}

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float t = loadTime/loadDuration;
        // t can pass 1 on the last frame, but Vector3.Lerp clamps it, so the scale stops exactly
        // at one.
        transform.localScale = Vector3.Lerp(originalLocalScale,Vector3.one, t);
        loadTime += Time.smoothDeltaTime;
        if (loadTime > loadDuration)
        {
            DemoMain.startDemo = true;
            Qvent.StartDemo();
            Destroy(transform.root.gameObject);
        }
    }
}
