/*
 * Moves the ship through two tweened transitions. Play eases it to local (0, 0.77, 0) over 3.337
 * s. FirstTransitionDone then sends the camera to GoToIsland, and LateUpdate keeps the ship's x on
 * the camera's x. ZoomIn stops the wave tweens, puts the hierarchy under the ship and flies it to
 * world (30, 0, 51) while LateUpdate grows its scale. When that move ends, the real skeleton is
 * spawned.
 */
using UnityEngine;

public class PirateShip : MonoBehaviour {

    public static PirateShip currentInstance = null;

    Vector3 originalPosition;
    Vector3 centerOfScreen;

    bool firstTransitionDone;
    bool secondTransition;

    // Use this for initialization
    void Start()
    {
        currentInstance = this;
    }

    public void Play()
    {
        originalPosition = centerOfScreen = transform.localScale;
		centerOfScreen.x = 0f;
		centerOfScreen.y = 0.77f;
		centerOfScreen.z = 0f;

        iTween.MoveTo(this.gameObject, iTween.Hash("position", centerOfScreen, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 3.337f, "oncomplete", "FirstTransitionDone"));
    }

    void FirstTransitionDone()
    {
        firstTransitionDone = true;
        Camera.main.gameObject.GetComponent<CameraManager>().GoToIsland();
    }

    public void ZoomIn()
    {
        WaveTrance.currentInstance.KillAllTheTweens();
        // Clearing this ends the camera tracking in LateUpdate, which otherwise takes priority
        // over the scale-up branch.
        firstTransitionDone = false;
        Transform root = transform.root;
        // Detaching the ship and parenting its former root to it makes that whole hierarchy follow
        // the ship's move and scale.
        transform.parent = null;
        root.parent = transform;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(30f, 0f, 51f), "easetype", iTween.EaseType.easeInOutSine, "time", 1.1337f, "oncomplete", "SecondTransitionDone"));
        secondTransition = true;
    }

    void SecondTransitionDone()
    {
        Skeletor.currentInstance.SpawnRealSkeletor();
    }

    void LateUpdate()
    {
        if (firstTransitionDone)
        {
            var camPos = Camera.main.transform.position;

            camPos.y = this.transform.position.y;
            camPos.z = this.transform.position.z;
            // Only x follows the camera; at 60 fps the factor is about 0.28, closing roughly a
            // quarter of the gap each frame.
            transform.position = Vector3.Lerp(transform.position, camPos, Time.smoothDeltaTime * 17f);

        } else if (secondTransition)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(66.50499f,66.50499f,66.50499f), Time.smoothDeltaTime * 7f);
        }
    }
}
