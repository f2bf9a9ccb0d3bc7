/*
 * Forms the base for projectiles. initialize stores direction, health, speed, damage and owner,
 * and it must run before travel, because it fetches the Rigidbody2D. setUser makes physics ignore
 * collisions between this projectile and the Boss- or Player-tagged object that fired it. travel
 * sets the velocity each time it is called, and TakeDamage destroys the projectile once its health
 * reaches zero or below.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
public abstract class ProjectileBase : MonoBehaviour
{
    public int health { get; private set; }
    public bool fromBoss { get; private set; }
    public float speed { get; private set; }
    public int damage { get; private set; }
    private Rigidbody2D rb;
    private Collider2D col;

    private Vector2 direction;

    public virtual void Start()
    {
    }

    public void initialize(Vector2 dir, int health, float speed, int damage, bool fromBoss)
    {
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        direction = dir;
        this.health = health;
        this.speed = speed;
        this.damage = damage;
        setUser(fromBoss);
    }

    public void setSpeed(float s)
    {
        speed = s;
    }

    public virtual void travel()
    {
        // The speed is per step: 800 × 0.02 gives 16 units/s at a 0.02 s fixed step.
        rb.velocity = direction.normalized * speed * Time.fixedDeltaTime;
    }

    public virtual void removeProjectile()
    {
        Destroy(gameObject);
    }

    public void setUser(bool fromBoss)
    {
        col = GetComponent<Collider2D>();
        if (fromBoss)
        {
            // Ignoring the owner's collider keeps a projectile from hitting its own shooter.
            Physics2D.IgnoreCollision(col, GameObject.FindGameObjectWithTag("Boss").GetComponent<Collider2D>(), true);
        }
        else
        {
            Physics2D.IgnoreCollision(col, GameObject.FindGameObjectWithTag("Player").GetComponent<Collider2D>(), true);
        }
        this.fromBoss = fromBoss;
    }

    public virtual void TakeDamage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
