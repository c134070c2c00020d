using UnityEngine;
using GarsaTo;

/// <summary>
/// 31. 받은 친구 요청 거절(A1031)
/// 
/// 요청 메시지
/// {
///   nativeSessionKey : "key1234"
///   req_userid : 300001   (요청 유저 ID(우편번호에서 지정))
/// }
/// 
/// 응답 메시지
/// ?
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Declines a received friend request (A1031). args[0] must be a boxed long user id. The reply
    /// changes nothing locally.
    /// </summary>
    public class TWReqFriendRequestRecvDelete : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("req_userid", (long)args[0]);

            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response) 
        {

        }
    }
}
