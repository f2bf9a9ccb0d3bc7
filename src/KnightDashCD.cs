/*
 * Upgrade card: apply lowers the player's dashCD by 20 percent of its current value.
 */
using UnityEngine;

public class KnightDashCD : UpgradeCardBase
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
        player.dashCD -= player.dashCD * 0.2f;
    }
}
