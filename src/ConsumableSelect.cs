/*
 * Drives one button on the consumable selection screen. Start shows the owned count for its type
 * from Global, and a count of zero greys out and disables the button. Select toggles the button:
 * it adds or removes its type in the parent ConsumablesSelectController and swaps the count label
 * for the selected marker.
 */
using UnityEngine;

public class ConsumableSelect : MonoBehaviour
{
	public ItemConsumable.Type type;

	public Color selectColor = Color.green;
	public Color unselectColor = Color.white;
	public Color disabledColor = Color.grey;

	private UISprite bgSprite;
	private UISprite iconSprite;
	private UILabel quantity;
	private UISprite selectedSprite;

	private ConsumablesSelectController controller;

	private bool selected;

	// Use this for initialization
	void Start ()
	{
		selected = false;
		// Expects child objects named bg, quantity, selected and icon.
		bgSprite = transform.Find("bg").GetComponent<UISprite>();
		quantity = transform.Find("quantity").GetComponent<UILabel>();
		quantity.text = GetQuantity().ToString();

		selectedSprite = transform.Find("selected").GetComponent<UISprite>();
		selectedSprite.enabled = false;
		iconSprite = transform.Find("icon").GetComponent<UISprite>();
		controller = GetComponentInParent<ConsumablesSelectController>();
		// Every button's Start clears the shared selection list.
		controller.Clear();

		if (GetQuantity() == 0) {
			iconSprite.color = disabledColor;
			quantity.color = disabledColor;
			bgSprite.color = disabledColor;
		}

		GetComponent<UIButton>().isEnabled = GetQuantity() > 0;
	}

	/// <summary>
	/// A type other than these three gives 0, which greys out and disables the button.
	/// </summary>
	private int GetQuantity() {
		int value = 0;

		if (type == ItemConsumable.Type.ExtraLife) {
			value = Global.ExtraLife;
		} else if (type == ItemConsumable.Type.Magnet) {
			value = Global.Magnet;
		} else if (type == ItemConsumable.Type.FullEnergy) {
			value = Global.FullEnergy;
		}

		return value;
	}

	public void Select() {
		// Each toggle adds or removes exactly one entry, so the list keeps one entry per selected
		// button.
		selected = !selected;

		selectedSprite.enabled = selected;
		quantity.enabled = !selected;

		if (selected) {
			controller.AddConsumable(type);
			SoundController.PlaySound(SoundFX.SelectPowerUp);
		} else {
			controller.RemoveConsumable(type);
		}
	}
}
