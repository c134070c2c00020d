using System;
using System.Collections.Generic;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqAchievementAction : IProtocol
    {
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            {
                JSONObject jsonAchievementStateList = a.mpl("achievement_state_list");
                for (int i = 0; i < jsonAchievementStateList.qxp; i++)
                {
                    JSONObject jsonTemp = jsonAchievementStateList[i];
                    if (jsonTemp == null)
                    {
                        continue;
                    }

                    if ((JSONObject.sfs)jsonTemp.mpa == JSONObject.sfs.TYPE_NULL)
                    {
                        // array가 null 인경우 json 변환시 정수인지로 구분
                        continue;
                    }

                    ParseAchievementState(jsonTemp);
                }
            }

            foreach (KeyValuePair<long, AchievementInstance> pair in Game.achievementInstanceDic)
            {
                AchievementInstance inst = pair.Value;

                if (inst.pru.__n4bf5122f344554c53bde2ebb == Achievement.PURPOSE_TYPE.PURPOSE_REWARD_CLAIM_COUNT_CHAPTER)
                {
                    if (!inst.prv)
                    {
                        // 목적달성한 것을 가지고 있기만 하고 보상을 받지 않은 경우
                        AchievementManager.auq();
                        break;
                    }
                }
            }

            foreach (KeyValuePair<long, AchievementInstance> pair in Game.achievementInstanceDic)
            {
                AchievementInstance inst = pair.Value;

                if (inst.pru.__n4bf5122f344554c53bde2ebb == Achievement.PURPOSE_TYPE.PURPOSE_REWARD_CLAIM_COUNT_CHALLENGE)
                {
                    if (!inst.prv)
                    {
                        // 목적달성한 것을 가지고 있기만 하고 보상을 받지 않은 경우
                        AchievementManager.aur();
                        break;
                    }
                }
            }

            // 팝업 데이터 갱신
            if (Game.GameState == Game.GAME_STATE.GS_COMMON)
            {
                if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.POPUP_ACHIEVEMENTLIST) == true)
                {
                    AchievementPopupState achlistPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_ACHIEVEMENTLIST) as AchievementPopupState;
                    achlistPopup.guo();
                    achlistPopup.gup();
                    achlistPopup.guq();
                }
            }
        }

        private void ParseAchievementState(JSONObject jsonAchievementState)
        {
            if (jsonAchievementState == null)
            {
                return;
            }

            List<AchievementInstance> listNoti = new List<AchievementInstance>();

            JSONObject jsonAchState = jsonAchievementState.mpl("achievement_state");
            for (int i = 0; i < jsonAchState.qxp; i++)
            {
                JSONObject jsonTemp = jsonAchState[i];
                if (jsonTemp == null)
                {
                    continue;
                }

                if ((JSONObject.sfs)jsonTemp.mpa == JSONObject.sfs.TYPE_NULL)
                {
                    // array가 null 인경우 json 변환시 정수인지로 구분
                    continue;
                }

                int instID = (int)jsonTemp.mpl("achievement_rsc_id").qxq;
                AchievementInstance inst = null;
                if (Game.achievementInstanceDic.TryGetValue(instID, out inst))
                {
                    int iMark = inst.aud;
                    inst.aud = Mathf.Min((int)jsonTemp.mpl("action_count").qxq, inst.pru.__nca358758f6d27e6cf4527293);

                    if (inst.auf <= 1 && inst.aue == 0)
                    {
                        // 팩션, 객체 제한이 없고 미보상인 업적에 대해 체크
                        if (inst.prv && iMark < inst.aud)
                        {
                            listNoti.Add(inst);
                        }
                    }
                }
                else
                {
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
