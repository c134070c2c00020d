/*
 * Sends a currency id and in-app purchase info. From the reply it parses the goods received, sends
 * follow-up requests for term cards and updates the user's stats. When shopManager holds a shop
 * instance, it also queues the goods for that shop and calls DequeueAndBill.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public partial class TWReqShopGoodsBuy : IProtocol
    {
        #region Constructor

        public TWReqShopGoodsBuy() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            a.SetField("currency_id", (int)b[0]);

            // inapp_info may be given as a JSONObject or as a string; any other type in b[1] fails
            // the string cast.
            if (b[1] is JSONObject)
            {
                a.SetField("inapp_info", (JSONObject)b[1]);
            }
            else
            {
                a.SetField("inapp_info", (string)b[1]);
            }

            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            List<TWGoodsTypeInstance> goodsList = new List<TWGoodsTypeInstance>();
            // ParseRewardList fills goodsList, and both ewj and the shop queue then read that
            // list.
            CommonPacket.ParseRewardList(goodsList, a.GetField("goods_take_info"));
            ewj(goodsList);

            // Stats are set after ewj, so any message list request is made before the user's goods
            // state is updated.
            UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));

            // The drawn heroes and equipment are shown one by one (the summon reveal) for the shop bought from.
            if (Game.shopManager.m_ShopInstance != null)
            {
                Game.shopManager.Enqueue(goodsList, Game.shopManager.m_ShopInstance);
                Game.shopManager.DequeueAndBill();
            }
        }

        // private method

        //ショップアイテム購入結果による派生受信
        private void ewj(List<TWGoodsTypeInstance> p_party_goods_list)
        {
            // Of all the goods types, only MONTHLY_TERM_CARD and FOREVER_TERM_CARD lead to an
            // action: one TWReqMessageList request per such entry, so two term cards send it
            // twice.
            if(p_party_goods_list.Count == 0)
                return;

            for(int i = 0; i < p_party_goods_list.Count; ++i)
            {
                TWGoodsTypeInstance goods = p_party_goods_list[i];
                switch(goods.type)
                {
                case TWGoodsType.Type.UNIT_INSTANCE:
                case TWGoodsType.Type.EQUIPMENT_INSTANCE:
                case TWGoodsType.Type.JEWEL_INSTANCE:
                    break;
                case TWGoodsType.Type.UNIT_TICKET:
                    break;
                case TWGoodsType.Type.EQUIPMENT_TICKET:
                    break;
                case TWGoodsType.Type.JEWEL_TICKET:
                    break;
                case TWGoodsType.Type.MONTHLY_TERM_CARD:
                case TWGoodsType.Type.FOREVER_TERM_CARD:
                    TWNetResult result = TWNetwork.RequestPacket("TWReqMessageList");
                    break;
                default:
                    break;
                }
            }
        }
    }
}
