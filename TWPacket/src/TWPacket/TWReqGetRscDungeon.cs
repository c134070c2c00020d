/*
 * A resource setter whose write step only re-initialises Game.dungeonSet.
 */
using GarsaTo;

namespace TWPacket
{
	public class TWReqGetRscDungeon : IRSCSetter
	{
		public TWReqGetRscDungeon()
		{
		}

		public override void RSCWriteRequestPacket()
		{
			Game.dungeonSet.Init();
		}
	}
}
