/*
 * Animates an eye through a chain of iTween callbacks started by the demo-start event. Awake
 * records the local position and scale and drops the eye to y = -10. StartDemo waits
 * delayBeforeStart, moves the eye back, then squashes and bounces its scale before entering a
 * loop: it shuttles between originalPosition and targetVector while alternating scale tweens.
 * OutroStart stops all tweens and runs a shrink-and-burst ending, which raises the eye-dead event,
 * plays a particle system, fades TriangleIntro and destroys the eye.
 */
using UnityEngine;

public class Eye : MonoBehaviour {

    Vector3 originalPosition = Vector3.zero;
    public Vector3 targetVector = new Vector3(0,-1,0);
    public float duration = 1f;
    public float delayBeforeStart = 2f;
    public Vector3 backVector = new Vector3(0.5f, 0.5f, 0.5f);
    Vector3 originalLocalScale = Vector3.zero;
    public float outroDuration = 8f;
    private float bigPopDuration = .5f;
    private bool forthNext = false;

	private bool outroStarted = false;

	public static Eye lastInstance = null;
	
    void EyeAppearAnimation()
    {
		outroStarted = false;
        iTween.MoveTo(gameObject, iTween.Hash("position", originalPosition, "islocal", true, "easetype", iTween.EaseType.easeOutSine, "time", 2f, "oncomplete", "BigPoppStart"));
    }

    void DelayBeforeStartingAnimation()
    {
        // Tweening to the current position changes nothing and serves as a timed delay whose
        // oncomplete starts EyeAppearAnimation.
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.localPosition, "islocal", true, "easetype", iTween.EaseType.easeOutSine, "time", delayBeforeStart, "oncomplete", "EyeAppearAnimation"));
    }

    void Back()
    {
        // Named "back" so MoveToOriginal can stop it by name before starting the opposite scale.
        // Popp therefore runs once every second loop cycle.
        iTween.ScaleTo(gameObject, iTween.Hash("name", "back", "scale", backVector, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", duration * 2));
		TriangleIntro.lastInstance.Popp();
    }
    void Forth()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("name", "forth", "scale", originalLocalScale, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", duration * 2));
    }

    void BigPoppStart()
    {
        // The scale first drops to 70% and then overshoots to 130% of the original; the loop's
        // Forth tween later returns it to the original.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", originalLocalScale * .7f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", bigPopDuration, "oncomplete", "BigPoppEnd"));
    }

    void BigPoppEnd()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", originalLocalScale * 1.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce, "time", bigPopDuration * .5f, "oncomplete", "StartBounceAndBackAndForth"));
    }

    void StartBounceAndBackAndForth()
    {
        MoveToOriginal();
    }

    // Use this for initialization
	void Awake () {
        
		lastInstance = this;
        // These are the placed values, captured before the line below moves the eye off screen;
        // every later tween targets them.
        originalPosition = transform.localPosition;

        originalLocalScale = transform.localScale;

        transform.localPosition = new Vector3(transform.localPosition.x, -10f, transform.localPosition.z);

    }

    void Start()
    {
        Qvent.Instance.OnStartDemo += StartDemo;
    }

    void OnDestroy()
    {
        // Unsubscribes so the event no longer holds this destroyed component's handler.
        Qvent.Instance.OnStartDemo -= StartDemo;
    }

    void StartDemo() // Eventet som kickar igång animationen.
    {
        DelayBeforeStartingAnimation();
    }


    void MoveToTarget()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", targetVector, "islocal", true, "easetype", iTween.EaseType.easeOutSine, "time", duration, "oncomplete", "MoveToOriginal"));
    }

    void MoveToOriginal()
    {
        // forthNext alternates, so one pass uses Back and the next uses Forth. Each scale tween
        // lasts duration * 2, which matches one out-and-back move cycle.
        if (forthNext)
        {
            iTween.StopByName("back");
            Forth();
        }
        else
        {
            iTween.StopByName("forth");
            Back();
        }
        forthNext = !forthNext;
        // Together with MoveToTarget this loops forever until OutroStart stops all tweens.
        iTween.MoveTo(gameObject, iTween.Hash("position", originalPosition, "islocal", true, "easetype", iTween.EaseType.easeOutSine, "time", duration, "oncomplete", "MoveToTarget"));
        
        
    }

	public void OutroStart() {
		outroStarted = true;
		// Stopping every tween on this object ends the move loop and any scale tween, so no
		// oncomplete can restart the loop.
		iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash( "scale", originalLocalScale * .4f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", outroDuration, "oncomplete", "OutroEnd"));
    }

    void OutroEnd()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", originalLocalScale * 2f, "islocal", true, "easetype", iTween.EaseType.easeInSine, "time", 0.337f, "oncomplete", "OutroComplete"));
    }

    void OutroComplete()
    {
        Qvent.EyeIsDead();
        // The particle system is searched under the eye's grandparent; this runs before Destroy
        // while the transform is still valid.
        transform.parent.parent.gameObject.GetComponentInChildren<ParticleSystem>().Play();
        TriangleIntro.lastInstance.FadeAll();
        Destroy(gameObject);
    }

	// Update is called once per frame
	void Update () {
       
	}
}
