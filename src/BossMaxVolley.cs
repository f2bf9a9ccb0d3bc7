/*
 * Upgrade card: apply adds two base shots to each boss volley before reloading.
 */
using UnityEngine;

public class BossMaxVolley : UpgradeCardBase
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
        boss.maxVolley += 2;
    }
}
