/*
 * Rebuilds the summon market list from a server reply. DealByServerRet passes the reply to the
 * public ewi. That method calls Destroy on Game.storeHouseInfoList, then feeds unit_info_list to
 * the private overload, which adds one StoreHouseItem per object entry, and finally sorts the list
 * once all entries are in.
 */
using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public partial class TWReqMarketSummonMarketList : IProtocol
    {
        #region Constructor

        public TWReqMarketSummonMarketList() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            // No request fields are added; the packet goes out as given.
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            ewi(a, b);
        }

        public static void ewi(JSONObject a, TWNetResult b)
        {
            // grx and gry wrap the parse of unit_info_list, so keep the parse between them.
            Game.storeHouseInfoList.Destroy();

            JSONObject unit_infoList = a.GetField("unit_info_list");
            ewi(unit_infoList);
            Game.storeHouseInfoList.Sort();
        }

        /// <summary>
        /// unit_info_list holds one {select_id, summon_type, summon_cost, summon_rsc_id} entry per
        /// summon on sale; select_id is what TWReqMarketSummonMarketBuy sends back.
        /// </summary>
        private static void ewi(JSONObject unit_infoList)
        {
            // A missing unit_info_list adds nothing, but the caller still runs Sort afterwards.
            if (unit_infoList == null)
            {
                return;
            }

            for (int i = 0; i < unit_infoList.Count; i++)
            {
                JSONObject entry = unit_infoList[i];
                // Null or non-object entries are skipped, and the remaining entries are still
                // read.
                if (entry == null || entry.type != JSONObject.Type.OBJECT)
                {
                    continue;
                }

                StoreHouseItem item = new StoreHouseItem();
                item.Init();
                item.UUID = entry.GetField("select_id").i;
                item.type = (TWGoodsType.Type)entry.GetField("summon_type").i;
                item.cost = entry.GetField("summon_cost").i;
                item.itemID = entry.GetField("summon_rsc_id").i;
                // The unit data is looked up by the summon rsc id, the same value stored in
                // itemID.
                item.unitinfo = UnitSys.GetUnit(item.itemID);
                Game.storeHouseInfoList.Add(ref item);
            }
        }
    }
}
