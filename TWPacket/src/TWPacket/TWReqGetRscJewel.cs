/*
 * A resource setter that adds nothing beyond IRSCSetter's own members.
 */
using GarsaTo;

namespace TWPacket
{
	public class TWReqGetRscJewel : IRSCSetter
	{
		public TWReqGetRscJewel()
		{
		}
	}
}
