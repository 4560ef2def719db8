/*
 * Keeps the consumable types picked for the next run in a static list, so UpgradesSelected can
 * still read them after this component is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsumablesSelectController : MonoBehaviour
{
	/// <summary>
	/// Remove drops only the first matching entry, so two entries of the same type need two
	/// removals.
	/// </summary>
	private static List<ItemConsumable.Type> upgradesSelected = new List<ItemConsumable.Type>();

	private static ConsumablesSelectController instance;

	public static List<ItemConsumable.Type> UpgradesSelected
	{
		get {
			return upgradesSelected;
		}
	}

	public static ConsumablesSelectController Instance
	{
		get { 
			return instance;
		}
	}

	void Start() {
		instance = this;
		Clear();
	}

	public void Clear() {
		upgradesSelected.Clear();
	}

	public void AddConsumable(ItemConsumable.Type consumable) {
		upgradesSelected.Add(consumable);
	}

	public void RemoveConsumable(ItemConsumable.Type consumable) {
		upgradesSelected.Remove(consumable);
	}
}
