/*
 * Coins fly to the HUD coin icon once they touch a "CoinCollector" trigger, and are pulled toward
 * the character while inside a "Magnet" trigger. When the flight ends, the static OnCollected
 * event receives the coin's value and the coin is destroyed. The attraction coroutine is kept in a
 * field so that collection can stop it before the flight starts.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour
{
    private Coroutine attractCoroutine;
    private Coroutine tweenCoroutine;
    public static System.Action<int> OnCollected;
    public int value;
    public float attractForce = 10f;
    public float tweenDuration = 1.0f;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "CoinCollector")
        {
            SoundController.PlaySound(SoundFX.CollectCoin, null);
            if (attractCoroutine != null)
            {
                StopCoroutine(attractCoroutine);
            }
            
            StartCoroutine(GoToHUD());
            // Turning the collider off keeps a second collector contact from starting another
            // flight or replaying the sound.
            GetComponent<Collider2D>().enabled = false;
        }

        if (col.gameObject.tag == "Magnet")
        {
            attractCoroutine = StartCoroutine(Attract());
        }
    }

    IEnumerator Attract()
    {
        // Bounds checking is switched off for the rest of the coin's life once a magnet starts
        // pulling it.
        GetComponent<CheckBounds>().enabled = false;
        var myRigidbody = GetComponent<Rigidbody2D>();
        var characterTransform = Character.Instance.character.Find("sprite");
        var myTransform = transform.Find("sprite");
        while (true)
        {
            // The pull scales with the ratio of the character's current speed to its initial
            // speed, so at twice the starting speed the force doubles. The loop never ends on its
            // own and stops only when collection stops it.
            myRigidbody.AddForce(((Vector2)(characterTransform.position - myTransform.position)).normalized * attractForce * (Character.Instance.vel / Character.Instance.initialVel));
            yield return null;
        }
    }

    IEnumerator GoToHUD()
    {
        GetComponent<Rigidbody2D>().isKinematic = true;
        float counter = 0;
        var startPosition = transform.position;
        var iconPosition = HUDController.Instance.GetCoinPosition();
        var worldPos = UICamera.mainCamera.WorldToViewportPoint(iconPosition);
        // The offset is the sprite child's local x mirrored by the coin's x scale. For example, a
        // child at 0.3 under scale -1 gives -0.3, which is subtracted from the target so the
        // visible sprite, not the root, lands on the icon.
        var offset = new Vector3(transform.GetChild(0).localPosition.x * transform.localScale.x, 0, 0);
        while (counter < tweenDuration)
        {
            counter += Time.deltaTime;
            // The target is rebuilt every frame from a fixed viewport point, so it follows the
            // main camera as it moves.
            Vector3 finalPosition = Camera.main.ViewportToWorldPoint(worldPos);
            finalPosition.z = transform.position.z;
            finalPosition -= offset;
            // counter / tweenDuration runs from 0 to 1; with a 1 second duration, half a second in
            // puts the coin halfway along the arc.
            transform.position = Vector3.Slerp(startPosition, finalPosition, counter / tweenDuration);
            yield return null;
        }
        if(OnCollected != null)
            OnCollected(value);
        Destroy(gameObject);
    }
}
