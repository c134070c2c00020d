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

		/// <summary>
		/// The reply carries the packs' progress and the goods the account then holds.
		/// </summary>
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			TWReqSupportBeginnerPackState.ParseState( _json, p );
			UserStat.MyStat.SetStatByJSON( _json["user_goods_state"] );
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
		/// Pack resource id → its state in the last beginner_pack_progress (0 = level not reached,
		/// 1 = can be claimed, 2 = claimed).
		/// </summary>
		static System.Collections.Generic.Dictionary<int, int> packStates = new System.Collections.Generic.Dictionary<int, int>();

		/// <summary>
		/// beginner_pack_progress lists one {pack_rsc_id, state} entry a pack; the states are kept
		/// and the village's starter reward mark set from them.
		/// </summary>
		static void UpdatePackProgress( JSONObject _support_beginner_pack )
		{
			if( _support_beginner_pack == null )
				return;
			packStates.Clear();
			for( int i = 0; i < _support_beginner_pack.Count; ++i ) {
				JSONObject pack = _support_beginner_pack[i];
				if( pack != null && pack.HasField("pack_rsc_id") && pack.HasField("state") ) {
					packStates[pack.GetField("pack_rsc_id").i] = pack.GetField("state").i;
				}
			}
			SetMark();
		}

		/// <summary>
		/// While a pack is left to claim, the village shows the starter reward icon, its mark the
		/// number of packs that can be claimed now (the village round calls this once it is in the
		/// village, where the login's state could set no mark).
		/// </summary>
		public static void SetMark()
		{
			int count = 0;
			bool left = false;
			foreach( int state in packStates.Values ) {
				if( state == 1 ) count++;
				if( state != 2 ) left = true;
			}
			if( left )
				VillageNotificationMarkCenter.Instance.SetMark( VillageNotificationMarkCenter.NotificationType.StarterReward, count );
		}

		/// <summary>
		/// The state of a pack of the beginner pack table in the last progress (0 when not listed).
		/// </summary>
		public static int StateOf( BeginnerPack pack )
		{
			foreach( var kv in ActiveSkillSys.GetProtocol<BeginnerPackProtocol>()._beginnerPackDict ) {
				int state;
				if( kv.Value == pack && packStates.TryGetValue( kv.Key, out state ) )
					return state;
			}
			return 0;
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
