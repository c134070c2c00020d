/*
 * Sends an empty equipment-list request. The static handler, which the instance method only
 * forwards to, can also be called directly to apply a reply's "equipment_list".
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqEquipmentList : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            return jsonData;
        }

        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            OnRecvPacket(jsonData, result);
        }

        /// <summary>
        /// The whole reply is passed on unchecked.
        /// </summary>
        public static void OnRecvPacket(JSONObject jsonData, TWNetResult result)
        {
            JSONObject equipment_list = jsonData["equipment_list"];

            // Both instance dictionaries are passed, so one list updates equipment and jewels
            // alike.
            CommonPacket.ParseEquipmentList(equipment_list, Game.equipmentInstanceDic, Game.jewelInstanceDic);
        }
    }
}
