/*
 * Animates the intro triangle from Qvent events. OnStartDemo records the rest pose and moves the
 * object to startPosition. When iTween reports the move done, the object pulses in scale, flashes
 * its colour renderers red and starts a repeating call that makes WaveTrance bob. A parallel
 * iTween rotation lasting delayBeforeSway then unlocks a sway whose swings shorten each time, and
 * a coroutine starts the eye's outro after delayUntilOutro. FadeAll switches Update from easing
 * the renderers back to black to fading child sprites out, and OnEyeIsDead destroys the object 9 s
 * later.
 */
using UnityEngine;
using System.Collections;

public class TriangleIntro : MonoBehaviour {

	bool introStart = false;
	/// <summary>
	/// Target of the intro move. StartIntro first snaps back to the recorded position, so replaying
	/// it repeats the whole move.
	/// </summary>
	public Vector3 startPosition = new Vector3(0,-1.25f,0);
	public float introDuration = 1.337f;
	float introTimer = 0;
	
	Vector3 originalPosition = Vector3.zero;
	Vector3 originalScale = Vector3.one;

	public float popDuration = 0.1337f;
	public float popFrq = 1.0f;

	public float delayBeforeSway = 10.0f;
	
	public SpriteRenderer[] colorPulseSpriteRenderers;

	public float sway = 10.0f;

	Quaternion originalLocalRotation = Quaternion.identity;

	/// <summary>
	/// Length of one sway swing. Update shortens it after every swing, so the inspector value sets
	/// only the first one.
	/// </summary>
	public float swayDurationLegacy = 1.0f;
	float swayTimer;
	Quaternion lastSway = Quaternion.identity;
	bool doSway = false;
	Quaternion swayTarget = Quaternion.identity;
	bool swayDir;

	Transform theEye;
	public float delayUntilOutro = 16.0f;

	public static TriangleIntro lastInstance = null;
	void Awake() {
		TriangleIntro.lastInstance = this;
	}
	
