/*
 * Once a collider tagged "Jogador" enters the trigger, the barrel disables that trigger and runs
 * Drop as a coroutine. Drop moves the barrel above the top of the view and its warning marker just
 * inside the view. It parents the barrel to the character so it is carried along while kinematic,
 * shows the graphic and counts down timeToDrop. When less than timeToBlink remains, it flags the
 * marker's animator. At the end it detaches the barrel, hides the marker and turns gravity on so
 * the barrel falls.
 */
using UnityEngine;
using System.Collections;

public class Barrel : MonoBehaviour {

	public float timeToDrop = 5;
	public float timeToBlink = 1.5f;
	private float blinkTime;

	public Transform explanation;
	public GameObject graphicComponent;
	public Collider2D tigger;

	public GameObject breakAnimation;

	public Collider2D Collider
	{
		get
		{
			return graphicComponent.GetComponent<Collider2D>();
		}
	}

	private bool dropped;

	protected virtual void Start () 
	{
		graphicComponent.SetActive (false);

		blinkTime = timeToBlink * 0.25f;
	}

	protected virtual IEnumerator Drop ()
	{
		// A viewport y of 1.2 lies above the top edge of the camera view, so the barrel starts out
		// of sight; only y is copied, so x keeps its scene position.
		Vector3 vPos = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1.2f, 0));
		Vector3 myPos = transform.position;
        myPos.y = vPos.y;
        transform.position = myPos;

        // The marker is unparented while its world y is set and then reparented, so it keeps
        // following the barrel afterwards.
        explanation.parent = null;
        vPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.9f, 0));
        myPos = explanation.position;
        myPos.y = vPos.y;
        explanation.position = myPos;
        explanation.parent = transform;
        
        transform.parent = Character.Instance.transform;

		// Kinematic stops physics from moving the barrel while it rides as a child of the
		// character.
		GetComponent<Rigidbody2D> ().isKinematic = true;

		graphicComponent.SetActive (true);
        SoundController.PlaySound(SoundFX.AlertBarrel);

        float counter = timeToDrop;
        while (counter > 0)
        {
            counter -= Time.deltaTime;

            // This is set on every frame once the count is below timeToBlink; with timeToDrop 5
            // and timeToBlink 1.5 that starts about 3.5 s into the countdown.
            if (counter < timeToBlink)
            {
                explanation.GetComponent<Animator>().SetBool("AlmostFalling", true);
            }

            yield return null;
        }

		GetComponent<Rigidbody2D> ().isKinematic = false;

        explanation.gameObject.SetActive(false);

		transform.parent = null;
		GetComponent<Rigidbody2D> ().gravityScale = 1;
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        // The dropped flag makes the drop happen at most once, even if the trigger fires again.
        if (!dropped && col.gameObject.tag == "Jogador")
        {
            dropped = true;
			tigger.enabled = false;
            StartCoroutine(Drop());
        }
    }
}
