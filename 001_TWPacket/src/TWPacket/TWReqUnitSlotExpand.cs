namespace TWPacket
{
    public class TWReqUnitSlotExpand : IProtocol
    {
        public JSONObject Request(JSONObject json, params object[] args)
        {
            return json;
        }

        public void Response(JSONObject json, TWNetResult result)
        {
            // The slot total comes from cur_unit_total_slot and is applied before the goods state.
            UserStat.MyStat.PaidSlotCount = (int)json.get("cur_unit_total_slot").n;

            UserStat.MyStat.SetStatByJSON(json.get("user_goods_state"));

            // 강화 팝업에서 확장을 시도한 경유 ui 갱신 
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.HERO_PUBLIC_UI_POPUP))
            {
                HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.HERO_PUBLIC_UI_POPUP) as HeroPubUIPopupState;
                heroPubUiPopup.__StackWarpper();
            }
            else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.ARENA_UI_POPUP))
            {
                ArenaUIPopupState arenaUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.ARENA_UI_POPUP) as ArenaUIPopupState;
                if (arenaUiPopup.curPanel != null)
                {
                    if (arenaUiPopup.curPanel is ArenaDefencePartyPanel)
                    {
                        (arenaUiPopup.curPanel as ArenaDefencePartyPanel).update();
                    }
                }
            }
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.PARTY_SELECT_UI_POPUP))
            {
                PartySelectUIPopupState partySelectUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.PARTY_SELECT_UI_POPUP) as PartySelectUIPopupState;
                partySelectUiPopup.SetPartyList();
            }
        }
    }
}
