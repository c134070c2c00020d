/*
 * Sends the stage id with the main party's chosen friend, or zeros when that friend is no longer
 * in the friend list. On reply it refreshes the account's goods and loads the friend's jewels,
 * equipment and units, so that the friend's boss unit fills the friend squad and the party's
 * friend slot.
 */
using GarsaTo;

namespace TWPacket
{
	public class TWReqBattleFriendSelect : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			Friend friend = TWSocial.Instance.GetFriend( Game.partySet.mainParty.FriendUserID );
			
			_in.AddField( "stage_id", (int)_arg[0] );
			if( friend != null )
			{
				_in.AddField( "friend_user_id", friend.id );
				_in.AddField( "friend_unit_id", Game.partySet.mainParty.FriendID );
			}
			else
			{
				_in.AddField( "friend_user_id", 0 );
				_in.AddField( "friend_unit_id", 0 );
			}
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			// A friend no longer in the list was sent as 0 (no friend), so the reply carries none.
			Friend friend = TWSocial.Instance.GetFriend( Game.partySet.mainParty.FriendUserID );
			if( friend == null ) return;
			
			JSONObject jewel = _json.GetField( "jewel_list" );
			friend.FriendJewelData( jewel );
			
			JSONObject equipment = _json.GetField( "equipment_list" );
			friend.FriendEquipData( equipment );
			
			JSONObject unit = _json.GetField( "unit" );
			friend.FriendUnitData( unit );
			
			// GetBossUnit is read only after FriendUnitData has loaded the reply's unit, so the
			// three loads above must come first.
			TWUnitInstance unitInst = friend.GetBossUnit();
			
			friend.FriendSquad.unitID = unitInst.id;
			friend.FriendSquad.unitRSCID = unitInst.rsc_id;
			friend.FriendSquad.unitHP = unitInst.parameter.total.hp;
			friend.FriendSquad.unitATK = unitInst.parameter.total.attack;
			friend.FriendSquad.unitSPD = unitInst.parameter.total.speed;
			
			// The slot is rewritten with the boss unit's id, which replaces the FriendID that was
			// sent in the request.
			Game.partySet.mainParty.SetFriend( Game.partySet.mainParty.FriendSlotNumber, friend.id, unitInst.id );
		}
	}
}
