/*
 * Buys more equipment slots and applies the result: the new total slot count and goods state come
 * from the response. When the hero pub popup is on the stack and shows the hero manage tab with
 * its equipment sub-tab, that panel rebuilds its item list and then updates, so the added slots
 * appear at once.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqEquipmentSlotExpand : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {

            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            // The server sends the new total, so the value is set, not incremented.
            UserStat.MyStat.PaidEquipmentSlotCount = (int)jsonData["cur_equipment_total_slot"].n;
            UserStat.MyStat.SetStatByJSON(jsonData["user_goods_state"]);

            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
            {
                HeroPubUIPopupState heromanageUIState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
                // The is checks keep the casts below from producing null; any other tab or sub-tab
                // is left as it is.
                if (heromanageUIState.currentTabPanel is HeroManageTabPanel)
                {
                    if ((heromanageUIState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel is EquipmentTabPanel)
                    {
                        EquipmentTabPanel panel = (heromanageUIState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
                        // The item list is rebuilt before update() runs, so the update works on
                        // the new list.
                        panel.UpdateItemList();
                        panel.update();
                    }
                }
            }
        }
    }
}
