/// <summary>
/// Steps of the artifact tutorial (ArtifactProcess), in the order they run.
/// </summary>
public enum ArtifactProcessStep
{
    Start = 1,
    CheckState,
    ExitAritifact,
    ArtifactClear,
}
