/*
 * Requests the unit list with an empty body and hands the reply's unit_list array to
 * CommonPacket.ParseUnitList with false as its flag.
 */
namespace TWPacket
{
    public class TWReqUnitList : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            ResponseUnitList(json, result);
        }

        public static void ResponseUnitList(JSONObject json, TWNetResult result)
        {
            JSONObject unitArray = json.GetField("unit_list");
            CommonPacket.ParseUnitList(unitArray, false);
        }
    }
}
