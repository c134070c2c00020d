using UnityEngine;
using GarsaTo;
using WtRSCProtocol;
using com.cyvinix.constant;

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
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            JSONObject friendRecommnedList;
            friendRecommnedList = (JSONObject)result.mpl("friend_recommend_list_normal");
            SetRecommendFriendList(friendRecommnedList);
        }


        /// <summary>
        /// TWSocial.gph runs before parsing, so an empty array clears the recommendations while a
        /// missing field (null) keeps the old ones.
        /// </summary>
        void SetRecommendFriendList(JSONObject friendRecommendList)
        {
            if (friendRecommendList == null) return;

            TWSocial.gph();

            for (int i = 0; i < friendRecommendList.qxp; i = i + 1)
            {
                JSONObject temp;
                temp = friendRecommendList[i];

                if (temp != null && temp.mpa != JSONObjectType.gjg)
                {
                    Friend friend;
                    friend = new Friend();
                    friend.gnm(temp);

                    // An entry whose gna equals PlayerInfo.gql is never added.
                    if (friend.gna == PlayerInfo.gql)
                    {
                        continue;
                    }

                    // Only entries for which rmd returns non-null are added.
                    if (friend.rmd() != null)
                    {
                        TWSocial.gpc(friend);
                    }
                }
            }
        }
    }
}
