/// <summary>
/// The round cycle, in the order GameManager.nextState steps through it.
/// </summary>
public enum GameState
{
    knight,
    knightUpgrade,
    knightUpgradeWait,
    boss,
    bossUpgrade,
    bossUpgradeWait
}
