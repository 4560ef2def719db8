/*
 * Enemies move vertically at a constant velocity until Drop knocks them off and hands them to
 * gravity. They freeze while the character is dead and resume when it is resurrected. The
 * resurrect handler is attached only during a death and removed as soon as it fires.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{

    // Normal Enemies
    // - Move in one direction

    private Rigidbody2D myRigidbody;
    public Transform spriteTransform;
    public float vel = 0.5f;
    protected bool isDead = false;
    public GameObject hitPrefab;
    
    void OnDestroy()
    {
        Character.OnDied -= CharacterDied;
        Character.OnRessurect -= CharacterRessurected;
    }

    void Start()
    {
        isDead = false;
        myRigidbody = GetComponent<Rigidbody2D>();
        Character.OnDied += CharacterDied;
    }

    void FixedUpdate()
    {
        // Velocity is reset every physics step, so nothing else changes the path while this
        // component is enabled.
        myRigidbody.velocity = new Vector2(0, vel);
    }

    public void Drop(bool shouldRotate = false)
    {
        var force = 1f;
        if (shouldRotate)
        {
            // Moves the root to where the sprite sits, using the sprite's local x mirrored by the
            // root's x scale, then centres the sprite so the spin turns around the visible sprite.
            transform.position = new Vector3(transform.Find("sprite").localPosition.x * transform.localScale.x, transform.position.y, transform.position.z);
            transform.Find("sprite").localPosition = Vector3.zero;
            myRigidbody.freezeRotation = false;
            myRigidbody.AddTorque(500*transform.localScale.x);
            force = 5;
        }

        isDead = true;
        Instantiate(hitPrefab, spriteTransform.position, Quaternion.identity);
        // The push points away from the facing side: with x scale 1 and rotation on, the enemy is
        // sent off at -5 horizontally.
        myRigidbody.velocity = new Vector2(force * -transform.localScale.x, 0);
        myRigidbody.gravityScale = 1f;
        // Only solid colliders are disabled, so trigger colliders on the enemy keep working while
        // it falls.
        foreach (var item in GetComponentsInChildren<Collider2D>())
        {
            if(!item.isTrigger)
                item.enabled = false;
        }
        Character.OnDied -= CharacterDied;
        // Disabling stops FixedUpdate from overwriting the falling velocity set above.
        enabled = false;
    }

    void CharacterDied(Character.Death cause, bool canRevive, int deathCount)
    {
        enabled = false;
        myRigidbody.velocity = Vector2.zero;
        Character.OnRessurect += CharacterRessurected;
    }

    void CharacterRessurected()
    {
        Character.OnRessurect -= CharacterRessurected;
        enabled = true;
    }
}
