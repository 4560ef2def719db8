/*
 * Names the background music choices, with None as the default value.
 */
using UnityEngine;

public enum Music
{
	None,
	Menu,
	Game
}
