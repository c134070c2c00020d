using GarsaTo;

/// <summary>
/// The battle a stage screen has picked, kept while the party and the friend are chosen
/// (Battle.stTempBattleInfo). Init makes the stage the battle's current one, keeping the one before
/// (the party screen goes back to it on cancel), with its dungeon and category; a secret stage also
/// names its owner.
/// </summary>
public class TempBattleInfo
{
    public Stage stage;
    /// <summary>Owner of a secret stage (0 for the player's own stages).</summary>
    public long userID;
    /// <summary>The secret stage's open level (0 for other stages).</summary>
    public int openLevel;

    public void Init(Stage selected, long ownerUserID, int level)
    {
        stage = selected;
        userID = ownerUserID;
        openLevel = level;

        Battle battle = Battle.Instance;
        if (battle == null || selected == null)
        {
            return;
        }
        battle.PrevStage = battle.CurrentStage;
        battle.PrevDungeon = battle.CurrentDungeon;
        battle.PrevCategory = battle.CurrentCategory;
        battle.CurrentStage = selected;
        battle.CurrentCategory = selected.category;
        Dungeon dungeon = FindDungeon(selected);
        if (dungeon != null)
        {
            battle.CurrentDungeon = dungeon;
        }
        battle.secretOwnerUserId = ownerUserID;
    }

    public void Clear()
    {
        stage = null;
        userID = 0;
        openLevel = 0;
    }

    /// <summary>The dungeon of the game data that holds the stage, or null.</summary>
    private static Dungeon FindDungeon(Stage selected)
    {
        foreach (DungeonCategory category in Game.dungeonSet.categoryList)
        {
            if (category == null)
            {
                continue;
            }
            foreach (Dungeon dungeon in category.dungeons)
            {
                if (dungeon.stages != null && dungeon.stages.Contains(selected))
                {
                    return dungeon;
                }
            }
        }
        return null;
    }
}
