/*
 * Logs an invite. media_id is always the KaKao value 4, and media_guest_uid_list is a new array
 * holding each receiver's str from the JSONObject passed in args[0]. The reply is ignored.
 */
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

        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("media_id", (int)INVITE_MEDIA_ID.KaKao);

            JSONObject uIdList;
            // args[0] must be the hub's receivers array. Each receiver's uid string is copied into
            // a new array.
            uIdList = (JSONObject)args[0];

            JSONObject uIdListArray;
            uIdListArray = JSONObjectPool.Get();
            
            // An empty receiver list sends an empty array.
            for (int i = 0; i < uIdList.list.Count; i = i + 1)
            {
                uIdListArray.Add(uIdList.list[i].str);
            }

            param.SetField("media_guest_uid_list", uIdListArray);

            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            return;
        }
    }
}
