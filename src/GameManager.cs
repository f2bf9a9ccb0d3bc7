/*
 * Runs the round loop through a static GameState that BossController reads via getState. The cycle
 * goes knight fight, knightUpgrade, knightUpgradeWait, boss fight, bossUpgrade, bossUpgradeWait,
 * then back to knight. Update checks for deaths in the fight states. In an upgrade state it shows
 * the canvas, spawns two random cards once, and parks in the wait state. The card buttons then
 * apply the chosen card, destroy both cards, refill both units, play the SoupSwap tween and
 * advance to the next fight. Escape toggles pause through timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static so other classes read it through getState without a reference; statics outlive a
    /// scene reload, which is why Start resets it.
    /// </summary>
    private static GameState state;
    private static int score;

    
    [SerializeField] public GameObject UpgradeCanvas;
    [SerializeField] public List<UpgradeCardBase> knightCardPool;
    [SerializeField] public List<UpgradeCardBase> bossCardPool;

    /// <summary>
    /// Holds the two card objects currently shown, the left at index 0 and the right at index 1.
    /// </summary>
    [SerializeField] public List<UpgradeCardBase> instantiatedUpgrades;
    [SerializeField] public List<UpgradeCardBase> selectedKnightUpgrades;
    [SerializeField] public List<UpgradeCardBase> selectedBossUpgrades;
    /// <summary>
    /// Tells the card buttons which side the picked card belongs to.
    /// </summary>
    [SerializeField] public List<UpgradeCardBase> currentUpgradeCardPool;

    [SerializeField] public GameObject leftSelect, rightSelect;
    /// <summary>
    /// Indices into the current pool for the two offered cards.
    /// </summary>
    [SerializeField] public int leftCard, rightCard;
    [SerializeField] public GameObject DeathScreen;
    [SerializeField] public GameObject pauseMenu;
    [SerializeField] public ScaleTween SoupSwap;
    public bool pause;


    [SerializeField] public PlayerController player;
    [SerializeField] public BossController boss;


    // Start is called before the first frame update
    void Start()
    {
        //Setting up basic variables
        Time.timeScale = 1;
        // Along with the timeScale reset, this undoes a lost or paused game when retry reloads the
        // scene, since both values persist across loads.
        state = GameState.knight;
        score = 0;
        // Needs an object tagged Player with a PlayerController, and one tagged Boss with a
        // BossController.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<BossController>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckPauseInput();
        switch (state)
        {
            case GameState.knight:
                // In the knight round, boss death is a win; the boss round flips this. Boss death
                // is checked first, so if both die on one frame it decides the result.
                if (boss.dead) win();
                else if (player.dead) lose();
                break;
            case GameState.knightUpgrade:
                UpgradeCanvas.SetActive(true);
                // After the knight round, the cards offered upgrade the boss; after the boss
                // round, they upgrade the knight.
                upgradeCardPicker(bossCardPool);              
                // Moving straight to the wait state keeps the two cards from being spawned again
                // on later frames.
                state = GameState.knightUpgradeWait;                
                break;
            case GameState.boss:
                if (boss.dead) lose();
                else if (player.dead) win();
                break;
            case GameState.bossUpgrade:
                UpgradeCanvas.SetActive(true);
                upgradeCardPicker(knightCardPool);             
                state = GameState.bossUpgradeWait;               
                break;
            case GameState.knightUpgradeWait:
                break;
            case GameState.bossUpgradeWait:
                break;
        }     
    }


    /// <summary>
    /// Left-card button handler. It records and applies instantiatedUpgrades[0] for whichever side
    /// the pool belongs to, then tears down both cards and plays the swap tween. It refills both
    /// units, clears their dead flags, and advances from the wait state to the next fight. It
    /// expects two spawned cards.
    /// </summary>
    public void AddLeftCardToDeck()
    {
        // List.Equals compares references, so this holds only when the current pool is the
        // knightCardPool object itself.
        if(currentUpgradeCardPool.Equals(knightCardPool))
        {
            selectedKnightUpgrades.Add(instantiatedUpgrades[0]);
            instantiatedUpgrades[0].apply();
        }
        else
        {
            selectedBossUpgrades.Add(instantiatedUpgrades[0]);
            instantiatedUpgrades[0].apply();
        }
        foreach(UpgradeCardBase card in instantiatedUpgrades)
        {
            Destroy(card.gameObject);
        }

        UpgradeCanvas.SetActive(false);
        // Emptied after destroying the cards so the next picker adds at indices 0 and 1 again.
        instantiatedUpgrades.Clear();
        // The parent is reactivated first because the tween's close hides it.
        SoupSwap.gameObject.transform.parent.gameObject.SetActive(true);
        SoupSwap.open();

        player.CurrentHealth = player.maxHealth;
        boss.CurrentHealth = boss.maxHealth;
        player.healthBar.setHealth(player.maxHealth);
        boss.healthBar.setHealth(boss.maxHealth);
        boss.dead = false;
        player.dead = false;
        nextState();
    }

    /// <summary>
    /// Mirror of AddLeftCardToDeck for the right card at index 1.
    /// </summary>
    public void AddRightCardToDeck()
    {
        if (currentUpgradeCardPool.Equals(knightCardPool))
        {
            selectedKnightUpgrades.Add(instantiatedUpgrades[1]);
            instantiatedUpgrades[1].apply();
        }
        else
        {
            selectedBossUpgrades.Add(instantiatedUpgrades[1]);
            instantiatedUpgrades[1].apply();
        }
        foreach (UpgradeCardBase card in instantiatedUpgrades)
        {
            Destroy(card.gameObject);
        }
        UpgradeCanvas.SetActive(false);
        instantiatedUpgrades.Clear();

        SoupSwap.gameObject.transform.parent.gameObject.SetActive(true);
        SoupSwap.open();
        player.CurrentHealth = player.maxHealth;
        boss.CurrentHealth = boss.maxHealth;
        player.healthBar.setHealth(player.maxHealth);
        boss.healthBar.setHealth(boss.maxHealth);
        boss.dead = false;
        player.dead = false;
        nextState();
    }

    //Getters and Setters
    public static GameState getState()
    {
        return state;
    }

    public static int getScore() { return score; }
    public static void setState(GameState gameState) { state = gameState; }
    public static void setScore(int newScore) { score = newScore; }

    /// <summary>
    /// Simple implementation of this GameState enum using a global state variable
    /// and a static method that switches to the next state
    /// </summary>

    public static void nextState()
    {
        // win calls this from a fight state and the card buttons call it from a wait state. Update
        // leaves the two upgrade states by assigning the wait state directly.
        switch (state)
        {
            case GameState.knight:
                Debug.Log("Switched to knightUpgrade");
                state = GameState.knightUpgrade;
                break;
            case GameState.knightUpgrade:
                Debug.Log("Switched to knightUpgradeWait");
                state = GameState.knightUpgradeWait;
                break;
            case GameState.knightUpgradeWait:
                Debug.Log("Switched to boss");
                state = GameState.boss;
                break;
            case GameState.boss:
                Debug.Log("Switched to bossUpgrade");
                state = GameState.bossUpgrade;
                break;
            case GameState.bossUpgrade:
                Debug.Log("Switched to bossUpgradeWait");
                state = GameState.bossUpgradeWait;
                break;
            case GameState.bossUpgradeWait:
                Debug.Log("Switched to knight");
                state = GameState.knight;
                break;
        }

    }

    /// <summary>
    /// Stops the player and sets boss ammo for the coming round. The boss gets a full volley when
    /// leaving the knight round and an empty one when leaving the boss round, which makes the AI
    /// reload before its first shot.
    /// </summary>
    public void win()
    {
        Debug.Log("you win: time for the soul swap");
        player.rb.velocity = Vector2.zero;
        if (state == GameState.knight)
        {
            boss.currentVolley = boss.maxVolley;
        }
        else
        {
            boss.currentVolley = 0;
        }
        nextState();
    } 

   /// <summary>
   /// Runs every frame in all states; at timeScale 0 Update still runs, so Escape can unpause.
   /// </summary>
   public void CheckPauseInput()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(pause)
            {
                pause = false;
                Time.timeScale = 1;
                pauseMenu.SetActive(false);
            }
            else
            {
                pause = true;
                pauseMenu.SetActive(true);
                Time.timeScale = 0;
            }
        }
    }

    /// <summary>
    /// Freezes time and shows the death screen. The state is left unchanged, so Update calls this
    /// again every frame until retry or a menu load.
    /// </summary>
    public void lose()
    {
        Debug.Log("game over");
        Time.timeScale = 0;
        DeathScreen.SetActive(true);

    }

    public void retry()
    {
        // Reloading the scene runs Start again, which resets the static state and score.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Resume()
    {
        pause = false;
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }

    public void ReturnToMainMenu()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);   
    }

    public void quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }

    /// <summary>
    /// Builds the list of pool indices and drops locked entries, then draws two distinct indices.
    /// It spawns those prefabs under the canvas, 300 units left and right of its centre and 100 up.
    /// For the boss pool, the last two entries are dropped while big bullets are locked, and index
    /// 5 is dropped once they are unlocked. With a pool of 8, that offers 0 to 5, or 0 to 4 plus 6
    /// and 7.
    /// </summary>
    private void upgradeCardPicker(List<UpgradeCardBase> cardPool)
    {
        currentUpgradeCardPool = cardPool;
        List<int> indexPool = new List<int>();
        for (int i = 0; i<cardPool.Count; i++)
        {
            indexPool.Add(i);
        }

        // Remove specialized skills from the pool if have not been unlocked
        if (cardPool.Equals(bossCardPool) && (!boss.bigBulletunlocked))
        {
            indexPool.RemoveAt(indexPool.Count-1);
            indexPool.RemoveAt(indexPool.Count-1);
        }
        else if(cardPool.Equals(bossCardPool) && boss.bigBulletunlocked){
            indexPool.RemoveAt(5);
        }

        //select cards for the player
        leftCard = indexPool[UnityEngine.Random.Range(0, indexPool.Count)];
        // Removing by value keeps the right card from repeating the left.
        indexPool.Remove(leftCard);
        rightCard = indexPool[UnityEngine.Random.Range(0, indexPool.Count)];

        RectTransform transform = UpgradeCanvas.GetComponent<RectTransform>();
        Vector2 cardPosition = new Vector2(transform.position.x - 300, transform.position.y + 100);
        instantiatedUpgrades.Add(Instantiate(cardPool[leftCard], cardPosition, Quaternion.identity, UpgradeCanvas.transform));

        cardPosition = new Vector2(transform.position.x + 300, transform.position.y + 100);
        instantiatedUpgrades.Add(Instantiate(cardPool[rightCard], cardPosition, Quaternion.identity, UpgradeCanvas.transform));
    }

}
