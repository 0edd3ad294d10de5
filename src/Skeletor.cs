/*
 * Drives the skeleton's scripted sequence: a physics launch, two bobbing loops built from chained
 * iTween callbacks, and a head-loss finale. SpawnRealSkeletor replaces this object with a prefab
 * copy and calls StartSkeletor on a newly added Skeletor, which flings the torso. DanceMove then
 * freezes the torso upright and starts the shallow-bob loop. SetUpForLastTimeDance instead starts
 * the deep-bob loop and marks the last dance. RemoveHead counts its calls in repetitions,
 * rewinding amountOfBobs so CameraManager.Triplicate fires again, and on its fifth call ends with
 * Die or OffWithDaHead.
 */
using UnityEngine;
using System.Collections;

public class Skeletor : MonoBehaviour {

    /// <summary>
    /// Set in Start, so a Skeletor added by SpawnRealSkeletor becomes current only after its
    /// StartSkeletor has already run.
    /// </summary>
    public static Skeletor currentInstance = null;

    void Start()
    {
        currentInstance = this;
    }

    /// <summary>
    /// Makes the torso kinematic so physics does not fight the tweens, starts the deep-bob loop of
    /// LastDanceMovePosition1 and DanceMovePosition2, and points the camera at the torso.
    /// </summary>
    public void SetUpForLastTimeDance()
    {
        torso = this.transform.FindChild("Torso");
        torsoRb = torso.gameObject.GetComponent<Rigidbody>();
        torsoRb.isKinematic = true;
        LastDanceMovePosition1();

        Camera.main.gameObject.GetComponent<CameraManager>().FollowSkeleton(torso);
    }

    public GameObject fakeOldFakeSkeletor;

    public GameObject prefabOfReal;

	public Rigidbody torsoRb;
	public Transform torso;

	/// <summary>
	/// Torso position taken at the start of each bob; the return leg and OffWithDaHead's settling
	/// move go back to it.
	/// </summary>
	Vector3 semiOriginalPosition = Vector3.zero;
	Vector3 headPositionRightNow = Vector3.zero;

	/// <summary>
	/// Raised by one on each downward leg; the return leg that sees 5 calls
	/// CameraManager.Triplicate.
	/// </summary>
	int amountOfBobs;

	int repetitions = 0;

	/// <summary>
	/// Set by the deep-bob loop; it makes RemoveHead's fifth call end in Die instead of
	/// OffWithDaHead.
	/// </summary>
	public bool lastTimeForDance;

	GameObject head;
	GameObject rightOverArm;

