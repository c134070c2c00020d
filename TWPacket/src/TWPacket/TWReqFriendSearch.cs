using UnityEngine;
using GarsaTo;


/// <summary>
/// 26. 친구 검색(A1026)
/// 
/// 요청 메시지
/// {
///   nativeSessionKey : "key1234",
///   frd_nickname : "홍길동"
/// }
/// 
/// 응답 메시지
/// {
///   user_id :	300001            ID
///   nickname	: "홍길동"        닉네임
///   user_level :	1,            레벨
/// 
///   boss_unit_id :	30000001,   리더유닛 아이디
///   unit_power	: 100000,        부대 병력
///   jewel_id_head : 1000001,     보석 종류 head
///   jewel_id_body : 1000002,     body
///   jewel_id_leg	: 1000003,      leg
///   equipment_id	: 3000001,    무기 종류
///   last_login_time	: "2013-10-31 10:00:00", ex)
/// }
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Builds the nickname search request (A1026). args[0] must be a string, and a null passes the
    /// cast unchanged.
    /// </summary>
    public class TWReqFriendSearch : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("frd_nickname", (string)args[0]);

            return param;
        }

        /// <summary>
        /// The found user is read from the reply by the sender's callback; nothing is stored here.
        /// </summary>
        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
        }
    }
}
