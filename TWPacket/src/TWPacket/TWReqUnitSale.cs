/*
 * Sells a list of units. MakePacket sends each positive id from the List<long> in args[0]. The
 * reply removes each sold unit and any listed equipment and jewels, refreshes user goods, and
 * notifies the hero pub popup with null when it is the top sub state.
 */
using System;
using System.Collections.Generic;

namespace TWPacket
{
    public class TWReqUnitSale : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            JSONObject saleArray = JSONObjectPool.Get();
            
            List<long> ids = (List<long>)args[0];   
            for (int i = 0; i < ids.Count; ++i)
            {
                long id = ids[i];
                // Ids of zero or below are left out of sale_unit_list.
                if (id <= 0)
                    continue;

                saleArray.Add(id);
            }
            
            json.AddField("sale_unit_list", saleArray);

            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            //< 판매된 유닛 정보를 UI 조건에 맞춰 변경시키고,
            JSONObject delIds = json.GetField("sale_unit_list");
            DelUnit(delIds);

            JSONObject eqIds = json.GetField("delete_equipment_list");
            CommonPacket.RemoveEquipmentList(eqIds);
            JSONObject jwlIds = json.GetField("delete_jewel_list");
            CommonPacket.RemoveJewelList(jwlIds);

            UserStat.MyStat.SetStatByJSON(json.GetField("user_goods_state"));

            // The popup is fetched only when it is on top. Its handler receives null and is then
            // cleared.
            if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI)
            {
                HeroPubUIPopupState heroPubUiPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
                heroPubUiPopup.returnHandler(null);
                heroPubUiPopup.returnHandler = null;
            }
        }

        void DelUnit(JSONObject delIds)
        {
            if (delIds == null)
                return;

            // Entries that are null, JSON null or not positive are skipped, and each id is cast to
            // int before removal.
            for(int i=0; i<delIds.Count; ++i)
            {
                JSONObject elem = delIds[i];
                if (elem == null)
                    continue;

                if (elem.type == JSONObject.Type.NULL)
                    continue;

                int id = (int)elem.n;
                if (id <= 0)
                    continue;

                UnitManager.RemoveUnitInstance(id, false);
            }
        }
    }
}
