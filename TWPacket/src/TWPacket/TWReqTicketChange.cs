/*
 * Exchanges a ticket, named by its instance id, for the goods it creates. The reply's goods_type
 * picks the unit, equipment or jewel path. Each path looks up the ticket's rsc id in
 * TWTicketManager, adds the created goods to the game's collections and shows them. The ticket
 * instance is then removed whatever the type, and the id for that removal is read back from the
 * stored request, not from the reply.
 */
using System;
using System.Linq;

using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public class TWReqTicketChange : IProtocol
    {
        #region Constructor

        public TWReqTicketChange() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {            
            // b[0] must be a boxed long; a boxed int unboxed as long throws.
            a.SetField("ticket_id", (long)b[0]);

            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            // The ticket id is read back from the request that b carries, under its reqdata field.
            JSONObject reqdata = b.reqPacket;
            
            TWGoodsType.Type ticket_type = (TWGoodsType.Type)(int)a.GetField("goods_type").n;
            JSONObject p_goods_created = a.GetField("goods_created");
            JSONObject __reqdata = reqdata.GetField("reqdata");
            long ticket_id = __reqdata.GetField("ticket_id").n;

            int ticket_rsc_id = 0;
            // Each case reads the ticket's rsc_id before the ticket is removed below. Any
            // goods_type other than the three instance types adds nothing, yet the ticket is still
            // removed.
            switch(ticket_type)
            {
            case TWGoodsType.Type.UNIT_INSTANCE:
                ticket_rsc_id = TWTicketManager.GetSpecificUnitTicket(ticket_id).rsc_id;
                AddUnitFromTicket(p_goods_created, ticket_rsc_id);
                break;
            case TWGoodsType.Type.EQUIPMENT_INSTANCE:
                ticket_rsc_id = TWTicketManager.GetSpecificEquipmentTicket(ticket_id).rsc_id;
                AddEquipmentFromTicket(p_goods_created, ticket_rsc_id);
                break;
            case TWGoodsType.Type.JEWEL_INSTANCE:
                ticket_rsc_id = TWTicketManager.GetSpecificJewelTicket(ticket_id).rsc_id;
                AddJewelFromTicket(p_goods_created, ticket_rsc_id);
                break;
            default:
                break;
            }

            TWTicketManager.RemoveTicketInstanceByInstanceId(ticket_id);
        }

        // private method
        private void AddUnitFromTicket(JSONObject p_goods_created, long p_ticket_rsc_id)
        {
            if (p_goods_created == null)
                return;

            // A created goods object whose type converts to 0 counts as empty, and nothing is
            // added.
            if ((int)p_goods_created.type == 0)
                return;

            TWUnitInstance unitInstance = null;
            CommonPacket.ParseUnit(p_goods_created, ref unitInstance, Game.equipmentInstanceDic);
            
            Game.AddUnitInstance(unitInstance);

            if (Game.newUnitSetForCollection.Count > 0)
            {
                TWNetResult result = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
            }

            GameUI.SetCrystalUI(UserStat.MyStat);

            // The popup info is set for every parsed unit, arena and training ones included,
            // because the purpose checks come after it.
            ClassUpUIPopupState.SetPopupInfo(unitInstance, 5, null);

            // Arena and training soldiers stop here and send no chat notice.
            if (unitInstance.purposeType == Unit.PurposeType.ARENASOLDIER)
                return;
            else if(unitInstance.purposeType == Unit.PurposeType.TRAININGSOLDIER)
                return;

            // A chat notice goes out for a MAIN unit at grade S or higher; any other remaining
            // unit needs grade SS or higher.
            if ((unitInstance.grade >= (int)Const.BaseStatusRank.S && unitInstance.purposeType == Unit.PurposeType.MAIN) ||
                unitInstance.grade >= (int)Const.BaseStatusRank.SS)
            {
                // The chat UI is found under the common UI at the path Messenger/ChattingUI; if no
                // TWChatUI is there, the notice is skipped.
                TWChatUI gettedUnitsUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
                if (gettedUnitsUI != null)
                { 
                    gettedUnitsUI.SendNotify(unitInstance, TWChatUI.GotType.TICKET);
                }
            }
        }
        private void AddEquipmentFromTicket(JSONObject p_goods_created, int p_ticket_rsc_id)
        {
            if (p_goods_created == null) return;
            if ((int)p_goods_created.type == 0) return;

            // rare is the count of equipment tickets with this rsc id, read before DealByServerRet
            // removes the used ticket; a count above 1 lets the display accept another touch.
            int rare = TWTicketManager.GetEquipmentTicketCount(p_ticket_rsc_id);
            
            TWEquipmentInstance equipmentInstance = null;
            CommonPacket.ParseEquipment(p_goods_created, ref equipmentInstance);
            
            if (!Game.newItemList.Contains(equipmentInstance))
			{
				Game.newItemList.Add(equipmentInstance);
			}
			
			Game.equipmentInstanceDic.Add(equipmentInstance.id, equipmentInstance);
            
            // The sub state is pushed first so that GetSubGSO can return its state object. That
            // object then gets the equipment, the display type, and the ticket rsc id as
            // schemeIdx.
            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_GACHA_DISPLAY_UI);            
            EquipGachaDisplayPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_GACHA_DISPLAY_UI) as EquipGachaDisplayPopupState;
            state.equipment = equipmentInstance;
            state.type = EquipGachaDisplayPopupState.EquipGachaType.HARD_MODE_COMPLETE;

            if (rare > 1)
                state.availableTouch = true;
            else
                state.availableTouch = false;

            state.schemeIdx = p_ticket_rsc_id;
        }
        private void AddJewelFromTicket(JSONObject p_goods_created, int p_ticket_rsc_id)
        {
            if (p_goods_created == null) return;

            if ((int)p_goods_created.type == 0) return;

            // As with equipment, more than one jewel ticket with this rsc id sets isOncemore, and
            // the rsc id is kept as m_OnceMoreTicketType.
            int rare = TWTicketManager.GetJewelTicketCount(p_ticket_rsc_id);

            TWJewelInstance jewelInstance = null;
            CommonPacket.ParseJewel(p_goods_created, ref jewelInstance);

            if (!Game.newItemList.Contains(jewelInstance))
            {
                Game.newItemList.Add(jewelInstance);
            }

            Game.jewelInstanceDic.Add(jewelInstance.id, jewelInstance);

            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_GACHA_DISPLAY_UI);
            JewelGachaDisplayPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_GACHA_DISPLAY_UI) as JewelGachaDisplayPopupState;
            state.m_NewJewel = jewelInstance;
            state.m_stJewelGachaType = JewelGachaDisplayPopupState.JewelGachaType.JEWEL_GACHA_EVOLVE;

            if (rare > 1)
                state.isOncemore = true;
            else
                state.isOncemore = false;

            state.m_OnceMoreTicketType = p_ticket_rsc_id;
        }
    }
}
