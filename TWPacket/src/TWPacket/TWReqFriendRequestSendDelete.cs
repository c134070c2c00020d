using UnityEngine;
using GarsaTo;


/// <summary>
/// 35. 보낸 친구 요청 취소(A1035)
/// 
/// 요청 메시지
/// {
///   nativeSessionKey : "key1234"
///   req_userid	      : 300001 (요청 유저 ID(우편번호에서 지정))
/// }
/// 
/// 응답 메시지
/// ?
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Cancels a sent friend request (A1035). args[0] must be a boxed long user id. The reply
    /// changes nothing locally.
    /// </summary>
    public class TWReqFriendRequestSendDelete : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("req_userid", (long)args[0]);
            
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            return;
        }
    }
}
