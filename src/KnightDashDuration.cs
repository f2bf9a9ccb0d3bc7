/*
 * Upgrade card: apply adds 0.05 to the player's dashTime on each pick.
 */
using UnityEngine;

public class KnightDashDuration : UpgradeCardBase
{
    public override void Start()
    {
        base.Start();
    }


    void Update()
    {

    }

    public override void apply()
    {
        player.dashTime += 0.05f;
    }
}
