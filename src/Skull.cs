/*
 * Pulses the skull and flashes the camera background red when SprutaBlod is called. SprutaBlod
 * restarts a 0.07337 s scale-up to 1.1337 times the start scale and plays the child particle
 * system. It also hides the renderer for durationOfSadness seconds. Update then eases scale and
 * background back to their resting values.
 */
using UnityEngine;
using System.Collections;

public class Skull : MonoBehaviour {

    public static Skull currentInstance = null;

    public Coroutine currentCoroutine;

    Vector3 originalScale = Vector3.zero;
    Vector3 lastStateScale = Vector3.zero;

    float poppDuration = 0.07337f;

    bool popp;

    float poppTimer;

    ParticleSystem ps;

	// Use this for initialization
	void Start () {
        currentInstance = this;
        ps = this.gameObject.GetComponentInChildren<ParticleSystem>();
        originalScale = lastStateScale = transform.localScale;
	}

    public void SprutaBlod(float durationOfSadness = 0.7337f){
        
        poppTimer = 0f;
        popp = true;
        ps.Play();

        // Stopping the previous hide coroutine keeps an earlier call from showing the renderer
        // before this call's time is up.
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);

        currentCoroutine = StartCoroutine(MakeSadForSeconds(durationOfSadness));
    }

    IEnumerator MakeSadForSeconds(float seconds){
        this.gameObject.renderer.enabled = false;
        yield return new WaitForSeconds(seconds);
        this.gameObject.renderer.enabled = true;
    }

	// Update is called once per frame
	void Update () {

        if (popp)
        {
            // The check comes before the increment, so the last pulse frame holds the peak
            // scale 1.1337.
            if (poppTimer > poppDuration)
            {
                poppTimer = poppDuration;
                popp = false;
                lastStateScale = transform.localScale;
            }

            poppTimer += Time.deltaTime;

            float time = poppTimer / poppDuration;

            transform.localScale = Vector3.Lerp(originalScale, originalScale * 1.1337f, time);

            Camera.main.backgroundColor = Color.Lerp(Color.black, Color.red, time);

        }
        else
        {
            // At 60 fps each frame closes about 28% of the remaining scale gap and about 12% of
            // the color gap.
            transform.localScale = Vector3.Lerp(transform.localScale, originalScale, Time.smoothDeltaTime * 17f);
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, Color.black, Time.smoothDeltaTime * 7f);
        }
	}
}
