/*
 * Loads a visited user's village data into TWSocial and passes the friend_exp value to whichever
 * UI asked for the visit. MakePacket sends visit_user_id taken from args[0], which must be a boxed
 * long. The reply handler clears TWSocial's unit, equipment and jewel dictionaries and its party
 * set, and stores boss_unit_id. It then parses jewels, equipment, units and parties in that order
 * and sets the assist party as the main party. During GAMESTATE_PLAY it notifies the first
 * matching UI in a fixed chain: chat user info popup, social home friend tab, arena ranking, boss
 * raid, then tower friend list.
 */
using UnityEngine;
using GarsaTo;



/// <summary>
/// 29. 마을 방문(A1029)
/// 
/// 
/// 요청 메시지
/// {
///   nativeSessionKey : "key1234",
///   visit_user_id    : 300001
/// }
/// 
/// 
/// 응답 메시지
/// {
///    friend_exp     : 9000,
///    boss_unit_id   : 3000001,
///    equipment_list : [],
///    jewel_list     : [],
///    unit_list      : [],
///    party          : "",
/// }
/// </summary>
namespace TWPacket
{    
    public class TWReqFriendVisit : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("visit_user_id", (long)args[0]);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            // Clearing first keeps a previous visit's instances out of the dictionaries that the
            // parsers below fill.
            TWSocial.unitInstanceDic.Clear();
            TWSocial.equipmentInstanceDic.Clear();
            TWSocial.jewelInstanceDic.Clear();

            TWSocial.partySet.partyListClearAll();
            // The reply's boss_unit_id is truncated to int.
            TWSocial.visitBossUnitId = (int)result.GetField("boss_unit_id").n;
            
            JSONObject jewelList;
            jewelList = result.GetField("jewel_list");
            // Jewels are parsed into jewelInstanceDic before equipment, because the equipment parse is also
            // given jewelInstanceDic.
            CommonPacket.ParseJewelList(jewelList, TWSocial.jewelInstanceDic);

            JSONObject equipmentList;
            equipmentList = result.GetField("equipment_list");
            CommonPacket.ParseEquipmentList(equipmentList, TWSocial.equipmentInstanceDic, TWSocial.jewelInstanceDic);

            JSONObject unitList;
            unitList = result.GetField("unit_list");
            CommonPacket.ParseUnitList(unitList, true);

            JSONObject partyObject;
            partyObject = result.GetField("party");
            CommonPacket.ParsePartyList(partyObject, true);

            // The friend's assist party becomes its main party once the parties have been parsed.
            TWSocial.partySet.mainPartyType = PartySet.PartyType.PartySet_Type_Assist;

            // Outside GAMESTATE_PLAY the data is still stored, but no UI callback runs. In play,
            // only the first matching branch runs, and if no branch matches, nothing is notified.
            if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
            {
                if (TWChatUI.Instance.userInfoChatPopup.isActiveAndEnabled == true)
                {
                    TWChatUI.Instance.userInfoChatPopup.OnVisitCallback((int)result.GetField("friend_exp").n);
                }
                else if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI))
                {
                    SocialPopupState socialPopupState;
                    socialPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
                    FriendListTabPanel friendListTabPanel;
                    friendListTabPanel = socialPopupState.getCurrentPanel() as FriendListTabPanel;

                    // The friend list tab is notified only when it is the social popup's current
                    // panel; any other panel receives nothing.
                    if (friendListTabPanel != null)
                    {
                        friendListTabPanel.OnVisitCallback((int)result.GetField("friend_exp").n);
                    }
                }
                else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
                {
                    ArenaUIPopupState arenaUIPopupState;
                    arenaUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
                    ArenaRankingPanel arenaRankingPanel;
                    arenaRankingPanel = arenaUIPopupState.CurrentTabPanel as ArenaRankingPanel;

                    // The arena is notified only when its current tab is the ranking panel.
                    if (arenaRankingPanel != null)
                    {
                        arenaRankingPanel.OnVisitCallback((int)result.GetField("friend_exp").n);
                    }
                }
                else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI) == true)
                {
                    BossRaidUIPopupState state;
                    state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI) as BossRaidUIPopupState;

                    JSONObject requestParam;
                    requestParam = response.reqPacket.GetField("reqdata");
                    // The visited user id is read back from the request's reqdata, where
                    // MakePacket put visit_user_id, because none of the reply fields read here
                    // carries it.
                    state.ShowUserInfo(requestParam.GetField("visit_user_id").n, (int)result.GetField("friend_exp").n);
                }
                else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_NESTED_FRIENDLIST_UI))
                {
                    TowerNestedFriendListPopupState state;
                    state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_NESTED_FRIENDLIST_UI) as TowerNestedFriendListPopupState;
                    // The tower friend list receives friend_exp through FriendVisitSuccess rather
                    // than through an OnVisitCallback.
                    state.FriendVisitSuccess((int)result.GetField("friend_exp").n);
                }
            }
        }
    }
}
