using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
    public class TWReqWriteAttributeLog : IProtocol
    {
        /// <summary>
        /// args[0] must be a List&lt;int&gt; with at least five entries, in this order: rsc id,
        /// quality, atk, def, acc. The response is ignored.
        /// </summary>
        public JSONObject Request(JSONObject json, params object[] args)
        {
            List<int> args_list = (List<int>)args[0];
            json.put("unit_rsc_id", args_list[0]);
            json.put("quality", args_list[1]);
            json.put("atk", args_list[2]);
            json.put("def", args_list[3]);
            json.put("acc", args_list[4]);
            return json;
        }

        public void Response(JSONObject json, TWNetResult result)
        {
            
        }
    }
}