    /// <summary>
    /// Works on whichever Skeletor is currentInstance, not necessarily this one.
    /// </summary>
    public void ShowFakeSkeletor(){
        foreach (Renderer r in Skeletor.currentInstance.gameObject.GetComponentsInChildren<Renderer>())
        {
            r.enabled = true;
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so this.transform is still readable
    /// below.
    /// </summary>
    public void SpawnRealSkeletor (){
        Destroy(fakeOldFakeSkeletor);
        Destroy(this.gameObject);

         GameObject g = Object.Instantiate(prefabOfReal) as GameObject;
        g.transform.position = this.transform.position;
        g.transform.rotation = this.transform.rotation;
        // The added Skeletor has none of this one's inspector fields set; StartSkeletor looks up
        // the torso itself.
        g.AddComponent<Skeletor>().StartSkeletor();
    }

	public void StartSkeletor(){

        torso = this.transform.FindChild("Torso");

        torsoRb = torso.gameObject.GetComponent<Rigidbody>();

        // A single push up and along x, with spin about z, throws the torso before the dance
        // freezes it.
        torsoRb.AddForce(new Vector3(6000f, 4500f, 0f));
        torsoRb.AddTorque(new Vector3(0f, 0f, 20000f));

        Camera.main.gameObject.GetComponent<CameraManager>().FollowSkeleton(torso);

        // Waits 1.337 s, then rotates upright in 0.5337 s; the two zero vectors become the
        // velocities given to the loose parts.
        StartCoroutine(DanceMove(1.337f, 0.5337f,torsoRb, new Vector3(0f,0f,0f),new Vector3(0f,0f,0f)));
	}

	bool followTorso;

	bool catchHead;

    IEnumerator DanceMove(float seconds,float duration, Rigidbody rb, Vector3 force, Vector3 angForce){

        yield return new WaitForSeconds(seconds);

        // Removes the ship and waves, and anything parented under them, and raises the
        // landing-point event before the dance starts.
        Destroy(WaveTrance.currentInstance.gameObject);
        Destroy(PirateShip.currentInstance.gameObject);

        Qvent.GoToLandingPoint();

		Debug.Log ("DANCE MOVE!");

		// The torso goes kinematic first, so the loop below skips it and zeroes velocity only on
		// the other non-kinematic parts under the torso's parent.
		rb.isKinematic = true;

        foreach (Rigidbody r in rb.transform.parent.gameObject.GetComponentsInChildren<Rigidbody>())
		{
			if(!r.isKinematic){				
				r.velocity = force;
				r.angularVelocity = angForce;
			}
		}

		// The tween runs on the torso but the callback lives on this object, hence
		// oncompletetarget; on completion the shallow-bob loop begins.
		iTween.RotateTo(rb.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", duration, "oncomplete", "DanceMovePosition1", "oncompletetarget", this.gameObject));

    }

	/// <summary>
	/// DanceMove2 to DanceMove11 chain by callbacks. Each step turns the torso's local z in 0.5337
	/// s, through 25, -25, 180, 25, -25, 180, 25, -25, -180 and 0 degrees, about 5.3 s in all. The
	/// last step hands over to DanceMovePosition1.
	/// </summary>
	void DanceMove2(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
                                                       new Vector3(0, 0, 25),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove3", "oncompletetarget", this.gameObject));
	}
	void DanceMove3(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, -25),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove4", "oncompletetarget", this.gameObject));
	}
	void DanceMove4(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, 180),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove5", "oncompletetarget", this.gameObject));
	}
	
	void DanceMove5(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, 25),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove6", "oncompletetarget", this.gameObject));
	}
	
