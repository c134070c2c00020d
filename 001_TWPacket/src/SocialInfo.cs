/// <summary>
/// Platform identity of a friend: platform uid, Facebook uid and avatar address.
/// </summary>
public struct SocialInfo
{
	public long m_nPlatformUid;
	public string m_stFacebookUid;
	public string m_avatarURL;

	public void Init()
	{
		m_nPlatformUid = 0;
		m_stFacebookUid = string.Empty;
		m_avatarURL = string.Empty;
	}
}
