/// <summary>
/// Constants the screens and packets share.
/// </summary>
public class Const
{
    /// <summary>
    /// A unit's rank by its star count (lac): a new unit at S or above is announced in chat, as the
    /// shop announces 4-star main units and 5-star others.
    /// </summary>
    public enum BaseStatusRank
    {
        C = 1,
        B = 2,
        A = 3,
        S = 4,
        SS = 5,
    }
}
