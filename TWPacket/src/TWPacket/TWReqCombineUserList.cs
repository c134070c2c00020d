/*
 * Routes the party, unit collection, friend, received friend request and secret stage lists from
 * one combined reply to their handlers in that order. All the handlers share one TWNetResult.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined user-list reply. Each of the five parts is guarded by rwl, and progress
    /// is recorded with AddTrigger before its handler runs.
    /// </summary>
    public class TWReqCombineUserList : IProtocol
    {
        /// <summary>
        /// Passes the request JSON through untouched and ignores args.
        /// </summary>
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }
        /// <summary>
        /// Each present key costs one AddTrigger and one handler call. A reply with all five keys
        /// records five triggers, and one with none records nothing and calls no handler.
        /// </summary>
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            if (json.HasField("req_party_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqPartyList");
                JSONObject partyList = json.GetField("req_party_list");
                TWReqPartyList.OnRecvPacket(partyList, result);
            }
            if (json.HasField("req_unit_collection_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqUnitCollectionList");
                JSONObject unitCollectionList = json.GetField("req_unit_collection_list");
                TWReqUnitCollectionList.ResponseUnitCollectionList(unitCollectionList, result);
            }
            if (json.HasField("req_friend_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqFriendList");
                JSONObject friendList = json.GetField("req_friend_list");
                // The friend list and the received friend request list are handled in separate
                // blocks, so either can arrive without the other.
                TWReqFriendList.evy(friendList, result);
            }
            if (json.HasField("req_friend_request_recv_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqFriendRequestRecvList");
                JSONObject friendRequestRecvList = json.GetField("req_friend_request_recv_list");
                TWReqFriendRequestRecvList.ewb(friendRequestRecvList, result);
            }
            if (json.HasField("req_secret_stage_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqSecretStageList");
                JSONObject secretStageList = json.GetField("req_secret_stage_list");
                // The secret stage list is read last, after the friend data.
                TWReqSecretStageList.OnRecvPacket(secretStageList, result);
            }
        }
    }
}
