/*
 * Upgrade card: apply adds 200 to the attackSpeed passed to boss base bullets.
 */
using UnityEngine;

public class BossProjectileSpeed : UpgradeCardBase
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
        boss.attackSpeed += 200;
    }
}
