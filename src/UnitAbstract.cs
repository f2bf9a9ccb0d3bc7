/*
 * Holds health, damage and speed shared by units. Health changes pass through the CurrentHealth
 * setter, which keeps it within 0 to maxHealth.
 */
using UnityEngine;


public abstract class UnitAbstract : MonoBehaviour
{
    [SerializeField]
    public int maxHealth;
    private int currentHealth;
    public bool dead;


    public int damage;
    public float speed;
    public int CurrentHealth
    {
        get { return currentHealth; }
        set
        {
            // With max 20, a current of 3 and damage of 5, the result is -2: it is stored as 0,
            // dead is set and Death runs. This happens on every such assignment.
            if (value <= 0)
            {
                currentHealth = 0;
                dead = true;
                Death();
            }
            else if (value > maxHealth)
            {
                currentHealth = maxHealth;
            }
            else
            {
                currentHealth = value;
            }
        }

    }
    public AudioSource FX;
    public AudioClip hurtSound;

    public virtual void TakeDamage(int damage)
    {
        CurrentHealth -= damage;
        FX.PlayOneShot(hurtSound);
    }

    public virtual void Death()
    {
    }


}
