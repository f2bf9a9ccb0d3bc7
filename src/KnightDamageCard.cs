/*
 * Upgrade card: apply adds 2 to the player's damage value.
 */
using UnityEngine;

public class KnightDamageCard : UpgradeCardBase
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
        player.damage += 2;
    }
}
