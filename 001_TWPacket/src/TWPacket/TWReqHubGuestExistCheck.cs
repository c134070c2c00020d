using System.Xml.Serialization;
using CTSNet;
using CTSProtocol;
using Protocol;
using ProtoBuf;
using JsonFx.Json;

using TW;

namespace TWPacket
{
    public class TWReqHubGuestExistCheck : IProtocol
    {
        public JSONObject MakeSendPacket(JSONObject jsonObj, params object[] optional)
        {
            // Sends the stored hub guest UID for the server to look up.
            jsonObj.AddField("guest_uid", PlayerInfo.hubGuestUID);
            return jsonObj;
        }
        public void OnReceivePacket(JSONObject jsonObjData, TWNetResult result)
        {
            // Only the exact value 1 counts as existing; any other number means no guest account.
            bool bGuestExist = jsonObjData.GetField("guest_exist").n == 1;

            if (bGuestExist)
            {
                HubManager.GuestAuth();
            }
            else
            {
                // Without a guest, the start button animation is replayed if the title state
                // exists, the logout flag is cleared, and a regular Auth runs instead of
                // GuestAuth.
                TitleState titleState = Game.GetGSO(Game.GAME_STATE.GS_TITLE) as TitleState;
                if (titleState != null)
                    titleState.PlayStartBtnAnimation(true, true);
                TitleState.m_bPushedHubLogout = false;
                HubManager.Auth();
            }
        }
    }
}
