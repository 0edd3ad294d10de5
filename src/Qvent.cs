using UnityEngine;

/// <summary>
/// The event hub the scripts talk through: it sits on the main camera, the scripts subscribe to
/// its events in Start, and the static calls raise them on the live hub.
/// </summary>
public class Qvent : MonoBehaviour {

	public delegate void QventHandler();

	public static Qvent Instance = null;

	public event QventHandler OnStartDemo;
	public event QventHandler OnFirstText;
	public event QventHandler OnSecondText;
	public event QventHandler OnThirdText;
	public event QventHandler OnLowerToWaves;
	public event QventHandler OnGoToLandingPoint;
	public event QventHandler OnEyeIsDead;
	public event QventHandler OnLoseSkull;

	void Awake() {
		// Set in Awake so it is there before any Start subscribes. The camera copies that
		// CameraManager.Triplicate makes wake with a Qvent of their own, which must not take over.
		if (Instance == null) {
			Instance = this;
		}
	}

	static void Raise(QventHandler handler) {
		// No subscribers leaves the event null.
		if (handler != null) {
			handler();
		}
	}

	public static void StartDemo() { Raise(Instance.OnStartDemo); }
	public static void FirstText() { Raise(Instance.OnFirstText); }
	public static void SecondText() { Raise(Instance.OnSecondText); }
	public static void ThirdText() { Raise(Instance.OnThirdText); }
	public static void LowerToWaves() { Raise(Instance.OnLowerToWaves); }
	public static void GoToLandingPoint() { Raise(Instance.OnGoToLandingPoint); }
	public static void EyeIsDead() { Raise(Instance.OnEyeIsDead); }
	public static void LoseSkull() { Raise(Instance.OnLoseSkull); }
}
