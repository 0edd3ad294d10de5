/*
 * Runs a timed skull scene. CatchedDaSkull shows the scene and, after a delay, starts the cutter
 * with its repeat interval. Fifteen seconds later FinishSkullsAndStuff tears the scene down and
 * spawns the next act.
 */
using UnityEngine;
using System.Collections;

public class SkullsAndStuff : MonoBehaviour {

	public GameObject scull, andStuff;
	public GameObject skeletorPrefab;

	public static SkullsAndStuff currentInstance = null;
	void Start () {
		currentInstance = this;
	}

	/// <summary>
	/// Activates this object first, since Unity will not start a coroutine on an inactive one. The
	/// camera moves to z -100 while BambooBombah is hidden.
	/// </summary>
	public void CatchedDaSkull() {
		this.gameObject.SetActive(true);
		this.scull.SetActive(true);
		this.andStuff.SetActive(true);
		Camera.main.transform.position = new Vector3(0,0,-100);

		StartCoroutine(HuggISkallen());
		BambooBombah.currentInstance.ShowMe(false);
	}	

	IEnumerator HuggISkallen() {
		yield return new WaitForSeconds (1.7337f);
		SkullCutter.currentInstance.HuggSkalle(1.3337f);
		yield return new WaitForSeconds (15.0f);
		FinishSkullsAndStuff ();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the lines after it still run. The camera
	/// keeps its z while x and y return to 0, and the spawned prefab gets a Skeletor component at
	/// the origin.
	/// </summary>
	void FinishSkullsAndStuff() {
		BambooBombah.currentInstance.ShowMe(true);
		Destroy(this.gameObject);
		Camera.main.transform.position = new Vector3(0,0,Camera.main.transform.position.z);
		GameObject go = Object.Instantiate(skeletorPrefab) as GameObject;
		go.transform.position = new Vector3(0,0,0);
		LastLandingPoint.currentInstance.ShowLastLanding();
		go.AddComponent<Skeletor>().SetUpForLastTimeDance();
	}
	
	void Update () {
	
	}
}
