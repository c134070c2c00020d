namespace TWPacket
{
    public class TWReqUnitMissLockSetting : IProtocol
    {
        /// <summary>
        /// args[0] must be a boxed long unit id and args[1] a boxed int lock state. Nothing is
        /// applied on response.
        /// </summary>
        public JSONObject Request(JSONObject json, params object[] args)
        {
            json.put("unit_id", (long)args[0]);
            json.put("lock_state", (int)args[1]);
            
            return json;
        }

        public void Response(JSONObject json, TWNetResult result)
        {
        }
    }
}
