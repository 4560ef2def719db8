/*
 * Each frame, checks whether the sprite's bounds lie completely outside the main camera's viewport
 * on any enabled side. If so, it reports that side through OnOutOfScreen and, when destroy is set,
 * destroys the GameObject.
 */
using UnityEngine;

// Controls object's bounds to ask them to destroy themselves when offscreen.
public class CheckBounds : MonoBehaviour {
	public enum Side { Top, Bottom, Left, Right };

	public System.Action<Side> OnOutOfScreen;

	public bool bottomCheck = true;
	public bool topCheck = true;
	public bool leftCheck = true;
	public bool rightCheck = true;

	public bool destroy = true;

	public SpriteRenderer spriteRenderer;

	/// <summary>
	/// Written as a side effect of the IsOffscreen getter and read by Update straight after it.
	/// </summary>
	private Side sideOffScreen;

	/// <summary>
	/// Viewport coordinates run from 0 to 1. The sprite is off the bottom when its top edge is
	/// below 0, and off the top when its bottom edge is above 1. When several tests match, the last
	/// one sets the side, so Right wins over Left, Left over Top and Top over Bottom. Without a
	/// renderer the result is false.
	/// </summary>
	public bool IsOffscreen {
		get {
			if (spriteRenderer == null) {
				return false;
			}

			Bounds bounds = spriteRenderer.bounds;
			Vector3 max = Camera.main.WorldToViewportPoint(bounds.max);
			Vector3 min = Camera.main.WorldToViewportPoint(bounds.min);

			bool off = false;

			if (bottomCheck && max.y < 0) {
				off = true;
				sideOffScreen = Side.Bottom;
			}

			if (topCheck && min.y > 1) {
				off = true;
				sideOffScreen = Side.Top;
			}

			if (leftCheck && max.x < 0) {
				off = true;
				sideOffScreen = Side.Left;
			}

			if (rightCheck && min.x > 1) {
				off = true;
				sideOffScreen = Side.Right;
			}

			return off;
		}
	}

	void Start() {
		// Looks for a renderer in this order: the inspector field, then this object, then its
		// children.
		if (spriteRenderer == null) {
			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		if (spriteRenderer == null) {
			spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		}
		
		if (spriteRenderer == null) {
			Debug.LogError("No SpriteRenderer was found");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (IsOffscreen) {
			if (OnOutOfScreen != null) {
				OnOutOfScreen(sideOffScreen);
			}
			if (destroy) {
				Destroy(gameObject);
			}
		}
	}
}
