using UnityEngine;
using GarsaTo;


/// <summary>
/// 27. 친구 요청(A1027)
/// 
/// 요청 메시지
/// {
///    nativeSessionKey	: "key1234",
///    frd_userid	    : 300001~999999999
/// }
/// 
/// 응답 메시지
/// ?
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Sends a friend request (A1027). args[0] must be a boxed long, because unboxing an int as
    /// long throws InvalidCastException. The reply changes nothing locally.
    /// </summary>
    public class TWReqFriendRequest : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("frd_userid", (long)args[0]);

            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            return;
        }
    }
}