	/// <summary>
	/// Must run before any other motion, since StartIntro, BigPoppStart and Popp use the pose and
	/// scale captured here. The first sway target is the rest rotation tilted 45 degrees on z.
	/// </summary>
	void StartDemo() {
		originalPosition = this.transform.position;
		this.originalScale = this.transform.localScale;
		this.originalLocalRotation = this.transform.localRotation;
		this.swayTarget = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z+45);
		StartIntro();
		DelayBeforeSway();
		StartCoroutine (DelayBeforeOutro (delayUntilOutro));
	}

	void Start() {
		Qvent.Instance.OnStartDemo += StartDemo;
		Qvent.Instance.OnEyeIsDead += EyeIsDead;
	}

	/// <summary>
	/// The null check skips unsubscribing when Qvent.Instance is already null.
	/// </summary>
	void OnDestroy() {
		if (Qvent.Instance != null) {
			Qvent.Instance.OnStartDemo -= StartDemo;
			Qvent.Instance.OnEyeIsDead -= EyeIsDead;
		}
	}

	void EyeIsDead() {
		Destroy(this.gameObject, 9.0f);
	}

	IEnumerator DelayBeforeOutro(float seconds) {
		yield return new WaitForSeconds (seconds);
		Eye.lastInstance.OutroStart();
	}

	/// <summary>
	/// Rotates to the rest rotation over delayBeforeSway seconds, 10 by default, and only then
	/// turns the sway on through the oncomplete name. It acts as a timer as much as a rotation.
	/// </summary>
	void DelayBeforeSway() {
		iTween.RotateTo(this.gameObject, iTween.Hash("rotation", this.originalLocalRotation, "easetype", iTween.EaseType.easeOutSine, "time", delayBeforeSway, "oncomplete", "StartSway"));
	}

	void StartSway() {
		this.doSway = true;
	}

	/// <summary>
	/// Repeats without end: each round pops once, waits popFrq seconds and starts a fresh round of
	/// itself.
	/// </summary>
	IEnumerator Popping() {
		Popp ();
		yield return new WaitForSeconds(popFrq);
		StartCoroutine(Popping());
	}

	void StartIntro() {
		this.startFadingFadeList = false;
		this.doSway = false;
		this.transform.rotation = this.originalLocalRotation;
		this.transform.position = this.originalPosition;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", this.startPosition, "easetype", iTween.EaseType.easeOutSine, "time", introDuration,   "oncomplete", "CompletedIntro"));
	}

	public void FadeAll() {
		// Fades every sprite under this object, itself included, except the eye's transform;
		// Update takes over 0.001 s later.
		StartCoroutine(FadeAllInArray(this.gameObject.GetComponentsInChildren<Transform>(), new Transform[] {Eye.lastInstance.gameObject.transform}, 1.0f, 0.001f));
	}

	bool startFadingFadeList = false;	
	Transform[] fadeList;
	Transform[] ignoreList;

	/// <summary>
	/// Stores the lists for Update to read. Setting the flag also stops ColorAllSpriteRenderers and
	/// the fade back to black.
	/// </summary>
	IEnumerator FadeAllInArray (Transform[] fadeList, Transform[] ignoreList, float fadeDuration, float delayUntilFade) {
		this.fadeList = fadeList;
		this.ignoreList = ignoreList;
		yield return new WaitForSeconds (delayUntilFade);
		this.startFadingFadeList = true;
	}
	
	void CompletedIntro() {
		this.BigPoppStart();
	}

	void StartPopping() {
	}

	float bigPopDuration = 0.5f;

	void BigPoppStart(){
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", this.originalScale*1.3f, "easetype", iTween.EaseType.easeOutExpo, "time", bigPopDuration, "oncomplete", "BigPoppEnd"));
		// The red flash waits 0.5 × 0.337 = 0.1685 s, about a third of the way through the growth.
		StartCoroutine(BlinkRedIn(bigPopDuration*0.337f));
	}

	IEnumerator BlinkRedIn(float seconds) {
		yield return new WaitForSeconds(seconds);
		for(int i = 0; i < this.colorPulseSpriteRenderers.Length; i++) {
			SpriteRenderer sr = this.colorPulseSpriteRenderers[i];
			sr.color = Color.red;
			// Random.Range with ints excludes the upper bound, so each renderer gets z -4, -3 or
			// -2, which shuffles how far forward each one sits.
			sr.transform.localPosition = new Vector3(sr.transform.localPosition.x, sr.transform.localPosition.y, Random.Range (-4, -1));
		}
	}
	
	bool waving = false;

	void BigPoppEnd() {
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", this.originalScale, "easetype", iTween.EaseType.easeOutBounce, "time", bigPopDuration*0.5f));
		// Starts a bobbing toggle every 0.5 s that never stops, flipping the wave's bob direction
		// each time; a replayed intro keeps the one already running.
		if (!this.waving) {
			this.waving = true;
			StartCoroutine(WaveRoutine(0.5f));
		}
	}

	IEnumerator WaveRoutine(float seconds) {
		WaveTrance.currentInstance.StartBobbing(null);
		yield return new WaitForSeconds (seconds);
		StartCoroutine(WaveRoutine(seconds));
	}

	public void Popp () {
		// Grows to 1.2 times the scale in 0.7337 of popDuration. CompletedPopp then shrinks it
		// back over a full popDuration and flips WaveTrance's bob direction.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", this.originalScale*1.2f, "easetype", iTween.EaseType.easeOutSine, "time", this.popDuration*0.7337f, "oncomplete", "CompletedPopp"));
		this.ColorAllSpriteRenderers (Color.red);
	}

	void ColorAllSpriteRenderers(Color c) {
		if (!this.startFadingFadeList) {
			for (int i = 0; i < this.colorPulseSpriteRenderers.Length; i++) {
				SpriteRenderer sr = this.colorPulseSpriteRenderers [i];
				sr.color = c;
			}
		}
	}

	void CompletedPopp() {
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", this.originalScale, "easetype", iTween.EaseType.easeOutSine, "time", this.popDuration));
		WaveTrance.currentInstance.StartBobbing(null);
	}
	
	void Update () {
		if(doSway) {
			// Each frame closes a fraction of 7 × frame time of the gap to y -0.25; Lerp clamps
			// that fraction, so the object never overshoots.
			this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, -0.25f, this.transform.position.z), Time.smoothDeltaTime*7);
			this.swayTimer += Time.deltaTime;
			float prog = this.swayTimer/this.swayDurationLegacy;
			this.transform.localRotation = Quaternion.Slerp(lastSway, swayTarget, prog);
			if(this.swayTimer > swayDurationLegacy) {
				this.swayTimer = 0;
				this.swayDir = !this.swayDir;
				this.lastSway = this.transform.localRotation;
				// Negating the Euler angles mirrors the target. With an identity rest rotation the
				// tilt goes z 45, then -45, then 45 again. Each swing is 0.93377 times the last
				// (1.0, 0.934, 0.872 s …) until the clamp holds it at 0.07 s.
				swayTarget = Quaternion.Euler(swayTarget.eulerAngles*-1);
				this.swayDurationLegacy = this.swayDurationLegacy*0.93377f;
				this.swayDurationLegacy = Mathf.Clamp(this.swayDurationLegacy, 0.07f, 1.337f);
			}
		}

		// While fading, each frame moves every sprite's alpha a fraction of 7.337 × frame time
		// toward 0, an exponential fade-out.
		if(startFadingFadeList) {
			for(int i = 0; i < this.fadeList.Length; i++) {
				Transform t = this.fadeList[i];
				// A transform fades when it differs from an ignore-list entry; with the single eye
				// entry FadeAll passes, only the eye is skipped.
				for(int j = 0; j < this.ignoreList.Length; j++) {
					if(t != this.ignoreList[j]) {
						SpriteRenderer sr = t.gameObject.GetComponent<SpriteRenderer>();
						if(sr != null) {
							sr.color = Color.Lerp(sr.color, new Color(sr.color.r, sr.color.g, sr.color.b, 0), Time.smoothDeltaTime*7.337f);
						}
					}
				}
			}
		} else {
			// Outside a fade, the pulse renderers drift back to black after each red flash.
			for(int i = 0; i < this.colorPulseSpriteRenderers.Length; i++) {
				SpriteRenderer sr = this.colorPulseSpriteRenderers[i];
				sr.color = Color.Lerp(sr.color, Color.black, Time.smoothDeltaTime*7);
			}
		}

		// StartIntro turns the sway off; it comes back only when a DelayBeforeSway rotation
		// completes.
		if(Input.GetKeyDown(KeyCode.Space)) {
			StartIntro();
		}
	}
}
