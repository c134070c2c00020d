using UnityEngine;
using WtRSCProtocol;
using GarsaTo;


/// <summary>
/// 친구추천 - 닉네임 설정 패킷 
/// </summary>
namespace TWPacket
{
    public class TWReqRecommendUserSetting : IProtocol
    {
        /// <summary>
        /// args[0] must be a string nickname.
        /// </summary>
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("nickname", (string)args[0]);
            
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            // On reply the handler pops the top sub state, advances the current tutorial process,
            // then shows the completion toast.
            Game.PopSubGameState(false);
            TutorialManager.CurrentTutorialProcess.lio();
            TutorialManager.CurrentTutorialProcess.__ndbc1b4c900ffe48d575b5da5(-1);
            GameUI.ToastPopupMessegeWithTextID("TWReqRecommendUserSetting_RecommendFriendCompleted", 0);
        }
    }
}
