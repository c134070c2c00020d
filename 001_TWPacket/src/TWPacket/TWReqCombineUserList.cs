using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined user-list reply. Each of the five parts is guarded by rwl, and progress
    /// is recorded with dgb before its handler runs.
    /// </summary>
    public class TWReqCombineUserList : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            // Parts are handled in the order party, collection, friends, received friend requests,
            // secret stages. A part missing from the reply is skipped without affecting the
            // others.
            if (json.rwl("req_party_list"))
            {
                Game.netInitHelper.dgb("TWReqPartyList");
                JSONObject partyList = json.mpl("req_party_list");
                TWReqPartyList.eti(partyList, result);
            }
            if (json.rwl("req_unit_collection_list"))
            {
                Game.netInitHelper.dgb("TWReqUnitCollectionList");
                JSONObject unitCollectionList = json.mpl("req_unit_collection_list");
                TWReqUnitCollectionList.eyb(unitCollectionList, result);
            }
            if (json.rwl("req_friend_list"))
            {
                Game.netInitHelper.dgb("TWReqFriendList");
                JSONObject friendList = json.mpl("req_friend_list");
                TWReqFriendList.evy(friendList, result);
            }
            if (json.rwl("req_friend_request_recv_list"))
            {
                Game.netInitHelper.dgb("TWReqFriendRequestRecvList");
                JSONObject friendRequestRecvList = json.mpl("req_friend_request_recv_list");
                TWReqFriendRequestRecvList.ewb(friendRequestRecvList, result);
            }
            if (json.rwl("req_secret_stage_list"))
            {
                Game.netInitHelper.dgb("TWReqSecretStageList");
                JSONObject secretStageList = json.mpl("req_secret_stage_list");
                TWReqSecretStageList.etj(secretStageList, result);
            }
        }
    }
}
