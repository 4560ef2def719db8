using UnityEngine;

public class BackgroundSelect : MonoBehaviour 
{
    [SerializeField]
    private int price;
    public BackgroundSelection.Backgrounds type;
    public string name;

    public int Price
    {
        get
        {
            return price;
        }
    }

    public bool IsUnlocked
    {
        get
        {
            // SkullIsland is always unlocked; the others read the "<type>_unlocked" key, and only a stored
            // 1 counts as unlocked.
            return type == BackgroundSelection.Backgrounds.SkullIsland ? true : PlayerPrefs.GetInt(type + BackgroundSelection.UNLOCKED, 0) == 1;
        }
    }
}
