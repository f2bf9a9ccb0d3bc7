/*
 * Upgrade card: apply multiplies the player's speed by 1.2, so repeated picks compound.
 */
using UnityEngine;

public class KnightSpeed : UpgradeCardBase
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
        player.speed = player.speed*1.2f;
    }
}
