/*
 * Upgrade card: apply adds 7 to the player's dashForce on each pick.
 */
using UnityEngine;

public class KnightDashForce : UpgradeCardBase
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
        player.dashForce += 7;
    }
}
