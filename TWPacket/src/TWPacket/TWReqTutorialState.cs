using System;
using System.Collections.Generic;

using GarsaTo;

namespace TWPacket
{
    /// <summary>
    /// 튜토리얼 상태.
    /// </summary>
    public partial class TWReqTutorialState :  IProtocol
    {
        public TWReqTutorialState()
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
            return sending_json;
        }

        /// <summary>
        /// 게임 데이터를 불러옴.
        /// </summary>
        /// <param name="responsed_json"> HTTP로 불러운 Json 데이터 넘어옴. </param>
        /// <param name="result"> 통신 결과. </param>
        public void DealByServerRet(JSONObject responsed_json, TWNetResult result)
        {
            TWReqTutorialState.SetTutorialMyData(responsed_json, result);
        }

        /// <summary>
        /// 튜토리얼에 대해 SetMyData.
        /// </summary>
        /// <param name="responsed_json"> HTTP로 불러운 Json 데이터 넘어옴. </param>
        /// <param name="result"> 통신 결과. </param>
        public static void SetTutorialMyData(JSONObject responsed_json, TWNetResult result)
        {
            // The dictionary is cleared first, so tutorial_progress is taken as the whole state.
            // Tutorials absent from the reply are dropped.
            Game.tutorialInstanceDic.Clear();
            JSONObject field = responsed_json.GetField("tutorial_progress");
            TWReqTutorialState.UpdateTutorialProgress(field);
            // A player is new until the beginner tutorials are cleared, the sixth battle last.
            PlayerInfo.IsNewUser = !TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SixthBattle);
            // Must run after UpdateTutorialProgress, because it scans the freshly filled
            // dictionary.
            TWReqTutorialState.CheckAutoClearTutorial();
            JSONObject field2 = responsed_json.GetField("tutorial_unit");
            // Each list holds item ids. Ids the player does not own locally are ignored, and owned
            // items are matched to a tutorial through their rsc_id.
            for (int i = 0; i < field2.Count; i++)
            {
                long n = field2[i].n;
                if (UnitManager.HasKey(n))
                {
                    TutorialInstance tutorialByItemRSCID = TutorialManager.GetTutorialByItemRSCID(TWGoodsType.Type.Unit, UnitManager.GetUnit(n).rsc_id);
                    if (tutorialByItemRSCID != null)
                    {
                        tutorialByItemRSCID.ItemID = n;
                    }
                }
            }
            JSONObject field3 = responsed_json.GetField("tutorial_equipment");
            for (int i = 0; i < field3.Count; i++)
            {
                long n2 = field3[i].n;
                if (Game.equipmentInstanceDic.ContainsKey(n2))
                {
                    TutorialInstance tutorialByItemRSCID2 = TutorialManager.GetTutorialByItemRSCID(TWGoodsType.Type.Equipment, Game.equipmentInstanceDic[n2].rsc_id);
                    if (tutorialByItemRSCID2 != null)
                    {
                        tutorialByItemRSCID2.ItemID = n2;
                    }
                }
            }
            JSONObject field4 = responsed_json.GetField("tutorial_jewel");
            for (int i = 0; i < field4.Count; i++)
            {
                long n3 = field4[i].n;
                if (Game.jewelInstanceDic.ContainsKey(n3))
                {
                    TutorialInstance tutorialByItemRSCID3 = TutorialManager.GetTutorialByItemRSCID(TWGoodsType.Type.Jewel, Game.jewelInstanceDic[n3].rsc_id);
                    if (tutorialByItemRSCID3 != null)
                    {
                        tutorialByItemRSCID3.ItemID = n3;
                    }
                }
            }
        }

        /// <summary>
        /// tutorial_progress holds one {tutorial_rsc_id, action_count} entry per tutorial; each
        /// becomes that tutorial's instance in Game.tutorialInstanceDic, keyed by its rsc id.
        /// </summary>
        public static void UpdateTutorialProgress(JSONObject tutorial_progress)
        {
            for (int i = 0; i < tutorial_progress.Count; i++)
            {
                JSONObject progress = tutorial_progress[i];
                if (progress.type != JSONObject.Type.OBJECT)
                    continue;

                TutorialInstance tutorialInstance = UnityEngine.ScriptableObject.CreateInstance<TutorialInstance>();
                tutorialInstance.rsc_id = progress.GetField("tutorial_rsc_id").i;
                tutorialInstance.action_count = progress.GetField("action_count").i;
                Game.tutorialInstanceDic[tutorialInstance.rsc_id] = tutorialInstance;
            }
        }

        /// <summary>
        /// 튜토리얼에 대해 자동 Clear 및 펭귄이지에 대해 Party 변경.
        /// </summary>
        public static void CheckAutoClearTutorial()
        {
            // If auto battle is not applied for this player, the AutoBattle tutorial is marked
            // cleared up front.
            if (!PlayerInfo.IsAppliedAutoBattleSystem)
            {
                if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AutoBattle))
                {
                    TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AutoBattle, null);
                }
            }
            // Clears tutorials never acted on whose open level is positive and below the player
            // level. For example, open level 5 clears at level 6 but not at 5.
            foreach (TutorialInstance current in Game.tutorialInstanceDic.Values)
            {
                if (current.action_count != 0)
                {
                    continue;
                }
                if (current.Info.StartLevel <= 0)
                {
                    continue;
                }
                if (current.Info.StartLevel >= UserStat.MyStat.Level)
                {
                    continue;
                }
                TutorialManager.SetTutorialClear((TutorialManager.TutorialType)current.rsc_id, null);
                // Cleared here too, so the village's tutorial check, which may run before the reply, starts none of them.
                current.action_count = 1;
                // Tutorial 1501 also rebuilds parties 7 to 9 with the leader in slot 0 and sends
                // them. partySet.parties needs at least 10 entries for this.
                if (current.rsc_id != 1501)
                {
                    continue;
                }
                List<Party> list = new List<Party>();
                for (int i = 0; i < 3; i++)
                {
                    Party party = Game.partySet.partyList[7 + i];
                    if (UnitManager.GetMyWarShopUnit() != null)
                    {
                        party.party_slot_list[0].uuid = UnitManager.GetMyWarShopUnit().id;
                    }
                    list.Add(party);
                }
                TWNetResult tWNetResult = TWNetwork.RequestPacket("TWReqPartyListSetting", new object[]
                {
                    list
                });
            }
        }
    }
}
