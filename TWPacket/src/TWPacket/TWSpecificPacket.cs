/*
 * Holds two battle requests. TWReqBattleContinue sends the stage id; on reply it subtracts the
 * continue cost from Crystal locally, then switches the battle to Continue. TWReqBattleEnemyList
 * sends the stage and floor, loads the enemy waves into Game.TOTEnemy, clears the enemy artifacts,
 * and refreshes the treasure tower UI when it is stacked.
 */
using GarsaTo;


namespace TWPacket
{
    public class TWReqBattleContinue : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            a.SetField("stage_id", (int)b[0]);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            // The cost comes from GeneralData, not from the reply.
            UserStat.MyStat.Crystal -= GeneralData.GetGeneralData().BattleContinueCost;
            Battle.Instance.SetBattleState(Battle.BATTLE_STATE.Continue);
        }
    }

    public class TWReqBattleEnemyList : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            a.SetField("stage_id", (int)b[0]);
            a.SetField("floor", (int)b[1]);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            JSONObject jsonBattleEnemy = a.GetField("battle_enemy");
            CommonPacket.ParseWaveList(jsonBattleEnemy, ref Game.TOTEnemy);

            Battle.EnemyArtifact.ClearArtifact();

            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI))
            {
                TowerOfTreasureUIPopupState totUIpopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI) as TowerOfTreasureUIPopupState;
                totUIpopup.ShowTowerState();
            }
        }
    }
}
