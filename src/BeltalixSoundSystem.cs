using UnityEngine;

public class BeltalixSoundSystem : MonoBehaviour {

    public static BeltalixSoundSystem instance = null;

    AudioSource asrc;

    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start () {
        // Subscribes in Start; Qvent.Instance must exist by then.
        Qvent.Instance.OnStartDemo += StartDemo;
    }

    void StartDemo()
    {
        // The AudioSource is only looked up when the demo starts, so asrc stays null before that.
        asrc = this.gameObject.GetComponent<AudioSource>();
        asrc.Play();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
