/*
 * Rebuilds PlayerInfo.BlockAccountInfoList from the server's block_account_list and opens the
 * login block popup when at least one entry results. The request adds no extra fields.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace TWPacket
{
    public class TWReqBlockAccountInfo : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonObj, params object[] optional)
        {
            return jsonObj;
        }
        public void DealByServerRet(JSONObject jsonObjData, TWNetResult result)
        {
            OnReceiveData(jsonObjData, result);
        }
        public static void OnReceiveData(JSONObject jsonObjData, TWNetResult result)
        {
            // The list is created on first use and cleared otherwise, so each reply replaces the
            // earlier entries instead of adding to them.
            if (null == PlayerInfo.BlockAccountInfoList)
                PlayerInfo.BlockAccountInfoList = new System.Collections.Generic.List<BlockAccountInfo>();
            else
                PlayerInfo.BlockAccountInfoList.Clear();

            JSONObject BlockAccountList = jsonObjData.GetField("block_account_list");
            for (int i = 0; i < BlockAccountList.Count; ++i)
            {
                JSONObject values = BlockAccountList[i];
                // Null entries are skipped, so they neither add an item nor trigger the popup.
                if (null == values || values.type == JSONObject.Type.NULL)
                    continue;

                BlockAccountInfo oInfo = new BlockAccountInfo();

                // The numeric codes are cast straight to the enums, and the start and end dates
                // are passed through Util.ConvertServerTime.
                oInfo.blockType = (BlockAccountInfo.BLOCK_TYPE)(int)values.GetField("block_type").n;
                oInfo.blockReason = (BlockAccountInfo.BLOCK_REASON)(int)values.GetField("block_reason").n;
                oInfo.blockStartTime = Util.ConvertServerTime(values.GetField("start_date").d);
                oInfo.BlockEndTime = Util.ConvertServerTime(values.GetField("end_date").d);

                PlayerInfo.BlockAccountInfoList.Add(oInfo);
            }

            if(PlayerInfo.BlockAccountInfoList.Count > 0)
                BlockAccountInfoPopupState.ShowLoginPopup();
        }
    }
}
