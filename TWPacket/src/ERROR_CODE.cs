
/// <summary>
/// Server refusals that a state answers on its own instead of through TWNetwork's error handler.
/// The client holds no number for BATTLE_START_TOWER_OVER_MAXCOUNT (TWNetErrorCode lists the
/// codes under obfuscated names only), so the member keeps the enum's default 0, a retcode no
/// server reply carries; until the number is known TowerBattleStartState takes its default branch.
/// </summary>
public enum ERROR_CODE
{
    BATTLE_START_TOWER_OVER_MAXCOUNT
}
