/*
 * Sends a unit id as a boxed long and a lock state as a boxed int; nothing is done with the reply.
 */
namespace TWPacket
{
    public class TWReqUnitMissLockSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            json.AddField("unit_id", (long)args[0]);
            json.AddField("lock_state", (int)args[1]);
            
            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
        }
    }
}
