/*
 * Applies the reply to a unit slot expansion: it stores the new paid slot count and goods state,
 * then refreshes any stacked popup that lists units. The hero popup and arena branches exclude
 * each other, so the arena panel is refreshed only when no hero popup is stacked, while the party
 * select list is checked on its own and can refresh alongside either.
 */
namespace TWPacket
{
    public class TWReqUnitSlotExpand : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            // The request carries no fields of its own.
            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            // The slot total comes from cur_unit_total_slot and is applied before the goods state.
            UserStat.MyStat.PaidSlotCount = (int)json.GetField("cur_unit_total_slot").n;

            UserStat.MyStat.SetStatByJSON(json.GetField("user_goods_state"));

            // 강화 팝업에서 확장을 시도한 경유 ui 갱신 
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
            {
                HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
                heroPubUiPopup.dirtyMark();
            }
            else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
            {
                ArenaUIPopupState arenaUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
                if (arenaUiPopup.CurrentTabPanel != null)
                {
                    // Only the defence party tab is updated, and any other arena tab is left as it
                    // is.
                    if (arenaUiPopup.CurrentTabPanel is ArenaDefencePartyPanel)
                    {
                        (arenaUiPopup.CurrentTabPanel as ArenaDefencePartyPanel).update();
                    }
                }
            }
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI))
            {
                PartySelectUIPopupState partySelectUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;
                partySelectUiPopup.SetPartyList();
            }
        }
    }
}
