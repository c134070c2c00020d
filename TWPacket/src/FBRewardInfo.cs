/// <summary>
/// State of the Facebook invite reward: the rewards counted, whether it was rewarded, and the last invited
/// app-scope id.
/// </summary>
public class FBRewardInfo
{
    public int rewardCount;
    public bool isRewarded;
    public long lastInviteAppScopeId;
}
