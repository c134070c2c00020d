/*
 * Builds a sale request from two ID lists, one for equipment and one for jewels, as a single
 * "sale_goods_list" array of {goods_type, goods_id} objects. The reply names the sold goods, and
 * each one is removed from the local dictionary its goods type selects, so equipment and jewels
 * with the same ID number never clash. The reply's goods state is then applied, and the hero
 * popup's return handler is run and cleared.
 */
using UnityEngine;
using Jurassic;
using System.Collections.Generic;

namespace TWPacket
{
    public class TWReqGoodsSale : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // Both params must be non-null lists of IDs, because foreach on a null list throws.
            List<long> equipmentIDs = (List<long>)param[0];
            List<long> jewelIDs = (List<long>)param[1];

            // Equipment entries come first, then jewels. Jewels are tagged with the RING goods
            // type.
            JSONObject jsonSaleGoodsList = JSONObjectPool.Get(JSONObject.Type.ARRAY);

            foreach (long id in equipmentIDs)
            {
                JSONObject jsonEquipment = JSONObjectPool.Get();
                jsonEquipment.AddField("goods_type", (int)GarsaTo.TWGoodsType.Type.EQUIPMENT);
                jsonEquipment.AddField("goods_id", id);

                // Each pooled object goes into one array, which becomes the request's only added
                // field.
                jsonSaleGoodsList.Add(jsonEquipment);
            }

            foreach (long id in jewelIDs)
            {
                JSONObject jsonJewel = JSONObjectPool.Get();
                jsonJewel.AddField("goods_type", (int)GarsaTo.TWGoodsType.Type.RING);
                jsonJewel.AddField("goods_id", id);

                jsonSaleGoodsList.Add(jsonJewel);
            }

            jsonData.AddField("sale_goods_list", jsonSaleGoodsList);

            return jsonData;
        }
		
		/// <summary>
		/// Removal follows the server's returned list, not the IDs that were sent, so only the
		/// goods the reply names leave the local dictionaries.
		/// </summary>
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            JSONObject jsonSaleGoodsList = jsonData["sale_goods_list"];

            for ( int i=0; i<jsonSaleGoodsList.Count;i++)
            {
                JSONObject jtemp = jsonSaleGoodsList[i];

                // Null and JSON-null entries are skipped. Any other entry is read as if both
                // "goods_id" and "goods_type" are present.
                if ( jtemp == null )
                {
                    continue;
                }

                if ( (int)jtemp.type == (int) JSONObject.Type.NULL )
                {
                    continue;
                }


                long ltemp = jtemp["goods_id"].n;

                // The number is cast straight to the enum, so an unrecognized goods type matches
                // neither branch below and changes nothing.
                GarsaTo.TWGoodsType.Type ttemp = (GarsaTo.TWGoodsType.Type) jtemp["goods_type"].n;

                // RING maps back to the jewel dictionary, and other goods types are ignored. Only
                // IDs present locally are removed.
                if ( ttemp == GarsaTo.TWGoodsType.Type.EQUIPMENT )
                {
                    if ( Game.equipmentInstanceDic.ContainsKey(ltemp) )
                    {
                        bool btemp = Game.equipmentInstanceDic.Remove(ltemp);
                    }

                }
                else if ( ttemp == GarsaTo.TWGoodsType.Type.RING )
                {
                    if (Game.jewelInstanceDic.ContainsKey(ltemp))
                    {
                        bool btemp = Game.jewelInstanceDic.Remove(ltemp);
                    }

                }
            }

            UserStat.MyStat.SetStatByJSON(jsonData["user_goods_state"]);

            // This reply expects the hero popup state to be open with a handler set, since both
            // are used below without a null check.
            HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI)
                as HeroPubUIPopupState;

            // closeAll is run once and then cleared.
            heroPubUIPopupState.returnHandler(null);
            heroPubUIPopupState.returnHandler = null;
        }
    }
}
