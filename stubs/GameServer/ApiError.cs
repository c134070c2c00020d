// Stands in for the game's server: a refused request. The retcode goes back to the client in place of 100;
// the numbers are taken from the client's TWNetErrorCode (444 = unreadable reply, 1000 and up = server errors).
using System;

namespace GameServerStandIn
{
	public class ApiError : Exception
	{
		public const int BadRequest = 444;
		public const int UnknownApi = 1000;
		public const int NoSession = 1001;
		public const int InvalidArgument = 1002;
		public const int NotEnoughGoods = 1003;
		/// <summary>The server is under maintenance; the account is blocked (AccountHandlers.Gate).</summary>
		public const int Maintenance = 1990;
		public const int Blocked = 1991;

		public readonly int Retcode;

		public ApiError(int retcode) : base("retcode " + retcode)
		{
			Retcode = retcode;
		}
	}
}
