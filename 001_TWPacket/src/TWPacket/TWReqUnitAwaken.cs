using System;
using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
    public class TWReqUnitAwaken : IProtocol
    {
        /// <summary>
        /// Both args are unboxed with (long), so callers must pass boxed longs. A boxed int throws
        /// InvalidCastException. args[0] is the main unit id and args[1] is the sub unit id.
        /// </summary>
        public JSONObject Request(JSONObject json, params object[] args)
        {
            json.put("main_unit", (long)args[0]);
            json.put("sub_unit", (long)args[1]);

            return json;
        }

        public void Response(JSONObject json, TWNetResult result)
        {
            long mainUnitID = json.get("main_unit").n;
            long subUnitID = json.get("sub_unit").n;

            bool isTowerState = true;

            JSONObject eqIds = json.get("delete_equipment_list");
            CommonPacket.DelEquipment(eqIds);
            JSONObject jwlIds = json.get("delete_jewel_list");
            CommonPacket.DelJewel(jwlIds);

            // Delete Sub Unit
            UnitManager.DelUnitSameID(subUnitID, false);

            // Setting User Info
            TWUnitInstance mainUnit = UnitManager.GetUnit(mainUnitID);
            Dictionary<string, float> growthInfo = new Dictionary<string, float>();
            JSONObject awaken = json.get("awaken_unit");
            // isFullPower is true only when the awaken value in awaken_unit is exactly 1.
            mainUnit.isFullPower = ((int)awaken.get("awaken").n == 1 ? true : false);
            growthInfo.Add("awaken", (int)awaken.get("awaken").n);

            UserStat.MyStat.SetStatByJSON(json.get("user_goods_state"));

            HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.HERO_PUBLIC_UI_POPUP) as HeroPubUIPopupState;
            if (heroPubUiPopup != null)
            {
                // The popup gets a growth dictionary holding only "awaken". The handler is cleared
                // after the call, so one response fires it once.
                heroPubUiPopup.returnHandler(new NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>>(isTowerState, mainUnit, growthInfo));
                heroPubUiPopup.returnHandler = null;
            }

            SkillUpgradeDisplayPopupState skillUpDisplayPopup =
                Game.GetSubGSO(Game.SUB_GAME_STATE.SKILL_UPGRADE_DISPLAY_POPUP) as SkillUpgradeDisplayPopupState;
            skillUpDisplayPopup.SetSkillStepUpInfo(mainUnit);
        }
    }
}
