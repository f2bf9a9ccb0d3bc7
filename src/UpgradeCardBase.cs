using UnityEngine;

/// <summary>
/// Base for upgrade cards. Subclasses override apply to change the player or the boss.
/// </summary>
public class UpgradeCardBase : MonoBehaviour
{
    public PlayerController player;
    public BossController boss;

    // Start is called before the first frame update
    public virtual void Start()
    {
        // Looked up by tag, so both tagged objects must exist when a card starts. A missing one
        // makes GetComponent throw here.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<BossController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public virtual void apply()
    {      
   
    }

    public void Destroy()
    {
        Destroy(this);
    }
}
