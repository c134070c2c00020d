/*
 * Asks the server to power up one piece of equipment, marking whether a tutorial is running, and
 * applies the result. The handler snapshots the local instance before the server's values are
 * parsed into it, so the popup coroutine can show the old state beside the new one together with
 * the success flag. On success it queues achievement requests and a chat notice for certain
 * equipment types and levels, each delayed by 5 seconds. The general level-up achievement is
 * queued whether or not the attempt succeeded.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqEquipmentPowerup : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // param[0] must be a boxed long; is_tutorial is sent as 1 or 0.
            jsonData.AddField("equipment_id", (long)param[0]);
            jsonData.AddField("is_tutorial", TutorialManager.IsTutorialPlaying ? 1 : 0);

            return jsonData;
        }

        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            // Only the value 1 counts as success; every other value is treated as a failure
            // further down.
            int success = (int)jsonData["success"].n;

            // A new ScriptableObject instance holds the snapshot, so it is separate from the
            // instance kept in the equipment dictionary.
            TWEquipmentInstance afterEquip = ScriptableObject.CreateInstance(typeof(TWEquipmentInstance)) as TWEquipmentInstance;

            TWEquipmentInstance doneInstance = null;

            JSONObject equipment = jsonData["equipment"];

            long equipment_id = equipment["equipment_id"].n;

            if (Game.equipmentInstanceDic.ContainsKey(equipment_id))
            {
                doneInstance = Game.equipmentInstanceDic[equipment_id];
            }

            // The copy has to be taken before ParseEquipment below, because that call overwrites
            // doneInstance with the server's values.
            afterEquip.DeepCopy(doneInstance);

            CommonPacket.ParseEquipment(equipment, ref doneInstance, Game.jewelInstanceDic);

            // For a synth level, the snapshot's origin equipment is copied back over the applied values.
            if (afterEquip.isSynthLevel == true)
            {
                doneInstance.DeepCopy(afterEquip._originEquipment);
            }


            // Updates the user's goods from the response, so costs charged by the server show up
            // locally.
            UserStat.MyStat.SetStatByJSON(jsonData["user_goods_state"]);

            #region DisplayAchievedPopup

            EquipPowerupDisplayPopupState equipPowerupDisplayPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI) as
                EquipPowerupDisplayPopupState;
        
            // The coroutine runs on the GameUI component of the object named GameUI, so it lasts
            // only as long as that object.
            MonoBehaviour topObject = GameObject.Find("GameUI").GetComponent<GameUI>();

            Coroutine co = topObject.StartCoroutine(equipPowerupDisplayPopupState.Powerup(doneInstance, afterEquip, success == 1));

            #endregion

            #region ArchieveMent
            if (success == 1)
            {
                // Only weapon, accessory A and accessory B have level achievements; other types
                // fall through the switch without a request.
                switch (doneInstance.rsc_info.type )
                {
                    case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON:
                        {
                            // The checks are for equality, so a level that skips past 5 or 10 in
                            // one step sends neither request, and levels 6 to 9 send nothing.
                            if (doneInstance.powerupLevel == 5)
                            {
                                GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_WEAPON_COUNT_5, 1), 5.0f);
                            }
                            else if (doneInstance.powerupLevel == 10)
                            {
                                GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_WEAPON_COUNT_10, 1), 5.0f);
                            }
                        }

                       break;
                    case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B:
                        {
                            if (doneInstance.powerupLevel == 5)
                            {
                                GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_RING_COUNT_5, 1), 5.0f);
                            }
                            else if (doneInstance.powerupLevel == 10)
                            {
                                GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_RING_COUNT_10, 1), 5.0f);
                            }
                        }

                        break;
                    case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A:
                        {
                            if (doneInstance.powerupLevel == 5)
                            {
                                GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_ARMOR_COUNT_5, 1), 5.0f);
                            }
                            else if (doneInstance.powerupLevel == 10)
                            {
                                GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_ARMOR_COUNT_10, 1), 5.0f);
                            }
                        }
                        break;
                }


                // Independent of the switch: any type of rank 6 or more at level 10 or more sends
                // a chat ENHANCE notice, for example rank 6 at level 12.
                if (doneInstance.rsc_info.rank >= 6 && doneInstance.powerupLevel >= 10)
                {
                    GameUI.Instance.DelayedAction(() =>
                    {
                        // The chat UI is looked up when the delayed action runs, not now, so it is
                        // found under the common UI at that moment.
                        TWChatUI chatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();

                        if (chatUI != null)
                        {
                            chatUI.SendNotify(doneInstance, TWChatUI.GotType.ENHANCE);
                        }
                    }, 5.0f);

                }
            }
            #endregion

            // Sent for every powerup response, outside the success check.
            GameUI.Instance.DelayedAction(() => AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.CAT_LV_UP_EQUIP_COUNT, 1), 5.0f);
        }
    }
}
