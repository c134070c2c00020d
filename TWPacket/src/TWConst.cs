/// <summary>
/// Codes the version check answers with.
/// </summary>
public class TWConst
{
    /// <summary>
    /// update_code of the version check: NONE means no update is needed.
    /// </summary>
    public enum UpdateCode
    {
        NONE = 0,
    }
}
