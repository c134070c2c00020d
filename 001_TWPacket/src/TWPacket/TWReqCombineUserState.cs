using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined user-state reply. Each of the seven parts is guarded by rwl, and
    /// progress is recorded with dgb before its handler runs.
    /// </summary>
    public class TWReqCombineUserState : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            // Tutorial state is handled first, and the other parts follow in the order written.
            // Any part the server omits is skipped on its own.
            if (json.rwl("req_tutorial_state"))
            {
                Game.netInitHelper.dgb("TWReqTutorialState");
                JSONObject tutorialState = json.mpl("req_tutorial_state");
                TWReqTutorialState.exy(tutorialState, result);
            }
            if (json.rwl("req_dungeon_state"))
            {
                Game.netInitHelper.dgb("TWReqDungeonState");
                JSONObject dungeonState = json.mpl("req_dungeon_state");
                TWReqDungeonState.ete(dungeonState, result);
            }
            if (json.rwl("req_explore_state"))
            {
                Game.netInitHelper.dgb("TWReqExploreState");
                JSONObject exploreState = json.mpl("req_explore_state");
                TWReqExploreState.euc(exploreState, result);
            }
            if (json.rwl("req_artifact_state"))
            {
                Game.netInitHelper.dgb("TWReqArtifactState");
                JSONObject artifactState = json.mpl("req_artifact_state");
                TWReqArtifactState.eri(artifactState, result);
            }
            // This is the same handler that TWReqCombineUserNoti calls without a guard. Here it
            // runs only when the key is present.
            if (json.rwl("req_achievement_state"))
            {
                Game.netInitHelper.dgb("TWReqAchievementState");
                JSONObject achievementState = json.mpl("req_achievement_state");
                TWReqAchievementState.ere(achievementState, result);
            }
            if (json.rwl("req_booster_state"))
            {
                Game.netInitHelper.dgb("TWReqBoosterState");
                JSONObject boosterState = json.mpl("req_booster_state");
                TWReqBoosterState.ewf(boosterState, result);
            }
            if (json.rwl("req_support_beginner_pack_state"))
            {
                Game.netInitHelper.dgb("TWReqSupportBeginnerPackState");
                JSONObject beginnerPackState = json.mpl("req_support_beginner_pack_state");
                TWReqSupportBeginnerPackState.esm(beginnerPackState, result);
            }
        }
    }
}
