/*
 * Gives an object a quick pop. Popp shows its renderer and grows it from nothing to 1.1337 times
 * its scale in 0.05 s; iTween then calls CompletePopp by name to settle it back in another 0.05 s.
 */
using UnityEngine;

public class TextPopp : MonoBehaviour {
	
	Vector3 originalLocalScale;
	/// <summary>
	/// Popp scales relative to this stored value, so it must not run before Start.
	/// </summary>
	void Start () {
		this.originalLocalScale = this.transform.localScale;
	}
	
	void Update () {

	}

	public void Popp () {
		this.gameObject.renderer.enabled = true;
		this.transform.localScale = Vector3.zero;
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", this.originalLocalScale*1.1337f, "easetype", iTween.EaseType.easeOutSine, "time", 0.05f, "oncomplete", "CompletePopp"));
	}

	void CompletePopp() {
		iTween.ScaleTo(this.gameObject,  iTween.Hash("scale", this.originalLocalScale, "easetype", iTween.EaseType.easeInSine, "time", 0.05f));
	}
}
