/*
 * Upgrade card: apply adds 5 to the boss damage used by base bullets.
 */
using UnityEngine;

public class BossDamageCard : UpgradeCardBase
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
        boss.damage += 5;
    }
}
