/*
 * Gives the first child sprite renderer a random sprite from the list; an empty list leaves the
 * sprite unchanged.
 */
using UnityEngine;

public class Wooden : MonoBehaviour
{
    public Sprite[] sprites;
    void Start()
    {
        if (sprites.Length > 0)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
        }
    }
}
