using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public partial class TWReqArtifactState : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            TWReqArtifactState.eri(a, b);
        }
    }
}
