using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqArtifactLevelup : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            a.SetField("artifact_id", (int)b[0]);
            return a;
        }

        /// <summary>
        /// The honor points spent and the new artifact levels come back in the reply.
        /// </summary>
        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));
            TWReqArtifactState.SetArtifactState(a, b);
        }
    }
}
