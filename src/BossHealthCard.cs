/*
 * Upgrade card: apply raises boss maximum health by 20 through upgradeHealth, updating its bar.
 */
using UnityEngine;

public class BossHealthCard : UpgradeCardBase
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
        boss.upgradeHealth(boss.maxHealth + 20);
    }
}
