/*
 * Upgrade card: apply adds one to the damage given to each big-bullet fragment.
 */
using UnityEngine;

public class BossBigBulletDamage : UpgradeCardBase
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
        boss.bigBulletDamage += 1;
    }
}
