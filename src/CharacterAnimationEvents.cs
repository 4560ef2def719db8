/*
 * Forwards the PullEnemy animation event to the Character singleton's PullEnemy.
 */
using UnityEngine;

public class CharacterAnimationEvents : MonoBehaviour
{
    public void PullEnemy()
    {
        Character.Instance.PullEnemy();
    }
}
