/*
 * Drives the wave object through the demo from Qvent events. The text events restart a fade from
 * red to half-transparent red, and the first one starts a ±45 degree rocking. After two waits, the
 * third text stops the rocking and raises Qvent.LowerToWaves. The OnLowerToWaves handler sinks the
 * object, fades it to white, reveals and starts its children, then keeps it rising and falling
 * through two iTween callbacks that call each other. TriangleIntro calls StartBobbing to flip a
 * vertical drift, and Update applies drift, rocking and colour each frame.
 */
using UnityEngine;
using System.Collections;

public class WaveTrance : MonoBehaviour {

	public float bobSpeed = 13.37f;
	bool bobbing = false;
	int dir = 1;

	/// <summary>
	/// fromColor and toColor bound the current fade, which restarts whenever coloringTimer is
	/// zeroed.
	/// </summary>
	Color fromColor, toColor, originalColor;
	float coloringDuration = 0.337f;
	float coloringTimer = 0;

	bool rotating = false;
	bool rotDir;
	Quaternion originalRotation;

	float rotationTimer = 0;
	float rotationSpeed = 13.37f;
	float rotationDuration = 1.337f;
	Quaternion oldRotation;

	/// <summary>
	/// World y the object sinks to; the ocean motion afterwards swings between this and -54.
	/// </summary>
	float lowerToWavesY = -53;
	public float toLowerWavesDuration = 3.337f;
	
	public static WaveTrance currentInstance = null;

	void Awake() {
		currentInstance = this;
		// Reading renderer.material gives this object its own material instance, so the colour
		// changes affect only it.
		fromColor = originalColor = toColor = this.renderer.material.color;
		originalRotation = this.transform.rotation;

		oldRotation = this.transform.rotation;
	}
	
	void Start() {
		Qvent.Instance.OnStartDemo += StartDemo;
		Qvent.Instance.OnFirstText += FirstText;
		Qvent.Instance.OnSecondText += SecondText;
		Qvent.Instance.OnThirdText += ThirdText;
		Qvent.Instance.OnEyeIsDead += EyeIsDead;
		Qvent.Instance.OnLowerToWaves += LowerToWaves;
	}

	void OnDestroy() {
		Qvent.Instance.OnStartDemo -= StartDemo;
		Qvent.Instance.OnFirstText -= FirstText;
		Qvent.Instance.OnSecondText -= SecondText;
		Qvent.Instance.OnThirdText -= ThirdText;
		Qvent.Instance.OnEyeIsDead -= EyeIsDead;
		Qvent.Instance.OnLowerToWaves -= LowerToWaves;
	}

	void StartDemo() {

	}

	/// <summary>
	/// Fades from the last target, not from red, to half-transparent red.
	/// </summary>
	void EyeIsDead() {
		coloringTimer = 0;
		fromColor = toColor;
		toColor = new Color(1,0,0,0.5f);
	}

	void FirstText() {
		coloringTimer = 0;
		fromColor = Color.red;
		toColor = new Color(1, 0, 0, 0.5f);
		this.rotating = true;
	}

	void SecondText() {
		coloringTimer = 0;
		fromColor = Color.red;
		toColor = new Color(1, 0, 0, 0.5f);
	}

	void ThirdText() {
		coloringTimer = 0;
		this.fromColor = Color.red;
		toColor = new Color(1, 0, 0, 0.5f);
		StartCoroutine (DelayBeforeLowerToWaves ());
	}

	/// <summary>
	/// Rocking stops 1.1337 s after the third text, and the drop is raised 1.1337 s after that,
	/// 2.27 s in all.
	/// </summary>
	IEnumerator DelayBeforeLowerToWaves() {
		yield return new WaitForSeconds (1.1337f);
		rotating = false;
		yield return new WaitForSeconds(1.1337f);
		Qvent.LowerToWaves ();
	}

