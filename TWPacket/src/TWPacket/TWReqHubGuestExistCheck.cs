/*
 * Asks the server whether the stored guest uid still exists, then picks the hub login path: guest
 * auth if it does, otherwise resetting the title screen and running regular auth.
 */
using System.Xml.Serialization;
using ProtoBuf;
using JsonFx.Json;


namespace TWPacket
{
    public class TWReqHubGuestExistCheck : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonObj, params object[] optional)
        {
            jsonObj.AddField("guest_uid", PlayerInfo.guestUid);
            return jsonObj;
        }
        public void DealByServerRet(JSONObject jsonObjData, TWNetResult result)
        {
            // Only a value of exactly 1 counts as existing; 0 or any other number takes the else
            // branch.
            bool bGuestExist = jsonObjData.GetField("guest_exist").n == 1;

            if (bGuestExist)
            {
                HubManager.GuestAuth();
            }
            else
            {
                TitleState titleState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState;
                if (titleState != null)
                    titleState.My_NetWork_TouchToStart(true, true);
                TitleState.m_bPushedHubLogout = false;
                HubManager.Auth();
            }
        }
    }
}
