/*
 * Tracks which side an obstacle sits on from the sign of its x scale. When disableCollider is set,
 * it keeps the obstacle's first solid collider enabled only while the character is on that same
 * side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleSide : MonoBehaviour {

    public Character.Side side;
    Collider2D col;
    public bool disableCollider;
    
    void OnDestroy()
    {
        Character.OnChangedSide -= CharacterChangedSide;
    }

    IEnumerator Start()
    {
        // Waiting until the end of the first frame lets a scale set right after instantiation be
        // in place before the side is read.
        yield return new WaitForEndOfFrame();
        side = transform.localScale.x < 0 ? Character.Side.Right : Character.Side.Left;

        foreach (var item in GetComponentsInChildren<Collider2D>())
        {
            if(!item.isTrigger)
            {
                col = item;
                break;
            }
        }
        Character.OnChangedSide += CharacterChangedSide;
        // Applies the character's current side at once instead of waiting for the next change.
        CharacterChangedSide(Character.Instance.currentSide);
    }

    void CharacterChangedSide(Character.Side characterSide)
    {
        if(disableCollider)
            col.enabled = side == characterSide;
    }
}
