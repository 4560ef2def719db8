/*
 * Aggressive enemies knock the character off and then mirror themselves to the opposite side by
 * animating their x scale. When the flip is done they update their ObstacleSide. A dead enemy
 * ignores the attack.
 */
using UnityEngine;
using System.Collections;

public class EnemyAggressive : Enemy
{

    // Aggressive Enemies
    // - Change side with player

    public float timeToChangeSide = 0.05f;
    public ObstacleSide obstacleSide;

    public void AttackPlayer()
    {
        if (isDead) return;
        Character.Instance.Drop();
        StartCoroutine(ChangeSide());
        SoundController.PlaySound(SoundFX.KnockOffEnemy, null);
    }

    IEnumerator ChangeSide()
    {
        Transform myTransform = transform;
        var targetPos = myTransform.position.x * -1;
        var posVel = (targetPos - myTransform.position.x) / timeToChangeSide;
        var targetScale = myTransform.localScale.x * -1;
        // The scale changes at a rate that covers the full flip in timeToChangeSide; going from 1
        // to -1 in 0.05 s is -40 per second.
        var scaleVel = (targetScale - myTransform.localScale.x)/timeToChangeSide;

        // The loop direction follows the recorded side: Left means a positive scale shrinking
        // toward a negative target, and Right the reverse.
        while ((obstacleSide.side == Character.Side.Left  && myTransform.localScale.x > targetScale) ||
                (obstacleSide.side == Character.Side.Right && myTransform.localScale.x < targetScale))
        {
            var enemyScale = myTransform.localScale;
            enemyScale.x += scaleVel * Time.deltaTime;
            // Clamping keeps the scale from passing the target on a long frame.
            enemyScale.x = targetScale < 0 ? Mathf.Max(targetScale, enemyScale.x) : Mathf.Min(targetScale, enemyScale.x);

            myTransform.localScale = enemyScale;
            yield return null;
        }
        var finalScale = myTransform.localScale;
        finalScale.x = targetScale;
        myTransform.localScale = finalScale;

        // The side is flipped only after the scale has reached its mirror, so ObstacleSide.side
        // matches the new scale sign.
        obstacleSide.side = obstacleSide.side == Character.Side.Left ? Character.Side.Right : Character.Side.Left;
    }
}
