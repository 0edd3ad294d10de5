/*
 * Waits 40 s, then scrolls the credits text left until it has gone far enough, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class TextCreds : MonoBehaviour {
	public static TextCreds currentInstance = null;
	void Awake() {
		currentInstance = this;
	}

	Vector3 originalLocalPosition;
	void Start() {
		originalLocalPosition = this.transform.localPosition;
		StartCoroutine(StartCreds());
	}

	IEnumerator StartCreds() {
		yield return new WaitForSeconds (40.0f);
		this.showCreds = true;
	}

	bool showCreds = false;
	void Update() {
		if(showCreds) {
			// Translate moves along the object's own x axis at 3.337 units per second. The exit
			// test reads localPosition, so the text stops once its local x is below -310.
			this.transform.Translate(-Time.smoothDeltaTime*3.337f, 0, 0);
			if(this.transform.localPosition.x < -310) {
				this.transform.localPosition = originalLocalPosition;
				Destroy(this.gameObject);
			}
		}
	}
}
