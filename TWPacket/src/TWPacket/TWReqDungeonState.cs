using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public partial class TWReqDungeonState : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            //No params

            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
			OnRecvPacket (jsonData, result);
		}

        /// <summary>
        /// Clear flags are applied before progress, and listeners are notified only after both, so
        /// they see the complete state.
        /// </summary>
        public static void OnRecvPacket(JSONObject jsonData, TWNetResult result)
        {
            //단일 던전 클리어 정보
            JSONObject dungeon_clear = jsonData["dungeon_clear"];
            ApplyClear(dungeon_clear);

            //단일 던전 진행 정보
            JSONObject dungeon_progress = jsonData["dungeon_progress"];
            ApplyState(dungeon_progress);

            //던전에 등록한 모든 TimeChanger에 이벤트를 본다.
            Game.dungeonSet.BroadCastTargetChanged();
        }

        static public void ApplyClear(JSONObject jo)
        {
            if (jo == null) return;

            for (int i = 0; i < jo.Count; ++i)
            {
                JSONObject jsonDungeon = jo[i];
                if (jsonDungeon == null) continue;

                if ((int)jsonDungeon.type == (int)JSONObject.Type.NULL) continue;

                // Each clear entry is a bare dungeon ID number, not an object.
                int dungeonID = (int)jsonDungeon.n;
      
                GarsaTo.Dungeon dg = Game.dungeonSet.GetDungeonByID(dungeonID);

                // Entries only ever set this flag; nothing here resets it.
                dg.Rewarded = true;
            }
        }

        /// <summary>
        /// Null entries and entries without "dungeon_id" are skipped. Each remaining entry's
        /// "stage" list goes to the per-dungeon overload.
        /// </summary>
        static public void ApplyState(JSONObject jo)
        {
            if (jo == null) return;

            for (int i = 0; i < jo.Count; ++i)
            {
                JSONObject jsonProgress = jo[i];
                if (jsonProgress == null) continue;

                if ((int)jsonProgress.type == (int)JSONObject.Type.NULL) continue;

                //던전 ID
                if (!jsonProgress.HasField("dungeon_id")) continue;

                int dungeonID = (int)jsonProgress["dungeon_id"].n;

                GarsaTo.Dungeon dg = Game.dungeonSet.GetDungeonByID(dungeonID);

                // state list.
                JSONObject jsonState = jsonProgress["stage"];
                ApplyState(jsonState, dg);
            }
        }

        /// <summary>
        /// The list names each open stage of the dungeon as {stage_id, clear, star}; those stages
        /// open, with their clear flag and stars, and an open stage not yet cleared is new. A
        /// dungeon with an open stage is open.
        /// </summary>
        static public void ApplyState(JSONObject jo, GarsaTo.Dungeon dg)
        {
            if (jo == null || dg == null || dg.stages == null) return;

            for (int i = 0; i < jo.Count; ++i)
            {
                JSONObject jsonStage = jo[i];
                if (jsonStage == null) continue;

                if ((int)jsonStage.type == (int)JSONObject.Type.NULL) continue;

                int stageID = (int)jsonStage["stage_id"].n;
                GarsaTo.Stage stage = dg.stages.Find(s => s.stageId == stageID);
                if (stage == null) continue;

                stage.Opened = true;
                stage.ClearStage = (int)jsonStage["clear"].n == 1;
                stage.ClearStar = (int)jsonStage["star"].n;
                stage.NewStage = !stage.ClearStage;
                dg.opened = true;
            }
        }
    }
}
