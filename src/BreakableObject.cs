/*
 * Break plays the wood sound and spawns the break animation at breakPosition, or at this object's
 * position when that is null. It then destroys the parent object, so this component must sit under
 * a parent.
 */
using UnityEngine;


public class BreakableObject : MonoBehaviour
{
    public GameObject breakAnimation;
    public Transform breakPosition;

    public void Break()
    {
        SoundController.PlaySound (SoundFX.WoodBreaking);

        Instantiate(breakAnimation, breakPosition == null ? transform.position : breakPosition.position, Quaternion.identity);
        Destroy(transform.parent.gameObject);
    }
}
