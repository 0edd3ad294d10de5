/*
 * Bobs the object between two points 0.01 units either side of its start, the left one also 0.01
 * higher. The iTween callbacks Left and Right call each other to keep the motion going.
 */
using UnityEngine;

public class SingleWave : MonoBehaviour {

    Vector3 originalLocalPosition;
    Vector3 left;
    Vector3 right;

    float delay;

    float waveTime = 1.337f;

	// Use this for initialization
	void Start () {

        left = right = originalLocalPosition = transform.localPosition;
        left.x -= 0.01f;
        left.y += 0.01f;
        right.x += 0.01f;

        LeftStart(delay);
	}

    void Awake(){

    }

    /// <summary>
    /// Only the delay is stored, and it affects the motion only if Play runs before Start.
    /// </summary>
    public void Play(bool boolean, float delay)
    {
        this.delay = delay;
    }

    void LeftStart(float delay){
        // The first leg lasts delay plus 1.337 s, e.g. 1.837 s for a delay of 0.5, so waves given
        // different delays move out of step.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", left, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", delay + waveTime, "oncomplete", "Right"));
    }

    void Left()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", left, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", waveTime, "oncomplete", "Right"));
    }
    void Right()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", right, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", waveTime, "oncomplete", "Left"));
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
