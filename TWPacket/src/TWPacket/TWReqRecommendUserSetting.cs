/*
 * Sets the nickname for the friend recommendation flow, taken from args[0] as a string. On reply
 * it pops the top sub game state, refreshes the current tutorial process's scripts, rechecks its
 * state with -1, and then shows a completion toast.
 */
using UnityEngine;
using GarsaTo;


/// <summary>
/// 친구추천 - 닉네임 설정 패킷 
/// </summary>
namespace TWPacket
{
    public class TWReqRecommendUserSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("nickname", (string)args[0]);
            
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            Game.PopSubGameState(false);
            TutorialManager.CurrentTutorialProcess.UpdateScripts();
            TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(-1);
            GameUI.ToastPopupMessegeWithTextID("TWReqRecommendUserSetting_RecommendFriendCompleted", 0);
        }
    }
}
