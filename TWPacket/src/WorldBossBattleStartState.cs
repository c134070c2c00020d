/*
 * Prepares a world boss battle by asking the server to start the current boss, with camera and
 * input switched to battle mode. Before that, the boss HUD shows the portrait and level of the
 * stage's boss unit. Any refusal from the server stops Game's coroutines and returns to party
 * selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GarsaTo;

public class WorldBossBattleStartState : BattlePrepareState
{
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType( GameUI.CAMERA_CULLING_TYPE.BATTLE );
        GameUI.SetInputCamera__InUIManager( GameUI.CAMERA_INPUT_TYPE.BATTLE );
    }

    void SetBossHUD()
    {
        // Finds the world boss HUD panel by its full path; the level text lives under it.
        Transform trans = GameObject.Find ("Battle/BattleHUD/WorldBoss/BattleUIGroup_T_L/BattleUI_L").transform;
        SpriteText level = trans.Find("Text_BossLevel").GetComponent<SpriteText>();

        Transform sprBoss = (GameObject.Find ("Battle").transform.Find ("BattleHUD/WorldBoss/BattleUIGroup_T_L/BattleUI_L/BossPhoto"));
        PackedSprite[] Sprs = sprBoss.GetComponentsInChildren<PackedSprite>();
        // Hides every boss portrait so that at most one ends up visible.
        foreach (PackedSprite Span in Sprs)
        {
            Span.gameObject.SetActive(false);
        }

        GarsaTo.Unit unit = UnitSys.GetUnit(Battle.Instance.CurrentStage.spotUid);
        // Shows the portrait child named after the unit's tid; for example, tid 1203 looks up
        // child "1203". If no child has that name, all portraits stay hidden.
        Transform _spriteBoss = sprBoss.Find(unit.tid.ToString());
        // The double negation uses Unity's object-to-bool conversion, so it is true only for an
        // existing Transform.
        if (!!_spriteBoss)
        {
            _spriteBoss.gameObject.SetActive(true);
        }


        Battle.Instance.SetLeftHp (1);

        // A MonsterLevel of 35 gives "Lv35".
        level.Text = "Lv" + Battle.Instance.MonsterLevel.ToString();
    }

    protected override void __ne7cf46a078fed4fafd0b5e3a()
    {
        SetBossHUD();
    }

    public override IEnumerator __n67586e98fad27da0b9968bc0()
    {
        // Sends the boss id, then polls once per frame until the request has finished.
        TWNetResult networkResult = TWNetwork.RequestPacket("TWReqBattleStartBoss", Battle.Instance.CurrentStage.currentBossId);

        while(networkResult.process_finished == false)
            yield return null;

        if (networkResult.ReceivedPacketSucceeded == false)
        {
            int errorCode = networkResult.ReceivedPacketRetcode;
            // Every error code, whatever its value, falls to default and returns to party
            // selection.
            switch (errorCode)
            {
                default:
                    {
                        Game.Instance.StopAllCoroutines();
                        Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
                    }
                    break;
            }
        }
    }
}
