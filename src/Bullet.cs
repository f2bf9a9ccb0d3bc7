using UnityEngine;

public class Bullet : ProjectileBase
{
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
        travel();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Destroy takes effect at the end of the frame, so the checks below still run for this
        // hit.
        if(collision.gameObject.layer == 7) Destroy(this.gameObject);

        //check if target is a projectile
        ProjectileBase otherProjectile = collision.transform.GetComponent<ProjectileBase>();

        // Only projectiles from the other side are damaged, and hitting one does not destroy this
        // bullet.
        if(otherProjectile!=null && otherProjectile.fromBoss != fromBoss)
        {
            otherProjectile.TakeDamage(damage);
        }

        //check if target is a unit
        if (collision.gameObject.GetComponent<UnitAbstract>() != null)
        {
            //check if the unit belongs to the opposing side
            if((collision.gameObject.tag.Equals("Player") && fromBoss) || (collision.gameObject.tag.Equals("Boss") && !fromBoss))
            {
                collision.gameObject.GetComponent<UnitAbstract>().TakeDamage(damage);
                Destroy(this.gameObject);
            }
        }
        

    }

}