	void DanceMove6(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, -25),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove7", "oncompletetarget", this.gameObject));
	}
	void DanceMove7(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, 180),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove8", "oncompletetarget", this.gameObject));
	}
	
	void DanceMove8(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, 25),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove9", "oncompletetarget", this.gameObject));
	}
	
	void DanceMove9(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, -25),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove10", "oncompletetarget", this.gameObject));
	}
	
	void DanceMove10(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, -180),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMove11", "oncompletetarget", this.gameObject));
	}

	void DanceMove11(){
		iTween.RotateTo(torsoRb.gameObject,iTween.Hash("rotation", 
		                                               new Vector3(0, 0, 0),
		                                               "islocal", true,
		                                               "easetype", iTween.EaseType.easeInOutSine, 
		                                               "time", 0.5337f, 
		                                               "oncomplete", "DanceMovePosition1", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Number of RemoveHead calls so far.
	/// </summary>
	public int GetCurrentRep()
	{
		return repetitions;
	}

	/// <summary>
	/// Shallow-bob loop: dips the torso to y 0.18 in 0.337 s and LastDanceMovePosition2 brings it
	/// back, so each bob takes 0.674 s.
	/// </summary>
	void DanceMovePosition1 ()
	{
		amountOfBobs++;

		semiOriginalPosition = torsoRb.transform.position;
		iTween.MoveTo (torsoRb.gameObject, iTween.Hash ("position", 
                                                        new Vector3 (semiOriginalPosition.x, 0.18f, semiOriginalPosition.z),
		                                                "easetype", iTween.EaseType.easeInOutSine,
		                                                "time", 0.337f,
		                                                "oncomplete", "LastDanceMovePosition2", "oncompletetarget", this.gameObject));
	}

	void DanceMovePosition2 ()
	{

		// Return leg of the deep-bob loop; amountOfBobs was raised in LastDanceMovePosition1.
		if (amountOfBobs == 5) 
		{
			Camera.main.gameObject.GetComponent<CameraManager>().Triplicate();
		}

		iTween.MoveTo (torsoRb.gameObject, iTween.Hash ("position", 
		                                                semiOriginalPosition,
		                                                "easetype", iTween.EaseType.easeInOutSine,
		                                                "time", 0.337f,
		                                                "oncomplete", "LastDanceMovePosition1", "oncompletetarget", this.gameObject));
	}


	/* TACKSAM KOD FÖR DEN SISTA DANSEN */

	void LastDanceMovePosition1 ()
	{
		// Deep-bob loop: like DanceMovePosition1 but down to y -1, returning through
		// DanceMovePosition2.
		lastTimeForDance = true;
		amountOfBobs++;

		semiOriginalPosition = torsoRb.transform.position;
		iTween.MoveTo (torsoRb.gameObject, iTween.Hash ("position", 
		                                                new Vector3 (semiOriginalPosition.x, -1f, semiOriginalPosition.z),
		                                                "easetype", iTween.EaseType.easeInOutSine,
		                                                "time", 0.337f,
		                                                "oncomplete", "DanceMovePosition2", "oncompletetarget", this.gameObject));
	}
	
	void LastDanceMovePosition2 ()
	{
		if (amountOfBobs == 5) 
		{
			Camera.main.gameObject.GetComponent<CameraManager>().Triplicate();
		}

		iTween.MoveTo (torsoRb.gameObject, iTween.Hash ("position", 
		                                                semiOriginalPosition,
		                                                "easetype", iTween.EaseType.easeInOutSine,
		                                                "time", 0.337f,
		                                                "oncomplete", "DanceMovePosition1", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Each call rewinds the bob count so Triplicate fires again: after a reset to 3 it takes two
	/// more downward legs to reach 5, after a reset to 4 only one. On the fifth call (repetitions
	/// 4) the finale starts instead: Die in the deep-bob phase, OffWithDaHead otherwise. Later
	/// calls fall to the last branch and set 3.
	/// </summary>
	public void RemoveHead(){

		if (lastTimeForDance) {
						if (repetitions == 4) {
								StartCoroutine (Die ());
						} else if (repetitions == 3) {
								amountOfBobs = 4;
						} else if (repetitions == 1) {
								amountOfBobs = 4;
						} else if (repetitions == 2) {
								amountOfBobs = 4;
						} else {
								amountOfBobs = 3;
						}
		} else {
		if (repetitions == 4) {
			StartCoroutine(OffWithDaHead());
				}else if(repetitions == 3)
				{
					amountOfBobs = 4;
				}else if(repetitions == 1)
				{
					amountOfBobs = 4;
				}else if(repetitions == 2)
				{
					amountOfBobs = 4;
				}
				else{
					amountOfBobs = 3;
				}
		}

		repetitions++;

	}

    /// <summary>
    /// Waits 0.7337 s, stops all tweens on this skeleton and its children, destroys it and calls
    /// CameraManager.BlodSplattFinal.
    /// </summary>
    IEnumerator Die(){

        yield return new WaitForSeconds(0.7337f);

        iTween.Stop(this.gameObject, true);
        Destroy(this.gameObject);

        Camera.main.gameObject.GetComponent<CameraManager>().BlodSplattFinal();
    }

	/// <summary>
	/// After a 0.7337 s wait the bobbing stops, the torso settles back and the head is knocked
	/// loose. 0.337 s later the head starts swaying, while StartFollowHead runs alongside.
	/// </summary>
	IEnumerator OffWithDaHead()
	{
        yield return new WaitForSeconds(0.7337f);

        iTween.Stop(this.gameObject, true);

        iTween.MoveTo(torsoRb.gameObject, iTween.Hash("position", semiOriginalPosition,
            "easetype", iTween.EaseType.easeInOutSine,
            "time", 0.337f));

        head = this.transform.FindChild("Torso").FindChild("Head").gameObject;
        // Removing the hinge and unparenting frees the head from the torso, so the force (300,
        // 500, 0) throws it on its own.
        Object.Destroy(head.GetComponent<HingeJoint>());
        head.transform.parent = null;
        head.GetComponent<Rigidbody>().AddForce(300f, 500f, 0);

        StartCoroutine(StartFollowHead());

        Qvent.LoseSkull();

        yield return new WaitForSeconds(0.337f);

		// The sway centre is the head's x plus 1; a head at x 2 swings between -2 and 8.
		headPositionRightNow = head.transform.position;
		headPositionRightNow.x += 1f;
		MoveHead();
	}

	void MoveHead()
	{
		// Kinematic and without collision, so the tween alone moves the head; this is repeated
		// every sway cycle.
		head.rigidbody.isKinematic = true;
		head.GetComponentInChildren<Collider>().enabled = false;
		
		iTween	.MoveTo(head, iTween.Hash
		        ("position", new Vector3(headPositionRightNow.x-5f, headPositionRightNow.y, headPositionRightNow.z),
		         "easetype", iTween.EaseType.easeInOutSine,
		         "time", 0.337f,
		         "oncomplete", "MoveHead2", "oncompletetarget", this.gameObject));

	}
	
	void MoveHead2()
	{
		iTween.MoveTo(head, iTween.Hash
		        ("position", new Vector3(headPositionRightNow.x+5f, headPositionRightNow.y, headPositionRightNow.z),
		         "easetype", iTween.EaseType.easeInOutSine,
		         "time", 0.337f,
		         "oncomplete", "MoveHead", "oncompletetarget", this.gameObject));
	}

    /// <summary>
    /// 1.337 s after the head comes off, the torso starts tracking it. The right arm is moved under
    /// the torso, stripped of joints and rigidbodies so physics no longer drives it, and aimed at
    /// the head by RotateTowards.
    /// </summary>
    IEnumerator StartFollowHead()
    {

        yield return new WaitForSeconds(1.337f);

        followTorso = true;
        rightOverArm = transform.FindChild("RightOverArm").gameObject;
        // The under-arm's local rotation is reset to identity before RotateTowards starts turning
        // the arm.
        rightOverArm.transform.FindChild("RightUnderArm").transform.localRotation = Quaternion.identity;
        rightOverArm.transform.parent = torso;

		rightOverArm.GetComponent<RotateTowards>().followTarget = head.transform;

		foreach (HingeJoint hj in rightOverArm.GetComponentsInChildren<HingeJoint>())
		{
			Destroy(hj);
		}

		foreach(Rigidbody rbody in rightOverArm.GetComponentsInChildren<Rigidbody>())
		{
			Destroy(rbody);
		}

		StartCoroutine(CatchHead());
    }

    /// <summary>
    /// After 16 s the head's sway stops where it is, and catchHead makes FixedUpdate chase its y as
    /// well as x.
    /// </summary>
    IEnumerator CatchHead()
    {
		yield return new WaitForSeconds(16f);

		iTween.Stop(head);

		catchHead = true;

        StartCoroutine(CatchedHead());
    }

    /// <summary>
    /// 0.7337 s after the catch the head is destroyed, SkullsAndStuff is told, and the skeleton
    /// removes itself.
    /// </summary>
    IEnumerator CatchedHead()
    {
        yield return new WaitForSeconds(0.7337f);

        Destroy(head);

		SkullsAndStuff.currentInstance.CatchedDaSkull ();

        Destroy(this.gameObject);
    }

    void FixedUpdate()
    {
		// Moves the torso a fraction of smoothDeltaTime times 2 of the way toward the head each
		// step, about 0.033 at 60 fps; only x until the catch, then x and y.
		if (followTorso)
		{
			if(!catchHead)	torso.position = Vector3.Lerp(torso.position, new Vector3(head.transform.position.x, torso.position.y, torso.position.z), Time.smoothDeltaTime*2f);
			else torso.position = Vector3.Lerp(torso.position, new Vector3(head.transform.position.x, head.transform.position.y, torso.position.z), Time.smoothDeltaTime*2f);
		}
    }
}
