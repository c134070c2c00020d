/*
 * Fetches the player's goods state from the server and applies the reply to the shared
 * UserStat.MyStat.
 */
using GarsaTo;


namespace TWPacket
{
    public class TWReqGoodsState : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            // The request is returned unchanged, so it carries only the base parameters.
            return param;
        }


        /// <summary>
        /// Replaces the local currency state from user_goods_state.
        /// </summary>
        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            UserStat.MyStat.SetStatByJSON(result.GetField("user_goods_state"));
        }
    }
}
