/*
 * Sends a unit id and an equipment id to mount that equipment, and applies the server's answer
 * locally. The answer names the unit, the equipment and its slot type; the handler takes off
 * whatever the unit already wears in that slot, puts the named equipment on, drops the equipment
 * and jewels the server lists as deleted, and logs the unit's new gear. If the hero pub popup is
 * on the sub-state stack, its return handler is then run once and cleared.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqEquipmentMount : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // Both params must be boxed longs; a boxed int here throws InvalidCastException on
            // unboxing.
            long unit_id = (long)param[0];
            long equip_id = (long)param[1];

            jsonData.AddField("unit_id", unit_id);
            jsonData.AddField("equipment_id", equip_id);

            return jsonData;
        }

        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            // Stays null when the returned equipment id is not in the local equipment dictionary.
            TWEquipmentInstance eq = null;

            long equipment_id = jsonData["equipment_id"].n;

            if (Game.equipmentInstanceDic.ContainsKey(equipment_id))
            {
                eq = Game.equipmentInstanceDic[equipment_id];
            }

            //hero off
            TWUnitInstance unitInstance = UnitManager.GetUnit(jsonData["unit_id"].n);
            // The slot type comes from the response, not from the request, so the piece taken off
            // matches what the server says was replaced.
            TWEquipmentInstance teq = unitInstance.GetWornEquipment(
                (GarsaTo.Equipment.EQUIPMENT_TYPE)(int)jsonData["equipment_type"].n);
            if (teq != null)
            {
                unitInstance.WearEquipment(teq, false);
            }

            // Wearing comes after the old piece is taken off, so the slot never holds two pieces
            // at once.
            unitInstance.WearEquipment(eq, true);

            JSONObject jsonDeleteEquipmentList = jsonData["delete_equipment_list"];

            CommonPacket.RemoveEquipmentList(jsonDeleteEquipmentList);

            JSONObject jsonDeleteJewelList = jsonData["delete_jewel_list"];

            CommonPacket.RemoveJewelList(jsonDeleteJewelList);

            UnitManager.AddUnitArmedInfoForUnitLog(unitInstance);


            // hero manage
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) == true)
            {
                HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI)
                    as HeroPubUIPopupState;

                if (heroPubUIPopupState != null)
                {
                    // close the all.
                    heroPubUIPopupState.returnHandler(null);
                    // Cleared after the call so a later packet does not run the same handler
                    // again.
                    heroPubUIPopupState.returnHandler = null;
                }
            }
        }
    }
}
