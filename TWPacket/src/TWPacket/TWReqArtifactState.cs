using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public partial class TWReqArtifactState : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            TWReqArtifactState.SetArtifactState(a, b);
        }

        /// <summary>
        /// artifact_state_list holds every artifact the player has raised, as {artifact_id,
        /// artifact_level}; it replaces Game.artifact. A reply without the list leaves it as it was.
        /// </summary>
        public static void SetArtifactState(JSONObject a, TWNetResult b)
        {
            JSONObject artifactList = a.GetField("artifact_state_list");
            if (artifactList == null)
                return;

            Game.artifact.ClearArtifact();
            for (int i = 0; i < artifactList.Count; i++)
            {
                JSONObject artifact = artifactList[i];
                if (artifact.type != JSONObject.Type.OBJECT)
                    continue;
                Game.artifact.SetArtifact((Artifact.ArtifactType)artifact.GetField("artifact_id").i, artifact.GetField("artifact_level").i);
            }
        }
    }
}
