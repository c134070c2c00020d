// Stand-in for the result codes of the C2S sign-in hub (the "error_code" of a hub reply), as the Hub*
// callbacks compare them. TW_OK, TW_TIMEOUT (the "network unreachable" reply) and the Facebook failure
// are the values the callbacks also test as plain numbers (0, 2000, 3000); the three refusals are
// never answered by the stand-in hub and only have to differ from the others.
namespace NordaZa
{
	public enum TW_HUB_RESULT_CODE
	{
		TW_OK = 0,
		TW_DEVICE_REGISTERED_DENY = 1101,
		TW_GUEST_UID_ACQUIREMENT_DENY = 1102,
		TW_GUEST_UID_AUTHCHECK_DENY = 1103,
		TW_TIMEOUT = 2000,
		TW_USER_FACEBOOK_CANCEL = 3000,
	}
}
