using UnityEngine;
using UnityEngine.UI;

public class SaveExample : MonoBehaviour
{

    public Text goldText;
    public Text levelText;

    // Use this for initialization
    void Start()
    {
        // Adding zero reads the stored values and fills both labels without changing them.
        ChangeGold(0);
        ChangeLevel(0);
    }
    /// <summary>
    /// Save/Load new value in gold variable
    /// </summary>
    /// <param name="gold"></param>
    public void ChangeGold(int gold)
    {
        // gold is an amount to add, not a new total. If 10 is stored, a call with 5 saves 15.
        int PlayerGold = SaveManager.Instance.GetInt("Gold", 0) + gold;
        goldText.text = "Gold: " + PlayerGold;
        SaveManager.Instance.SetInt("Gold", PlayerGold);
    }

    /// <summary>
    /// Save/Load new value in level variable
    /// </summary>
    /// <param name="level"></param>
    public void ChangeLevel(int level)
    {
        int PlayerLevel = SaveManager.Instance.GetInt("Level", 0) + level;
        levelText.text = "Level: " + PlayerLevel;
        SaveManager.Instance.SetInt("Level", PlayerLevel);
    }

    /// <summary>
    /// Delete save
    /// </summary>
    public void DeleteSave()
    {
        SaveManager.Instance.DeleteAll();
        // After DeleteAll the reads fall back to 0, so both labels show zero.
        ChangeGold(0);
        ChangeLevel(0);
    }
}
