using System;

using UnityEngine;

using JsonFx.Json;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
    public class TWReqMarketSummonMarketBuy : IProtocol
    {
        #region Constructor

        public TWReqMarketSummonMarketBuy() { }

        #endregion

        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            a.__ndbc1b4c900ffe48d575b5da5("select_id", (int)b[0]);
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            // Only UNIT_INSTANCE gets handling in this method. Other summon types are read and
            // then left alone.
            TWGoodsType.Type summon_type = (TWGoodsType.Type)(int)a.mpl("summon_type").qxq;
            int summon_cost = (int)a.mpl("summon_cost").qxq;

            if (summon_type == TWGoodsType.Type.UNIT_INSTANCE)
            {
                TWUnitInstance unitInstance = null;
                JSONObject p_summon_unit = a.mpl("summon_unit");
                CommonPacket.esp(p_summon_unit, ref unitInstance, Game.equipmentInstanceDic);
                Game.AddUnitInstance(unitInstance);


                FragmentSummonDisplayPopupState.huk(unitInstance.id);

                // The collection setting request goes out only when adding the unit left entries
                // in newUnitSetForCollection.
                if (Game.newUnitSetForCollection.Count > 0)
                {
                    TWNetResult result = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
                }
            }
        }
    }
}
