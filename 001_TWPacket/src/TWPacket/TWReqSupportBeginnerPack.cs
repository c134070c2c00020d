using GarsaTo;

namespace TWPacket
{
	public partial class TWReqSupportBeginnerPackAction : IProtocol
	{
		
		/// <summary>
		/// _arg[0] is the pack resource id to claim.
		/// </summary>
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "pack_rsc_id", (int)_arg[0] );
			
			return _in;
		}

		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			TWReqSupportBeginnerPackState.ParseState( _json, p );
		}
	}

	public partial class TWReqSupportBeginnerPackState : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			ParseState( _json, p );
		}
		
		/// <summary>
		/// This is static so that any reply carrying beginner_pack_progress can be parsed the same
		/// way.
		/// </summary>
		public static void ParseState( JSONObject _json, TWNetResult p )
		{
			JSONObject _support_beginner_pack = _json.GetField ("beginner_pack_progress");

			UpdatePackProgress( _support_beginner_pack );
		}
		
		/// <summary>
		/// beginner_pack_progress lists one {pack_rsc_id, state} entry a pack (state 1 = can be
		/// claimed); the village's starter reward mark shows how many can be claimed.
		/// </summary>
		static void UpdatePackProgress( JSONObject _support_beginner_pack )
		{
			int count = 0;
			if( _support_beginner_pack != null ) {
				for( int i = 0; i < _support_beginner_pack.Count; ++i ) {
					JSONObject pack = _support_beginner_pack[i];
					if( pack != null && pack.HasField("state") && pack.GetField("state").i == 1 ) {
						count++;
					}
				}
			}
			VillageNotificationMarkCenter.Instance.SetMark( VillageNotificationMarkCenter.NotificationType.StarterReward, count );
		}
	}

	public class TWReqSupportBeginnerPackUpdate : IProtocol
	{
		
		/// <summary>
		/// Sends no fields, and the reply is ignored.
		/// </summary>
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{

		}
	}
}
