/// <summary>
/// Marks the village side icon components (the *SideIcon MonoBehaviours).
/// </summary>
public interface ISideIcon
{
}
