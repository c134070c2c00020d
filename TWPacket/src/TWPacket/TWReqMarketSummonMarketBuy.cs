/*
 * Sends the chosen select_id and handles the reply. Only a UNIT_INSTANCE summon is acted on: the
 * unit is parsed, added to the game and shown by FragmentSummonDisplayPopupState. A
 * TWReqUnitCollectionSetting request follows when new collection units are pending.
 */
using System;

using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public class TWReqMarketSummonMarketBuy : IProtocol
    {
        #region Constructor

        public TWReqMarketSummonMarketBuy() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            // b[0] must be a boxed int, because unboxing any other type throws.
            a.SetField("select_id", (int)b[0]);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            TWGoodsType.Type summon_type = (TWGoodsType.Type)(int)a.GetField("summon_type").n;
            int summon_cost = (int)a.GetField("summon_cost").n;

            if (summon_type == TWGoodsType.Type.UNIT_INSTANCE)
            {
                TWUnitInstance unitInstance = null;
                JSONObject p_summon_unit = a.GetField("summon_unit");
                // ParseUnit fills unitInstance through ref, and the lines below read its id.
                CommonPacket.ParseUnit(p_summon_unit, ref unitInstance, Game.equipmentInstanceDic);
                Game.AddUnitInstance(unitInstance);


                FragmentSummonDisplayPopupState.PopState(unitInstance.id);

                if (Game.newUnitSetForCollection.Count > 0)
                {
                    TWNetResult result = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
                }
            }
        }
    }
}
