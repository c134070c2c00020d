/*
 * Sends a tutorial step to the server and applies the reply. MakePacket adds tutorial_rsc_id only
 * when the id passed as the first argument is already a key in Game.tutorialInstanceDic, so an
 * unknown id sends the JSON untouched. DealByServerRet marks the tutorial named in the reply's
 * tutorial_now as done by setting its action_count to 1. It then hands tutorial_reward to
 * AddTutorialReward, which records the granted unit, equipment or jewel id on a tutorial instance
 * so later tutorial steps can refer to that item.
 */
using System;
using System.Collections.Generic;

using GarsaTo;
namespace TWPacket
{
    /// <summary>
    /// 튜토리얼 작업.
    /// </summary>
    public class TWReqTutorialAction :  IProtocol
    {
        public TWReqTutorialAction()
        {
        }

        /// <summary>
        /// 패킷을 만들기 위해 json object를 넘기는 부분.
        /// </summary>
        /// <param name="sending_json"> Sending_json. </param>
        /// <returns>
        /// 만들고자 하는 json.
        /// </returns>
        public JSONObject MakePacket(JSONObject sending_json, params object[] args)
        {
            // The first argument is unboxed straight to int, so the caller must pass an int; a
            // boxed long or a missing argument throws before anything is added.
            int num = (int)args[0];
            TutorialInstance tutorialInstance;
            // Only an id that is already in the dictionary is sent; any other id leaves the packet
            // without tutorial_rsc_id.
            if (Game.tutorialInstanceDic.TryGetValue((long)num, out tutorialInstance))
            {
                sending_json.AddField("tutorial_rsc_id", num);
            }
            return sending_json;
        }

        /// <summary>
        /// 게임 데이터를 불러옴.
        /// </summary>
        /// <param name="responsed_json"> HTTP로 불러운 Json 데이터 넘어옴. </param>
        /// <param name="result"> 통신 결과. </param>
        public void DealByServerRet(JSONObject responsed_json, TWNetResult result)
        {
            // The reply's tutorial_now, not the id that was sent, decides which instance is marked
            // here and which reward rules apply below.
            int num = (int)responsed_json.GetField("tutorial_now").n;
            TutorialInstance tutorialInstance;
            if (Game.tutorialInstanceDic.TryGetValue((long)num, out tutorialInstance))
            {
                // CheckAutoClearTutorial in the tutorial state packet skips every instance whose
                // action_count is not 0, so setting 1 keeps this tutorial from being auto-cleared
                // again.
                tutorialInstance.action_count = 1;
            }
            JSONObject field = responsed_json.GetField("tutorial_reward");
            // AddTutorialReward does nothing when the reward object is null or has no entries.
            this.AddTutorialReward(field, num);
        }

        /// <summary>
        /// 튜토리얼 진행 때문에 획득한 아이템
        /// </summary>
        /// <param name="tutoReward_json"> 튜토리얼 진행 때문에 획득한 아이템. </param>
        /// <param name="tutorialId"> 진행한 튜토리얼 ID. </param>
        private void AddTutorialReward(JSONObject tutoReward_json, int tutorialId)
        {
            if (tutoReward_json != null)
            {
                if (tutoReward_json.Count > 0)
                {
                    List<TWGoodsTypeInstance> list = new List<TWGoodsTypeInstance>();
                    // ParseRewardList fills the list from the JSON; each entry's type selects
                    // which branch below can store its id.
                    CommonPacket.ParseRewardList(list, tutoReward_json);
                    foreach (TWGoodsTypeInstance item in list)
                    {
                        // The reward entry's id is the item's rsc id (its icon); the tutorial keeps the instance's own id.
                        if (item.gi != null) item.id = (int)item.gi.id;
                        // Unit rewards are matched on the tutorial that produced them. Each case
                        // stores the id on one fixed tutorial instance key rather than on
                        // tutorialId, and a tutorial type not listed stores nothing.
                        if (item.type == TWGoodsType.Type.Unit)
                        {
                            switch ((TutorialManager.TutorialType)tutorialId)
                            {
                            case TutorialManager.TutorialType.SummonHeroByFriend:
                                {
                                    TutorialInstance tutorialInstance = Game.tutorialInstanceDic[111L];
                                    tutorialInstance.ItemID = item.id;
                                    // The class-up popup gets the new unit only while it is the
                                    // top sub-state; in any other state only the tutorial's ItemID
                                    // changes.
                                    if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_CLASS_UP_UI)
                                    {
                                        ClassUpUIPopupState.SetPopupInfo((TWUnitInstance)item.gi, 1, null);
                                    }
                                    break;
                                }
                            case TutorialManager.TutorialType.SummonHeroByCrystal:
                                {
                                    TutorialInstance tutorialInstance2 = Game.tutorialInstanceDic[112L];
                                    tutorialInstance2.ItemID = item.id;
                                    if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_CLASS_UP_UI)
                                    {
                                        ClassUpUIPopupState.SetPopupInfo((TWUnitInstance)item.gi, 2, null);
                                    }
                                    break;
                                }
                            case TutorialManager.TutorialType.FirstBattle:
                                {
                                    TutorialInstance tutorialInstance8 = Game.tutorialInstanceDic[121L];
                                    tutorialInstance8.ItemID = item.id;
                                    break;
                                }
                            case TutorialManager.TutorialType.UnitPowerupTarget:
                                {
                                    TutorialInstance tutorialInstance3 = Game.tutorialInstanceDic[1201L];
                                    tutorialInstance3.ItemID = item.id;
                                    break;
                                }
                            case TutorialManager.TutorialType.UnitPowerupMaterial:
                                {
                                    TutorialInstance tutorialInstance4 = Game.tutorialInstanceDic[1202L];
                                    tutorialInstance4.ItemID = item.id;
                                    break;
                                }
                            case TutorialManager.TutorialType.BattleForExplore:
                                {
                                    TutorialInstance tutorialInstance5 = Game.tutorialInstanceDic[1601L];
                                    tutorialInstance5.ItemID = item.id;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // An equipment reward is recorded only for the BattleForEquipment
                            // tutorial and ignored for every other one.
                            if (item.type == TWGoodsType.Type.Equipment)
                            {
                                if ((TutorialManager.TutorialType)tutorialId == TutorialManager.TutorialType.BattleForEquipment)
                                {
                                    TutorialInstance tutorialInstance6 = Game.tutorialInstanceDic[401L];
                                    tutorialInstance6.ItemID = item.id;
                                }
                            }
                            else
                            {
                                // Rewards other than units, equipment and jewels are skipped here.
                                if (item.type != TWGoodsType.Type.Jewel)
                                {
                                    continue;
                                }
                                // A jewel reward is recorded only for the BattleForJewel tutorial.
                                if ((TutorialManager.TutorialType)tutorialId == TutorialManager.TutorialType.BattleForJewel)
                                {
                                    TutorialInstance tutorialInstance7 = Game.tutorialInstanceDic[501L];
                                    tutorialInstance7.ItemID = item.id;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
