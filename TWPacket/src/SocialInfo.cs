/// <summary>
/// Platform identity of a friend: platform uid, Facebook uid and avatar address.
/// </summary>
public struct SocialInfo
{
	public long m_nPlatformUid;
	public string m_stFacebookUid;
	public string m_avatarURL;
	// 허브 친구 정보
	public string userName;
	public string uidForAppleReview;
	public string country;
	// 허브에 프로필(사진)을 요청 중
	public bool m_bProfileRequesting;

	public void Init()
	{
		m_nPlatformUid = 0;
		m_stFacebookUid = string.Empty;
		m_avatarURL = string.Empty;
		m_bProfileRequesting = false;
	}

	/// <summary>
	/// An NPC has no hub profile: no photo, nothing to request.
	/// </summary>
	public void MarkAsNpc()
	{
		m_avatarURL = string.Empty;
		m_bProfileRequesting = false;
	}

	/// <summary>
	/// The hub answered with the photo address.
	/// </summary>
	public void SetPictureUrl(string url)
	{
		m_avatarURL = url;
		m_bProfileRequesting = false;
	}

	/// <summary>
	/// A real user: the photo is asked from the hub.
	/// </summary>
	public void MarkAsUser()
	{
		m_bProfileRequesting = true;
	}
}
