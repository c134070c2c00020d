/// <summary>
/// Unit state: the unit is out with an exploration team.
/// </summary>
public class ExploreUserBattleTeamState
{
}
