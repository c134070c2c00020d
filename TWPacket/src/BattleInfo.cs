/// <summary>
/// What a battle about to start holds for its tutorial notice, and the music names the battle
/// screens play (Battle.PlayBGM).
/// </summary>
public class BattleInfo
{
    /// <summary>The dungeon map's music (WorldMapUIPopupState plays the same track).</summary>
    public const string WORLDMAP2 = "4.MASTER_WONDERTACTICS_Lobby";

    /// <summary>The battle waits for its open display (a tutorial notice) before it starts.</summary>
    public bool isShowOpenDisplay;
}
