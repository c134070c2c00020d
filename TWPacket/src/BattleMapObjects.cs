/// <summary>
/// What the battle map shows: stage one with the two squads standing on it, or the default
/// background.
/// </summary>
public class BattleMapObjects
{
    /// <summary>The stage the map shows; 0 is the default background.</summary>
    public int shownStage;

    public BattleSquad allySquad;
    public BattleSquad enemySquad;

    /// <summary>The map shows stage one with these squads.</summary>
    public void ChangeStageOne(BattleSquad ally, BattleSquad enemy)
    {
        shownStage = 1;
        allySquad = ally;
        enemySquad = enemy;
    }

    /// <summary>The map goes back to the default background, without squads.</summary>
    public void ShowDefaultBGOne()
    {
        shownStage = 0;
        allySquad = null;
        enemySquad = null;
    }
}
