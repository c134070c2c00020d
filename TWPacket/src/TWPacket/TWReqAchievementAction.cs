/*
 * Sends a batch of achievement progress to the server and applies the counts it returns.
 * MakePacket turns the queued (id, amount) tuples into achievement_action_list. DealByServerRet
 * passes each group in achievement_state_list to ParseAchievementState, which clamps counts to the
 * goal and queues guide notices. It then calls AchievementManager.auq or aur when an unfinished
 * chapter or challenge reward-claim achievement exists. Last, it refreshes the achievement popup
 * if that popup is stacked in the common game state.
 */
using System;
using System.Collections.Generic;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqAchievementAction : IProtocol
    {
        /// <summary>
        /// b[0] is AchievementManager's queue of (achievement_rsc_id, amount) pairs.
        /// </summary>
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            JSONObject actionList = JSONObjectPool.Get(JSONObject.Type.ARRAY);
            // The cast throws if b[0] is not this list type. An empty list sends an empty array.
            foreach (NordaZa.Tuple<int, int> action in (List<NordaZa.Tuple<int, int>>)b[0])
            {
                JSONObject item = JSONObjectPool.Get();
                item.AddField("achievement_rsc_id", action.Item1);
                item.AddField("action_count", action.Item2);
                actionList.Add(item);
            }
            a.AddField("achievement_action_list", actionList);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            {
                // Each element is an object with its own achievement_state array. Null and
                // JSON-null elements are skipped.
                JSONObject jsonAchievementStateList = a.GetField("achievement_state_list");
                for (int i = 0; i < jsonAchievementStateList.Count; i++)
                {
                    JSONObject jsonTemp = jsonAchievementStateList[i];
                    if (jsonTemp == null)
                    {
                        continue;
                    }

                    if (jsonTemp.type == JSONObject.Type.NULL)
                    {
                        // array가 null 인경우 json 변환시 정수인지로 구분
                        continue;
                    }

                    ParseAchievementState(jsonTemp);
                }
            }

            // At most one auq call per reply: the loop stops at the first unfinished chapter
            // reward-claim instance it meets.
            foreach (KeyValuePair<long, AchievementInstance> pair in Game.achievementInstanceDic)
            {
                AchievementInstance inst = pair.Value;

                if (inst.Achievement.PurposeType == Achievement.PURPOSE_TYPE.PURPOSE_REWARD_CLAIM_COUNT_CHAPTER)
                {
                    if (!inst.IsFinished)
                    {
                        // 목적달성한 것을 가지고 있기만 하고 보상을 받지 않은 경우
                        AchievementManager.auq();
                        break;
                    }
                }
            }

            // The same check for challenge reward-claim instances leads to at most one aur call.
            foreach (KeyValuePair<long, AchievementInstance> pair in Game.achievementInstanceDic)
            {
                AchievementInstance inst = pair.Value;

                if (inst.Achievement.PurposeType == Achievement.PURPOSE_TYPE.PURPOSE_REWARD_CLAIM_COUNT_CHALLENGE)
                {
                    if (!inst.IsFinished)
                    {
                        // 목적달성한 것을 가지고 있기만 하고 보상을 받지 않은 경우
                        AchievementManager.aur();
                        break;
                    }
                }
            }

            // 팝업 데이터 갱신
            if (Game.GameState == Game.GAME_STATE.GAMESTATE_COMMON)
            {
                if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) == true)
                {
                    AchievementPopupState achlistPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
                    achlistPopup.InitAchievementNoticeFlag();
                    achlistPopup.updateAchievementList();
                    achlistPopup.updateAchievementScore();
                }
            }
        }

        private void ParseAchievementState(JSONObject jsonAchievementState)
        {
            if (jsonAchievementState == null)
            {
                return;
            }

            // Notices are collected here and queued only after the whole group has been parsed.
            List<AchievementInstance> listNoti = new List<AchievementInstance>();

            JSONObject jsonAchState = jsonAchievementState.GetField("achievement_state");
            for (int i = 0; i < jsonAchState.Count; i++)
            {
                JSONObject jsonTemp = jsonAchState[i];
                if (jsonTemp == null)
                {
                    continue;
                }

                if (jsonTemp.type == JSONObject.Type.NULL)
                {
                    // array가 null 인경우 json 변환시 정수인지로 구분
                    continue;
                }

                int instID = (int)jsonTemp.GetField("achievement_rsc_id").n;
                AchievementInstance inst = null;
                if (Game.achievementInstanceDic.TryGetValue(instID, out inst))
                {
                    int iMark = inst.currentAmount;
                    // Clamps the server count to AmountToFinish. With a goal of 10, a previous
                    // amount of 8 and a server count of 12, currentAmount becomes 10 and iMark 8 <
                    // 10.
                    inst.currentAmount = Mathf.Min((int)jsonTemp.GetField("action_count").n, inst.Achievement.AmountToFinish);

                    // Only instances at stage 1 or below with rewardState 0 can notify, and only
                    // when the amount rose in this reply, so a repeated count gives no second
                    // notice.
                    if (inst.stage <= 1 && inst.rewardState == 0)
                    {
                        // 팩션, 객체 제한이 없고 미보상인 업적에 대해 체크
                        if (inst.IsFinished && iMark < inst.currentAmount)
                        {
                            listNoti.Add(inst);
                        }
                    }
                }
                else
                {
                    // An unknown id aborts the reply. Earlier entries keep their new counts, but
                    // this group's notices are not queued and the rest of DealByServerRet does not
                    // run.
                    throw new Exception();
                }
            }

            // 알림
            foreach (AchievementInstance inst in listNoti)
            {
                Game.EnqueueInAchievementGuideQueue(inst);
            }
        }
    }
}
