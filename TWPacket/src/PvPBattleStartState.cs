/*
 * Prepares a PvP battle on top of BattlePrepareState. __n67586e98fad27da0b9968bc0 sends
 * TWReqBattleStartPVP for the current stage, and on a failed reply it stops Game's coroutines and
 * pops back to the party select UI. __ne7cf46a078fed4fafd0b5e3a fills the versus HUD with both
 * nicknames and photos and wires the draw button. __n01ba4719c80b6fe911b091a7 runs the base
 * version and then tallies the enemy units by resource id into Battle's dungeon unit list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvPBattleStartState : BattlePrepareState
{
    public PvPBattleStartState()
        : base()
    {
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    /// <summary>
    /// Only taps count; every other pointer event returns at once. The result is set to DRAW before
    /// _processEnd, so end processing sees a draw.
    /// </summary>
    static void OnDrawButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Battle.Instance.checkEndBattle(true);

        Battle.Instance._backButton.Show(true);
        Battle.Instance._autoButton.Show(true);

        Battle.Instance._autoButton.SetAutoButtonState();

        Battle.Instance._checkAuto();

        Battle.Instance._battleResult = Battle.BATTLE_RESULT_STATE.DRAW;

        Battle.Instance._processEnd();
    }

    /// <summary>
    /// The same nicknames and photos are written twice, once to the VS panel and once to the
    /// BattleStart panel. Every child path, "02EnermyInfo" included, must match the HUD hierarchy
    /// exactly.
    /// </summary>
    void SetupVersusUI()
    {
        Transform hud = GameObject.Find("Battle/BattleHUD").transform;
        Transform vs = hud.Find("PVP/TeamBattleUI/VS").transform;

        UIDynamicLabel lbl = vs.Find("EnemyInfo/ID").GetComponent<UIDynamicLabel>();
        lbl.Text = Battle.Instance.EnemyNickname;

        lbl = vs.Find("UseInfo/ID").GetComponent<UIDynamicLabel>();
        lbl.Text = PlayerInfo.nickname;

        Transform start = hud.Find("PVP/BattleStart").transform;

        lbl = start.Find("02EnermyInfo/Text_ID").GetComponent<UIDynamicLabel>();
        lbl.Text = Battle.Instance.EnemyNickname;

        lbl = start.Find("01UserInfo/Text_ID").GetComponent<UIDynamicLabel>();
        lbl.Text = PlayerInfo.nickname;

        RankData rankData = RankData.Instance;

        PackedSprite profile = vs.Find("UseInfo/Photo").GetComponent<PackedSprite>();
        GameObject profileDefaultObj = vs.Find("UseInfo/PhotoDefault").gameObject;

        if (profile != null)
        {
            // A non-empty URL shows the photo sprite, hides the default picture and loads the
            // image keyed by the user number. An empty URL shows only the default picture.
            if (PlayerInfo.current.pictureURL != String.Empty)
            {
                profile.gameObject.SetActive(true);
                profileDefaultObj.SetActive(false);

                TextureFileManager.LoadImage(profile.transform, profileDefaultObj.transform, PlayerInfo.current.pictureURL, PlayerInfo.current.UserNo.ToString());
            }
            else
            {
                profile.gameObject.SetActive(false);
                profileDefaultObj.SetActive(true);
            }
        }

        // The enemy photos come from the ranker entry for EnemyUserNo. With no entry, both enemy
        // photo slots stay as they were, while the nickname labels above are still set.
        RankerInfo enemyInfo = rankData.GetRankerInfo(Battle.Instance.EnemyUserNo);

        if (enemyInfo != null)
        {
            profile = vs.Find("EnemyInfo/Photo").GetComponent<PackedSprite>();
            profileDefaultObj = vs.Find("EnemyInfo/PhotoDefault").gameObject;

            if (profile != null)
            {
                if (enemyInfo.friendData.m_kSocialInfo.m_avatarURL != String.Empty)
                {
                    profile.gameObject.SetActive(true);
                    profileDefaultObj.SetActive(false);

                    // The enemy image is keyed by the platform uid, not by a user number.
                    TextureFileManager.LoadImage(profile.transform, profileDefaultObj.transform, enemyInfo.friendData.m_kSocialInfo.m_avatarURL, enemyInfo.friendData.m_kSocialInfo.m_nPlatformUid.ToString());
                }
                else
                {
                    profile.gameObject.SetActive(false);
                    profileDefaultObj.SetActive(true);
                }
            }
        }

        profile = start.Find("01UserInfo/Photo").GetComponent<PackedSprite>();
        profileDefaultObj = start.Find("01UserInfo/PhotoDefault").gameObject;

        if (profile != null)
        {
            if (PlayerInfo.current.pictureURL != String.Empty)
            {
                profile.gameObject.SetActive(true);
                profileDefaultObj.SetActive(false);

                TextureFileManager.LoadImage(profile.transform, profileDefaultObj.transform, PlayerInfo.current.pictureURL, PlayerInfo.current.UserNo.ToString());
            }
            else
            {
                profile.gameObject.SetActive(false);
                profileDefaultObj.SetActive(true);
            }
        }

        if (enemyInfo != null)
        {
            profile = start.Find("02EnermyInfo/Photo").GetComponent<PackedSprite>();
            profileDefaultObj = start.Find("02EnermyInfo/PhotoDefault").gameObject;

            if (enemyInfo.friendData.m_kSocialInfo.m_avatarURL != String.Empty)
            {
                profile.gameObject.SetActive(true);
                profileDefaultObj.SetActive(false);

                TextureFileManager.LoadImage(profile.transform, profileDefaultObj.transform, enemyInfo.friendData.m_kSocialInfo.m_avatarURL, enemyInfo.friendData.m_kSocialInfo.m_nPlatformUid.ToString());
            }
            else
            {
                profile.gameObject.SetActive(false);
                profileDefaultObj.SetActive(true);
            }
        }

        Battle.Instance.PvPTurnCount = 0;

        UIButton btnDraw = vs.Find("Draw").GetComponent<UIButton>();
        btnDraw.SetInputDelegate(OnDrawButton);

        Battle.Instance.checkEndBattle(true);
    }

    public override IEnumerator __n67586e98fad27da0b9968bc0()
    {
        // The loop below yields once per frame until the request has finished.
        TWNetResult result = TWNetwork.RequestPacket("TWReqBattleStartPVP", new System.Object[] { Battle.Instance.CurrentStage.stageId });

        while (!result.process_finished)
            yield return null;

        if (!result.ReceivedPacketSucceeded)
        {
            int result_code = result.ReceivedPacketRetcode;

            // Game's coroutines are stopped before the pop, so none of them carry on after the
            // failed request.
            Game.Instance.StopAllCoroutines();

            Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
        }
    }

    protected override void __ne7cf46a078fed4fafd0b5e3a()
    {
        SetupVersusUI();
    }

    protected override void __n01ba4719c80b6fe911b091a7()
    {
        base.__n01ba4719c80b6fe911b091a7();
        // For example, enemy resource ids 101, 101, 0, 205 give the entries {101, 2} and {205, 1},
        // and id 0 is skipped. The list is cleared first, so running this again does not double
        // the counts.
        List<BattleEnemyUnitInfo> enemies = Game.BEnemy[0].list;

        List<DungeonUnit> mondamUnitList = Battle.Instance._dungeonUnitList;
        mondamUnitList.Clear();

        foreach (BattleEnemyUnitInfo enemy in enemies)
        {
            int id = enemy.unitInstance.rsc_master.rsc_id;

            if (id == 0)
                continue;

            bool bFind = false;

            for (int i = 0; i < mondamUnitList.Count; ++i)
            {
                DungeonUnit unit = mondamUnitList[i];

                if (id != unit.UnitId)
                    continue;

                unit.Count++;
                // The unit is stored back because, if DungeonUnit is a value type, unit is only a
                // copy and the increment would otherwise be lost.
                mondamUnitList[i] = unit;

                bFind = true;
                break;
            }

            if (!bFind)
            {
                DungeonUnit unit = new DungeonUnit();

                unit.UnitId = id;
                unit.Count = 1;

                mondamUnitList.Add(unit);
            }
        }
    }
}
