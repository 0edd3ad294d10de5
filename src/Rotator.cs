/*
 * Swings the local z rotation back and forth between the start angle plus zRotAddMin and the start
 * angle plus zRotAddMax. Each leg lasts duration seconds and slerps from wherever the previous leg
 * ended.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

    public float zRotAddMin = -30f;
    public float zRotAddMax = 30f;

    public float duration = 1.337f;

    float currentDuration = 0f;

    Vector3 originalLocalEuler = Vector3.zero;
    Quaternion lastRota = Quaternion.identity;

    bool dir = false;

    // Use this for initialization
    void Start()
    {
        originalLocalEuler = transform.localRotation.eulerAngles;
        lastRota = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        currentDuration += Time.smoothDeltaTime;

        // lerp can pass 1 on a leg's last frame; Quaternion.Slerp clamps it.
        float lerp = currentDuration / duration;

        if (dir)
        {
            transform.localRotation = Quaternion.Slerp(
            lastRota,
            Quaternion.Euler(new Vector3(originalLocalEuler.x, originalLocalEuler.y, originalLocalEuler.z + zRotAddMax)), lerp);
        }
        else
        {
            transform.localRotation = Quaternion.Slerp(
            lastRota,
            Quaternion.Euler(new Vector3(originalLocalEuler.x, originalLocalEuler.y, originalLocalEuler.z + zRotAddMin)), lerp);
        }

        // With the defaults the first leg eases to z - 30 over 1.337 s, then each later leg swings
        // 60 degrees to the other side.
        if (currentDuration > duration)
        {
            lastRota = transform.localRotation;
            dir = !dir;
            currentDuration = 0f;
        }
    }
}
