/*
 * Holds a 0 to 1 slow factor; SpawnHandler writes it as one minus the block's value.
 */
using UnityEngine;

public class Moss : MonoBehaviour {

	[TooltipAttribute ("i.e. 0.8 = character with 20% of vel")]
	[Range (0, 1)] public float slowAmount;
}
