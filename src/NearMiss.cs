/*
 * Spawns a feedback icon for a near miss past this obstacle. It does so only while a matching
 * near-miss mission, single or cumulative, is active for the obstacle's kind.
 */
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class NearMiss : MonoBehaviour {

    public Obstacles obstacle;

    public enum Obstacles
    {
        Single,
        Barrel
    }
    public GameObject iconFeedback;
    public Transform spawnPosition;

    private void Start()
    {
        // Without an assigned spawn point, the icon appears at the obstacle itself.
        if (spawnPosition == null)
        {
            spawnPosition = transform;
        }
    }

    public void ShowIcon()
    {
        var show = false;
        if (obstacle == Obstacles.Single)
        {
            if (MissionsController.HasMission(MissionsController.Type.NearMissObstacle) || MissionsController.HasMission(MissionsController.Type.NearMissObstacleCumulative))
            {
                show = true;
            }
        }
        else if (obstacle == Obstacles.Barrel)
        {
            if (MissionsController.HasMission(MissionsController.Type.NearMissBarrel) || MissionsController.HasMission(MissionsController.Type.NearMissBarrelCumulative))
            {
                show = true;
            }
        }
        // The icon is parented to this obstacle, so it moves with it.
        if(show)
            Instantiate(iconFeedback, spawnPosition.position, spawnPosition.rotation, transform);
    }
}
