using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void NextStateRunsTheRoundCycleAndBack()
    {
        // Six calls starting from knight should pass through both upgrade screens and end back at
        // knight.
        GameManager.setState(GameState.knight);
        foreach (GameState expected in new[] { GameState.knightUpgrade, GameState.knightUpgradeWait, GameState.boss,
            GameState.bossUpgrade, GameState.bossUpgradeWait, GameState.knight })
        {
            GameManager.nextState();
            Assert.Equal(expected, GameManager.getState());
        }
    }

    [Fact]
    public void CardPickerOffersTheBigBulletCardsOnlyOnceUnlocked()
    {
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Offered(GameState.knightUpgrade));
        boss.bigBulletunlocked = true;
        // Once unlocked, knight screens offer 6 and 7 in place of 5, and boss screens add 6.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 6, 7 }, Offered(GameState.knightUpgrade));
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, Offered(GameState.bossUpgrade));
    }

    // The pool indices offered over many upgrade screens; the two cards of one screen always differ.
    private IEnumerable<int> Offered(GameState upgrade)
    {
        var seen = new SortedSet<int>();
        // Forty screens give every card in the pool a chance to appear.
        for (int i = 0; i < 40; i++)
        {
            GameManager.setState(upgrade);
            Run(1);
            Assert.NotEqual(manager.leftCard, manager.rightCard);
            seen.UnionWith(new[] { manager.leftCard, manager.rightCard });
            manager.instantiatedUpgrades.Clear();
        }
        return seen;
    }

    [Fact]
    public void HealthClampsToItsBoundsAndDeathComesAtZero()
    {
        knight.CurrentHealth = 50;
        // Setting 50 reads back 20, so the setter caps at the maximum.
        Assert.Equal(20, knight.CurrentHealth);
        knight.TakeDamage(8);
        Assert.Equal((12, false), (knight.CurrentHealth, knight.dead));
        knight.upgradeHealth(40);
        // Raising the maximum to 40 changes only the bar's maximum, not the current health.
        Assert.Equal((12, 40f), (knight.CurrentHealth, knight.healthBar.slider.maxValue));
        knight.TakeDamage(30);
        // Damage past zero stops at 0 and marks the knight dead.
        Assert.Equal((0, true, 0f), (knight.CurrentHealth, knight.dead, knight.healthBar.slider.value));
    }

    [Fact]
    public void ComputerKnightWandersTurnsFromObstaclesAndDashesThroughBossShots()
    {
        StartBossRound();
        Run(2);
        Vector3 start = knight.transform.position;
        Run(20);
        Assert.NotEqual(start, knight.transform.position);

        // A wall ahead reverses the walk.
        knight.randomWalkDuration = 100;
        // At x -10.5 and facing left, a wall is directly ahead.
        knight.transform.position = new Vector3(-10.5f, 0);
        knight.direction = new Vector2(-1, 0);
        Run(1);
        Assert.Equal(new Vector2(1, 0), knight.direction);

        // A boss shot ahead turns it a quarter.
        ProjectileBase bossBullet = boss.projectilePrefabs[0].GetComponent<ProjectileBase>();
        knight.transform.position = new Vector3(0, -4);
        knight.direction = new Vector2(-1, 0);
        Fire(bossBullet, new Vector2(-1.5f, -4), Vector2.zero, 4, true);
        Run(1);
        // An x of zero means a quarter turn, and the trail is still off, so no dash yet.
        Assert.Equal(0, knight.direction.x, 3);
        Assert.False(knight.tr.emitting);

        // A boss shot on its right starts the dash.
        Fire(bossBullet, (Vector2)knight.transform.position + new Vector2(0.8f, 0), Vector2.zero, 4, true);
        Run(1);
        Assert.True(knight.tr.emitting);
    }
}
