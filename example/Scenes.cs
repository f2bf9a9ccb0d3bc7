// The host's part: builds in code the scenes that the Unity editor would hold, and names the layers
// as the project's settings would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The UI panels of the loaded scene, for the status line.</summary>
    public static readonly List<GameObject> panels = new List<GameObject>();

    public static void Register()
    {
        // Layers 6 to 10 must be named before Game runs, because Unit and Projectile look their
        // layers up by name, and NameToLayer gives -1 for a name it lacks.
        LayerMask.names[6] = "Player";
        LayerMask.names[7] = "Obstacles";
        LayerMask.names[8] = "Boss";
        LayerMask.names[9] = "BossProjectile";
        LayerMask.names[10] = "CollidableProjectile";
        // Program loads index 0, the main menu; the game scene is index 1.
        SceneManager.buildScenes = new (string, Action)[] { ("MainMenu", MainMenu), ("Game", Game) };
    }

    public static void MainMenu()
    {
        // Each scene build clears the list, so the status line shows only the panels of the scene
        // just built.
        panels.Clear();
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        menu.Credit = Panel("Credit");
        menu.rules = Panel("rules");
    }

    public static void Game()
    {
        panels.Clear();
        // Both the knight and the boss get this one camera.
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        // Walls round a 24 by 14 arena, on layer 7 (Obstacles).
        Wall(0, 7.5f, 26, 1);
        Wall(0, -7.5f, 26, 1);
        Wall(-12.5f, 0, 1, 16);
        Wall(12.5f, 0, 1, 16);

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.UpgradeCanvas = Panel("UpgradeCanvas");
        // Each card is a prefab named after its type, made by Cards and kept out of the scene.
        manager.knightCardPool = Cards(typeof(KnightAttackSpeed), typeof(KnightDamageCard), typeof(KnightDashCD), typeof(KnightDashDuration),
            typeof(KnightDashForce), typeof(KnightHealthCard), typeof(KnightSpeed));
        // The order that GameManager.upgradeCardPicker requires: the unlock at 5, the big bullet cards last.
        manager.bossCardPool = Cards(typeof(BossBaseAttackSpeed), typeof(BossDamageCard), typeof(BossHealthCard), typeof(BossMaxVolley),
            typeof(BossProjectileSpeed), typeof(BossBigBulletUnlock), typeof(BossBigBulletCD), typeof(BossBigBulletDamage));
        manager.instantiatedUpgrades = new List<UpgradeCardBase>();
        manager.selectedKnightUpgrades = new List<UpgradeCardBase>();
        manager.selectedBossUpgrades = new List<UpgradeCardBase>();
        manager.currentUpgradeCardPool = new List<UpgradeCardBase>();
        manager.DeathScreen = Panel("DeathScreen");
        manager.pauseMenu = Panel("pauseMenu");
        // SoupSwap hangs under an inactive panel, so it is not active in the hierarchy until that
        // panel is shown.
        GameObject soup = new GameObject("SoupSwap");
        soup.AddComponent<RectTransform>().localScale = new Vector3(10, 10, 1);
        soup.transform.parent = Panel("SoupSwapPanel").transform;
        manager.SoupSwap = soup.AddComponent<ScaleTween>();

        // The knight starts 6 units left of centre with a 1 by 1 box, the boss 6 units right with
        // a 2 by 2 box; each name also serves as its tag and layer name.
        GameObject player = Unit("Player", "Player", -6, new Vector2(1, 1));
        GameObject boss = Unit("Boss", "Boss", 6, new Vector2(2, 2));

        PlayerController knight = player.AddComponent<PlayerController>();
        knight.anim = player.AddComponent<Animator>();
        player.AddComponent<TrailRenderer>();
        knight.FX = player.AddComponent<AudioSource>();
        knight.hurtSound = new AudioClip();
        knight.healthBar = Health("KnightHealthBar");
        knight.dashSlider = new GameObject("DashSlider").AddComponent<Slider>();
        knight.boss = boss;
        // The knight's bullet stays on the Default layer, while the boss's shots use the
        // BossProjectile and CollidableProjectile layers.
        knight.projectiles = new List<ProjectileBase> { Projectile<Bullet>("KnightBullet", "Default") };
        GameObject weapon = Child(player, "Weapon", 0.5f);
        // With this entry, setting the trigger "fire" on the weapon's Animator sends the message
        // "shoot" to the components on the weapon object.
        weapon.AddComponent<Animator>().clipEvents["fire"] = "shoot";
        weapon.AddComponent<SpriteRenderer>();
        weapon.AddComponent<weaponAnimatorScript>();
        knight.weapon = weapon.transform;
        knight.firePoint = Child(player, "FirePoint", 0.8f).transform;
        knight.mainCamera = camera;

        BossController controller = boss.AddComponent<BossController>();
        controller.mainCamera = camera;
        // At x = -1.2 the boss's fire point lies on the side facing the knight's starting place:
        // 4.8 against the knight's -6.
        controller.firepoint = Child(boss, "FirePoint", -1.2f).transform;
        // Index 0 holds the ordinary bullet and index 1 the big bullet piece.
        controller.projectilePrefabs = new List<GameObject>
        {
            Projectile<Bullet>("BossBullet", "BossProjectile").gameObject,
            Projectile<BigBullet>("BigBulletPiece", "CollidableProjectile").gameObject
        };
        controller.bigBulletSize = 6;
        controller.bigBulletSpeed = 400;
        controller.bigBulletDelayInSeconds = 0.5f;
        controller.healthBar = Health("BossHealthBar");
        controller.player = player;
        controller.bulletSlider = new GameObject("BulletSlider").AddComponent<Slider>();
        controller.bigBulletSlider = new GameObject("BigBulletSlider").AddComponent<Slider>();
        controller.FX = boss.AddComponent<AudioSource>();
        controller.hurtSound = new AudioClip();
    }

    private static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<RectTransform>();
        panel.SetActive(false);
        panels.Add(panel);
        return panel;
    }

    private static void Wall(float x, float y, float width, float height)
    {
        // Layer 7 is the index that Register names "Obstacles".
        GameObject wall = new GameObject("Wall") { layer = 7 };
        wall.transform.position = new Vector3(x, y);
        // Walls get no Rigidbody2D, and Simulate only tests pairs where at least one side has a
        // body, so walls never collide with each other.
        wall.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    private static GameObject Unit(string name, string layerAndTag, float x, Vector2 size)
    {
        GameObject unit = new GameObject(name) { tag = layerAndTag, layer = LayerMask.NameToLayer(layerAndTag) };
        unit.transform.position = new Vector3(x, 0);
        unit.AddComponent<Rigidbody2D>();
        unit.AddComponent<Collider2D>().size = size;
        return unit;
    }

    private static GameObject Child(GameObject parent, string name, float x)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 0);
        return child;
    }

    private static HealthBar Health(string name)
    {
        HealthBar bar = new GameObject(name).AddComponent<HealthBar>();
        // The slider sits on the bar's own object, not on a child.
        bar.slider = bar.gameObject.AddComponent<Slider>();
        return bar;
    }

    // A prefab is kept out of the scene: only its copies run.
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // The GameObject constructor adds every new object to PlayerLoop.objects; removing it here
        // undoes that. Components that Cards and Projectile add later belong to this same removed
        // object.
        PlayerLoop.objects.Remove(prefab);
        return prefab;
    }

    private static List<UpgradeCardBase> Cards(params Type[] cards)
    {
        // AddComponent(Type) returns a Component, so the cast throws InvalidCastException for a
        // type that is not an UpgradeCardBase.
        return cards.Select(card => (UpgradeCardBase)Prefab(card.Name).AddComponent(card)).ToList();
    }

    private static T Projectile<T>(string name, string layer) where T : ProjectileBase
    {
        GameObject prefab = Prefab(name);
        // The layer is set on the prefab so that every copy made by Object.Instantiate carries it.
        prefab.layer = LayerMask.NameToLayer(layer);
        prefab.AddComponent<Rigidbody2D>();
        // Every projectile gets a 0.3 by 0.3 box, whatever its type.
        prefab.AddComponent<Collider2D>().size = new Vector2(0.3f, 0.3f);
        return prefab.AddComponent<T>();
    }
}
