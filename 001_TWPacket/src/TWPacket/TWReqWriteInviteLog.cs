using WtRSCProtocol;
using GarsaTo;
using NordaZa;

namespace TWPacket
{
    public class TWReqWriteInviteLog : IProtocol
    {
        public enum INVITE_MEDIA_ID
        {
            KaKao = 4
        }

        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            // media_id is always KaKao (4), the only defined value.
            param.__ndbc1b4c900ffe48d575b5da5("media_id", (int)INVITE_MEDIA_ID.KaKao);

            NordaZa.JSONObject uIdList;
            // args[0] must be a NordaZa.JSONObject, a different type from the JSONObject used
            // for param. Each qyk element's qye is copied into a new array.
            uIdList = (NordaZa.JSONObject)args[0];

            JSONObject uIdListArray;
            uIdListArray = JSONObjectPool.mbi();
            
            for (int i = 0; i < uIdList.qyk.Count; i = i + 1)
            {
                uIdListArray.__n4bf5122f344554c53bde2ebb(uIdList.qyk[i].qye);
            }

            param.__ndbc1b4c900ffe48d575b5da5("media_guest_uid_list", uIdListArray);

            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            return;
        }
    }
}
