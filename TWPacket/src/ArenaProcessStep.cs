/// <summary>
/// Steps of the arena tutorial (ArenaProcess), in the order they run.
/// </summary>
public enum ArenaProcessStep
{
    LoginStart = 1,
    GoToArena,
    MaxLevelBattle,
    IntoArena,
    LoginEnd,
    ArenaListEnd,
    ReadyEnd,
}
