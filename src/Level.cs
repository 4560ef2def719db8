/*
 * Serializable record of a player level: localization name key, skulls and coin reward.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
	public string name;
	public int skulls;
	public int reward;
}
