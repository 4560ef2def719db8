/*
 * Chooses the next level block from balance data that Awake loads out of the "Balance" text
 * resource, based on the character's current points. Tiers cover the half-open point range
 * [minPoints, maxPoints). The first tier whose range holds Character.Points supplies a weighted
 * list of block ids, and one uniform roll walks that list cumulatively to pick an id. A linear id
 * search then turns that id into a Block. Rest tiers are picked the same way and also supply the
 * betweenBlocks count.
 */
using UnityEngine;

public class Balance : Singleton<Balance>
{
    public GameBalance gameBalance;

    /// <summary>
    /// Returns betweenBlocks of the first rest tier whose range holds the current points, or 0 when
    /// none does, for example when the points exceed every maxPoints.
    /// </summary>
    public static int RestBlockIdleCount
    {
        get
        {
            int resultIdleCount = 0;
            foreach (RestTier t in Instance.gameBalance.restTiers)
            {
                if (Character.Points >= t.minPoints && Character.Points < t.maxPoints)
                {
                    resultIdleCount = t.betweenBlocks;
                    break;
                }
            }

            return resultIdleCount;
        }
    }

    /// <summary>
    /// Gives null when no rest tier matches, when the roll is not below the running sum of chances
    /// (chances summing to 0.8 with a roll of 0.9), or when the picked id has no block. Only the
    /// first matching tier is ever rolled.
    /// </summary>
    public static Block SortRestBlock()
    {
        Block result = null;
        foreach (RestTier t in Instance.gameBalance.restTiers)
        {
            if (Character.Points >= t.minPoints && Character.Points < t.maxPoints)
            {
                float percentage = Random.Range(0f, 1f);
                float acc = 0f;
                foreach (TierBlocks blk in t.blocks)
                {
                    // Cumulative roll: with chances 0.2, 0.5, 0.3 a roll of 0.6 is not below 0.2 but
                    // is below 0.7, so the second block is picked.
                    if (percentage < blk.chance + acc)
                    {
                        result = GetBlockByID(blk.blockID);
                        break;
                    }

                    acc += blk.chance;
                }

                break;
            }
        }

        // With a null result the null-conditional makes the logged id empty instead of throwing.
        Debug.Log("Block sorted: " + result?.id);

        return result;
    }

    /// <summary>
    /// Linear scan that returns the first obstacle with the id, so with duplicate ids the earlier
    /// entry wins; a missing id logs an error and returns null.
    /// </summary>
    public static Obstacle GetObstacleByID(int obstacleID)
    {
        for (int i = 0; i < Instance.gameBalance.obstacles.Count; i++)
        {
            if (Instance.gameBalance.obstacles[i].id == obstacleID)
            {
                return Instance.gameBalance.obstacles[i];
            }
        }

        Debug.LogError("Couldn't find obstacle with id " + obstacleID);

        return null;
    }

    /// <summary>
    /// Same first-match scan over blocks; callers get null and an error log when the id is absent.
    /// </summary>
    public static Block GetBlockByID(int blockID)
    {
        for (int i = 0; i < Instance.gameBalance.blocks.Count; i++)
        {
            if (Instance.gameBalance.blocks[i].id == blockID)
            {
                return Instance.gameBalance.blocks[i];
            }
        }

        Debug.LogError("Couldn't find block with id " + blockID);

        return null;
    }

    /// <summary>
    /// Same weighted pick as SortRestBlock over normal tiers, without the log; returns null when
    /// nothing is picked.
    /// </summary>
    public static Block SortBlock()
    {
        Block result = null;
        foreach (Tier t in Instance.gameBalance.tiers)
        {
            if (Character.Points >= t.minPoints && Character.Points < t.maxPoints)
            {
                float percentage = Random.Range(0f, 1f);
                float acc = 0f;
                foreach (TierBlocks blk in t.blocks)
                {
                    if (percentage < acc + blk.chance)
                    {
                        result = GetBlockByID(blk.blockID);
                        break;
                    }

                    acc += blk.chance;
                }

                break;
            }
        }

        return result;
    }
    /// <summary>
    /// The static members all read Instance.gameBalance, so they need this load to have run first.
    /// </summary>
    void Awake()
    {
        gameBalance = GameBalance.LoadFromText(((TextAsset)Resources.Load("Balance")).text);
    }
}
