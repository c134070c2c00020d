/// <summary>
/// State of the Facebook invite reward: gqh rewards counted, gqg rewarded, gqi the last invited
/// app-scope id.
/// </summary>
public class FBRewardInfo
{
    public int gqh;
    public bool gqg;
    public long gqi;
}
