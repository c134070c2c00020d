using GarsaTo;

namespace TWPacket
{
    public class TWReqUnitBossSetting : IProtocol
    {
        /// <summary>
        /// args[0] must be a boxed long. Nothing from the response is applied locally.
        /// </summary>
        public JSONObject Request(JSONObject json, params object[] args)
        {
            json.put("boss_unit_id", (long)args[0]);
            
            return json;
        }

        public void Response(JSONObject json, TWNetResult result)
        {
        }
    }
}
