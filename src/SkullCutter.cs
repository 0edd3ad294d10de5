/*
 * Plays a short chop animation on this object and its ElbowJoint child, then repeats it on a
 * timer. HuggSkalle resets everything to the pose captured in Start and sets the first of five
 * phase flags. Update runs only the active phase, and each phase passes control to the next when
 * its timer exceeds its duration. A coroutine calls HuggSkalle again after the given delay. The
 * phases are a swing into the identity rotation, a rise to huggPart2TargetY, a pause, a drop back
 * to the start position and a swing back to the start rotation.
 */
using UnityEngine;
using System.Collections;

public class SkullCutter : MonoBehaviour {
	/// <summary>
	/// Found by name in Start, so the object needs a child called ElbowJoint before any cycle
	/// begins.
	/// </summary>
	Transform elbowJoint;
	Vector3 originalPosition = Vector3.zero;
	Vector3 lastStatePosition = Vector3.zero;

	bool startHugg = false;
	float startHuggDuration = 0.2337f;
	float startHuggTimer = 0;

	bool huggPart2 = false;
	float huggPart2Duration = 0.17337f;
	float huggPart2Timer = 0;
	/// <summary>
	/// World-space Y the object rises to in phase 2; X and Z stay at the start position.
	/// </summary>
	public float huggPart2TargetY = 3.3f;

	bool huggPart3 = false;
	float huggPart3Duration = 0.337f;
	float huggPart3Timer = 0;

	bool huggPart4 = false;
	float huggPart4Duration = 0.1337f;
	float huggPart4Timer = 0;
	
	bool huggPart5 = false;
	float huggPart5Duration = 0.1337f;
	float huggPart5Timer = 0;

	Quaternion originalRotation = Quaternion.identity;
	Quaternion originalLocalElbowJointRotation = Quaternion.identity;

	public static SkullCutter currentInstance = null;
	/// <summary>
	/// Records the rest pose that every cycle starts from and returns to; HuggSkalle relies on this
	/// having run.
	/// </summary>
	void Start() {
		currentInstance = this;
		this.elbowJoint = this.transform.FindChild("ElbowJoint");
		this.originalRotation = this.transform.rotation;
		this.originalLocalElbowJointRotation = elbowJoint.localRotation;
		this.originalPosition = this.transform.position;
	}

	/// <summary>
	/// Only ever increased, so once it reaches 10, later HuggSkalle calls still play a cycle but
	/// schedule no further repeat.
	/// </summary>
	int huggTimes = 0;

	/// <summary>
	/// Snaps back to the stored pose, so a cycle still running is cut off rather than blended. The
	/// seconds argument is the wait before the next repeat, not the length of this cycle.
	/// </summary>
	public void HuggSkalle(float seconds) {
		this.startHugg = true;
		this.huggPart2 = this.huggPart3 = this.huggPart4 = huggPart5 = false;
		this.transform.rotation = this.originalRotation;	
		this.transform.position = this.originalPosition;
		this.elbowJoint.localRotation = this.originalLocalElbowJointRotation;
		startHuggTimer = huggPart2Timer = huggPart3Timer = huggPart4Timer = huggPart5Timer = 0;
		StartCoroutine (HuggIskallen (seconds));
	}

	/// <summary>
	/// Starting from zero this chains the first cycle plus ten repeats, 11 in all, 1.3337 s apart
	/// when started by SkullsAndStuff; the last round only logs. The new round reads huggTimes only
	/// after its own wait, so it sees the raised value.
	/// </summary>
	IEnumerator HuggIskallen (float seconds) {
		yield return new WaitForSeconds(seconds);
		if(huggTimes < 10) {
			HuggSkalle(1.3337f);
		} else {
			Debug.Log("hugg is done");
		}
		huggTimes++;
	}

	/// <summary>
	/// The phases take 0.2337 + 0.17337 + 0.337 + 0.1337 + 0.1337 ≈ 1.01 s, so with a 1.3337 s
	/// repeat delay each motion plays out before the next reset.
	/// </summary>
	void Update() {
		if(startHugg) {
			startHuggTimer += Time.deltaTime;
			if(startHuggTimer > startHuggDuration) {
				startHugg  = false;
				this.huggPart2 = true;
			}
			// On the frame that ends the phase, prog is above 1; Slerp clamps it, so the pose
			// lands exactly on identity. The return keeps later phases out of this frame.
			float prog = startHuggTimer/startHuggDuration;
			this.transform.rotation = Quaternion.Slerp(originalRotation, Quaternion.identity, prog);
			elbowJoint.localRotation = Quaternion.Slerp(originalLocalElbowJointRotation, Quaternion.identity, prog);
			return;
		}

		if(huggPart2) {
			huggPart2Timer += Time.deltaTime;
			if(huggPart2Timer > huggPart2Duration) {
				huggPart2 = false;
				this.huggPart3 = true;
				// Called once, on the frame phase 2 ends, with the object at its highest point.
				Skull.currentInstance.SprutaBlod(0.7337f);
				lastStatePosition = this.transform.position;
			}
			float prog = huggPart2Timer/huggPart2Duration;
			this.transform.position = Vector3.Lerp(originalPosition, new Vector3(originalPosition.x, huggPart2TargetY, originalPosition.z), prog);
			return;
		} else if(huggPart3) {
			// Pause at the top. The timer is checked before it grows, so phase 4 starts one frame
			// after 0.337 s has passed.
			if(huggPart3Timer > this.huggPart3Duration) {
				this.huggPart3 = false;
				this.huggPart4 = true;
				this.lastStatePosition = this.transform.position;
			}
			huggPart3Timer += Time.deltaTime;
		} else if(huggPart4) {
			if(huggPart4Timer > this.huggPart4Duration) {
				huggPart4 = false;
				this.huggPart5 = true;
				lastStatePosition = this.transform.position;
			}
			huggPart4Timer += Time.deltaTime;
			float prog = huggPart4Timer/huggPart4Duration;
			// Moves from the top position saved when phase 3 ended back to the start; Lerp clamps
			// prog above 1.
			this.transform.position = Vector3.Lerp(lastStatePosition, originalPosition, prog);
		} else if(this.huggPart5) {
			if(huggPart5Timer > this.huggPart5Duration) {
				huggPart4 = false;
				this.huggPart5 = true;
				lastStatePosition = this.transform.position;
			}
			huggPart5Timer += Time.deltaTime;
			float prog = huggPart5Timer/huggPart5Duration;
			// Mirrors phase 1, turning the object and elbow from identity back to their start
			// rotations.
			this.transform.rotation = Quaternion.Slerp(Quaternion.identity, originalRotation, prog);
			elbowJoint.localRotation = Quaternion.Slerp(Quaternion.identity, originalLocalElbowJointRotation, prog);
		}

		if(Input.GetKeyDown(KeyCode.Space)) {
		}
	}

} 
