/*
 * After an equipment farming clear, rebuilds the equipment stage list and marks the stage named by
 * the response as cleared. The loop walks the list in order, sets Opened on each stage before the
 * match, then sets ClearStage on the matching stage and stops. Stages after the match are left
 * unchanged.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqFarmingEquipmentState : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            //No params

            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            // The list is filled before the loop, so the loop works on fresh entries for the EQUIP
            // category.
            GeneralData.GetGeneralData().FillStageDataList(GeneralData.GetGeneralData().equipmentStageDataList, GarsaTo.Dungeon.DUNGEON_CATEGORY.EQUIP);
            int stageID = (int)jsonData["stage_id"].n;

            foreach (SpecialDungeonListData state in GeneralData.GetGeneralData().equipmentStageDataList)
            {
                if (state.stage.stageId == stageID)
                {
                    state.stage.ClearStage = true;
                    break;
                }

                // Reached only for stages ahead of the match, because of the break above.
                state.stage.Opened = true;
            }
		}
    }
}
