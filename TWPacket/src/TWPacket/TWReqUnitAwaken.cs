/*
 * Builds and handles the unit awaken request. The packet carries the main and sub unit ids. The
 * reply removes the sub unit and any listed equipment and jewels, sets the main unit's awaken
 * flag, refreshes user goods, and passes the result to the hero pub popup and the skill upgrade
 * display.
 */
using System;
using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
    public class TWReqUnitAwaken : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            // args[0] and args[1] must be boxed longs, since a boxed int fails the unboxing cast.
            json.AddField("main_unit", (long)args[0]);
            json.AddField("sub_unit", (long)args[1]);

            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            long mainUnitID = json.GetField("main_unit").n;
            long subUnitID = json.GetField("sub_unit").n;

            bool isTowerState = true;

            JSONObject eqIds = json.GetField("delete_equipment_list");
            CommonPacket.RemoveEquipmentList(eqIds);
            JSONObject jwlIds = json.GetField("delete_jewel_list");
            CommonPacket.RemoveJewelList(jwlIds);

            // Delete Sub Unit
            UnitManager.RemoveUnitInstance(subUnitID, false);

            // Setting User Info
            TWUnitInstance mainUnit = UnitManager.GetUnit(mainUnitID);
            Dictionary<string, float> growthInfo = new Dictionary<string, float>();
            JSONObject awaken = json.GetField("awaken_unit");
            // An awaken value of 1 sets the flag and any other value clears it. The raw value also
            // goes into growthInfo under "awaken".
            mainUnit.is_awaken = ((int)awaken.GetField("awaken").n == 1 ? true : false);
            growthInfo.Add("awaken", (int)awaken.GetField("awaken").n);

            UserStat.MyStat.SetStatByJSON(json.GetField("user_goods_state"));

            HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
            if (heroPubUiPopup != null)
            {
                // The handler is called once and then cleared.
                heroPubUiPopup.returnHandler(new NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>>(isTowerState, mainUnit, growthInfo));
                heroPubUiPopup.returnHandler = null;
            }

            SkillUpgradeDisplayPopupState skillUpDisplayPopup =
                Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_UPGRADE_DISPLAY_POPUP) as SkillUpgradeDisplayPopupState;
            skillUpDisplayPopup.SetSkillStepUpInfo(mainUnit);
        }
    }
}
