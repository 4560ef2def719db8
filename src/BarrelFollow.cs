/*
 * This does the same drop as Barrel, plus a parallel coroutine that copies Character.ScaleX into
 * the barrel's x scale every frame for timeToFollow seconds, so the barrel faces the same way as
 * the character.
 */
using UnityEngine;
using System.Collections;

public class BarrelFollow : Barrel
{
    public float timeToFollow = 3;

    protected override IEnumerator Drop()
    {
        // FollowPlayer runs on its own; base.Drop() only builds the iterator, which the
        // StartCoroutine call in OnTriggerEnter2D then runs.
        StartCoroutine(FollowPlayer());
        return base.Drop();
    }

    IEnumerator FollowPlayer()
    {
        Transform t = transform;

        float counter = timeToFollow;
        while (counter > 0)
        {
            counter -= Time.deltaTime;

            Vector3 scale = t.localScale;
            scale.x = Character.ScaleX;
            t.localScale = scale;

            yield return null;
        }
    }
}