	void LowerToWaves() {
		coloringTimer = 0;
		// From here on every colour fade takes toLowerWavesDuration, 3.337 s by default, instead
		// of 0.337 s, since nothing here sets it back.
		this.coloringDuration = this.toLowerWavesDuration;
		fromColor = toColor;
		toColor = Color.white;
		bobbing = false;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.transform.position.x, this.lowerToWavesY, this.transform.position.z), "easetype", iTween.EaseType.easeOutSine, "time", this.toLowerWavesDuration, "oncomplete", "CompletedLowerToWaves"));
	}

	/// <summary>
	/// Each child that has children of its own gets a SingleWave delayed 0.1 s per index, so child
	/// 3 starts 0.3 s after child 0. The object's own renderer is then hidden and a PirateShip
	/// below it is played, so one must exist.
	/// </summary>
	void CompletedLowerToWaves() {
		this.transform.GetChild (0).gameObject.SetActive (true);

		for(int i = 0; i < transform.childCount; i++) {
			Transform child;
			if((child = this.transform.GetChild(i)).childCount != 0) {
				child.gameObject.AddComponent<SingleWave>().Play(true, (i*0.1f));
			}
			child.gameObject.SetActive(true);
		}
		this.renderer.enabled = false;
		this.transform.gameObject.GetComponentInChildren<PirateShip>().Play();
		OceanWavingDown();
	}

	/// <summary>
	/// OceanWavingDown and OceanWavingUp call each other through oncomplete, moving between y -53
	/// and -54 every 1.337 s without end.
	/// </summary>
	void OceanWavingDown() {
		iTween.MoveTo(this.gameObject, iTween.Hash ("position", new Vector3(this.transform.position.x, -54, this.transform.position.z), "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f, "oncomplete", "OceanWavingUp"));
	}

	void OceanWavingUp() {
		iTween.MoveTo(this.gameObject, iTween.Hash ("position", new Vector3(this.transform.position.x, this.lowerToWavesY, this.transform.position.z), "easetype", iTween.EaseType.easeInOutSine, "time", 1.337f, "oncomplete", "OceanWavingDown"));
	}

	/// <summary>
	/// Each call flips the drift direction, and since dir starts at 1, the first call sends it
	/// down. At 13.37 units per second with TriangleIntro's 0.5 s calls, each leg covers about 6.7
	/// units.
	/// </summary>
	public void StartBobbing(TriangleIntro ti = null) {
		dir = dir*-1;
		bobbing = true;
	}

	/// <summary>
	/// Stops all iTween tweens on this object and, because of true, on its children too, including
	/// the ocean back-and-forth.
	/// </summary>
	public void KillAllTheTweens() {
		iTween.Stop(this.gameObject, true);
	}
	
	void Update () {
		if(bobbing) {
			this.transform.Translate(0, Time.smoothDeltaTime*bobSpeed * dir, 0);
		}

		// Each rocking leg lasts rotationDuration and slerps from where the leg began to the rest
		// rotation tilted +45 or -45 degrees on z; prog above 1 is clamped.
		if(this.rotating) {
			this.rotationTimer += Time.deltaTime;
			float prog = this.rotationTimer/this.rotationDuration;

			if(this.rotDir) {
				Vector3 rot = this.originalRotation.eulerAngles;
				rot.z += 45;
				this.transform.rotation = Quaternion.Slerp(oldRotation, Quaternion.Euler(rot), prog);
			} else {
				Vector3 rot = this.originalRotation.eulerAngles;
				rot.z -= 45;
				this.transform.rotation = Quaternion.Slerp(oldRotation, Quaternion.Euler(rot), prog);
			}

			if(rotationTimer > rotationDuration) {
				this.rotationTimer = 0;
				this.rotDir = !this.rotDir;
				this.oldRotation = this.transform.rotation;
			}
		} else {
			// When not rocking, eases back to the rest rotation, closing a fraction of 17 × frame
			// time of the gap each frame.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, this.originalRotation, Time.smoothDeltaTime*17);
		}

		// The timer keeps growing after the fade ends; Color.Lerp clamps, so the colour holds at
		// toColor. At 0.1685 of 0.337 s the colour is an even mix.
		coloringTimer += Time.smoothDeltaTime;
		float coloringProg = this.coloringTimer/this.coloringDuration;
		this.renderer.material.color = Color.Lerp (fromColor, toColor, coloringProg);
	}
}
