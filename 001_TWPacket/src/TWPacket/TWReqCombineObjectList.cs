using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined object-list reply. Each part is handled only when rwl is true for its
    /// key, so a part the server left out gets neither a progress record nor a handler call.
    /// </summary>
    public class TWReqCombineObjectList : IProtocol
    {
        /// <summary>
        /// Sends the request body unchanged; this combined request adds no fields of its own.
        /// </summary>
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            // For each part, progress is recorded with dgb before its handler runs. The blocks are
            // independent, so a missing key skips only that one part.
            if (json.rwl("req_jewel_list"))
            {
                Game.netInitHelper.dgb("TWReqJewelList");
                JSONObject jewelList = json.mpl("req_jewel_list");
                TWReqJewelList.eud(jewelList, result);
            }
            if (json.rwl("req_equipment_list"))
            {
                Game.netInitHelper.dgb("TWReqEquipmentList");
                JSONObject equipmentList = json.mpl("req_equipment_list");
                TWReqEquipmentList.etl(equipmentList, result);
            }
            if (json.rwl("req_unit_list"))
            {
                Game.netInitHelper.dgb("TWReqUnitList");
                JSONObject unitList = json.mpl("req_unit_list");
                TWReqUnitList.eyc(unitList, result);
            }
            if (json.rwl("req_fragment_list"))
            {
                Game.netInitHelper.dgb("TWReqFragmentList");
                JSONObject fragmentList = json.mpl("req_fragment_list");
                TWReqFragmentList.exz(fragmentList, result);
            }
            if (json.rwl("req_ticket_list"))
            {
                Game.netInitHelper.dgb("TWReqTicketList");
                JSONObject ticketList = json.mpl("req_ticket_list");
                TWReqTicketList.ewm(ticketList, result);
            }
            // The three market lists follow the same pattern and are handled in the order black,
            // point, summon.
            if (json.rwl("req_market_black_market_list"))
            {
                Game.netInitHelper.dgb("TWReqMarketBlackMarketList");
                JSONObject blackMarketList = json.mpl("req_market_black_market_list");
                TWReqMarketBlackMarketList.ewg(blackMarketList, result);
            }
            if (json.rwl("req_market_point_market_list"))
            {
                Game.netInitHelper.dgb("TWReqMarketPointMarketList");
                JSONObject pointMarketList = json.mpl("req_market_point_market_list");
                TWReqMarketPointMarketList.ewh(pointMarketList, result);
            }
            if (json.rwl("req_market_summon_market_list"))
            {
                Game.netInitHelper.dgb("TWReqMarketSummonMarketList");
                JSONObject summonMarketList = json.mpl("req_market_summon_market_list");
                TWReqMarketSummonMarketList.ewi(summonMarketList, result);
            }
        }
    }
}
