/*
 * Upgrade card: apply enables boss big bullets and changes which boss cards the picker offers.
 */
using UnityEngine;

public class BossBigBulletUnlock : UpgradeCardBase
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
        boss.bigBulletunlocked = true;
    }
}
