using GarsaTo;


namespace TWPacket
{
    public class TWReqGoodsState : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            return param;
        }


        /// <summary>
        /// Replaces the local currency state from user_goods_state.
        /// </summary>
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            UserStat.MyStat.SetStatByJSON(result.mpl("user_goods_state"));
        }
    }
}
