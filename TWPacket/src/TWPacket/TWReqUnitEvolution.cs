/*
 * Builds and handles the unit evolution and combine request. MakePacket sends the type, the target
 * quality and, for those two types, the ids of the units to consume. The reply removes consumed
 * units, equipment and jewels, then parses and adds the resulting unit and uploads the collection
 * if needed. It also informs the hero pub popup, counts an achievement, refreshes user goods, and
 * may announce a high-quality result in chat.
 */
using System;
using        System.Collections.Generic;
using        GarsaTo;

namespace TWPacket
{
    public class TWReqUnitEvolution : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            json.AddField("type", (int)args[0]);
            json.AddField("next_quality", (int)args[1]);
            
            JSONObject fusionArray = JSONObjectPool.Get();
            // args[2] must be a List<long> for these two types. Other types ignore args[2] and
            // send an empty fusion_unit array.
            if ((int)args[0] == (int)Unit.EvoType.UNIT_EVOLUTION || (int)args[0] == (int)Unit.EvoType.UNIT_COMBINE)
            {
                List<long> ids = (List<long>)args[2];
                for (int i = 0; i < ids.Count; i++)
                {
                    long id = ids[i];
                    // Ids of zero or below are left out of the array.
                    if (id > 0L)
                        fusionArray.Add(id);
                }
            }
            json.AddField("fusion_unit", fusionArray);

            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            int type = (int)json.GetField("type").n;
            if (type == (int)Unit.EvoType.UNIT_EVOLUTION || type == (int)Unit.EvoType.UNIT_COMBINE)
            {
                JSONObject fusionArray = json.GetField("fusion_unit");
                // Only these two types read fusion_unit from the reply, and each id is cast to int
                // before removal.
                for (int i = 0; i < fusionArray.Count; i++)
                {
                    int delSubUnit = (int)fusionArray[i].n;
                    UnitManager.RemoveUnitInstance(delSubUnit, false);
                }
            }

            JSONObject eqIds = json.GetField("delete_equipment_list");
            CommonPacket.RemoveEquipmentList(eqIds);
            JSONObject jwlIds = json.GetField("delete_jewel_list");
            CommonPacket.RemoveJewelList(jwlIds);

            TWUnitInstance addMainUnit = null;
            JSONObject ret = json.GetField("gacha_unit");
            // ParseUnit fills addMainUnit through the ref argument. It starts as null and is
            // dereferenced further down, so the reply needs a gacha_unit that parses.
            CommonPacket.ParseUnit(ret, ref addMainUnit, Game.equipmentInstanceDic);
            Game.AddUnitInstance(addMainUnit, false);
            // If the set is non-empty after adding the unit, the collection upload is sent, and
            // that request's MakePacket empties the set.
            if (Game.newUnitSetForCollection.Count > 0)
            {
                TWNetResult res = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
            }

            switch (type)
            {
                case (int)Unit.EvoType.UNIT_EVOLUTION:
                    {
                        HeroPubUIPopupState heroPubUiPopup1 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
                        if (heroPubUiPopup1 != null)
                        {
                            // forceUnitInstance is set before the handler runs, and the handler is
                            // cleared after one use.
                            heroPubUiPopup1.forceUnitInstance = addMainUnit;
                            heroPubUiPopup1.returnHandler(new NordaZa.Tuple<bool, TWUnitInstance>(true, addMainUnit));
                            heroPubUiPopup1.returnHandler = null;
                        }
                        // Both types count toward EVOLUTION_UNIT by 1, while other types match no
                        // case.
                        AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.EVOLUTION_UNIT, 1);
                    }
                    break;
                case (int)Unit.EvoType.UNIT_COMBINE:
                    {
                        HeroPubUIPopupState heroPubUiPopup2 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
                        if (heroPubUiPopup2 != null)
                        {
                            heroPubUiPopup2.forceUnitInstance = addMainUnit;
                            heroPubUiPopup2.returnHandler(new NordaZa.Tuple<bool, TWUnitInstance>(true, addMainUnit));
                            heroPubUiPopup2.returnHandler = null;
                        }
                        AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.EVOLUTION_UNIT, 1);
                    }
                    break;
            }

            UserStat.MyStat.SetStatByJSON(json.GetField("user_goods_state"));
            UserStat.Update_UserStatUI(UserStat.MyStat);
            if (addMainUnit.rsc_master.purpose_type != Unit.PurposeType.RIVALBOSS)
            {
                if (addMainUnit.rsc_master.purpose_type != Unit.PurposeType.RAIDBOSS)
                {
                    // Rival and raid bosses are never announced. Monsters are announced from
                    // quality 4 and every other unit from quality 5, so a monster at 4 is
                    // announced but a non-monster at 4 is not.
                    if ((addMainUnit.quality_now_preinit >= 4 && addMainUnit.rsc_master.purpose_type == Unit.PurposeType.MONSTER) || addMainUnit.quality_now_preinit >= 5)
                    {
                        TWChatUI chatUi = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
                        if (chatUi != null)
                        {
                            // The chat notice tells evolution from combine, and other types send
                            // nothing.
                            switch (type)
                            {
                                case (int)Unit.EvoType.UNIT_EVOLUTION:
                                    chatUi.SendNotify(addMainUnit, TWChatUI.GotType.Evolution);
                                    break;
                                case (int)Unit.EvoType.UNIT_COMBINE:
                                    chatUi.SendNotify(addMainUnit, TWChatUI.GotType.Combine);
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
