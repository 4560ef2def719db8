/*
 * Static counters for owned consumables, the best score and a lottery value, each read from and
 * written straight to PlayerPrefs under its own key, defaulting to 0 when never set.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
	const string EXTRA_LIFE = "extralife";
	const string MAGNET = "magnet";
	const string FULL_ENERGY = "fullenergy";
	const string HIGH_SCORE = "highscore";
	const string LOTTERY_VALUE = "lotteryValue";

	/// <summary>
	/// An increment such as Global.ExtraLife++ is a read followed by a write of the new value.
	/// </summary>
	public static int ExtraLife { get{ return PlayerPrefs.GetInt(EXTRA_LIFE, 0); } set{ PlayerPrefs.SetInt(EXTRA_LIFE, value); } }
	public static int Magnet { get{ return PlayerPrefs.GetInt(MAGNET, 0); } set{ PlayerPrefs.SetInt(MAGNET, value); } }
	public static int FullEnergy { get{ return PlayerPrefs.GetInt(FULL_ENERGY, 0); } set{ PlayerPrefs.SetInt(FULL_ENERGY, value); } }
	public static float HighScore { get{ return PlayerPrefs.GetFloat(HIGH_SCORE, 0); } set{ PlayerPrefs.SetFloat(HIGH_SCORE, value); } }
	public static int LotteryValue { get{ return PlayerPrefs.GetInt(LOTTERY_VALUE, 0); } set{ PlayerPrefs.SetInt(LOTTERY_VALUE, value); } }
}
