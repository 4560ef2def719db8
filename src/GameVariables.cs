/*
 * Loads tuning numbers from the "GameVariables" XML resource in Awake. Static getters read them
 * through the singleton, so Awake must run before any getter is used. Character copies most of
 * these values in Start. The speed gain per point comes from the velPerDistance tier that holds
 * the current points.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class GameVariables : Singleton<GameVariables>
{
    public AllVariables gameVariables;

    public static float TimeToResume
    {
        get { return Instance.gameVariables.otherVariables.timeToResume; }
    }

    public static float TimeToContinue
    {
        get { return Instance.gameVariables.otherVariables.timeToContinue; }
    }

    public static float TimeToSpawnFirstBlock
    {
        get { return Instance.gameVariables.otherVariables.timeToSpawnFirstBlock; }
    }

    public static float InitialVel
    {
        get { return Instance.gameVariables.characterVariables.initialVel; }
    }

    public static float MaxVel
    {
        get { return Instance.gameVariables.characterVariables.maxVel; }
    }

    /// <summary>
    /// Spreads the tier's vel over its point span. For example, tier 0–100 with vel 2 gives 0.02
    /// per point, so climbing the whole tier adds 2 to the desired speed. The first matching tier
    /// wins, and points outside every tier give 0.
    /// </summary>
    public static float VelPerDistance
    {
        get 
        {
            float vel = 0;

            for(byte i = 0;i < Instance.gameVariables.characterVariables.velPerDistance.Length; i++)
            {
                if (Character.Points >= Instance.gameVariables.characterVariables.velPerDistance[i].minPoints && Character.Points < Instance.gameVariables.characterVariables.velPerDistance[i].maxPoints)
                {
                    vel = Instance.gameVariables.characterVariables.velPerDistance[i].vel;
                    // A match needs maxPoints above minPoints, so this divisor is always positive.
                    vel /= Instance.gameVariables.characterVariables.velPerDistance[i].maxPoints - Instance.gameVariables.characterVariables.velPerDistance[i].minPoints;
                    break;
                }
            }

            return vel;
        }
    }

    public static float DashVel
    {
        get { return Instance.gameVariables.characterVariables.dashVel; }
    }

    public static float DashTime
    {
        get { return Instance.gameVariables.characterVariables.dashTime; }
    }

    public static float DropTime
    {
        get { return Instance.gameVariables.characterVariables.dropTime; }
    }

    public static float MaxEnergy
    {
        get { return Instance.gameVariables.characterVariables.maxEnergy; }
    }

    public static float EnergyFromCoin
    {
        get { return Instance.gameVariables.characterVariables.energyFromCoin; }
    }

    public static float WaterVel
    {
        get { return Instance.gameVariables.characterVariables.waterVel; }
    }

    public static float WaterConstantVel
    {
        get { return Instance.gameVariables.characterVariables.waterConstantVel; }
    }

    void Awake()
    {
        gameVariables = AllVariables.LoadFromText(((TextAsset)Resources.Load("GameVariables")).text);
    }
}

/// <summary>
/// Uses the same root name as GameBalance but reads its own resource.
/// </summary>
[System.Serializable]
[XmlRoot("balance")]
public class AllVariables
{
    [XmlElement("game")]
    public OtherVariables otherVariables;
    [XmlElement("character")]
    public CharacterVariables characterVariables;

    public static AllVariables LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(AllVariables));

        // The result is returned unchanged, with no regrouping step as in GameBalance.
        AllVariables o = serializer.Deserialize(new StringReader(text)) as AllVariables;

        return o;
    }
}

[System.Serializable]
public class CharacterVariables
{
    public float initialVel;
    public float maxVel;
    [XmlArray("velPerDistance")]
    [XmlArrayItem("tier")]
    public VelPerDistance[] velPerDistance;
    public float dashVel;
    public float dashTime;
    public float dropTime;
    public float maxEnergy;
    public float energyFromCoin;
    public float waterVel;
    public float waterConstantVel;
}

[System.Serializable]
public class OtherVariables
{
    public float timeToResume;
    public float timeToContinue;
    public float timeToSpawnFirstBlock;
}

/// <summary>
/// One tier of the velPerDistance array, read as a half-open point range with its total speed gain.
/// </summary>
public class VelPerDistance
{
    public float minPoints;
    public float maxPoints;
    public float vel;
}
