/*
 * Shows three text pops on a timer once the demo starts. Start subscribes five Qvent events and
 * caches the TextPopp of each text object. After StartDemo, Update counts down three delays and
 * calls Qvent's static FirstText, SecondText and ThirdText. The subscribed handlers pop the
 * matching text and set its flag. LowerToWaves destroys the object, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class NameDrop : MonoBehaviour {

	public GameObject text1;
	public GameObject text2;
	public GameObject text3;

	TextPopp tp1;
	TextPopp tp2;
	TextPopp tp3;

	public static NameDrop lastInstance = null;

	// Use this for initialization
	void Start () {

        Qvent.Instance.OnStartDemo += StartDemo;
		Qvent.Instance.OnFirstText += FirstText;
		Qvent.Instance.OnSecondText += SecondText;
		Qvent.Instance.OnThirdText += ThirdText;
        Qvent.Instance.OnLowerToWaves += LowerToWaves;

		// Each text object must carry a TextPopp, since the pop handlers call it without a check.
		tp1 = text1.gameObject.GetComponent<TextPopp> ();
		tp2 = text2.gameObject.GetComponent<TextPopp> ();
		tp3 = text3.gameObject.GetComponent<TextPopp> ();
	}

	void OnDestroy(){

        // Qvent.Instance can be null by the time this object is destroyed; unsubscribing is
        // skipped in that case.
        if (Qvent.Instance != null)
        {
            Qvent.Instance.OnStartDemo -= StartDemo;
			Qvent.Instance.OnFirstText -= FirstText;
			Qvent.Instance.OnSecondText -= SecondText;
			Qvent.Instance.OnThirdText -= ThirdText;
            Qvent.Instance.OnLowerToWaves -= LowerToWaves;
        }
	}

	/// <summary>
	/// Seconds after StartDemo; with the defaults the texts pop at 30, 32 and 34 seconds, 2 seconds
	/// apart.
	/// </summary>
	public float delay1 = 30f;
	public float delay2 = 32f;
	public float delay3 = 34f;
    bool startDemo;
    bool popped1, popped2, popped3 = false;

	void StartDemo(){
        startDemo = true;
	}

	void FirstText(){
		tp1.Popp ();
        popped1 = true;
	}

	void SecondText(){
		tp2.Popp ();
        popped2 = true;
	}

	void ThirdText(){
		tp3.Popp ();
        popped3 = true;
	}

    void LowerToWaves()
    {
        Destroy(this.gameObject);
    }
	
	// Update is called once per frame
	void Update () {

        if (!startDemo)
            return;

        // Each delay counts down once StartDemo has fired; the popped flags stop the matching event
        // from being raised again on later frames.
        delay1 -= Time.deltaTime;
		delay2 -= Time.deltaTime;
		delay3 -= Time.deltaTime;

        if (delay1 < 0 && !popped1)
            Qvent.FirstText();
		if(delay2 < 0 && !popped2)
            Qvent.SecondText();
		if(delay3 < 0 && !popped3)
            Qvent.ThirdText();

	}
}
