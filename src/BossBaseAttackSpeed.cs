/*
 * Upgrade card: apply cuts the boss reloadCD by a fifth of its current value, so 4 becomes 3.2.
 */
using UnityEngine;

public class BossBaseAttackSpeed : UpgradeCardBase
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
        boss.reloadCD -= boss.reloadCD * 0.2f;
    }
}
