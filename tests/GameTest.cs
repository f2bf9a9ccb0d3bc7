using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's game scene with a fixed draw and drives it frame by frame.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        Input.axes.Clear();
        Application.quitRequested = false;
        // The physics settings outlive scenes: a dash cut short by the end of a test would leave these ignored.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("BossProjectile"), false);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("CollidableProjectile"), false);
        Load(1);
    }

    protected GameManager manager => Object.FindObjectsOfType<GameManager>().Single();
    protected PlayerController knight => Object.FindObjectsOfType<PlayerController>().Single();
    protected BossController boss => Object.FindObjectsOfType<BossController>().Single();

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Run(1);
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) PlayerLoop.RunFrame();
    }

    protected static void RunUntil(Func<bool> done, int limit = 3000)
    {
        for (int i = 0; i < limit && !done(); i++) PlayerLoop.RunFrame();
        Assert.True(done());
    }

    protected static T Fire<T>(T prefab, Vector2 position, Vector2 direction, int health, bool fromBoss) where T : ProjectileBase
    {
        T projectile = Object.Instantiate(prefab, position, Quaternion.identity);
        projectile.initialize(direction, health, 1000, health, fromBoss);
        return projectile;
    }

    // The knight round won through the boss's death, the left card picked: the boss round begins.
    protected void StartBossRound()
    {
        boss.TakeDamage(boss.CurrentHealth);
        RunUntil(() => GameManager.getState() == GameState.knightUpgradeWait);
        manager.AddLeftCardToDeck();
        Run(1);
    }
}
