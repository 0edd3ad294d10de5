/*
 * Hides a landing point 10 units below its placed position and slides it back there in 0.7337 s
 * when the go-to-landing-point event fires.
 */
using UnityEngine;

public class LandingPoint : MonoBehaviour {

    Vector3 originalPosition;

    // Use this for initialization
    void Start() {
        originalPosition = transform.position;
        // Translate defaults to local space, so the drop is along the object's own y axis.
        transform.Translate(0, -10, 0);

        Qvent.Instance.OnGoToLandingPoint += GoToLandingPosition;
    }

    public void GoToLandingPosition()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", originalPosition, "easetype", iTween.EaseType.easeInOutSine, "time", .7337f));
    }

    void OnDestroy()
    {
        // Unsubscribes only when Qvent.Instance is non-null.
        if (Qvent.Instance != null)
        {
            Qvent.Instance.OnGoToLandingPoint -= GoToLandingPosition;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
