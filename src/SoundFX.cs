/*
 * Names sound effect identifiers, with None first so that it is the default value 0.
 */
using UnityEngine;

public enum SoundFX
{
	None,
	AlertBarrel,
	ChestOpening,
	KnockOffEnemy,
	Click,
	CollectCoin,
	SkullFit,
	CharacterCenter,
	LevelUp,
	UnlockCharacter,
	Moss,
	PowerActivated,
	PullEnemy,
	WoodBreaking,
	Reviving,
	SelectPowerUp,
	SuperDash,
	ChangeSide,
	ShipExplosion
}
