using GarsaTo;

namespace TWPacket
{
	public partial class TWReqSupportBeginnerBonusAction : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "bonus_index", (int)_arg[0] );
			return _in;
		}
		
		/// <summary>
		/// Reads the bonus state, then requests the message list again and shows the received-goods
		/// toast.
		/// </summary>
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject _support_beginner_bonus = _json.GetField ("support_beginner_bonus");
			
			UpdateBonusState( _support_beginner_bonus );
			ThreeDaysBonusPopupState.SetBonusState( _json );
			
			TWNetResult ret = TWNetwork.RequestPacket("TWReqMessageList");

			GameUI.ToastPopupMessegeWithTextID( "ThreeDaysBonusListItemContainer_ReceivedGoods", 0 );
		}
		
		/// <summary>
		/// The reply carries the whole bonus list again; the village mark follows it.
		/// </summary>
		private void UpdateBonusState( JSONObject _support_beginner_bonus )
		{
			TWReqSupportBeginnerBonusState.UpdateCallStateNotiCondition( _support_beginner_bonus );
		}
	}
	
	public class TWReqSupportBeginnerBonusState : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject _support_beginner_bonus = _json.GetField ("support_beginner_bonus");
			
			UpdateCallStateNotiCondition( _support_beginner_bonus );
			ThreeDaysBonusPopupState.SetBonusState( _json );
		}
		
		/// <summary>
		/// support_beginner_bonus lists one {bonus_index, state, ...} entry a day (state 0 = not yet,
		/// 1 = can be taken, 2 = taken); the village's 3-days reward mark shows how many can be taken.
		/// </summary>
		public static void UpdateCallStateNotiCondition( JSONObject _support_beginner_bonus )
		{
			int count = 0;
			if( _support_beginner_bonus != null ) {
				for( int i = 0; i < _support_beginner_bonus.Count; ++i ) {
					JSONObject bonus = _support_beginner_bonus[i];
					if( bonus != null && bonus.HasField("state") && bonus.GetField("state").i == 1 ) {
						count++;
					}
				}
			}
			VillageNotificationMarkCenter.Instance.SetMark( VillageNotificationMarkCenter.NotificationType.RewardFor3Days, count );
		}
		
		private void UpdateCallStateNotiCondition( RefreshInstanceManager.RefreshInstance clsStateNoticeInstance )
		{
			TWNetResult ret = TWNetwork.RequestPacket("TWReqSupportBeginnerBonusState");
			ret.callback_DealWithResp = delegate(TWNetResult _packet) {
				if( _packet.ReceivedPacketSucceeded ) {
					clsStateNoticeInstance.Destory();
				} else {
					clsStateNoticeInstance.restartImmediatelyBecauseFailedToCommunicateWithServer();
				}
			};
		}
		
		/// <summary>
		/// Pushes the three-day bonus popup sub-state. The argument is ignored.
		/// </summary>
		static void PushAuthUIPopup( object o )
		{
			Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP);
		}
	}
}
