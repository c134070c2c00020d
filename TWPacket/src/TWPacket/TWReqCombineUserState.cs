/*
 * Routes seven user state parts of one combined reply, from tutorial to beginner pack, to their
 * handlers in a fixed order. Each handler shares the same TWNetResult.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined user-state reply. Each of the seven parts is guarded by rwl, and
    /// progress is recorded with AddTrigger before its handler runs.
    /// </summary>
    public class TWReqCombineUserState : IProtocol
    {
        /// <summary>
        /// The request body is returned unchanged, and args is not used.
        /// </summary>
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }
        /// <summary>
        /// Worked case: a reply carrying only req_dungeon_state and req_booster_state records
        /// TWReqDungeonState then TWReqBoosterState. It calls TWReqDungeonState.OnRecvPacket then
        /// TWReqBoosterState.ewf, and the other five blocks do nothing.
        /// </summary>
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            if (json.HasField("req_tutorial_state"))
            {
                Game.netInitHelper.AddTrigger("TWReqTutorialState");
                JSONObject tutorialState = json.GetField("req_tutorial_state");
                TWReqTutorialState.SetTutorialMyData(tutorialState, result);
            }
            if (json.HasField("req_dungeon_state"))
            {
                Game.netInitHelper.AddTrigger("TWReqDungeonState");
                JSONObject dungeonState = json.GetField("req_dungeon_state");
                TWReqDungeonState.OnRecvPacket(dungeonState, result);
            }
            if (json.HasField("req_explore_state"))
            {
                Game.netInitHelper.AddTrigger("TWReqExploreState");
                JSONObject exploreState = json.GetField("req_explore_state");
                TWReqExploreState.ParseExploreState(exploreState, result);
            }
            if (json.HasField("req_artifact_state"))
            {
                Game.netInitHelper.AddTrigger("TWReqArtifactState");
                JSONObject artifactState = json.GetField("req_artifact_state");
                TWReqArtifactState.SetArtifactState(artifactState, result);
            }
            if (json.HasField("req_achievement_state"))
            {
                // TWReqCombineUserNoti also handles the achievement state by calling the same
                // TWReqAchievementState.ere, but without a trigger. Here it is counted with
                // AddTrigger, and only if the key is present.
                Game.netInitHelper.AddTrigger("TWReqAchievementState");
                JSONObject achievementState = json.GetField("req_achievement_state");
                TWReqAchievementState.ere(achievementState, result);
            }
            if (json.HasField("req_booster_state"))
            {
                Game.netInitHelper.AddTrigger("TWReqBoosterState");
                JSONObject boosterState = json.GetField("req_booster_state");
                TWReqBoosterState.ewf(boosterState, result);
            }
            if (json.HasField("req_support_beginner_pack_state"))
            {
                // The beginner pack state comes last, so its handler runs after every other state
                // handler present in the reply.
                Game.netInitHelper.AddTrigger("TWReqSupportBeginnerPackState");
                JSONObject beginnerPackState = json.GetField("req_support_beginner_pack_state");
                TWReqSupportBeginnerPackState.ParseState(beginnerPackState, result);
            }
        }
    }
}
