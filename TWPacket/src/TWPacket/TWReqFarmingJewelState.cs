/*
 * After a jewel farming clear, rebuilds the jewel stage list and marks the stage named by the
 * response as cleared. Walking in list order, each stage before the match gets Opened, the match
 * gets ClearStage and the loop stops, and later stages are left unchanged.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqFarmingJewelState : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            //No params

            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            // The list is filled first, so the loop below sees entries for the JEWEL category.
            GeneralData.GetGeneralData().FillStageDataList(GeneralData.GetGeneralData().jewelStageDataList, GarsaTo.Dungeon.DUNGEON_CATEGORY.JEWEL);
            int stageID = (int)jsonData["stage_id"].n;

            foreach (SpecialDungeonListData state in GeneralData.GetGeneralData().jewelStageDataList)
            {
                if (state.stage.stageId == stageID)
                {
                    state.stage.ClearStage = true;
                    break;
                }

                state.stage.Opened = true;
            }
		}
    }
}
