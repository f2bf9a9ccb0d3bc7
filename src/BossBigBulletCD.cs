/*
 * Upgrade card: apply cuts the boss big-bullet cooldown by 10 percent, so 5 becomes 4.5.
 */
using UnityEngine;

public class BossBigBulletCD : UpgradeCardBase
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
        boss.attackBigCD -= boss.attackBigCD * 0.1f;
    }
}
