/*
 * Replaces TWTicketManager's tickets with the reply's ticket_list. The tickets are cleared before
 * the list is checked, so an absent list, or one whose type converts to 0, leaves no tickets. Each
 * remaining entry is built by CreateElementSOFromTypeJSONParam according to its ticket_type and
 * added through the matching unit, equipment or jewel add call.
 */
using System;

using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public class TWReqTicketList : IProtocol
    {
        #region Constructor

        public TWReqTicketList() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            ewm(a, b);
        }

        public static void ewm(JSONObject a, TWNetResult b)
        {
            JSONObject ticket_list = a.GetField("ticket_list");

            // Clearing first means each reply is the full ticket set, not an addition to the
            // previous one.
            TWTicketManager.ClearTicketInstance();

            if (ticket_list == null) { }
            else
            {
                // A list whose type converts to 0 counts as empty, and so does each entry of that
                // type below.
                if ((int)ticket_list.type == 0) { }
                else
                {
                    for (int i = 0; i < ticket_list.Count; ++i)
                    {
                        JSONObject ticket = ticket_list[i];

                        if (ticket == null)
                            continue;

                        if ((int)ticket.type == 0)
                            continue;

                        TWGoodsType.Type ticket_type = (TWGoodsType.Type)(int)ticket.GetField("ticket_type").n;

                        // A ticket_type other than UNIT_TICKET, EQUIPMENT_TICKET or JEWEL_TICKET
                        // is skipped; for example, two unit tickets and one ticket of another type
                        // leave two unit tickets in the manager.
                        switch (ticket_type)
                        {
                            case TWGoodsType.Type.UNIT_TICKET:
                                {
                                    // The created object is cast to the class named by its case,
                                    // and a mismatched class makes the cast throw.
                                    TWUnitTicketInstance ticketInstance = (TWUnitTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(TWGoodsType.Type.UNIT_TICKET, ticket);
                                    TWTicketManager.AddUnitTicketInstance(ticketInstance);
                                }
                                break;
                            case TWGoodsType.Type.EQUIPMENT_TICKET:
                                {
                                    TWEquipmentTicketInstance ticketInstance = (TWEquipmentTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(TWGoodsType.Type.EQUIPMENT_TICKET, ticket);
                                    TWTicketManager.AddEquipmentTicketInstance(ticketInstance);
                                }
                                break;
                            case TWGoodsType.Type.JEWEL_TICKET:
                                {
                                    TWJewelTicketInstance ticketInstance = (TWJewelTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(TWGoodsType.Type.JEWEL_TICKET, ticket);
                                    TWTicketManager.AddJewelTicketInstance(ticketInstance);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
