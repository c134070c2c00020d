using UnityEngine;

using WtRSCProtocol;
using GarsaTo;


namespace TWPacket
{
    /// <summary>
    /// args are buy_type and select_id, both boxed ints.
    /// </summary>
    public class TWReqMarketPointMarketBuy : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("buy_type", (int)args[0]);
            param.__ndbc1b4c900ffe48d575b5da5("select_id", (int)args[1]);
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            // goods_bought is parsed only when present. user_goods_state is applied either way.
            if (result.rwl("goods_bought") == true)
            {
                JSONObject goodsBought;
                goodsBought = result.mpl("goods_bought");
                System.Collections.Generic.List<TWGoodsTypeInstance> goodsList;
                goodsList = new System.Collections.Generic.List<TWGoodsTypeInstance>();
                CommonPacket.esp(goodsList, goodsBought);
            }

            UserStat.MyStat.SetStatByJSON(result.mpl("user_goods_state"));
        }
    }
}
