/*
 * Reads balance XML, whose rows are flat lists, and then folds them into nested lists. A row with
 * a non-negative id (blocks) or minPoints (tiers) starts a group. Rows that follow with a negative
 * value add their entry to that group and are then removed from the list. Obstacle values come
 * from a pipe-separated string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[System.Serializable]
[XmlRoot("balance")]
public class GameBalance
{
    [XmlArray("obstacles")]
    [XmlArrayItem("obstacle")]
    public List<Obstacle> obstacles;
    [XmlArray("blocks")]
    [XmlArrayItem("block")]
    public List<Block> blocks;
    [XmlArray("tiers")]
    [XmlArrayItem("tier")]
    public List<Tier> tiers;
    [XmlArray("resttiers")]
    [XmlArrayItem("tier")]
    public List<RestTier> restTiers;

    /// <summary>
    /// A Deserialize failure throws, so ArrangeArrays only ever sees a parsed object.
    /// </summary>
    public static GameBalance LoadFromText(string text) 
    {
        XmlSerializer serializer = new XmlSerializer(typeof(GameBalance));

        GameBalance o = serializer.Deserialize(new StringReader(text)) as GameBalance;

        o.ArrangeArrays();

        return o;
    }

    /// <summary>
    /// The header row adds its own entry as well. For example, rows [id 3 obstacle 7, id −1
    /// obstacle 8, id 4 obstacle 2] become block 3 holding 7 and 8, and block 4 holding 2. Each
    /// list must start with a header row, or the group is still null when the first entry is added.
    /// </summary>
    void ArrangeArrays()
    {
        Block blockObj = null;
        for (int i = 0; i < blocks.Count; i++)
        {
            Block item = blocks[i];

            // id defaults to −1, so a row without an id is a continuation row.
            if (item.id >= 0)
                blockObj = item;

            blockObj.obstacles.Add(new BlockObstacles(item.obstacleID, item.distance, item.side));

            if (item.id < 0)
            {
                // Removing shifts the list, so i is stepped back to revisit the same index.
                blocks.Remove(item);
                i--;
            }
        }

        Tier tierObj = null;
        for (int i = 0; i < tiers.Count; i++)
        {
            Tier item = tiers[i];

            if (item.minPoints >= 0)
                tierObj = item;

            tierObj.blocks.Add(new TierBlocks(item.blockID, item.chance));

            if(item.minPoints < 0)
            {
                tiers.Remove(item);
                i--;
            }
        }

        RestTier restTierObj = null;
        for (int i = 0; i < restTiers.Count; i++)
        {
            RestTier item = restTiers[i];

            if (item.minPoints >= 0)
                restTierObj = item;

            restTierObj.blocks.Add(new TierBlocks(item.blockID, item.chance));

            if (item.minPoints < 0)
            {
                restTiers.Remove(item);
                i--;
            }
        }
    }
}

[System.Serializable]
public class Obstacle
{
    public int id;
    public Type item;
    /// <summary>
    /// Pipe-separated floats, e.g. "1.5|2" gives [1.5, 2], read with a dot whatever the device's culture.
    /// </summary>
    [XmlElement("valores")]
    public string Valores
    {
        get { return _valuesLoaded; }
        set
        {
            _valuesLoaded = value;
            // An empty string leaves values as it was, and a part that is not a float makes
            // float.Parse throw.
            if(_valuesLoaded != string.Empty)
                values = _valuesLoaded.Split('|').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }
    }
    public float[] values;
    private string _valuesLoaded;

    public enum Type
    {
        Obstacle = 0,
        Enemy = 1,
        EnemyFollow = 2,
        Barrel = 3,
        BarrelFollow = 4,
        Moss = 5,
        Coin = 6
    }
}

[System.Serializable]
public class Block
{
    /// <summary>
    /// −1 marks a continuation row until ArrangeArrays folds it into the block above.
    /// </summary>
    public int id = -1;
    [HideInInspector]
    public int obstacleID;
    [HideInInspector]
    public float distance;
    [HideInInspector]
    public Side side;
    public List<BlockObstacles> obstacles = new List<BlockObstacles>();

    public enum Side
    {
        Left = 0,
        Right = 1,
        Random = 2
    }
}

[System.Serializable]
public class BlockObstacles
{
    public int obstacleID;
    public float distance;
    public Block.Side side;

    public BlockObstacles() { }

    public BlockObstacles(int obstacleID, float distance, Block.Side side)
    {
        this.obstacleID = obstacleID;
        this.distance = distance;
        this.side = side;
    }

    /// <summary>
    /// Looks the obstacle up again on every read and gives null when the id is absent.
    /// </summary>
    public Obstacle ObstacleParameters
    {
        get
        {
            return Balance.GetObstacleByID(this.obstacleID);
        }
    }
}

[System.Serializable]
public class Tier
{
    [HideInInspector]
    public int blockID;
    [HideInInspector]
    public float chance;

    /// <summary>
    /// A row keeping −1 here is a continuation row; kept tiers match points in [minPoints,
    /// maxPoints).
    /// </summary>
    public int minPoints = -1;
    public int maxPoints = -1;
    public List<TierBlocks> blocks = new List<TierBlocks>();
}

[System.Serializable]
public class RestTier
{
    [HideInInspector]
    public int blockID;
    [HideInInspector]
    public float chance;

    public int minPoints = -1;
    public int maxPoints = -1;
    /// <summary>
    /// Returned by RestBlockIdleCount for the matching rest tier.
    /// </summary>
    public int betweenBlocks = -1;
    public List<TierBlocks> blocks = new List<TierBlocks>();
}

[System.Serializable]
public class TierBlocks
{
    public int blockID;
    public float chance;

    public TierBlocks() { }

    public TierBlocks(int blockID, float chance)
    {
        this.blockID = blockID;
        this.chance = chance;
    }
}
