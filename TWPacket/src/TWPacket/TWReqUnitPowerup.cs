/*
 * Builds and handles the unit power-up request. MakePacket sends the main unit id, a one-element
 * array of the sub unit id, and an is_tutorial flag. The reply deletes listed equipment, jewels
 * and sub units, then refreshes user goods and their UI. It updates the main unit's id and
 * power-up level and passes the stat gains and the success flag to the hero pub popup, then counts
 * an achievement.
 */
using System;
using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
    public class TWReqUnitPowerup : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            json.AddField("main_unit", (long)args[0]);
            
            JSONObject subID = JSONObjectPool.Get();
            subID.Add((long)args[1]);
            
            json.AddField("sub_unit", subID);

            // The flag is 1 only while the power-up tutorial is the one playing. Any other
            // tutorial, or none, gives 0.
            json.AddField("is_tutorial", (TutorialManager.IsTutorialPlaying && TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.UnitPowerup) ? 1 : 0);

            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            int mainUnitID = (int)json.GetField("main_unit").n;
            // The server's success flag is what reaches the popup as the tuple's first item.
            bool is_tower = json.GetField("success").b;

            JSONObject upUnit = json.GetField("powerup_unit");

            JSONObject subArray = json.GetField("sub_unit");

            JSONObject eqIds = json.GetField("delete_equipment_list");
            CommonPacket.RemoveEquipmentList(eqIds);
            JSONObject jwlIds = json.GetField("delete_jewel_list");
            CommonPacket.RemoveJewelList(jwlIds);

            UserStat.MyStat.SetStatByJSON(json.GetField("user_goods_state"));
            UserStat.Update_UserStatUI(UserStat.MyStat);

            // A missing array, null or JSON-null entries, and ids of zero or below are skipped.
            DelSubUnit(subArray);

            // Setting User Info
            Dictionary<string, float> growthInfo = SetUpUserInfo(upUnit, mainUnitID);
            TWUnitInstance MainUnit = UnitManager.GetUnit(mainUnitID);

            HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
            if (heroPubUiPopup != null)
            {
                heroPubUiPopup.returnHandler(new NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>>(is_tower, MainUnit, growthInfo));
                heroPubUiPopup.returnHandler = null;
            }

            AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.POWER_UP_UNIT, 1);
        }

        void DelSubUnit(JSONObject subIDs)
        {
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

        Dictionary<string, float> SetUpUserInfo(JSONObject upUnit, int mainUnitID)
        {
            TWUnitInstance updateUnit = UnitManager.GetUnit(mainUnitID);
            Dictionary<string, float> growthInfo = new Dictionary<string, float>();

            updateUnit.id = upUnit.GetField("unit_id").n;

            // 레벨 증가값 계산용
            int beforeLv = updateUnit.powerup_lv;

            updateUnit.powerup_lv = (int)upUnit.GetField("powerup_lv").n;

            // Gains are computed only when the level changed. The level is lowered by one while
            // each grown stat is read and then restored, so each delta is the gain of the last
            // single level even if the level rose by more.
            if (updateUnit.powerup_lv != beforeLv)
            {
                // 증가전
                updateUnit.powerup_lv = updateUnit.powerup_lv - 1;

                // beforeLv is reused here to hold the attack value at the lower level, not a
                // level.
                beforeLv = updateUnit.parameter.grow.attack;

                // 증가후
                updateUnit.powerup_lv = updateUnit.powerup_lv + 1;

                // Example: attack 120 at level L-1 and 135 at L stores atk = 15. def and hp follow
                // the same pattern.
                growthInfo.Add("atk", updateUnit.parameter.grow.attack - beforeLv);

                // 증가전
                updateUnit.powerup_lv = updateUnit.powerup_lv - 1;

                beforeLv = updateUnit.parameter.grow.defense;

                // 증가후
                updateUnit.powerup_lv = updateUnit.powerup_lv + 1;

                growthInfo.Add("def", updateUnit.parameter.grow.defense - beforeLv);

                // 증가전
                updateUnit.powerup_lv = updateUnit.powerup_lv - 1;

                beforeLv = updateUnit.parameter.grow.hp;

                // 증가후
                updateUnit.powerup_lv = updateUnit.powerup_lv + 1;

                growthInfo.Add("hp", updateUnit.parameter.grow.hp - beforeLv);
            }

            // An unchanged level returns an empty dictionary.
            return growthInfo;
        }
    }
}
