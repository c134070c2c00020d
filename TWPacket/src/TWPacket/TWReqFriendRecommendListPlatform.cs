using UnityEngine;
using System.Collections.Generic;




/// <summary>
/// 46. 유저 친구추천 리스트(플랫폼)(A1046)
/// 
/// 요청메시지
/// {
///   nativeSessionKey	: "key1234",
///   frd_platform_uid_list: ["300002", "300005", "300008"]
/// }
/// 
/// 응답메시지
/// {
///   friend_recommend_list_platform :  [
///   { 
///               user_id	  :"300002",
///    last_login_time	:"2013-11-11 10:00:00",
///           visit_time	:"2013-11-11 10:00:00",
///            user_level	: 15,
///         unit_power	: 1200,
///          nickname	:"유저유저2",
///               cash	: 15,
///               gold	: 15000,
///         boss_unit_id : 10102,
///           leaderName : "만두맨",
///     };
/// ]
/// }
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Handler for platform friend recommendations (A1046). It sends the gps of every TWSocial.GetPlatformFriend
    /// entry and writes the reply into those same Friend objects.
    /// </summary>
    public class TWReqFriendRecommendListPlatform : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            JSONObject uids;
            uids = JSONObjectPool.Get();
            
            // Each GetPlatformFriend entry gives one frd_platform_uid_list element. With no entries an empty
            // array is sent.
            for (int i = 0; i < TWSocial.recommendFriendCount; i = i + 1)
            {
                SocialInfo info;
                info = TWSocial.GetPlatformFriend(i).m_kSocialInfo;
                uids.Add(info.m_nPlatformUid);
            }

            param.SetField("frd_platform_uid_list", uids);

            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            JSONObject friendsList;
            friendsList = result.GetField("friend_recommend_list_platform");
            SetPlatformRecommendFriendList(friendsList);
            // Runs even when the reply has no friend_recommend_list_platform.
            TWSocial.Instance.UpdateInviteFriendsList(true);
        }


        void SetPlatformRecommendFriendList(JSONObject friendListPlatform)
        {
            if (friendListPlatform == null) return;

            // Copied into a local list before TWSocial.ClearCanFriends runs, and the matching below uses this
            // copy.
            List<Friend> fbFriendList;
            fbFriendList = new List<Friend>();

            for (int i = 0; i < TWSocial.recommendFriendCount; i = i + 1)
            {
                fbFriendList.Add(TWSocial.GetPlatformFriend(i));
            }

            TWSocial.ClearCanFriends();

            for (int i = 0; i < friendListPlatform.Count; i = i + 1)
            {
                JSONObject temp;
                temp = friendListPlatform[i];

                if (temp != null && temp.type != JSONObject.Type.NULL)
                {
                    foreach (Friend fbFriend in fbFriendList)
                    {
                        // Matched by platform_uid. The reply is written into the existing Friend
                        // object, so the GetPlatformFriend entry itself changes.
                        if (fbFriend.m_kSocialInfo.m_nPlatformUid == temp.GetField("platform_uid").n)
                        {
                            fbFriend.GetFriendData(temp);

                            // This continue moves to the next list friend. A match equal to
                            // PlayerInfo.nickname is still updated by GetFriendData but is not added.
                            if (fbFriend.nickname == PlayerInfo.nickname)
                            {
                                continue;
                            }

                            if (fbFriend.GetBossUnit() != null)
                            {
                                TWSocial.AddCanFriend(fbFriend);
                            }
                        }
                    }
                }
            }

            fbFriendList.Clear();
        }
    }
}
