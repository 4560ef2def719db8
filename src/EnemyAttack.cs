/*
 * Passes a "Jogador" tagged contact to its enemy as an attack, except while the character is
 * dashing.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    public EnemyAggressive enemy;
    
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Jogador")
        {
            if (!Character.IsDashing)
            {
                enemy.AttackPlayer();
            }
        }
    }
}
