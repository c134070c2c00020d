/*
 * Buys from the point market. MakePacket sends buy_type and select_id from boxed ints in args. On
 * reply, goods_bought, when present, is parsed by CommonPacket.ParseRewardList into a new list,
 * and user_goods_state is applied to UserStat.MyStat in every case.
 */
using UnityEngine;

using GarsaTo;


namespace TWPacket
{
    public class TWReqMarketPointMarketBuy : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("buy_type", (int)args[0]);
            param.SetField("select_id", (int)args[1]);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            if (result.HasField("goods_bought") == true)
            {
                JSONObject goodsBought;
                goodsBought = result.GetField("goods_bought");
                System.Collections.Generic.List<TWGoodsTypeInstance> goodsList;
                goodsList = new System.Collections.Generic.List<TWGoodsTypeInstance>();
                CommonPacket.ParseRewardList(goodsList, goodsBought);
            }

            UserStat.MyStat.SetStatByJSON(result.GetField("user_goods_state"));
        }
    }
}
