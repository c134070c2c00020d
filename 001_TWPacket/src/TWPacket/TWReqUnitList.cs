namespace TWPacket
{
    public class TWReqUnitList : IProtocol
    {
        public JSONObject Request(JSONObject json, params object[] args)
        {
            return json;
        }

        public void Response(JSONObject json, TWNetResult result)
        {
            ResponseUnitList(json, result);
        }

        /// <summary>
        /// This is static so the same parsing can run outside this packet's own response. Every
        /// entry in unit_list is parsed as a full unit.
        /// </summary>
        public static void ResponseUnitList(JSONObject json, TWNetResult result)
        {
            JSONObject unitArray = json.get("unit_list");
            CommonPacket.ParseFullUnit(unitArray, false);
        }
    }
}
