/*
 * Runs a timed, one-way animation of a skeleton rig as a state machine in FixedUpdate. State 0
 * spins and pushes the skeleton down until the body drops to y = -1. State 1 waits until five
 * seconds have passed since the first step, and state 2 detaches the head and lifts it to y = 3.
 * State 3 swings the head on a sine path until ten seconds, state 4 circles it while the left arm
 * turns toward it until fifteen seconds, and state 5 only logs. The state, totalTime and angle
 * fields carry across steps, and printOnce logs each state's message when it changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Birgolizer : MonoBehaviour {
    public GameObject body;
    public GameObject head;
    public GameObject leftArm;
    public GameObject rightArm;
    public GameObject skeleton;
    public GameObject test;
    float angle = 0;
    float rotateSpeed = 1f;
    /// <summary>
    /// Runs from 0 up to 5 and never goes back. Each check in FixedUpdate is a separate if, so a
    /// change made in one block lets the next block run in the same step.
    /// </summary>
    int state = 0;
    string lastMessage = "nothing written yet";
    /// <summary>
    /// Fixed-step time summed since the first FixedUpdate. Every wait compares against this total,
    /// not against the time spent in the current state.
    /// </summary>
    float totalTime = 0f;
    bool detachedHead = false;
    private class SinusMove
    {
        public Transform transform;
        public float amplitudeX = 0;
        public float amplitudeY = 0;
        public float omegaX = 0;
        public float omegaY = 0;
        public float index = 0;
        public SinusMove(Transform _transform, float _amplitudeX, float _amplitudeY, float _omegaX, float _omegaY, float _index)
        {
            transform = _transform;
            amplitudeX = _amplitudeX;
            amplitudeY = _amplitudeY;
            omegaX = _omegaX;
            omegaY = _omegaY;
            index = _index;
        }
    }
    Dictionary<string, SinusMove> sinusMovements = new Dictionary<string, SinusMove>();
    bool armsMoving = false;
    // Use this for initialization
    void Start () {
    }
	
	void FixedUpdate () {
        rotateTowards(test, head);
        if (body.transform.position.y > -1f && state == 0)
        {
            printOnce("Falling down");
            // The torque uses angle before it grows by rotateSpeed * fixedDeltaTime, so the spin
            // push increases over time. With a 0.02 s step, it reaches about 1 around z after 50
            // steps.
            skeleton.rigidbody.AddTorque(new Vector3(0, 0, angle));
            angle += getRotateSpeed();
            skeleton.rigidbody.AddForce(new Vector3(0, -50 * Time.fixedDeltaTime, 0));
        } else if (state == 0)
        {
            // Clears velocity, spin and rotation so the skeleton stops where it landed. angle is
            // reset because moveHeadInCircle reuses it.
            resetRigidBody(skeleton.rigidbody);
            angle = 0;
            state = 1;
        }
        if (state == 1)
        {
            printOnce("Waiting before deatching head");
            if (totalTime > 5f)
            {
                state = 2;
            }
        }
        if (state == 2)
        {
            printOnce("Detach head");
            // detachedHead ensures the unparenting and the Rigidbody addition happen once;
            // otherwise AddComponent would run on every step in this state.
            if (!detachedHead)
            {
                head.transform.parent = null;
                head.AddComponent<Rigidbody>();
                head.rigidbody.useGravity = false;
                detachedHead = true;
            }
            // Gravity is off on the new body, so this small upward force keeps accelerating the
            // head until it passes y = 3.
            head.rigidbody.AddForce(new Vector3(0, 50 * Time.fixedDeltaTime, 0));
            if (head.rigidbody.transform.position.y > 3f)
            {
                state = 3;
                resetRigidBody(head.rigidbody);
            }
        }
        if (state == 3)
        {
            printOnce("Moving head");
            moveInSinusWave("Head", head.transform);
            if (totalTime > 10f)
            {
                state = 4;
            }
        }
        if (state == 4)
        {
            printOnce("Start chasing head");
            moveHeadInCircle();
            // armsMoving plays the same role for the arms, so their rigidbodies are added only on
            // the first step of state 4.
            if (!armsMoving)
            {
                leftArm.AddComponent<Rigidbody>();
                rightArm.AddComponent<Rigidbody>();
                leftArm.rigidbody.useGravity = false;
                rightArm.rigidbody.useGravity = false;
                armsMoving = true;
            }
            rotateTowards(leftArm, head);
            if (totalTime > 15f)
            {
                state = 5;
            }
        }
        if (state == 5)
        {
            printOnce("Got head");
        }
        totalTime += Time.fixedDeltaTime;
    }

    private void moveHeadInCircle()
    {
        // angle advances by 10 radians per second, and the head is offset by 0.2 in that direction
        // from its current position. It therefore moves relative to where it already is, not
        // around a fixed point.
        angle += 10 * Time.fixedDeltaTime;
        float x = head.transform.position.x + Mathf.Cos(angle) * 0.2f;
        float y = head.transform.position.y + Mathf.Sin(angle) * 0.2f;
        head.transform.position = new Vector3(x, y, 0);
    }

    private void resetRigidBody(Rigidbody rigidbody)
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.rotation = Quaternion.identity;
    }

    private float getRotateSpeed()
    {
        return rotateSpeed * Time.fixedDeltaTime;
    }

    /// <summary>
    /// Compares only against the last message, so a message prints again if a different one came in
    /// between.
    /// </summary>
    private void printOnce(String s)
    {
        if (!lastMessage.Equals(s))
        {
            print(s);
            lastMessage = s;
        }
    }

    /**
     * Rotates an object towards another gameObject.
     * */
    private void rotateTowards(GameObject objectToRotate, GameObject target)
    {
        // The rotation is about z only, so the object's x axis ends up pointing at the target in
        // the XY plane and any z offset is ignored. Each call closes Time.deltaTime * 10 of the
        // remaining angle, for example 0.2 of it with a 0.02 s step.
        float turnSpeed = 10;
        //first we get the direction from our chosen target 
        //and store it as a vector called "direction"
        Vector3 direction = target.transform.position - objectToRotate.transform.position;
         
        //atan2 calculates the arctan of Y/X  
        //this accounts for which quadrant we're pointing at and 
        //converts to angle (in radians)
        float angle = Mathf.Atan2(direction.y,direction.x) * Mathf.Rad2Deg;
         
        //tell our rotator to end up with a rotation whose 
        //positive z is aligned with "endRot"
        Quaternion endRot = Quaternion.AngleAxis(angle,Vector3.forward);
                 
        //rotate from our current rotation to our desired rotation by
        //the time passed * our desired rotation speed.
        objectToRotate.transform.rotation = Quaternion.Slerp(objectToRotate.transform.rotation,endRot,Time.deltaTime * turnSpeed);
    }

    /// <summary>
    /// Each key gets its own SinusMove on the first call, with both amplitudes taken from the
    /// transform's local position at that moment. index advances by Time.deltaTime; x = ampX *
    /// cos(index) and y = |ampY * sin(5 * index)|, so y never goes below zero. At index 0 the
    /// position is (ampX, 0).
    /// </summary>
    private void moveInSinusWave(string key, Transform transform)
    {
        SinusMove sinusMove = null;
        if (sinusMovements.ContainsKey(key))
        {
            sinusMovements.TryGetValue(key, out sinusMove);
        } else
        {
            sinusMove = new SinusMove(transform, transform.localPosition.x, transform.localPosition.y, 1f, 5f, 0f);
            sinusMovements.Add(key, sinusMove);
        }
        sinusMove.index += Time.deltaTime;
        float x = sinusMove.amplitudeX * Mathf.Cos(sinusMove.omegaX * sinusMove.index);
        float y = Mathf.Abs(sinusMove.amplitudeY * Mathf.Sin(sinusMove.omegaY * sinusMove.index));
        transform.localPosition = new Vector3(x, y, 0);
    }
}
