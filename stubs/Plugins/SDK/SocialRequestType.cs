// Stand-in for the social request types of the C2S sign-in hub. A reply carries the request type as its
// "type", which HubManager.HubJSONCallback compares with these.
namespace C2SHub2Plugin
{
	public static class SocialRequestType
	{
		public const string InviteDialog = "social/invite_dialog";
		public const string ReceivedInvite = "social/received_invite";
	}
}
