/// <summary>
/// The battle's canvas: its message line.
/// </summary>
public class BattleCanvasRoot
{
    public BattleMessage BattleMessage = new BattleMessage();
}
