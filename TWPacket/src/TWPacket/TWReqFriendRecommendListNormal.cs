using UnityEngine;
using GarsaTo;

/// <summary>
/// 45. 유저 친구추천 리스트(일반)(A1045)
/// 
/// 
/// 요청메시지
/// {
///   nativeSessionKey	: "key1234"
/// }
/// 
///응답메시지
/// {
///   friend_recommend_list_normal  :  [
///                                      { 
///                                           user_id	      : 0010003E8,
///                                           nickname	    : "useruser11",
///                                           user_level	  : 2,
///                                           monster_count	: 10
///                                        },
///                                      { 
///                                           user_id	      : 0020003E8,
///                                           nickname	    : "useruser12",
///                                           user_level	  : 8,
///                                           monster_count	: 9
///                                        },
///                                      { 
///                                           user_id	      : 0030003E8,
///                                           nickname	    : "useruser13",
///                                           user_level	  : 12,
///                                           monster_count	: 8
///                                       }
///                                     ]
/// }
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Handler for the normal friend recommendation list (A1045). The request sends only the base
    /// parameters.
    /// </summary>
    public class TWReqFriendRecommendListNormal : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            JSONObject friendRecommnedList;
            friendRecommnedList = result.GetField("friend_recommend_list_normal");
            SetRecommendFriendList(friendRecommnedList);
        }


        /// <summary>
        /// TWSocial.ClearCanFriends runs before parsing, so an empty array clears the recommendations while a
        /// missing field (null) keeps the old ones.
        /// </summary>
        void SetRecommendFriendList(JSONObject friendRecommendList)
        {
            if (friendRecommendList == null) return;

            TWSocial.ClearCanFriends();

            for (int i = 0; i < friendRecommendList.Count; i = i + 1)
            {
                JSONObject temp;
                temp = friendRecommendList[i];

                if (temp != null && temp.type != JSONObject.Type.NULL)
                {
                    Friend friend;
                    friend = new Friend();
                    friend.GetFriendData(temp);

                    // An entry whose gna equals PlayerInfo.nickname is never added.
                    if (friend.nickname == PlayerInfo.nickname)
                    {
                        continue;
                    }

                    // Only entries for which rmd returns non-null are added.
                    if (friend.GetBossUnit() != null)
                    {
                        TWSocial.AddCanFriend(friend);
                    }
                }
            }
        }
    }
}
