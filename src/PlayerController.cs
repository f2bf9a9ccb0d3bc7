/*
 * Controls the player unit in two modes chosen by GameManager's state. In the knight state,
 * keyboard axes steer it and Left Shift dashes. In the boss state, it wanders on random timed
 * walks, turns away from whatever a short raycast hits, and dashes on its own when a boss
 * projectile enters a box to its right. Both modes call autoAim, which turns the weapon toward the
 * boss and fires the weapon animator's "fire" trigger on a cooldown; weaponAnimatorScript.shoot
 * then calls attack to spawn the projectile. The Dash coroutine owns canDash and isDashing, which
 * movement code reads to stand aside during and after a dash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : UnitAbstract
{
    public Rigidbody2D rb;
    public Collider2D col;
    public TrailRenderer tr;
    public Animator anim;
    public HealthBar healthBar;

    // dash
    public Slider dashSlider;
    private bool canDash = true;
    private bool isDashing;
    public float dashForce = 20f;
    public float dashTime = .2f;
    public float dashCD = 3.5f;
    private float dashTimer;

    // movement
    public Vector2 randomWalkTime = new Vector2(1,5);
    public float currentRandomWalkTime = 1;
    private float lookDistance = 2;
    public Vector2 previousDirection;
    public Vector2 aimDirection;
    public Quaternion spriteRotation;
    public Vector2 direction;

    // target
    public GameObject boss;
    public bool scanning;

    public float randomWalkDuration;


    // attack
    public float attackCD = 1;
    public float attackTimer = 6;
    public float attackSpeed = 800;
    public List<ProjectileBase> projectiles;
    public Transform weapon;
    private Animator weaponAnim;
    public Transform firePoint;
    public Camera mainCamera;

    private void Start()
    {
        speed = 300;
        lookDistance = 2;
        // maxHealth must be set before CurrentHealth, because the setter clamps to maxHealth; with
        // the old value still in place, 20 would be cut down to it.
        maxHealth = 20;
        CurrentHealth = maxHealth;
        damage = 2;

        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        tr = GetComponent<TrailRenderer>();

        CurrentHealth = maxHealth;
        healthBar.setMaxHealth(maxHealth);
        healthBar.setHealth(CurrentHealth);
        direction = Vector2.zero;
        previousDirection = Vector2.right;

        canDash = true;
        isDashing = false;
        scanning = false;

        // autoAim needs weaponAnim from its first call on, so Start must run before FixedUpdate
        // uses it.
        weaponAnim = weapon.GetComponent<Animator>();
    }

    public void Update()
    {


        GameState gs = GameManager.getState();
        if (gs != GameState.knight)
        {
            return;
        }

        // The dash follows previousDirection, so standing still still dashes the way the unit last
        // moved.
        if (Input.GetKeyDown(KeyCode.LeftShift) && canDash)
        {
            dashTimer = 0;
            StartCoroutine(Dash(previousDirection));
        }

    }

    private void FixedUpdate()
    {
        GameState gameState = GameManager.getState();
        switch (gameState)
        {
            case GameState.knight:
                // While a dash runs, input must not overwrite the velocity Dash set.
                if (isDashing)
                {
                    return;
                }
                if (!canDash)
                {
                    dashTimer += Time.deltaTime;
                    // The slider shows dashTimer as a fraction of dashCD: with 1.75 s counted and
                    // a 3.5 s cooldown it reads 0.5, and it wraps to 0 once dashCD is reached.
                    if (dashTimer >= dashCD)
                    {
                        dashTimer = 0;
                    }
                    dashSlider.value = dashTimer / dashCD;
                }
                else
                {
                    dashSlider.value = 1;
                }
                // Normalizing keeps diagonal input as fast as straight input. The velocity is
                // speed times the step: 300 × 0.02 gives 6 units/s at a 0.02 s fixed step.
                direction = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized;
                rb.velocity = direction * speed * Time.fixedDeltaTime;
                if (rb.velocity == Vector2.zero)
                {
                    anim.SetBool("Moving", false);
                }
                else
                {
                    anim.SetBool("Moving", true);
                }
                // A zero input keeps the last direction, so dashes and aiming still have a
                // heading.
                previousDirection = (direction.x == 0 && direction.y == 0) ? previousDirection : direction;

                autoAim();

                break;
            case GameState.boss:
                dashSlider.value = 1;
                RandomMovement();
                autoAim();
                break;
            case GameState.knightUpgrade:
                // Upgrade states stop the unit each physics step and prime the random walk to
                // restart.
                initialize();
                break;
            case GameState.knightUpgradeWait:
                break;
            case GameState.bossUpgrade:
                initialize();
                break;
            default:
                break;
        }
    }

    public void initialize()
    {
        rb.velocity = Vector2.zero;
        // Setting elapsed time to randomWalkTime.y (5) and duration to 0 makes RandomMovement's
        // check true at once, so a fresh walk is picked on its next call.
        currentRandomWalkTime = randomWalkTime.y;
        randomWalkDuration = 0;
        anim.SetBool("Moving", false);
    }

    public void RandomMovement()
    {
        if (isDashing)
        {
            return;
        }
        // A step that picks a new walk sets only the direction; velocity is applied from the
        // following step on. If both random components are zero, the direction stays zero and the
        // unit idles for that walk.
        if (currentRandomWalkTime > randomWalkDuration)
        {
            randomWalkDuration = UnityEngine.Random.Range(randomWalkTime.x, randomWalkTime.y);
            currentRandomWalkTime = 0;
            direction = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
        }
        else
        {
            currentRandomWalkTime += Time.fixedDeltaTime;
            // obstacle avoidance
            LayerMask obsMask = LayerMask.GetMask("Obstacles","Boss", "BossProjectile","Water","CollidableProjectile");
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, lookDistance, obsMask);
            if (hit)
            {
                ProjectileBase proj = hit.transform.GetComponent<ProjectileBase>();
                if (proj != null && proj.fromBoss)
                {
                    // Int Range excludes its upper bound, so this is a 50/50 choice between
                    // turning 90° one way or the other. For (1,0), the first branch gives (0,1)
                    // and the second gives (0,-1), sidestepping a boss projectile instead of
                    // backing away from it.
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        direction = new Vector2(direction.y * -1, direction.x);
                    }
                    else
                    {
                        direction = new Vector2(direction.y, direction.x * -1);
                    }
                }
                else
                {
                    // Any other hit reverses the walk direction.
                    direction *= -1;
                }
            }
            rb.velocity = direction * speed * Time.fixedDeltaTime;
            if (rb.velocity == Vector2.zero)
            {
                anim.SetBool("Moving", false);
            }
            else
            {
                anim.SetBool("Moving", true);
            }
        }
        if (canDash)
        {
            // scans for projectiles to dash through
            LayerMask obsMask = LayerMask.GetMask("BossProjectile", "CollidableProjectile");
            // The 1×2 box is centred half a unit to the right, so it covers from the unit's x to
            // x+1 and one unit above and below it.
            Collider2D[] hits = Physics2D.OverlapBoxAll(new Vector2(transform.position.x + 0.5f, transform.position.y), new Vector2(1, 2),0,obsMask);
            scanning = true;
            foreach (Collider2D h in hits)
            {
                if (h.transform.GetComponent<ProjectileBase>() is ProjectileBase proj)
                {
                    if (proj != null && proj.fromBoss)
                    {
                        dashSlider.value = 1;
                        // The dash goes along the current walk direction. Dash clears canDash at
                        // once, which switches this method to its cooldown branch on later steps.
                        StartCoroutine(Dash(direction));
                        scanning = false;
                    }
                }

            }
        }
        else
        {
            // This is the same cooldown display as the knight branch, run here because boss mode
            // skips that code.
            dashTimer += Time.deltaTime;
            if (dashTimer >= dashCD)
            {
                dashTimer = 0;
            }
            dashSlider.value = dashTimer / dashCD;
        }
    }

    
    public void autoAim()
    {
        // The aim vector runs from firePoint to the boss; attack later fires along it.
        aimDirection = (Vector2)boss.transform.position - (Vector2)firePoint.position;
        spriteRotation = rotateSprite(boss.transform.position);
        // attackTimer starts at 6, above attackCD (1), so the first call fires at once. The check
        // is strict, so each later shot comes about one fixed step after attackCD has passed.
        if (attackTimer > attackCD)
        {
            weaponAnim.SetTrigger("fire");
            attackTimer = 0;
        }
        else
        {
            attackTimer += Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// target is a world position, here the boss's. The cross product with forward
    /// gives the perpendicular used as the up axis, so the weapon's right side points at the
    /// target.
    /// </summary>
    private Quaternion rotateSprite(Vector2 target)
    {
        SpriteRenderer sprite = weapon.GetComponent<SpriteRenderer>();
        Vector3 cross = Vector3.Cross((Vector2)transform.position - target, Vector3.forward);
        weapon.transform.rotation = Quaternion.LookRotation(Vector3.forward, cross);
        // Past 90°, the rotation would show the sprite upside down, so flipY mirrors it back while
        // the target is left of the unit.
        if (target.x < transform.position.x)
        {
            sprite.flipY = true;
        }
        else
        {
            sprite.flipY = false;
        }
        return weapon.transform.rotation;
    }

    public void attack()
    {
        ProjectileBase proj = Instantiate(projectiles[0], firePoint.position, spriteRotation);
        // The projectile's health and damage both take this unit's damage (2). fromBoss false
        // makes it ignore the Player-tagged collider.
        proj.initialize(aimDirection, damage, attackSpeed, damage, false);
    }

    private void OnDrawGizmos()
    {
        // In the editor, this draws the obstacle ray while a walk is in progress.
        if(currentRandomWalkTime <= randomWalkDuration)
        {
            Gizmos.DrawLine(transform.position, (Vector2)transform.position + direction.normalized * lookDistance);
        }

    }

    private IEnumerator Dash(Vector2 direction)
    {
        // start
        canDash = false;
        isDashing = true;
        // The dash speed is not scaled by the time step: 20 units/s for dashTime (0.2 s).
        rb.velocity = direction.normalized * dashForce;
        tr.emitting = true;
        LayerMask ignoreproj = LayerMask.NameToLayer("BossProjectile");
        // Layer collision ignoring applies to every object on this object's layer against the two
        // projectile layers, until it is turned back off below.
        Physics2D.IgnoreLayerCollision(gameObject.layer, ignoreproj, true);
        ignoreproj = LayerMask.NameToLayer("CollidableProjectile");
        Physics2D.IgnoreLayerCollision(gameObject.layer, ignoreproj, true);
        yield return new WaitForSeconds(dashTime);

        // end
        tr.emitting = false;
        isDashing = false;
        ignoreproj = LayerMask.NameToLayer("BossProjectile");
        Physics2D.IgnoreLayerCollision(gameObject.layer, ignoreproj, false);
        ignoreproj = LayerMask.NameToLayer("CollidableProjectile");
        Physics2D.IgnoreLayerCollision(gameObject.layer, ignoreproj, false);
        // canDash returns only after dashTime plus dashCD, 3.7 s with the defaults.
        yield return new WaitForSeconds(dashCD);
        canDash = true;
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
        // The bar is refreshed after the base method has clamped and stored the new health.
        healthBar.setHealth(CurrentHealth);
    }

    public void upgradeHealth(int health)
    {
        // Only the maximum changes; CurrentHealth keeps its value until the next assignment clamps
        // it.
        maxHealth = health;
        healthBar.setMaxHealth(health);
    }
}
