/// <summary>
/// Layout size the UI is drawn for, and the team a battle starts with when none was kept.
/// </summary>
public class Common
{
    public const int DESIGN_W = 1280;
    public const int DESIGN_H = 720;
    public const int DEFAULT_TEAM_NO = 0;
}
