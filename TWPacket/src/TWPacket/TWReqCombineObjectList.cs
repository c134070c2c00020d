/*
 * Splits one combined server reply into eight item and market lists and hands each one to its own
 * parsing handler. MakePacket sends the request body unchanged. DealByServerRet walks the reply
 * keys in a fixed order and passes each present sub-object, together with the same TWNetResult, to
 * its handler.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    public class TWReqCombineObjectList : IProtocol
    {
        /// <summary>
        /// Returns the caller's JSON as is. args is not read, so the request carries no extra
        /// fields.
        /// </summary>
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }
        /// <summary>
        /// Handlers run in the written order, jewels first and the summon market last. For example,
        /// a reply holding only req_unit_list and req_ticket_list records the triggers
        /// TWReqUnitList then TWReqTicketList and calls just those two handlers.
        /// </summary>
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            // For each part, progress is recorded with AddTrigger before its handler runs. The blocks are
            // independent, so a missing key skips only that one part.
            if (json.HasField("req_jewel_list"))
            {
                // Each trigger string equals the name of the class whose handler is called in the
                // same block.
                Game.netInitHelper.AddTrigger("TWReqJewelList");
                JSONObject jewelList = json.GetField("req_jewel_list");
                TWReqJewelList.ParseJewelList(jewelList, result);
            }
            if (json.HasField("req_equipment_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqEquipmentList");
                JSONObject equipmentList = json.GetField("req_equipment_list");
                TWReqEquipmentList.OnRecvPacket(equipmentList, result);
            }
            if (json.HasField("req_unit_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqUnitList");
                JSONObject unitList = json.GetField("req_unit_list");
                TWReqUnitList.ResponseUnitList(unitList, result);
            }
            if (json.HasField("req_fragment_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqFragmentList");
                JSONObject fragmentList = json.GetField("req_fragment_list");
                TWReqFragmentList.SetFragmentMyData(fragmentList, result);
            }
            if (json.HasField("req_ticket_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqTicketList");
                JSONObject ticketList = json.GetField("req_ticket_list");
                TWReqTicketList.ewm(ticketList, result);
            }
            if (json.HasField("req_market_black_market_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqMarketBlackMarketList");
                JSONObject blackMarketList = json.GetField("req_market_black_market_list");
                TWReqMarketBlackMarketList.ewg(blackMarketList, result);
            }
            if (json.HasField("req_market_point_market_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqMarketPointMarketList");
                JSONObject pointMarketList = json.GetField("req_market_point_market_list");
                TWReqMarketPointMarketList.ewh(pointMarketList, result);
            }
            if (json.HasField("req_market_summon_market_list"))
            {
                Game.netInitHelper.AddTrigger("TWReqMarketSummonMarketList");
                JSONObject summonMarketList = json.GetField("req_market_summon_market_list");
                TWReqMarketSummonMarketList.ewi(summonMarketList, result);
            }
        }
    }
}
