using GarsaTo;

namespace TWPacket
{
	public class TWReqGetRscDungeon : IRSCSetter
	{
		public TWReqGetRscDungeon()
		{
		}

		public void Set()
		{
			Game.dungeonSet.Init();
		}
	}
}
