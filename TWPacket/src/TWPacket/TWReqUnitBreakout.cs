/*
 * Builds and handles the unit breakout request. MakePacket sends the main unit id and a
 * one-element array holding the sub unit id. The reply deletes the listed sub units, equipment and
 * jewels. It then raises the main unit to the returned maximum level, stores its breakout count,
 * refreshes user goods and passes the level gain to the hero pub popup.
 */
using System;
using System.Collections.Generic;
using GarsaTo;
 
 namespace TWPacket
{
    public class TWReqUnitBreakout : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            json.AddField("main_unit", (long)args[0]);
            
            // The sub unit goes in a pooled array, unlike the plain field used for the main unit.
            JSONObject subID = JSONObjectPool.Get();
            subID.Add((long)args[1]);
            
            json.AddField("sub_unit", subID);

            return json;
        }
        
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            int mainUnitID = (int)json.GetField("main_unit").n;

            bool isTowerState = true;

            JSONObject subArray = json.GetField("sub_unit");
            DelSubUnit(subArray);

            JSONObject eqIds = json.GetField("delete_equipment_list");
            CommonPacket.RemoveEquipmentList(eqIds);
            JSONObject jwlIds = json.GetField("delete_jewel_list");
            CommonPacket.RemoveJewelList(jwlIds);

            // Setting User Info
            TWUnitInstance mainUnitInfo = UnitManager.GetUnit(mainUnitID);
            Dictionary<string, float> growthInfo = new Dictionary<string, float>();
            JSONObject upUnit = json.GetField("breakout_unit");

            int oldLv = mainUnitInfo.level;
            mainUnitInfo.level = (int)upUnit.GetField("level_max").n;
            // The gain is computed from the level read before the update. For example, level 30
            // raised to a maximum of 40 stores lv = 10.
            growthInfo.Add("lv", mainUnitInfo.level - oldLv);

            mainUnitInfo.breakout_cnt = (int)upUnit.GetField("breakout_cnt").n;

            UserStat.MyStat.SetStatByJSON(json.GetField("user_goods_state"));

            HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
            if (heroPubUiPopup != null)
            {
                heroPubUiPopup.returnHandler(new NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>>(isTowerState, mainUnitInfo, growthInfo));
                heroPubUiPopup.returnHandler = null;
            }
        }

        void DelSubUnit(JSONObject subIDs)
        {
            // A missing array, null or JSON-null entries, and ids of zero or below are skipped
            // rather than failing.
            if (subIDs == null)
                return;

            for(int i=0; i<subIDs.Count; ++i)
            {
                JSONObject elem = subIDs[i];
                if (elem == null)
                    continue;

                if (elem.type == JSONObject.Type.NULL)
                    continue;

                int subUnitID = (int)elem.n;
                if (subUnitID <= 0)
                    continue;

                UnitManager.RemoveUnitInstance(subUnitID, false);
            }
        }
    }
}
