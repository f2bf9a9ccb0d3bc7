using UnityEngine;

/// <summary>
/// Lives on a child of the player so animation events can reach it.
/// </summary>
public class weaponAnimatorScript : MonoBehaviour
{
    public PlayerController player;
    // Start is called before the first frame update
    void Start()
    {
        player = this.transform.parent.gameObject.GetComponent<PlayerController>();
    }

    public void shoot()
    {
        // Called by the weapon's fire animation event.
        player.attack();
    }
}
