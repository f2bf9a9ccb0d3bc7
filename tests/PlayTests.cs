using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Plays the game through the example's scenes, one test for each thing a player does.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void MainMenuOpensPanelsBeginsAndQuits()
    {
        Load(0);
        MenuManager menu = Object.FindObjectsOfType<MenuManager>().Single();
        Assert.True(Program.Execute("click CreditMenu"));
        Assert.True(menu.Credit.activeSelf);
        Program.Execute("key Escape");
        Run(1);
        Assert.False(menu.Credit.activeSelf);
        Program.Execute("click rule");
        Program.Execute("key Escape");
        Run(1);
        Assert.False(menu.rules.activeSelf);
        Program.Execute("click begin");
        Run(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Load(0);
        Program.Execute("click quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void KnightMovesThenDashesThroughBossShotsAndCoolsDown()
    {
        Input.axes["Vertical"] = 1;
        Run(10);
        Assert.Equal(1.2f, knight.transform.position.y, 3);
        Assert.True(knight.anim.GetBool("Moving"));
        Input.axes["Vertical"] = 0;
        Run(1);
        Assert.False(knight.anim.GetBool("Moving"));

        Fire(boss.projectilePrefabs[0].GetComponent<ProjectileBase>(), new Vector2(-6, 3), Vector2.zero, 4, true);
        Input.PressKey(KeyCode.LeftShift);
        Run(12);
        // The dash kept the last direction, up, and went 4 units through the boss shot.
        Assert.Equal(5.2f, knight.transform.position.y, 2);
        // The dash went through the boss shot without harm, so health is still 20.
        Assert.Equal(20, knight.CurrentHealth);
        Assert.InRange(knight.dashSlider.value, 0, 0.1f);
        // A second dash during the cooldown does nothing, and the knight stays at 5.2.
        Input.PressKey(KeyCode.LeftShift);
        Run(100);
        Assert.Equal(5.2f, knight.transform.position.y, 2);
        Assert.InRange(knight.dashSlider.value, 0.5f, 0.7f);
        Run(80);
        Assert.Equal(1, knight.dashSlider.value);
    }

    [Fact]
    public void KnightBulletsHurtTheBossAndItsHealthBar()
    {
        RunUntil(() => boss.CurrentHealth < 30);
        // The bar follows health at once: both read 28 after the hit that ends RunUntil.
        Assert.Equal(28, boss.CurrentHealth);
        Assert.Equal(28, boss.healthBar.slider.value);
    }

    [Fact]
    public void ComputerBossReloadsFiresVolleysAndBigBulletsThatHurtTheKnight()
    {
        Assert.Equal(0, boss.currentVolley);
        Run(190);
        // The computer boss starts with an empty volley and fires nothing in the first 190 frames.
        // Twenty frames later it holds 3 or 4 shots.
        Assert.DoesNotContain(Object.FindObjectsOfType<ProjectileBase>(), p => p.fromBoss);
        Run(20);
        Assert.InRange(boss.currentVolley, 3, 4);
        RunUntil(() => knight.CurrentHealth < 20);
        // The first hit takes the knight from 20 to 16, and the bar shows the same.
        Assert.Equal(16, knight.CurrentHealth);
        Assert.Equal(16, knight.healthBar.slider.value);

        boss.bigBulletunlocked = true;
        RunUntil(() => Object.FindObjectsOfType<BigBullet>().Length > 0);
        // One big bullet arrives as bigBulletSize pieces at once.
        Assert.Equal(boss.bigBulletSize, Object.FindObjectsOfType<BigBullet>().Length);
    }

    [Fact]
    public void ProjectilesEndOnWallsFightTheOtherSideAndBigPiecesAge()
    {
        ProjectileBase knightBullet = knight.projectiles[0];
        ProjectileBase bossBullet = boss.projectilePrefabs[0].GetComponent<ProjectileBase>();
        ProjectileBase piece = boss.projectilePrefabs[1].GetComponent<ProjectileBase>();
        // A reload this long keeps the boss from firing, so only the projectiles fired here are in
        // play.
        boss.reloadCD = 1000;

        ProjectileBase toWall = Fire(knightBullet, new Vector2(0, 5), new Vector2(0, 1), 2, false);
        ProjectileBase shot = Fire(bossBullet, new Vector2(0, -3), new Vector2(-1, 0), 4, true);
        Fire(knightBullet, new Vector2(-2, -3), Vector2.right, 2, false);
        ProjectileBase aging = Fire(piece, new Vector2(0, -6), Vector2.zero, 1, true);
        Run(10);
        // The knight bullet fired upwards from y 5 ended on the top wall, whose inner edge is at y
        // 7.
        Assert.DoesNotContain(toWall.gameObject, PlayerLoop.objects);
        Assert.Equal(2, shot.health);
        // The knight bullet fired at the boss shot is gone, and the shot lives on at 2 health.
        Assert.DoesNotContain(Object.FindObjectsOfType<Bullet>(), b => !b.fromBoss && b.transform.position.y < -2);

        Fire(piece, knight.transform.position, Vector2.zero, 1, true);
        Run(1);
        // A still piece on the knight takes 1 health.
        Assert.Equal(19, knight.CurrentHealth);
        Run(480);
        // The still piece at y -6 stays clear of the bottom wall at y -7. It lasts past 491 frames
        // but not past 511.
        Assert.Contains(aging.gameObject, PlayerLoop.objects);
        Run(20);
        Assert.DoesNotContain(aging.gameObject, PlayerLoop.objects);
    }

    [Fact]
    public void KnightRoundWonOffersTwoBossCardsAndThePickStartsTheBossRound()
    {
        // The 30 damage wins the knight round. The knight's lost 5 shows that the next round
        // restores its health.
        boss.TakeDamage(30);
        knight.TakeDamage(5);
        RunUntil(() => GameManager.getState() == GameState.knightUpgradeWait);
        Assert.True(manager.UpgradeCanvas.activeSelf);
        List<UpgradeCardBase> offered = manager.instantiatedUpgrades.ToList();
        Assert.Equal(2, offered.Select(c => c.GetType()).Distinct().Count());
        Assert.All(offered, c => Assert.Contains(manager.bossCardPool, p => p.GetType() == c.GetType()));

        // The left card is offered[0] and the right one is offered[1].
        manager.AddLeftCardToDeck();
        Assert.Equal(offered[0], manager.selectedBossUpgrades.Single());
        Assert.Equal((20, boss.maxHealth), (knight.CurrentHealth, boss.CurrentHealth));
        Assert.Equal(boss.maxHealth, boss.healthBar.slider.value);
        Assert.Equal(GameState.boss, GameManager.getState());
        Assert.False(manager.UpgradeCanvas.activeSelf);
        GameObject swap = manager.SoupSwap.transform.parent.gameObject;
        Assert.True(swap.activeSelf);
        Run(20);
        // The swap tween is partway through after 20 frames and done by 40, when the scale is back
        // and the panel is hidden.
        Assert.InRange(manager.SoupSwap.transform.localScale.x, 2, 9);
        Run(20);
        Assert.False(swap.activeSelf);
        Assert.Equal(new Vector3(10, 10, 1), manager.SoupSwap.transform.localScale);
        Assert.DoesNotContain(offered[1].gameObject, PlayerLoop.objects);
    }

    [Fact]
    public void BossRoundFollowsTheMouseButtonsAndCooldowns()
    {
        StartBossRound();
        boss.bigBulletunlocked = true;
        int volley = boss.currentVolley;
        Assert.Equal(5, volley);
        Input.mousePosition = new Vector3(0, 7);
        Input.PressMouse(0, true);
        Run(2);
        Bullet shot = Object.FindObjectsOfType<Bullet>().Single(b => b.fromBoss);
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.y > 0);
        // One shot each attackCD: the timer passes 0.2 s on the eleventh frame.
        Run(9);
        Assert.Equal(volley - 1, boss.currentVolley);
        Run(11 * volley);
        Assert.Equal(0, boss.currentVolley);
        Input.PressMouse(0, false);
        Run(100);
        // Reloading starts on release: the bar is about half full after 100 frames and the volley
        // is full by 210.
        Assert.InRange(boss.bulletSlider.value, 0.4f, 0.6f);
        Run(110);
        Assert.Equal(boss.maxVolley, boss.currentVolley);
        Assert.Equal(1, boss.bulletSlider.value);

        Input.PressMouse(1, true);
        Run(2);
        Assert.Equal(boss.bigBulletSize, Object.FindObjectsOfType<BigBullet>().Length);
        // A big bullet leaves on the press and empties its cooldown bar.
        Assert.InRange(boss.bigBulletSlider.value, 0, 0.1f);
        Run(150);
        Assert.InRange(boss.bigBulletSlider.value, 0.5f, 0.7f);
        // Held down, the next big bullet leaves once the 5 s cooldown is over.
        Run(110);
        Assert.InRange(boss.bigBulletSlider.value, 0, 0.2f);
    }

    [Fact]
    public void BossRoundWonOffersKnightCardsAndTheKnightRoundComesBack()
    {
        StartBossRound();
        knight.TakeDamage(knight.CurrentHealth);
        RunUntil(() => GameManager.getState() == GameState.bossUpgradeWait);
        List<UpgradeCardBase> offered = manager.instantiatedUpgrades.ToList();
        Assert.Equal(2, offered.Select(c => c.GetType()).Distinct().Count());
        Assert.All(offered, c => Assert.Contains(manager.knightCardPool, p => p.GetType() == c.GetType()));
        manager.AddRightCardToDeck();
        Assert.Equal(offered[1], manager.selectedKnightUpgrades.Single());
        Assert.Equal(GameState.knight, GameManager.getState());
        // The knight round starts the boss with an empty volley and brings the knight back to
        // life.
        Assert.Equal(0, boss.currentVolley);
        Assert.False(knight.dead);
    }

    [Fact]
    public void EachCardAppliesItsEffect()
    {
        var effects = new Dictionary<Type, (Func<float> stat, float after)>
        {
            [typeof(KnightAttackSpeed)] = (() => knight.attackCD, 0.8f),
            [typeof(KnightDamageCard)] = (() => knight.damage, 4),
            [typeof(KnightDashCD)] = (() => knight.dashCD, 2.8f),
            [typeof(KnightDashDuration)] = (() => knight.dashTime, 0.25f),
            [typeof(KnightDashForce)] = (() => knight.dashForce, 27),
            [typeof(KnightHealthCard)] = (() => knight.healthBar.slider.maxValue + knight.maxHealth, 80),
            [typeof(KnightSpeed)] = (() => knight.speed, 360),
            [typeof(BossBaseAttackSpeed)] = (() => boss.reloadCD, 3.2f),
            [typeof(BossDamageCard)] = (() => boss.damage, 9),
            [typeof(BossHealthCard)] = (() => boss.healthBar.slider.maxValue + boss.maxHealth, 100),
            [typeof(BossMaxVolley)] = (() => boss.maxVolley, 7),
            [typeof(BossProjectileSpeed)] = (() => boss.attackSpeed, 1200),
            [typeof(BossBigBulletUnlock)] = (() => boss.bigBulletunlocked ? 1 : 0, 1),
            [typeof(BossBigBulletCD)] = (() => boss.attackBigCD, 4.5f),
            [typeof(BossBigBulletDamage)] = (() => boss.bigBulletDamage, 2),
        };
        manager.UpgradeCanvas.SetActive(true);
        List<UpgradeCardBase> cards = manager.knightCardPool.Concat(manager.bossCardPool)
            .Select(card => Object.Instantiate(card, new Vector3(0, 0), Quaternion.identity, manager.UpgradeCanvas.transform)).ToList();
        Run(1);
        Assert.Equal(15, cards.Count);
        foreach (UpgradeCardBase card in cards)
        {
            card.apply();
            // Every card changes a different stat, so each "after" value is the one-card result
            // whatever the order.
            Assert.Equal(effects[card.GetType()].after, effects[card.GetType()].stat(), 3);
        }
    }

    [Fact]
    public void RoundLostShowsTheDeathScreenStopsTimeAndRetries()
    {
        RunUntil(() => manager.DeathScreen.activeSelf);
        Assert.True(knight.dead);
        // A lost round stops time, and with timeScale 0 the held input moves nothing.
        Assert.Equal(0, Time.timeScale);
        Vector3 frozen = knight.transform.position;
        Input.axes["Horizontal"] = 1;
        Run(10);
        Assert.Equal(frozen, knight.transform.position);

        Program.Execute("click retry");
        Run(1);
        Assert.False(manager.DeathScreen.activeSelf);
        Assert.Equal((1f, 20, GameState.knight), (Time.timeScale, knight.CurrentHealth, GameManager.getState()));
        // Quit only sets the request, so the test can still return to the menu.
        Program.Execute("click quit");
        Assert.True(Application.quitRequested);
        Program.Execute("click ReturnToMainMenu");
        Run(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapePausesAndResumeGoesOn()
    {
        Input.axes["Horizontal"] = 1;
        Input.PressKey(KeyCode.Escape);
        Run(1);
        Assert.True(manager.pauseMenu.activeSelf);
        Vector3 paused = knight.transform.position;
        Run(10);
        Assert.Equal(paused, knight.transform.position);
        Input.PressKey(KeyCode.Escape);
        Run(1);
        Assert.False(manager.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Input.PressKey(KeyCode.Escape);
        Run(1);
        // Resume unpauses as Escape does. The held input then carries the knight more than 1 unit.
        manager.Resume();
        Run(10);
        Assert.False(manager.pauseMenu.activeSelf);
        Assert.True(knight.transform.position.x > paused.x + 1);
    }
}
