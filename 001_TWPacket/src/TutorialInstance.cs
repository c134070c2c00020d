/// <summary>
/// Holds a tutorial's type and level as plain fields, with no logic.
/// </summary>
public class TutorialInstance : TWElementSO
{
    public int tutorial_type;
    public long tutorial_level;
    public TutorialInstance()
    {
    }
}
