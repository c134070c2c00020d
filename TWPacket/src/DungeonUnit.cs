/// <summary>How many units of one kind a dungeon's enemy wave holds (the PvP versus screen counts them).</summary>
public struct DungeonUnit
{
    public int UnitId;
    public int Count;
}
