/*
 * Sends five values from a List<int> in args[0] in fixed order: resource id, quality, atk, def and
 * acc. The list needs at least five entries, and the reply is ignored.
 */
using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
    public class TWReqWriteAttributeLog : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            List<int> args_list = (List<int>)args[0];
            json.AddField("unit_rsc_id", args_list[0]);
            json.AddField("quality", args_list[1]);
            json.AddField("atk", args_list[2]);
            json.AddField("def", args_list[3]);
            json.AddField("acc", args_list[4]);
            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            
        }
    }
}
