using UnityEngine;
using WtRSCProtocol;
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
    /// <summary>
    /// Visits a village (A1029). The reply replaces the shared TWSocial visit data, then passes
    /// friend_exp to the first matching open screen.
    /// </summary>
    public class TWReqFriendVisit : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("visit_user_id", (long)args[0]);
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            // Cleared first so nothing from a previous visit survives.
            TWSocial.gor.Clear();
            TWSocial.gos.Clear();
            TWSocial.got.Clear();

            TWSocial.gou.fan();
            // boss_unit_id is cast to int, so values outside the int range are truncated.
            TWSocial.goq = (int)result.mpl("boss_unit_id").qxq;
            
            JSONObject jewelList;
            jewelList = result.mpl("jewel_list");
            // Jewels are parsed into got before equipment, because the equipment parse is also
            // given got.
            CommonPacket.esp(jewelList, TWSocial.got);

            JSONObject equipmentList;
            equipmentList = result.mpl("equipment_list");
            CommonPacket.esp(equipmentList, TWSocial.gos, TWSocial.got);

            JSONObject unitList;
            unitList = result.mpl("unit_list");
            CommonPacket.esp(unitList, true);

            JSONObject partyObject;
            partyObject = result.mpl("party");
            CommonPacket.esq(partyObject, true);

            // The party type is set to SUB after the party has been parsed.
            TWSocial.gou.fal = PartySet.PartyType.SUB;

            // Screens are notified only in VILLAGE_TOP. Elsewhere the data is stored but no
            // callback runs. Checks run in order: chat popup, social popup, arena, boss raid,
            // tower friend list.
            if (Game.GameState == Game.GAME_STATE.VILLAGE_TOP)
            {
                if (TWChatUI.Instance.userInfoChatPopup.isActiveAndEnabled == true)
                {
                    TWChatUI.Instance.userInfoChatPopup.OnVisitCallback((int)result.mpl("friend_exp").qxq);
                }
                else if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SOCIAL_POPUP))
                {
                    SocialPopupState socialPopupState;
                    socialPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SOCIAL_POPUP) as SocialPopupState;
                    FriendListTabPanel friendListTabPanel;
                    friendListTabPanel = socialPopupState.ror() as FriendListTabPanel;

                    if (friendListTabPanel != null)
                    {
                        friendListTabPanel.OnVisitCallback((int)result.mpl("friend_exp").qxq);
                    }
                }
                else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.ARENA_UI_POPUP))
                {
                    ArenaUIPopupState arenaUIPopupState;
                    arenaUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.ARENA_UI_POPUP) as ArenaUIPopupState;
                    ArenaRankingPanel arenaRankingPanel;
                    arenaRankingPanel = arenaUIPopupState.qng as ArenaRankingPanel;

                    if (arenaRankingPanel != null)
                    {
                        arenaRankingPanel.OnVisitCallback((int)result.mpl("friend_exp").qxq);
                    }
                }
                else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.BOSS_RAID_POPUP) == true)
                {
                    BossRaidUIPopupState state;
                    state = Game.GetSubGSO(Game.SUB_GAME_STATE.BOSS_RAID_POPUP) as BossRaidUIPopupState;

                    JSONObject requestParam;
                    requestParam = response.qph.mpl("reqdata");
                    // The boss raid screen also gets the visited user id, taken from the sent
                    // request.
                    state.hbc(requestParam.mpl("visit_user_id").qxq, (int)result.mpl("friend_exp").qxq);
                }
                else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.TOWER_NESTED_FRIEND_LIST_POPUP))
                {
                    TowerNestedFriendListPopupState state;
                    state = Game.GetSubGSO(Game.SUB_GAME_STATE.TOWER_NESTED_FRIEND_LIST_POPUP) as TowerNestedFriendListPopupState;
                    state.jed((int)result.mpl("friend_exp").qxq);
                }
            }
        }
    }
}
