/*
 * Drives the boss unit each frame from the shared GameManager state. In the knight state it fires
 * on its own, aiming at or ahead of the player. In the boss state it fires from mouse input. Both
 * paths share one cooldown flow: cooldownCheck re-arms the base and big shots, firing clears
 * canFireBullet or canFireBigBullet, an empty volley sets isBulletReloading, and Reload refills
 * currentVolley after reloadCD. A big bullet is a cluster of fragments that get bigBulletSpeed
 * from a coroutine after a delay. Upgrade cards change the public stat fields between rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossController : UnitAbstract
{
    [SerializeField] public Camera mainCamera;
    [SerializeField] public Collider2D col;
    [SerializeField] public Transform firepoint;
    [SerializeField] public List<GameObject> projectilePrefabs;
    [SerializeField] public float projDurationInSeconds;
    [SerializeField] public int bigBulletSize;
    [SerializeField] public float bigBulletSpeed;
    [SerializeField] public float bigBulletDelayInSeconds;
    [SerializeField] public HealthBar healthBar;
    [SerializeField] public GameObject player;

    //projectile stats
    public int bigBulletDamage = 1;
    /// <summary>
    /// Seconds between base shots; cooldownCheck compares attackBulletTimer against it.
    /// </summary>
    public float attackCD = 0.2f;
    /// <summary>
    /// Seconds after a big bullet before another can be formed.
    /// </summary>
    public float attackBigCD = 5;
    /// <summary>
    /// Seconds Reload waits before refilling the volley.
    /// </summary>
    public float reloadCD = 4;
    /// <summary>
    /// Base shots per volley, and the value Reload refills currentVolley to.
    /// </summary>
    public int maxVolley = 5;
    /// <summary>
    /// Passed to each base bullet's initialize alongside its damage.
    /// </summary>
    public float attackSpeed = 1000f;

    //UI
    public Slider bulletSlider;
    public Slider bigBulletSlider;
    private bool bulletButtonPressed;
    private bool bigBulletButtonPressed;

    private float currProjDuration;

    private bool canFireBullet = true, canFireBigBullet = true;
    /// <summary>
    /// Each timer counts up by Time.deltaTime only while its shot is locked or a reload is running.
    /// </summary>
    public float attackBulletTimer, attackBigBulletTimer, reloadTimer;
    public int currentVolley;
    private bool isBulletReloading;
    private Vector2 aimDirection;
    public bool bigBulletunlocked = false;

    /// <summary>
    /// Hard-sets health to 30 and base-bullet damage to 4, overwriting whatever values those fields
    /// held before.
    /// </summary>
    void Start()
    {
        col = GetComponent<Collider2D>();
        maxHealth = 30;
        CurrentHealth = maxHealth;
        healthBar.setMaxHealth(maxHealth);
        damage = 4;
    }

    private void Update()
    {
        GameState state = GameManager.getState();
        switch (state)
        {
            case GameState.knight:
                //aim at the player or at an approximate location ahead of the player
                Vector2 circlePoint = player.transform.position;
                Vector2 radius = circlePoint - (Vector2)firepoint.position;
                // Lead point three units past the player along its movement direction; a still
                // player has zero normalized velocity, so this equals the player position.
                circlePoint = player.GetComponent<Rigidbody2D>().velocity.normalized * 3 + circlePoint;

                // Cooldowns update before firing, so a shot re-armed this frame can fire in the
                // same frame.
                cooldownCheck();

                //50% to shoot at the player, 50% to shot at an approximate location ahead of player
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    aimDirection = radius;
                }
                else
                {
                    aimDirection = circlePoint - (Vector2)firepoint.position;
                }

                //firing probability: 75% for baseBullet, 25% for big bullet

                if (UnityEngine.Random.Range(0, 4) == 1)
                {
                    // If the big shot is locked or not yet unlocked, this roll fires nothing
                    // rather than falling back to a base bullet.
                    if (canFireBigBullet && bigBulletunlocked)
                    {
                        formBigBullet(aimDirection);
                        canFireBigBullet = false;
                    }
                }
                else
                {
                    // An empty volley starts a reload, and base shots stay blocked until Reload
                    // refills currentVolley.
                    if (currentVolley > 0 && canFireBullet)
                    {
                        fireBaseBullet(aimDirection);
                        canFireBullet = false;
                    }
                    else if (currentVolley <= 0) isBulletReloading = true;
                }

                Reload();
                break;

            case GameState.boss:
                Vector2 pos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                aimDirection = pos - (Vector2)firepoint.position;

                //player UI input
                if (Input.GetMouseButtonDown(0))
                {
                    // Latched until the button is released, so holding it fires every attackCD
                    // until the volley empties.
                    bulletButtonPressed = true;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    bulletButtonPressed = false;
                }

                if (Input.GetMouseButtonDown(1))
                {
                    bigBulletButtonPressed = true;
                }
                else if (Input.GetMouseButtonUp(1))
                {
                    bigBulletButtonPressed = false;
                }

                cooldownCheck();
                // Sliders are updated only in the player-controlled boss state.
                coolDownSliders();               

                if (bulletButtonPressed)
                {
                    if (currentVolley > 0 && canFireBullet)
                    {
                        fireBaseBullet(aimDirection);
                        canFireBullet = false;
                    }

                    else if (currentVolley <= 0) isBulletReloading = true;
                }

                if (bigBulletButtonPressed)
                {
                    if (canFireBigBullet && bigBulletunlocked)
                    {
                        formBigBullet(aimDirection);
                        canFireBigBullet = false;
                    }
                }
            
                Reload();
                break;
        }
    }


    /// <summary>
    /// Slider values run from 0 to 1. The bullet slider shows reloadTimer/reloadCD while reloading
    /// and is full otherwise. The big slider shows attackBigBulletTimer/attackBigCD while locked.
    /// For example, reloadTimer 2 with reloadCD 4 gives 0.5.
    /// </summary>
    private void coolDownSliders()
    {

        float bulletTemp;
        float bigBulletTemp;

        if (isBulletReloading) bulletTemp = reloadTimer / reloadCD;
        else bulletTemp = 1;

        if (canFireBigBullet) bigBulletTemp = 1;
        else bigBulletTemp = attackBigBulletTimer / attackBigCD;

        bulletSlider.value = bulletTemp;
        bigBulletSlider.value = bigBulletTemp;
    }

    /// <summary>
    /// The check runs before the increment, and the timer resets to 0 without keeping the
    /// overshoot. With attackCD 0.2 at 60 frames per second, the base shot re-arms about 12 to 13
    /// frames after firing.
    /// </summary>
    private void cooldownCheck()
    {
        if (!canFireBullet)
        {
            if (attackBulletTimer >= attackCD)
            {
                attackBulletTimer = 0f;
                canFireBullet = true;
            }
            attackBulletTimer += Time.deltaTime;
        }

        if (!canFireBigBullet)
        {
            if (attackBigBulletTimer >= attackBigCD)
            {
                attackBigBulletTimer = 0f;
                canFireBigBullet = true;
            }
            attackBigBulletTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Uses a strict greater-than. On the refill frame it resets the timer and still adds that
    /// frame's deltaTime, so the next reload starts slightly above 0.
    /// </summary>
    public void Reload()
    {
        if (isBulletReloading)
        {
            if (reloadTimer > reloadCD)
            {
                reloadTimer = 0;
                currentVolley = maxVolley;
                isBulletReloading = false;
            }
            reloadTimer += Time.deltaTime;
        }
    }

    private void fireBaseBullet(Vector2 aimDirection)
    {
        // Crossing the player-to-firepoint offset with forward gives a vector perpendicular to
        // that line in the 2D plane. LookRotation uses it as up, so the bullet's rotation follows
        // the player position, not aimDirection.
        Vector3 cross = Vector3.Cross(firepoint.position- player.transform.position, Vector3.forward);
        Quaternion baseQ = Quaternion.LookRotation(Vector3.forward, cross);
        GameObject bullet = Instantiate(projectilePrefabs[0], firepoint.position, baseQ);

        //setting of stats
        ProjectileBase bulletBase = bullet.GetComponent<ProjectileBase>();
        bulletBase.initialize(aimDirection, damage, attackSpeed, damage, true);

        currentVolley--;
    }

    /// <summary>
    /// Spawns bigBulletSize fragments from projectilePrefabs[1], each placed up to one unit off the
    /// firepoint on each axis, which makes a square cluster. With bigBulletSize 0, none spawn, but
    /// the cooldown is still taken.
    /// </summary>
    private void formBigBullet(Vector2 aimDirection)
    {
        List<ProjectileBase> bullets = new List<ProjectileBase>();

        //create a sphere of bullets with offsets
        for (int i = 0; i < bigBulletSize; i++)
        {
            Vector2 offSet = new Vector2(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f, 1f));
            GameObject bullet = Instantiate(projectilePrefabs[1], (Vector2)firepoint.position + offSet, Quaternion.identity);

            //add bullets to a list
            ProjectileBase bulletBase = bullet.GetComponent<ProjectileBase>();
            bulletBase.initialize(aimDirection, bigBulletDamage, 100, bigBulletDamage, true);
            bullets.Add(bulletBase);
        }
        
        StartCoroutine(sendBigBullet(bullets));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so pausing delays the launch. After the wait, every
    /// fragment in the list gets bigBulletSpeed at once.
    /// </summary>
    IEnumerator sendBigBullet(List<ProjectileBase> bullets)
    {
        yield return new WaitForSeconds(bigBulletDelayInSeconds);
        foreach (ProjectileBase bullet in bullets)
        {
            //set speed for each bullet after a small delay
            bullet.setSpeed(bigBulletSpeed);
        }
    }

    /// <summary>
    /// Sets only the maximum; GameManager refills current health after a card is picked.
    /// </summary>
    public void upgradeHealth(int health)
    {
        maxHealth = health;
        healthBar.setMaxHealth(health);
    }

    /// <summary>
    /// Keeps the health bar in step after the base class applies the damage.
    /// </summary>
    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
        healthBar.setHealth(CurrentHealth);
    }

}
