/// <summary>
/// How TutorialManager runs a tutorial process: the story slot, the quest list (not forced) or
/// the forced queue.
/// </summary>
public enum TutorialProcessType
{
    Story,
    NonForced,
    Forced,
}
