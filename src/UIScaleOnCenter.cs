using UnityEngine;

/// <summary>
/// Sits beside a carousel's UICenterOnChild: the child that comes to the centre is scaled up, the
/// others go back to their size, and OnNewObjectCentered tells the screen.
/// </summary>
public class UIScaleOnCenter : MonoBehaviour
{
	public System.Action OnNewObjectCentered;

	public float centeredScale = 1.2f;

	private UICenterOnChild centerOnChild;

	void Awake ()
	{
		centerOnChild = GetComponent<UICenterOnChild> ();
		centerOnChild.onCenter += ObjectCentered;
	}

	void OnDestroy ()
	{
		if (centerOnChild != null)
			centerOnChild.onCenter -= ObjectCentered;
	}

	void ObjectCentered (GameObject centeredObject)
	{
		foreach (Transform child in transform)
			child.localScale = Vector3.one * (child.gameObject == centeredObject ? centeredScale : 1f);

		if (OnNewObjectCentered != null)
			OnNewObjectCentered ();
	}
}
