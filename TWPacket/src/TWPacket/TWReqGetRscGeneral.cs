/*
 * A resource setter that adds nothing beyond IRSCSetter's own members.
 */
using GarsaTo;

namespace TWPacket
{
	public class TWReqGetRscGeneral : IRSCSetter
	{
		public TWReqGetRscGeneral()
		{
		}
	}
}
