/*
 * Builds the level ahead of the camera in blocks: two blocks after the game starts and a delay,
 * then one more each time the character reaches the end of a block. Each block is a list of
 * obstacles placed at rising heights from a shared running position, mirrored by side, and closed
 * by a trigger object. The same prefab lookup serves ForceSpawn for one-off spawns. Update
 * recycles the background totems upward as the camera climbs. Every CheckBounds object is
 * destroyed when a dash stops or a revive finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// - Spaws new obstacles when character ends a block
// - Repositions totens
public class SpawnHandler : MonoBehaviour
{
    public float timeToSpawnFirstBlock = 6f;
    public List<Transform> totens;

    public GameObject totemSingle;
    public GameObject enemy;
    public GameObject enemyAggresive;
    public GameObject barrel, barrelFollow;
    public GameObject moss;
    public GameObject coin, superCoin;

    public GameObject trigger;

    bool lastSpawnWasEnemy = false;

    float lastSpawnScale = 0;


	float lastObjectSpawnedPosition = 0;
    int blocksSpawned = 0;

    Transform myCamera;
    float totemHeight;
    float nextHeight;

    void OnDestroy()
    {
        GameController.OnPlayerFinishedRevive -= RemoveAllObstacles;
        Character.OnStopDash -= RemoveAllObstacles;
        Character.OnReachEndOfBlock -= BuildBlock;
        GameController.OnGameStart -= BuildFirstBlocks;
    }

    void Start()
    {
        timeToSpawnFirstBlock = GameVariables.TimeToSpawnFirstBlock;
        myCamera = Camera.main.transform;
        // The totem height is read from the second totem's local y, so the list needs at least two
        // entries and the spacing assumes the first totem sits at zero.
        totemHeight = totens[1].localPosition.y;
        nextHeight = totemHeight;
        Character.OnReachEndOfBlock += BuildBlock;
        Character.OnStopDash += RemoveAllObstacles;
        GameController.OnPlayerFinishedRevive += RemoveAllObstacles;
        GameController.OnGameStart += BuildFirstBlocks;
    }

    void BuildFirstBlocks()
    {
        // Unsubscribing right away means the first blocks are built only on the first game start.
        GameController.OnGameStart -= BuildFirstBlocks;
        StartCoroutine(WaitAndBuildFirstBlocks());
    }

    IEnumerator WaitAndBuildFirstBlocks()
    {
        yield return new WaitForSeconds(timeToSpawnFirstBlock);
        BuildBlock();
        BuildBlock();
    }

    void BuildBlock()
    {
        //Get position of camera based on the first block position
        if (lastObjectSpawnedPosition == 0)
        {
            // Zero marks that nothing has been placed yet, so the first block starts 20% of a
            // screen height above the top of the view.
            lastObjectSpawnedPosition = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.2f, 0)).y;
        }

        Block block = null;
        // After every RestBlockIdleCount normal blocks, a rest block is chosen and the count
        // restarts. With a count of 3 the order is three normal blocks, one rest block, three
        // normal blocks, and so on. The blocksSpawned > 0 check keeps the very first block from
        // being a rest block.
        if (blocksSpawned > 0 && blocksSpawned % Balance.RestBlockIdleCount == 0)
        {
            block = Balance.SortRestBlock();
            blocksSpawned = 0;
        }
        else
        {
            block = Balance.SortBlock();
            blocksSpawned++;
        }
        foreach (var item in block.obstacles)
        {
            var obstacle = item.ObstacleParameters;
            var prefab = GetObstacleObject(obstacle.item, obstacle.values);

            // Each obstacle's distance is measured from the one before it, so positions keep
            // accumulating across blocks.
            lastObjectSpawnedPosition += item.distance;
            var obj = Instantiate(prefab, new Vector3(0, lastObjectSpawnedPosition, 0), Quaternion.identity);
            Vector3 vec = obj.transform.localScale;
            // The side is set through the x scale: 1 for Left, -1 for Right, and either at random
            // for Random. Any other value keeps the prefab's scale.
            if (item.side == Block.Side.Left)
            {
                vec.x = 1f;
            }
            if (item.side == Block.Side.Right)
            {
                vec.x = -1;
            }
            else if (item.side == Block.Side.Random)
            {
                vec.x = Random.Range(0f, 1f) < 0.5f ? -1 : 1;
            }
            obj.transform.localScale = vec;
            
        }

        // The trigger sits at the height of the last obstacle placed.
        Instantiate(trigger, new Vector3(0, lastObjectSpawnedPosition, 0), Quaternion.identity);
    }

    GameObject GetObstacleObject(Obstacle.Type type, float[] values)
    {
        GameObject prefab = null;
        if(type == Obstacle.Type.Obstacle)
        {
            prefab = totemSingle;
        }
        else if(type == Obstacle.Type.Enemy)
        {
            prefab = enemy;
            // Parameters are written onto the prefab itself before it is returned, so the copy
            // that Instantiate makes carries them.
            prefab.GetComponent<Enemy>().vel = values[0];
        }
        else if(type == Obstacle.Type.EnemyFollow)
        {
            prefab = enemyAggresive;
            prefab.GetComponent<Enemy>().vel = values[0];
        }
        else if(type == Obstacle.Type.Barrel)
        {
            prefab = barrel;
            prefab.GetComponent<Barrel>().timeToDrop = values[0];
            prefab.GetComponent<Barrel>().timeToBlink = values[1];
        }
        else if(type == Obstacle.Type.BarrelFollow)
        {
            prefab = barrelFollow;
            prefab.GetComponent<BarrelFollow>().timeToDrop = values[0];
            prefab.GetComponent<BarrelFollow>().timeToBlink = values[1];
            prefab.GetComponent<BarrelFollow>().timeToFollow = values[2];
        }
        else if (type == Obstacle.Type.Moss)
        {
            prefab = moss;
            // The block value is the share of speed removed: 0.2 gives a slowAmount of 0.8.
            prefab.GetComponent<Moss>().slowAmount = 1 - values[0];
        }
        else if (type == Obstacle.Type.Coin)
        {
            var value = (int)values[0];
            // A value of 1 or less picks the normal coin and anything larger picks the super coin,
            // so 5.0 becomes a super coin worth 5. Fractions are truncated first, so 1.9 counts as
            // 1.
            prefab = value <= 1 ? coin : superCoin;
            prefab.GetComponent<Coin>().value = value;
        }
        // A type not matched above returns null.
        return prefab;
    }

    public GameObject ForceSpawn(Obstacle.Type type, float[] values, Block.Side side)
    {
        var prefab = GetObstacleObject(type, values);
        //Get position of camera based on the first block position
        
        var realPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.2f, 0));
        // ForceSpawn places the object directly at 20% of a screen height above the top of the
        // view, without moving the running block position.
        var obj = Instantiate(prefab, new Vector3(0, realPos.y, 0), Quaternion.identity);
        Vector3 vec = obj.transform.localScale;
        if (side == Block.Side.Left)
        {
            vec.x = 1f;
        }
        if (side == Block.Side.Right)
        {
            vec.x = -1;
        }
        else if (side == Block.Side.Random)
        {
            vec.x = Random.Range(0f, 1f) < 0.5f ? -1 : 1;
        }
        obj.transform.localScale = vec;
        return obj;
    }

    void Update()
    {
        if (myCamera.position.y > nextHeight) 
        {
            var firstTran = totens[0];
            // When the camera passes nextHeight, the lowest totem jumps up three totem heights and
            // goes to the end of the list. With a height of 10 and totems at 0, 10 and 20, passing
            // 10 moves the first totem to 30.
            firstTran.position = firstTran.position + new Vector3(0, totemHeight * 3f, 0.01f);
            totens.Remove(firstTran);
            totens.Add(firstTran);
            nextHeight += totemHeight;
        }
    }

    void RemoveAllObstacles()
    {
        // Every object carrying CheckBounds is treated as a spawned obstacle and destroyed.
        foreach (var item in FindObjectsOfType<CheckBounds>())
        {
            Destroy(item.gameObject);
        }
    }
}
