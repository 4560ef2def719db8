/*
 * Uses a trigger collider on a child of the character to track the enemy on the opposite side in
 * Character.otherSideEnemy, so the next side swipe knocks it off. A dash clears the target, allows
 * side changes and disables the trigger until the dash ends. An obstacle leaving the trigger
 * re-enables side changes.
 */
using UnityEngine;

public class CharacterBlockSwipe : MonoBehaviour
{
    Character character;

    void OnDestroy()
    {
        Character.OnStartDash -= DashStarted;
        Character.OnStopDash -= DashStopped;
    }

    void Start()
    {
        // Looks up the parent Character once; the handlers below write to it.
        character = GetComponentInParent<Character>();

        Character.OnStartDash += DashStarted;
        Character.OnStopDash += DashStopped;
    }

    void DashStarted()
    {
        character.CanChangeSide = true;
        character.otherSideEnemy = null;
        // With the trigger off no enemy can become the target during the dash, and DashStopped
        // turns it back on.
        GetComponent<Collider2D>().enabled = false;
    }

    void DashStopped()
    {
        GetComponent<Collider2D>().enabled = true;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            character.otherSideEnemy = col.gameObject.GetComponentInParent<Enemy>();
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Obstacle")
        {
            character.CanChangeSide = true;
        }

        // Only the target leaving clears it, so an enemy that came in after it stays the target.
        if (col.gameObject.tag == "Enemy" && character.otherSideEnemy == col.gameObject.GetComponentInParent<Enemy>())
        {
            character.otherSideEnemy = null;
        }
    }
}
