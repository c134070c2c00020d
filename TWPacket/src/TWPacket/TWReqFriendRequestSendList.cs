using UnityEngine;
using GarsaTo;



/// <summary>
/// 36. 친구 요청 리스트(송신)(A1036)
/// 
/// 메시지명  : TWReqFriendRequestSendList
/// 세션       : 필요
/// 요청 메시지
/// {
///   nativeSessionKey	: "key1234"
/// }
/// 
/// 응답 메시지
/// {
///   friend_send_request_list	:  [
///                               {
///                                 nickname	  : "홍길동",
///                                 user_level	: 1,
///                                 user_id	  : 300001, ( 피 신청자)
///                                 msg	      : "친구해요."
///                              },
///                              {
///                                 nickname	  : "닉네임",
///                                 user_level	: 2,
///                                 user_id	  : 300002, ( 피 신청자 )
///                                 msg	      : "친구해요."
///                              }
///                             ]
/// }
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Handler for the sent friend request list (A1036).
    /// </summary>
    public class TWReqFriendRequestSendList : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            JSONObject requestList;
            requestList = result.GetField("friend_send_request_list");
            SetSendRequestList(requestList);
        }


        /// <summary>
        /// TWSocial.ClearInvitedList runs before parsing, so an empty array clears the list while a missing
        /// field (null) keeps the old one.
        /// </summary>
        void SetSendRequestList(JSONObject requestList)
        {
            if (requestList == null) return;

            TWSocial.ClearInvitedList();

            for (int i = 0; i < requestList.Count; i = i + 1)
            {
                JSONObject temp;
                temp = requestList[i];

                if (temp != null && temp.type != JSONObject.Type.NULL)
                {
                    // Entries with an empty nickname, or whose user_id qmq.gox already returns,
                    // are skipped.
                    if (temp.GetField("nickname").str != string.Empty)
                    {
                        if (TWSocial.Instance.GetFriend(temp.GetField("user_id").n) == null)
                        {
                            Friend friend;
                            friend = new Friend();
                            friend.GetFriendData(temp);
                            TWSocial.AddInvited(friend);
                        }
                    }
                }
            }
        }
    }
}
