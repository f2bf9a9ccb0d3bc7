using UnityEngine;

public class KnightHealthCard : UpgradeCardBase
{
    public int healthBonus = 20;
    public override void Start()
    {
        base.Start();
    }
    void Update()
    {

    }

    public override void apply()
    {
        // Raises the maximum by healthBonus. Current health refills after the card is picked.
        player.upgradeHealth(player.maxHealth + healthBonus);
    }
}
