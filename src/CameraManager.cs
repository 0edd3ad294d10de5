/*
 * Moves the main camera through scripted tween sequences. GoToIsland slides it 45 units along x in
 * three chained iTween moves, whose oncomplete names call the next private step; the last step
 * asks PirateShip.currentInstance to zoom in. Triplicate clones the camera twice into overlay
 * cameras for layer 8 and slides them sideways. Depending on Skeletor's current rep, it swings
 * them through rotations before bringing them back and destroying them. FollowSkeleton makes
 * FixedUpdate track a transform in x and y, and BlodSplattFinal plays a particle prefab, removes
 * the last landing point and quits after a delay.
 */
using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour {

    Vector3 originalPosition;
    Vector3 islandPosition;

    public GameObject blodSplattPRefab;

    Transform followTran = null;
    GameObject duplicateCam1;
    GameObject duplicateCam2;

    // Use this for initialization
    void Start () {
        originalPosition = transform.position;
        // islandPosition is a copy that only accumulates offsets and is never reset to
        // originalPosition. Each GoToIsland call therefore adds another 45 in x.
        islandPosition = originalPosition;
    }
	
    public void GoToIsland()
    {
        Part1();

    }
    
    private void Part1()
    {
        islandPosition.x += 15f;
        // When the move ends, iTween calls "Part2" on this object by name, and that is how the
        // private steps chain. Renaming a step without updating these strings breaks the sequence.
        iTween.MoveTo(gameObject, iTween.Hash("position", islandPosition, "easetype", iTween.EaseType.easeInOutSine, "time", 1f, "oncomplete", "Part2"));
    }

    private void Part2()
    {
        islandPosition.x += 15f;
        iTween.MoveTo(gameObject, iTween.Hash("position", islandPosition, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f, "oncomplete", "Part3"));
    }

    private void Part3()
    {
        islandPosition.x += 15f;
        iTween.MoveTo(gameObject, iTween.Hash("position", islandPosition, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f, "oncomplete", "CompleteIslandGoto"));
    }

    private void CompleteIslandGoto()
    {
        PirateShip.currentInstance.ZoomIn();
    }

    public void FollowSkeleton(Transform skeletonTorso)
    {
        followTran = skeletonTorso;
    }

    public void Triplicate()
    {
        // Detach the credits text so it is not duplicated
        Transform credsText = transform.FindChild("CredsText");
        // The credits text is unparented so Instantiate does not copy it, and it is reattached at
        // the end of Triplicate.
        if (credsText != null)
        {
            credsText.parent = null;
        }

        // 1: Params
        duplicateCam1 = Instantiate(gameObject) as GameObject;
        duplicateCam1.transform.parent = transform;

        // The clone copies this whole object, including child 0, the audio, event and manager
        // components, and this script. DestroyImmediate removes them at once, so the clone only
        // renders and the second clone, copied from it, inherits the stripped state.
        DestroyImmediate(duplicateCam1.transform.GetChild(0).gameObject);
        DestroyImmediate(duplicateCam1.GetComponent<AudioListener>());
        DestroyImmediate(duplicateCam1.GetComponent<AudioSource>());
        DestroyImmediate(duplicateCam1.GetComponent<Qvent>());
        DestroyImmediate(duplicateCam1.GetComponent<CameraManager>());
        DestroyImmediate(duplicateCam1.GetComponent<BeltalixSoundSystem>());
        duplicateCam1.transform.localPosition = new Vector3(0, 0, 0);
        Camera c1 = duplicateCam1.GetComponent<Camera>();
        // The mask 1 << 8 limits the clone to layer 8. Depth 1 draws it after lower-depth cameras,
        // and clearFlags Nothing keeps the image already drawn beneath it.
        c1.cullingMask = 1 << 8;
        c1.depth = 1;
        c1.clearFlags = CameraClearFlags.Nothing;


        // 2: Params
        duplicateCam2 = Instantiate(duplicateCam1) as GameObject;
        duplicateCam2.transform.parent = transform;
        duplicateCam2.transform.localPosition = new Vector3(0, 0, 0);


        iTween.MoveTo(duplicateCam1, iTween.Hash("position", new Vector3(5f, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f));
        iTween.MoveTo(duplicateCam2, iTween.Hash("position", new Vector3(-5f, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f));
        // Reps 1 and 3 take the rotation detour; any other rep goes straight to the return move.
        if (Skeletor.currentInstance.GetCurrentRep() == 1)
        {
            StartCoroutine(Rotator1(duplicateCam1));
            StartCoroutine(Rotator2(duplicateCam2));
        } else if (Skeletor.currentInstance.GetCurrentRep() == 3)
        {
            StartCoroutine(Rotator1(duplicateCam1));
            StartCoroutine(Rotator2(duplicateCam2));
        } else
        {
            GoBackToCenter1();
            GoBackToCenter2();
        }
        if (credsText != null)
        {
            credsText.parent = transform;
        }
    }

    IEnumerator Rotator1(GameObject g)
    {
        // After the wait, the clone moves to (0, -5) while rotating ±90 degrees about z.
        // oncompletetarget points at this object because the clone has no CameraManager to receive
        // the callback.
        yield return new WaitForSeconds(4.337f);
        iTween.MoveTo(g, iTween.Hash("position", new Vector3(0, -5f, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f, "oncomplete", "RotateBack1", "oncompletetarget", this.gameObject));
        iTween.RotateTo(g, iTween.Hash("rotation", new Vector3(0, 0, 90), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f));
    }
    IEnumerator Rotator2(GameObject g)
    {
        yield return new WaitForSeconds(4.337f);
        iTween.MoveTo(g, iTween.Hash("position", new Vector3(0, -5f, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f, "oncomplete", "RotateBack2", "oncompletetarget", this.gameObject));
        iTween.RotateTo(g, iTween.Hash("rotation", new Vector3(0, 0, -90), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f));
    }

    private void RotateBack1()
    {
        iTween.MoveTo(duplicateCam1, iTween.Hash("position", new Vector3(-5f, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5337f, "oncomplete", "GoBackToCenter1", "oncompletetarget", this.gameObject));
        iTween.RotateTo(duplicateCam1, iTween.Hash("rotation", new Vector3(0, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5337f));

    }

    private void RotateBack2()
    {
        iTween.MoveTo(duplicateCam2, iTween.Hash("position", new Vector3(5f, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5337f, "oncomplete", "GoBackToCenter2", "oncompletetarget", this.gameObject));
        iTween.RotateTo(duplicateCam2, iTween.Hash("rotation", new Vector3(0, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5337f));

    }

    private void GoBackToCenter1()
    {
        // The clone waits 1.337 s, then takes 1.5337 s to return to its parent's origin before it
        // is destroyed.
        iTween.MoveTo(duplicateCam1, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "delay", 1.337f, "time", 1.5337f, "oncomplete", "RemoveDuplicate1", "oncompletetarget", this.gameObject));
    }

    private void GoBackToCenter2()
    {
        iTween.MoveTo(duplicateCam2, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "delay", 1.337f, "time", 1.5337f, "oncomplete", "RemoveDuplicate2", "oncompletetarget", this.gameObject));
    }

    private void RemoveDuplicate1()
    {
        // Only the first clone's removal calls RemoveHead, so this happens once per Triplicate.
        Skeletor.currentInstance.RemoveHead();
        Destroy(duplicateCam1);
    }

    private void RemoveDuplicate2()
    {
        Destroy(duplicateCam2);
    }

    public void BlodSplattFinal()
    {
        // Spawn da particel systemings
        GameObject g = Instantiate(blodSplattPRefab) as GameObject;
        g.GetComponent<ParticleSystem>().Play();

        // Destroy del lastlandingpoint
        Destroy(LastLandingPoint.currentInstance.gameObject);

        // Exit da game
        StartCoroutine(ExitTheGameGoodBye());
    }

    IEnumerator ExitTheGameGoodBye()
    {
        // Application.Quit is ignored in the Editor, so there the demo only logs.
        yield return new WaitForSeconds(3.5f);
        Debug.Log("DEMO OVER MADAFACKAS");
        Application.Quit();
    }

	void FixedUpdate () {
        if (followTran != null)
        {
            // The Lerp fraction is smoothDeltaTime * 27, about 0.54 of the gap per step at 50 fps.
            // Lerp clamps fractions above 1, which makes the camera snap, and z is kept so only x
            // and y follow.
            transform.position = Vector3.Lerp(transform.position, new Vector3(followTran.position.x, followTran.position.y, transform.position.z), Time.smoothDeltaTime * 27f);
        }
	}
}
