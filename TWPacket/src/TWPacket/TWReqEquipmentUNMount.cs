/*
 * Sends a unit id and an equipment slot type to take that slot's equipment off, and applies the
 * answer. The handler finds the unit, takes off the piece it wears in the slot type the server
 * returns, updates goods and logs the unit's gear. If a hero pub popup state exists, its return
 * handler runs once and is then cleared.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqEquipmentUNMount : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // param[0] must be a boxed long and param[1] a boxed int, or unboxing throws
            // InvalidCastException.
            long unit_id = (long)param[0];
            int type = (int)param[1];

            jsonData.AddField("unit_id", unit_id);
            jsonData.AddField("equipment_type", type);

            return jsonData;
        }

        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            TWUnitInstance unitInstance = UnitManager.GetUnit(jsonData["unit_id"].n);
            TWEquipmentInstance teq = unitInstance.GetWornEquipment(
                (GarsaTo.Equipment.EQUIPMENT_TYPE)(int)jsonData["equipment_type"].n);
            unitInstance.WearEquipment(teq, false);

            UserStat.MyStat.SetStatByJSON(jsonData["user_goods_state"]);

            UnitManager.AddUnitArmedInfoForUnitLog(unitInstance);


            // Unlike the mount handler, this does not check the sub-state stack first; it relies
            // only on the cast giving null when no such popup is found.
            HeroPubUIPopupState obj = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI)
                as HeroPubUIPopupState;

            if (obj != null)
            {
                obj.returnHandler(null);
                obj.returnHandler = null;
            }
        }
    }
}
