using UnityEngine;
using Jurassic;
using TWNetworkLibrary;
using TWDefine;

namespace TWPacket
{
    public class TWReqEquipmentList : IProtocol
    {
        public JSONObject SetSendJSONPacket(JSONObject jsonData, params System.Object[] param)
        {
            return jsonData;
        }

        public void ReceiveJSONResult(JSONObject jsonData, TWNetResult result)
        {
            OnRecvPacket(jsonData, result);
        }

        public static void OnRecvPacket(JSONObject jsonData, TWNetResult result)
        {
            JSONObject equipment_list = jsonData["equipment_list"];

            // Both instance dictionaries are passed, so one list updates equipment and jewels
            // alike.
            CommonPacket.ApplyEquipmentList(equipment_list, Game.equipmentInstanceDic, Game.jewelInstanceDic);
        }
    }
}
