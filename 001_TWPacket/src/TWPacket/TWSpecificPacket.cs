using GarsaTo;


namespace TWPacket
{
    public class TWReqBattleContinue : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            a.__ndbc1b4c900ffe48d575b5da5("stage_id", (int)b[0]);
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            UserStat.MyStat.Crystal -= GeneralData.GetGeneralData().BattleContinueCost;
            Battle.psr.bai(Battle.BATTLE_STATE.Continue);
        }
    }

    public class TWReqBattleEnemyList : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            a.__ndbc1b4c900ffe48d575b5da5("stage_id", (int)b[0]);
            a.__ndbc1b4c900ffe48d575b5da5("floor", (int)b[1]);
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            JSONObject jsonBattleEnemy = a.mpl("battle_enemy");
            CommonPacket.esp(jsonBattleEnemy, ref Game.TOTEnemy);

            Battle.awq.auz();

            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.POPUP_STAGE_ENTER_N))
            {
                TowerOfTreasureUIPopupState totUIpopup = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_STAGE_ENTER_N) as TowerOfTreasureUIPopupState;
                totUIpopup.jew();
            }
        }
    }
}
