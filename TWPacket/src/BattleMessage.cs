/// <summary>
/// The battle's message line; an animation event (AniEvent) shows its cut-out text.
/// </summary>
public class BattleMessage
{
    /// <summary>The cut-out text is showing.</summary>
    public bool isCutOutTextShown;

    public void ShowCutOutText()
    {
        isCutOutTextShown = true;
    }
}
