// Stand-in for the social services the C2S sign-in hub can reach (C2SHub.SocialRequest).
namespace C2SHub2Plugin
{
	public enum SocialService
	{
		Facebook,
	}
}
