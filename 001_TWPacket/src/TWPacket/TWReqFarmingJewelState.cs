using UnityEngine;
using Jurassic;
using TWNetworkLibrary;
using TWDefine;

namespace TWPacket
{
    public class TWReqFarmingJewelState : IProtocol
    {
        public JSONObject SetSendJSONPacket(JSONObject jsonData, params System.Object[] param)
        {
            //No params

            return jsonData;
        }
		
		public void ReceiveJSONResult(JSONObject jsonData, TWNetResult result)
		{
            int stageID = (int)jsonData["stage_id"].n;

            // Walks the list in order. Stages before the matching one are made actionable, the
            // match is marked cleared, and the rest are untouched.
            foreach (SpecialDungeonListData state in GeneralData.GetGeneralData().jewelStageDataList)
            {
                if (state.dungeon.RscData.id == stageID)
                {
                    state.dungeon.IsClearState = true;
                    break;
                }

                state.dungeon.IsActionableState = true;
            }
		}
    }
}
