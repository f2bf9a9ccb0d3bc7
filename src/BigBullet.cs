/*
 * A projectile that moves each frame through the inherited travel and destroys itself once its
 * lifespan runs out. When it hits any object with a UnitAbstract component, it deals its damage to
 * that unit and destroys itself. It makes no check of which side fired it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigBullet : ProjectileBase
{
    private List<GameObject> bullets = new List<GameObject>();
    [SerializeField] public List<GameObject> projectilePrefabs;
    private float lifespan = 10;
    private float timer;

    public override void Start()
    {
        base.Start();
    }

    public override void travel()
    {
        base.travel();
    }

    public void Update()
    {
        // Ages the projectile by scaled time; once 10 seconds have passed, removeProjectile
        // destroys it at the end of that frame.
        if(timer < lifespan)
        {
            timer += Time.deltaTime;
        }
        else
        {
            removeProjectile();
        }
        travel();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        // Only colliders carrying a UnitAbstract take damage; hitting anything else leaves the
        // projectile alive and still travelling.
        if(collision.gameObject.GetComponent<UnitAbstract>() != null)
        {
            collision.gameObject.GetComponent<UnitAbstract>().TakeDamage(damage);
            Destroy(this.gameObject);
        }     

    }

    public override void removeProjectile()
    {
        Destroy(this.gameObject);
        bullets.Clear();
    }

}
