/*
 * Sends the chosen boss unit id, which must be a boxed long; the reply is ignored.
 */
using GarsaTo;

namespace TWPacket
{
    public class TWReqUnitBossSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            json.AddField("boss_unit_id", (long)args[0]);
            
            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
        }
    }
}
