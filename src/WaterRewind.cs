/*
 * Moves the water on the same object back down to its floor at rewindVel. It raises OnStarted
 * before and OnFinished after, and IsFinished tells callers when the rewind is done.
 */
using UnityEngine;
using System.Collections;

public class WaterRewind : MonoBehaviour {

    Rigidbody2D myRigidbody;
    Transform myTransform;
    Water water;
    public float rewindVel = 1f;
    bool isFinished = false;
    public static System.Action OnStarted, OnFinished;

    public bool IsFinished
    {
        get { return isFinished; }
    }

    void Start ()
    {
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        water = GetComponent<Water>();
    }
    public void Rewind()
    {
        StartCoroutine(DoRewind());
    }

    public IEnumerator DoRewind()
    {
        if (OnStarted != null) OnStarted();
        isFinished = false;
        // Being kinematic, the rigidbody keeps its set velocity without other forces acting on it
        // until it reaches the floor.
        myRigidbody.isKinematic = true;
        while (myTransform.localPosition.y > water.maxBottomPosition)
        {
            myRigidbody.velocity = new Vector2(0, -rewindVel);
            yield return null;
        }
        // Snaps the water to the floor, since the last step usually carries it below.
        var pos = myTransform.localPosition;
        pos.y = water.maxBottomPosition;
        myTransform.localPosition = pos;
        myRigidbody.velocity = Vector2.zero;
        isFinished = true;
        if (OnFinished != null) OnFinished();
    }
}
