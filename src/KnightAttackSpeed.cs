/*
 * Upgrade card: apply lowers the player's attackCD by a fifth of its current value, so picks
 * compound: 1 becomes 0.8, then 0.64.
 */
using UnityEngine;

public class KnightAttackSpeed : UpgradeCardBase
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
        player.attackCD -= player.attackCD * 0.2f;
    }
}
