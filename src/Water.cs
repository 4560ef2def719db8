/*
 * Moves the water vertically based on the character's velocity each frame. It speeds up while the
 * character is slower than its target speed, eases off when the character is faster, and never
 * drops below its starting local height. It stays disabled until the game starts, stops when the
 * character dies and resumes on resurrection, turning physics back on each time.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    public Character character;
    Rigidbody2D characterRigidbody;
    Rigidbody2D myRigidbody;
    Transform myTransform;
    float vel;
    float constVel;
    [HideInInspector] public float maxBottomPosition;

    void OnDestroy()
    {
        Character.OnDied -= CharacterDied;
        Character.OnRessurect -= CharacterRessurected;
        GameController.OnGameStart -= GameStarted;
    }
    
    void Start()
    {
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        characterRigidbody = character.GetComponent<Rigidbody2D>();
        vel = GameVariables.WaterVel;
        constVel = GameVariables.WaterConstantVel;
        // The starting local height becomes the floor that the water is kept above; WaterRewind
        // also uses it.
        maxBottomPosition = myTransform.localPosition.y;
        Character.OnDied += CharacterDied;
        Character.OnRessurect += CharacterRessurected;
        GameController.OnGameStart += GameStarted;
        // Starting disabled keeps LateUpdate from running before the game starts.
        enabled = false;
    }

    void GameStarted()
    {
        GameController.OnGameStart -= GameStarted;
        enabled = true;
        myRigidbody.isKinematic = false;
    }

    void CharacterDied(Character.Death cause, bool canRevive, int deathCount)
    {
        myRigidbody.velocity = Vector2.zero;
        enabled = false;
    }

    void CharacterRessurected()
    {
        enabled = true;
        myRigidbody.isKinematic = false;
    }

    void LateUpdate()
    {
        var newVel = characterRigidbody.velocity.y;
        // If the character is slower than its vel, the water adds vel on top: a character at 3
        // with vel 0.5 gives 3.5. If the character is faster, 2 is taken off. If they are exactly
        // equal, constVel is added.
        if (characterRigidbody.velocity.y < character.vel)
        {
            newVel += vel;
        }
        else if (characterRigidbody.velocity.y > character.vel)
        {
            newVel -= 2;
        }
        else
        {
            newVel += constVel;
        }
        myRigidbody.velocity = new Vector2(0, newVel);

        // Any drift below the floor is snapped back up to it.
        if (myTransform.localPosition.y < maxBottomPosition)
        {
            var fixedPos = myTransform.localPosition;
            fixedPos.y = maxBottomPosition;
            myTransform.localPosition = fixedPos;
        }
    }
}
