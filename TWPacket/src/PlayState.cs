/*
 * Runs the village part of the game as a game state. Its coroutine hook waits for refresh-instance
 * replies, makes a unit emperor if none is, and after a battle reopens the popup for the dungeon
 * just left. It then starts the opening animation, whose waiting coroutine unlocks the UI and sets
 * m_BGSState to STARTFINISH. Another hook builds the village popups once per entry and wires HUD
 * buttons, level locks and aspect-sized colliders. Two hooks stop and resume village effects and
 * unit animation, and two others drive single-touch picking, dragging and clicking of actors and
 * poll market and world boss refreshes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarsaTo;

//인게임 상태
public class PlayState : GameStateObject
{
    /// <summary>
    /// Threshold for m_autoReconnectTimeout, which the update hook adds
    /// Game.Instance.IntervalGameLoopTime to while no sub state is stacked; once the sum is
    /// strictly above it, the dungeon button's guide arrow shows. With an interval of 0.5, ten adds
    /// reach exactly 5, which is not above, so the eleventh add gives 5.5 and the twelfth check
    /// shows the arrow.
    /// </summary>
    private const float AUTO_RECONNECT_TIMEOUT = 5f;
    /// <summary>
    /// True from a Began touch that hit a working actor (and no bubble) until the drag passes the
    /// 20-unit threshold and the actor is picked up, or until the next Began resets it.
    /// </summary>
    private bool IsCharacterTouching = false;
    /// <summary>
    /// Collider of the actor being carried. It is set only when a drag passes the threshold, and
    /// cleared on release or whenever the touch count is not 1, with the actor set to PLACED both
    /// times.
    /// </summary>
    private GameObject Touching_WorkingActorCollider = null;
    /// <summary>
    /// Bubble hit when the touch began. A bubble click fires only if the release hits this same
    /// bubble.
    /// </summary>
    private GameObject Touching_WorkingActorCollider_Bubble = null;
    /// <summary>
    /// Actor GameObject hit when the touch began. It is the one picked up by a drag, and a release
    /// click only counts if it hits a collider of this actor.
    /// </summary>
    private GameObject TWActor_ObjectPickONCharacter = null;
    /// <summary>
    /// Set to 1 by a single-touch Began and back to 0 only when there are zero or two or more
    /// touches. Moved and Ended act only while it is 1, so a touch that began over UI or with
    /// another finger down is ignored to its end.
    /// </summary>
    private int touch_state = 0;
    /// <summary>
    /// Screen position where the touch on an actor began. It is the origin for the 20-unit drag
    /// threshold that turns a press into a pick-up.
    /// </summary>
    private Vector2 draged_position = new Vector2();
    /// <summary>
    /// Static, so the idle sum carries over between PlayState instances. It is zeroed whenever
    /// mouse button 0 is held.
    /// </summary>
    private static float m_autoReconnectTimeout = 0f;


    /// <summary>
    /// Taken from the black market popup state by SetBlackMarketTimeCheck. While it is null,
    /// BlackMarket_RefreshTimeCheck does nothing.
    /// </summary>
    public BlackMarketTimer BlackMarketRefreshCheckTimer;
    /// <summary>
    /// Taken from the point market popup state by SetPointMarketTimeCheck, only while still null.
    /// While it is null, PointMarket_RefreshTimeCheck does nothing.
    /// </summary>
    public PointMarketTimer PointMarketRefreshCheckTimer;

    /// <summary>
    /// Cached by the pause and resume hooks on first use. A null result from GameObject.Find is
    /// looked up again on the next call, so a missing object is just skipped.
    /// </summary>
    private GameObject VillageUnitLayer = null;
    private GameObject VillageUnitInfoLayer = null;
    private GameObject VillageBackGround_sunParticle = null;
    /// <summary>
    /// Set by each entry's load. Game starts the village again on each pop that empties the popup stack: its
    /// popups are built, and its own HUD and party set, at the entry's first start only, so that a friend's
    /// village visited keeps its HUD and party.
    /// </summary>
    private bool m_buildOnStart = false;

    /// <summary>
    /// Coroutine entry of the state. It flushes refresh instances, fixes the emperor, and then
    /// either restores the popup for the dungeon the player came back from or shows the village
    /// plainly, ending by starting the opening animation. Every network wait and notification wait
    /// has no timeout, so a reply that never arrives holds the state in this coroutine.
    /// </summary>
    public override IEnumerator __nca358758f6d27e6cf4527293()
    {
        // STARTSTART stays set until the opening wait coroutine or the resume hook sets
        // STARTFINISH.
        m_BGSState = GameStateObject.GS_State.STARTSTART;
        // Makes the next build hook create the popups and party entry for this entry.
        m_buildOnStart = true;

        // Two load steps in total, with the counter and progress bar reset.
        this.PlayStateLoading();

        #region Refresh Instance and Flush refresh.
        // Labels a progress step before the refresh flush; the loop below repeats the flush until
        // every reset-list reply is in.
        GameUI.GoProgressFinish("flush refresh instance");
        RefreshInstanceManager.SendFlushRefreshInstance();

        // Due refresh callbacks are flushed again every frame until none is left waiting to run.
        // There is no timeout.
        while (!RefreshInstanceManager.IsGetReplyAllInstanceResetList())
        {
            // The wait comes before each resend, so at most one flush goes out per frame.
            yield return new WaitForEndOfFrame();
            RefreshInstanceManager.SendFlushRefreshInstance();
        }
        #endregion Refresh Instance and Flush refresh.

        // Moves the bar only if GameUI.isUpdateProgressBar is set, and clears it, so a second call
        // with no new step leaves the bar as it is.
        this.UpdateLoadProgress();

        // With no war shop unit, the pair the dictionary enumeration yields last becomes emperor.
        // An empty unitInstanceDic leaves no emperor.
        if (null == UnitManager.GetMyWarShopUnit())
        {
            TWUnitInstance lastUnit = null;
            foreach (KeyValuePair<long, TWUnitInstance> pair in Game.unitInstanceDic)
            {
                lastUnit = pair.Value;
            }
            if (null != lastUnit)
            {
                UnitManager.SetEmperor(lastUnit.id);
            }
        }

        // Lets a frame pass between the emperor change and the UI work below.
        yield return new WaitForEndOfFrame();

        // Only a return from a normal battle restores dungeon UI. Boss raid play, a running
        // tutorial, a hard-mode tutorial quest or any other previous state take the plain village
        // path.
        if ((Game.PrevGameState == Game.GAME_STATE.GAMESTATE_BATTLE) && !PlayerInfo.isBossRaidPlay && !TutorialManager.IsTutorialPlaying && !TutorialManager.IsExistQuest(TutorialManager.TutorialType.HardMode))
        {
            // Notifications update with true here and the coroutine waits until IsUpdating clears
            // before going on, which the plain path below does not do.
            VillageNotificationMarkCenter.Instance.Update(true);
            VillageSideIconManager.Instance.ResetList();
            GameUI.GoProgressFinish("RefreshNotification");
            while (VillageNotificationMarkCenter.Instance.IsUpdating)
            {
                yield return null;
            }
            this.UpdateLoadProgress();
            yield return new WaitForEndOfFrame();

            // Shared by the tower, equipment and jewel requests below; each branch makes at most
            // one request.
            TWNetResult result = null;
            // No current dungeon means nothing reopens, and no menu music or info UI is set in
            // this branch.
            if (null != Battle.Instance.CurrentDungeon)
            {
                Dungeon.DUNGEON_CATEGORY category = Battle.Instance.CurrentDungeon.category;
                switch (category)
                {
                    case Dungeon.DUNGEON_CATEGORY.NormalDungeon:
                    case Dungeon.DUNGEON_CATEGORY.SecretDungeon:
                        {
                            // Without the village shortcut the world map is reopened; with it the
                            // player stays in the village and both shortcut flags are cleared so
                            // they apply once.
                            if (!GeneralData.GetGeneralData().isVillageShortCut)
                            {
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                                // A normal dungeon without the secret shortcut reselects its stage
                                // button. A secret dungeon, or a normal one with the secret
                                // shortcut set, goes to the else branch.
                                if (!GeneralData.GetGeneralData().isSecretDungeonShortCut && category == Dungeon.DUNGEON_CATEGORY.NormalDungeon)
                                {
                                    int stageId = Battle.Instance.CurrentDungeon.actIdx;
                                    // Maps the stage's dungeon (its act) to a button index. Tens give the chapter at
                                    // seven buttons each, units give the 1-based stage. Example:
                                    // stageId 23 gives 7 * 2 + 3 - 1 = 16.
                                    UINormalDungeon normalDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.NormalDungeon, 7 * (stageId / 10) + stageId % 10 - 1).GetComponent<UINormalDungeon>();
                                    // Select on the stage button reopens that stage's entry in the
                                    // world map.
                                    normalDungeon.Select();
                                }
                                else if (!UserStat.MyStat.NeedRefreshFriendList)
                                {
                                    // The secret dungeon is selected only when neither the friend
                                    // list nor the secret stage list needs a refresh; otherwise
                                    // the secret shortcut flag is left set.
                                    if (!UserStat.MyStat.NeedRefreshSecretStageList)
                                    {
                                        GeneralData.GetGeneralData().isSecretDungeonShortCut = false;
                                        UISecretDungeon secretDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.SecretDungeon, 0).GetComponent<UISecretDungeon>();
                                        secretDungeon.Select();
                                    }
                                }
                                // The hero pub is pushed after the world map, so it sits on top of
                                // it, and its flag is cleared so it happens only once.
                                if (GeneralData.GetGeneralData().isHeroPubShortCut)
                                {
                                    Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                                    GeneralData.GetGeneralData().isHeroPubShortCut = false;
                                }
                            }
                            else
                            {
                                // Village shortcut: both flags are cleared here so the next battle
                                // return goes back to the world map.
                                GeneralData.GetGeneralData().isVillageShortCut = false;
                                GeneralData.GetGeneralData().isSecretDungeonShortCut = false;
                                Game.twSound.Play("3.MASTER_WONDERTACTICS_Menu", 0.05f, true, 1f);
                                GameUI.SetVisibleInfoUI(true, false);
                            }
                            break;
                        }
                    // Tower: the world map is pushed first. If the tower button exists it is
                    // selected; if not, the treasure tower popup is opened from a state request.
                    case Dungeon.DUNGEON_CATEGORY.TowerDungeon:
                        {
                            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                            UITowerDungeon towerDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.TowerDungeon, 0).GetComponent<UITowerDungeon>();
                            // The world map popup is told which dungeon is selected before Select
                            // runs on the button.
                            if (null != towerDungeon)
                            {
                                WorldMapUIPopupState worldmap_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                                if (null != worldmap_popup)
                                {
                                    worldmap_popup.SetSelectDungeon(towerDungeon);
                                }
                            }
                            if (null != towerDungeon)
                            {
                                towerDungeon.Select();
                            }
                            else
                            {
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI);
                                // Pushes the popup before the request, so a failed request pops it
                                // again below.
                                result = TWNetwork.RequestPacket("TWReqTowerState");
                                // Polls once a frame until the request finishes, with no timeout.
                                while (!result.process_finished)
                                {
                                    yield return null;
                                }
                                if (result.ReceivedPacketSucceeded)
                                {
                                    TowerOfTreasureUIPopupState tower_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI) as TowerOfTreasureUIPopupState;
                                    tower_popup.ShowTowerState();
                                }
                                else
                                {
                                    // Failure closes the popup pushed above, so the stack is back
                                    // to just the world map.
                                    Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI, true);
                                }
                            }
                            break;
                        }
                    // Arena: the button is selected if it exists; otherwise the arena opens only
                    // while weekly ranking is open, else a toast shows the ranking's remaining
                    // time.
                    case Dungeon.DUNGEON_CATEGORY.ArenaDungeon:
                        {
                            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                            UIArenaDungeon arenaDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.ArenaDungeon, 0).GetComponent<UIArenaDungeon>();
                            if (null != arenaDungeon)
                            {
                                WorldMapUIPopupState worldmap_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                                if (null != worldmap_popup)
                                {
                                    worldmap_popup.SetSelectDungeon(arenaDungeon);
                                }
                            }
                            if (null != arenaDungeon)
                            {
                                arenaDungeon.Select();
                            }
                            else if (ArenaInfo.IsWeeklyRankingOpen())
                            {
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA);
                            }
                            else
                            {
                                // The remaining time comes from
                                // RankData.Instance.WeeklyRankingRemainTime, formatted by
                                // Util.GetTimeString.
                                GameUI.ToastPopupMessege(LocalizedText.GetText("Common_NoticeWeeklyRankingDeadLine", Util.GetTimeString(RankData.Instance.WeeklyRankingRemainTime, false)), 0);
                            }
                            break;
                        }
                    case Dungeon.DUNGEON_CATEGORY.WorldBossDungeon:
                        {
                            // Started on Game.Instance, so the boss raid opening runs apart from
                            // this coroutine and this branch pushes no world map itself.
                            Game.Instance.StartCoroutine(BossRaidUIPopupState.OpenBossRaid());
                            break;
                        }
                    // Equipment: same flow as the tower, but the fallback opens the equipment
                    // dungeon list from TWReqFarmingEquipmentState and the hero pub shortcut is
                    // also honoured.
                    case Dungeon.DUNGEON_CATEGORY.EquipmentDungeon:
                        {
                            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                            UIEquipmentDungeon equipmentDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.EquipmentDungeon, 0).GetComponent<UIEquipmentDungeon>();
                            if (null != equipmentDungeon)
                            {
                                WorldMapUIPopupState worldmap_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                                if (null != worldmap_popup)
                                {
                                    worldmap_popup.SetSelectDungeon(equipmentDungeon);
                                }
                            }
                            if (null != equipmentDungeon)
                            {
                                equipmentDungeon.Select();
                            }
                            else
                            {
                                // The popup state is fetched before the push and opened only after
                                // a successful reply.
                                EquipmentDungeonPopupState equipment_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI) as EquipmentDungeonPopupState;
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI);
                                result = TWNetwork.RequestPacket("TWReqFarmingEquipmentState");
                                while (!result.process_finished)
                                {
                                    yield return null;
                                }
                                if (result.ReceivedPacketSucceeded)
                                {
                                    equipment_popup.Open();
                                }
                                else
                                {
                                    // Failure pops the list popup, leaving the world map on top.
                                    Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI, true);
                                }
                            }
                            // Checked after the dungeon handling, so the hero pub ends up on top
                            // of whichever popup opened.
                            if (GeneralData.GetGeneralData().isHeroPubShortCut)
                            {
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                                GeneralData.GetGeneralData().isHeroPubShortCut = false;
                            }
                            break;
                        }
                    // Jewel: same flow as equipment, with TWReqFarmingJewelState and the jewel
                    // dungeon popup.
                    case Dungeon.DUNGEON_CATEGORY.JewelDungeon:
                        {
                            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                            UIJewelDungeon jewelDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.JewelDungeon, 0).GetComponent<UIJewelDungeon>();
                            if (null != jewelDungeon)
                            {
                                WorldMapUIPopupState worldmap_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                                if (null != worldmap_popup)
                                {
                                    worldmap_popup.SetSelectDungeon(jewelDungeon);
                                }
                            }
                            if (null != jewelDungeon)
                            {
                                jewelDungeon.Select();
                            }
                            else
                            {
                                // Fetched before the push and opened only after a successful
                                // reply.
                                JewelDungeonPopupState jewel_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI) as JewelDungeonPopupState;
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI);
                                result = TWNetwork.RequestPacket("TWReqFarmingJewelState");
                                while (!result.process_finished)
                                {
                                    yield return null;
                                }
                                if (result.ReceivedPacketSucceeded)
                                {
                                    jewel_popup.Open();
                                }
                                else
                                {
                                    Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI, true);
                                }
                            }
                            if (GeneralData.GetGeneralData().isHeroPubShortCut)
                            {
                                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                                GeneralData.GetGeneralData().isHeroPubShortCut = false;
                            }
                            break;
                        }
                    // Other dungeon categories reopen nothing and push no world map.
                    default:
                        break;
                }
            }
        }
        else
        {
            // Plain village path: the progress step is labelled for every entry here, boss raid
            // included.
            GameUI.GoProgressFinish("RefreshNotification");
            // Boss raid play skips the notification update and side icon reset. The update runs
            // with false and is not waited on; the opening wait coroutine later checks
            // IsUpdateCompleted instead.
            if (!PlayerInfo.isBossRaidPlay)
            {
                VillageNotificationMarkCenter.Instance.Update(false);
                VillageSideIconManager.Instance.ResetList();
            }
            Game.twSound.Play("3.MASTER_WONDERTACTICS_Menu", 0.05f, true, 1f);
            this.UpdateLoadProgress();
            yield return new WaitForEndOfFrame();
            // The info UI is shown one frame after the progress update.
            GameUI.SetVisibleInfoUI(true, false);
        }

        // Both paths end here, so the opening animation starts only after any dungeon popup is
        // restored.
        GameUI.Instance.ChattingButtonTransformZ();
        OpeningAniStart();
    }

    /// <summary>
    /// Sets two load steps and resets the counter; UpdateLoadProgress maps curLoadCount against
    /// this 2.
    /// </summary>
    protected void PlayStateLoading()
    {
        GameUI.totalLoadCount = 2F;
        GameUI.curLoadCount = 0F;
        GameUI.GoProgressInit();
    }

    /// <summary>
    /// Maps load progress into the last 30% of the bar, starting at 0.7. With curLoadCount 1 of 2
    /// the bar goes to 0.7 + 0.5 * 0.3 = 0.85, and with 2 of 2 to 1.0.
    /// </summary>
    protected void UpdateLoadProgress()
    {
        if (GameUI.isUpdateProgressBar)
        {
            LoadingUI.instance.SetProgrss(0.7f + GameUI.curLoadCount / GameUI.totalLoadCount * 0.3f, 0f);
            GameUI.isUpdateProgressBar = false;
        }
    }

    /// <summary>
    /// Build hook of the state. On every call it hides the FP and honour UI, binds HUD and village
    /// buttons by method name, shows level locks, localizes labels and places the colliders. The
    /// popups, their sub-state wiring and the market timers are built only while m_buildOnStart is
    /// set, which it clears at once.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        #region PlayState GameObject Create

        Game.battle.SetPitch(0);

        GameUI.SetVisibleFPUI(false);

        GameUI.SetVisibleHonorPointUI(false);

        if (m_buildOnStart)
        {
            // Cleared first, so any later call in the same entry skips the building below.
            m_buildOnStart = false;
            GameUI.SetInactiveToggleVisitFriendMenu();

            Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);

            #region Blackmarket
            // Each popup prefab is instantiated, named after the third path segment, parented
            // under uiPopupPool at its local origin.
            // "Prefabs/ModelessPopupUIs/Popup_BlackMarketUI".Split('/') gives Prefabs,
            // ModelessPopupUIs, Popup_BlackMarketUI, so index 2 is the name the Find calls below
            // look for.
            GameObject obj_popup_BlackMarket = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ModelessPopupUIs/Popup_BlackMarketUI", typeof(GameObject)));
            obj_popup_BlackMarket.name = "Prefabs/ModelessPopupUIs/Popup_BlackMarketUI".Split('/')[2];
            obj_popup_BlackMarket.transform.parent = GameUI.uiPopupPool.transform;
            obj_popup_BlackMarket.transform.localPosition = Vector3.zero;
            #endregion Blackmarket


            #region PointMarket
            GameObject obj_popup_PointMarket = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ModelessPopupUIs/Popup_PointMarketUI", typeof(GameObject)));
            obj_popup_PointMarket.name = "Prefabs/ModelessPopupUIs/Popup_PointMarketUI".Split('/')[2];
            obj_popup_PointMarket.transform.parent = GameUI.uiPopupPool.transform;
            obj_popup_PointMarket.transform.localPosition = Vector3.zero;
            #endregion PointMarket

            #region StoreHouse
            GameObject obj_popup_StoreHouse_ui = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ModelessPopupUIs/Popup_StoreHouseUI", typeof(GameObject)));
            obj_popup_StoreHouse_ui.name = "Prefabs/ModelessPopupUIs/Popup_StoreHouseUI".Split('/')[2];
            obj_popup_StoreHouse_ui.transform.parent = GameUI.uiPopupPool.transform;
            obj_popup_StoreHouse_ui.transform.localPosition = Vector3.zero;
            #endregion StoreHouse

            // Hero pub, world map and party select popups follow the same pattern as the ones
            // above.
            GameObject obj_popup_HeroPubUI = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ModelessPopupUIs/Popup_HeroPubUI", typeof(GameObject)));
            obj_popup_HeroPubUI.name = "Prefabs/ModelessPopupUIs/Popup_HeroPubUI".Split('/')[2];
            obj_popup_HeroPubUI.transform.parent = GameUI.uiPopupPool.transform;
            obj_popup_HeroPubUI.transform.localPosition = Vector3.zero;

            GameObject obj_popup_WorldMapUI = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ModelessPopupUIs/Popup_WorldMapUI", typeof(GameObject)));
            obj_popup_WorldMapUI.name = "Prefabs/ModelessPopupUIs/Popup_WorldMapUI".Split('/')[2];
            obj_popup_WorldMapUI.transform.parent = GameUI.uiPopupPool.transform;
            obj_popup_WorldMapUI.transform.localPosition = Vector3.zero;

            GameObject obj_popup_PartySelect = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ModelessPopupUIs/Popup_PartySelectUI", typeof(GameObject)));
            obj_popup_PartySelect.name = "Prefabs/ModelessPopupUIs/Popup_PartySelectUI".Split('/')[2];
            obj_popup_PartySelect.transform.parent = GameUI.uiPopupPool.transform;
            obj_popup_PartySelect.transform.localPosition = Vector3.zero;

            // Each sub state gets the popup transform found by the name set above. The
            // instantiation must come first, or Transform.Find returns null for that popup.
            BlackMarketPopupState _blackmarket_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI) as BlackMarketPopupState;
            _blackmarket_popup.SetBlackMarketTimer(GameUI.uiPopupPool.transform.Find("Prefabs/ModelessPopupUIs/Popup_BlackMarketUI".Split('/')[2]));

            PointMarketPopupState _pointmarket_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI) as PointMarketPopupState;
            _pointmarket_popup.SetMarketTimer(GameUI.uiPopupPool.transform.Find("Prefabs/ModelessPopupUIs/Popup_PointMarketUI".Split('/')[2]));

            StoreHousePopupState _storehouse_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_STORE_HOUSE_UI) as StoreHousePopupState;
            _storehouse_popup.SetDim(GameUI.uiPopupPool.transform.Find("Prefabs/ModelessPopupUIs/Popup_StoreHouseUI".Split('/')[2]));

            WorldMapUIPopupState worldmap_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
            worldmap_popup.Initialize(GameUI.uiPopupPool.transform.Find("Prefabs/ModelessPopupUIs/Popup_WorldMapUI".Split('/')[2]));

            HeroPubUIPopupState hero_pub_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
            hero_pub_popup.doubleDirtyMark(GameUI.uiPopupPool.transform.Find("Prefabs/ModelessPopupUIs/Popup_HeroPubUI".Split('/')[2]));

            // Timers are taken after the popup states got their transforms. The black market one
            // is always replaced, while the point market one is taken only if none is held.
            SetBlackMarketTimeCheck();
            SetPointMarketTimeCheck();
        }

        // The PGS icon is hidden on each build and its Popup animation kept from playing on its
        // own; both lookups are null-checked, so a HUD without them is fine.
        var _pgs_icon_on_hud = Util.GetChild<Transform>(GameUI.uiVillageHUD_obj.transform, "MainHUD/RightSideIcon/PGSIcon");
        if (null != _pgs_icon_on_hud)
        {
            _pgs_icon_on_hud.gameObject.SetActive(false);

            var _pgs_icon_popup_ani = Util.GetChild<Animation>(_pgs_icon_on_hud, "Popup");
            if (null != _pgs_icon_popup_ani)
            {
                _pgs_icon_popup_ani.playAutomatically = false;
            }
        }

        // Side icons are set up on every build, not only on the first start.
        VillageSideIconManager.Instance.Init();

        GameUI.Instance.SetNewIconForVillageBackground();


        // Guild, talk and fix-up marks are cleared to 0 on each build.
        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.GUILD, 0);
        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.TALK_TO_TWIN, 0);
        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.FIX_UP, 0);
        bool TutorialEnable = TutorialManager.TutorialCheckCondition();
        #region 푸시 세팅
        // The push setting request is sent without waiting for or reading its result.
        if (UserDataManager.GetCurrentUserData.IsCheckPlayPushLeveling())
        {
            TWNetResult pushSettingResult = TWNetwork.RequestPacket("TWReqPushSetting");
        }
        #endregion

        #endregion PlayState GameObject Create

        // Restores sound pitch to 1 after the battle pitch was set to 0 at the top.
        Game.twSound.SetPitch(1f);

        // GameUI Button Control Set
        Transform tr_Background = GameObject.Find("Village/MainBackground").transform;

        // Buttons are bound to handlers by method name through GameUI.SetMethodUIControls.
        // Village/MainBackground must exist, since .transform on a null Find result throws.
        IUIObject btn_NormalTreasure = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/01NormalDungeonButton").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_NormalTreasure, "openDungeonUI_Button");

        IUIObject btn_EnergySlot = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/EnergyGroup/Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_EnergySlot, "OpenShop_EnergyTap_Button");

        IUIObject btn_MagicStoneSlot = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/GemstoneGroup/Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_MagicStoneSlot, "OpenShop_MagicStoneTap_Button");

        // The diamond and gemstone slots both open the magic stone shop tab.
        IUIObject btn_DiamondSlot = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/DiamondGroup/Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_DiamondSlot, "OpenShop_MagicStoneTap_Button");

        IUIObject btn_GoldSlot = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/GoldGroup/Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_GoldSlot, "OpenShop_GoldTap_Button");

        IUIObject btn_BattlePointSlot = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/BPGroup/Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_BattlePointSlot, "OpenShop_BattlePointTap_Button");

        IUIObject btn_Chatting = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/ChattingGroup/ChattingButton").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Chatting, "ChattingButton");

        IUIObject btn_Option = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/UserinfoGroup/PhotoGroup/PhotoFrame").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Option, "OptionButton");

        IUIObject btn_Friend = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/01Friend Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Friend, "FriendButton");

        IUIObject btn_OpenHeroPub = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_OpenHeroPub, "openHeroPubUI_Button");

        IUIObject btn_HeroBook = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/03HeroBook Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_HeroBook, "HerobookButton");

        IUIObject btn_Achiv = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/04Achievement Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Achiv, "AchievementButton");

        IUIObject btn_OpenOlymphicShopButton = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/54Shop Button").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_OpenOlymphicShopButton, "openHeroAltarUI_Button");

        // The village background objects looked up from here on must exist under
        // Village/MainBackground, or GetComponent on a null Find result throws.
        IUIObject btn_Whistle = tr_Background.Find("04Bell").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Whistle, "WhistleButton");

        IUIObject btn_Comeback_FriendVillage = GameUI.uiVillageHUD_obj.gameObject.transform.Find("VisitHUD/VisitUIGroup/01Friend Button").gameObject.GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Comeback_FriendVillage, "ComebackHomeButton");

        IUIObject btn_FriendHero = GameUI.uiVillageHUD_obj.gameObject.transform.Find("VisitHUD/VisitUIGroup/02Hero Button").gameObject.GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_FriendHero, "FriendHeroButton");

        IUIObject btn_BlackMarket = tr_Background.Find("07DarkStore").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_BlackMarket, "OpenBlackMarketButton");

        IUIObject btn_PointMarket = tr_Background.Find("09PointStore").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_PointMarket, "OpenPointMarketButton");

        IUIObject btn_OpenStoreHouse = tr_Background.Find("08StoreHouse").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_OpenStoreHouse, "OpenStoreHouseButton");

        IUIObject btn_Trial = tr_Background.Find("10Artifact").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Trial, "OpenArtifact");

        IUIObject btn_Dungeon = tr_Background.Find("02Dungeon").GetComponent<UIButton>();
        GameUI.SetMethodUIControls(btn_Dungeon, "openExploreUI_Button");

        // Each lock shows only after the first start and while the level is below the feature's
        // start level, labelled with that level. With a start level of 10 and level 7 the lock
        // shows "Lv.10"; at level 10 it hides.
        tr_Background.Find("07DarkStoreLock").gameObject.SetActive(UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket) && TWSocial.IsAfterFirstStart);
        tr_Background.Find("07DarkStoreLock/Text").GetComponent<SpriteText>().Text = string.Format("Lv.{0}", TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket));
        tr_Background.Find("09PointStoreLock").gameObject.SetActive(UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.PointMarket) && TWSocial.IsAfterFirstStart);
        tr_Background.Find("09PointStoreLock/Text").GetComponent<SpriteText>().Text = string.Format("Lv.{0}", TutorialManager.GetStartLevel(TutorialManager.TutorialType.PointMarket));
        // The store house is hidden entirely until the first start has finished.
        tr_Background.Find("08StoreHouse").gameObject.SetActive(TWSocial.IsAfterFirstStart);

        tr_Background.Find("02DungeonLock").gameObject.SetActive(UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.Explore) && TWSocial.IsAfterFirstStart);
        tr_Background.Find("02DungeonLock/Text").GetComponent<SpriteText>().Text = string.Format("Lv.{0}", TutorialManager.GetStartLevel(TutorialManager.TutorialType.Explore));

        // The artifact lock follows arena access, not a level compare, but its label shows the
        // arena start level.
        tr_Background.Find("10ArtifactLock").gameObject.SetActive(!ArenaInfo.IsEnableArenaAccessible() && TWSocial.IsAfterFirstStart);
        tr_Background.Find("10ArtifactLock/Text").GetComponent<SpriteText>().Text = string.Format("Lv.{0}",TutorialManager.GetStartLevel(TutorialManager.TutorialType.Arena));

        Camera guiCam = Game.guiCam;
        // The true argument includes inactive children, so placements in hidden HUD parts are
        // bound to the GUI camera too.
        EZScreenPlacement[] ezs = GameUI.uiVillageHUD_obj.GetComponentsInChildren<EZScreenPlacement>(true);

        foreach (EZScreenPlacement ez in ezs)
        {
            ez.SetCamera(guiCam);
        }

        // Village GUI is switched on and the user stats shown before the labels are localized.
        GameUI.SetActiveGUI_ON_PLAY_STATE(true);

        UserStat.Update_UserStatUI(UserStat.MyStat);

        // Names on the village building bubbles, localized on every build.
        tr_Background.Find("02Dungeon/Bubble_NAME/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("PlayState_AdventureIcon");
        tr_Background.Find("08StoreHouse/Bubble_NAME/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("PlayState_SummonIcon");
        tr_Background.Find("09PointStore/Bubble_NAME/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("PlayState_PointMarketIcon");
        tr_Background.Find("07DarkStore/Bubble_NAME/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("PlayState_DarkStoreIcon");
        tr_Background.Find("10Artifact/Bubble_NAME/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("PlayState_ArtifactIcon");

        // An empty argument array means each key is used with no format values.
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "MainHUD/MainMenuUIGroup/Group/01NormalDungeonButtonText", "Common_NormalDungeon", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "MainHUD/MainMenuUIGroup/Group/01FriendText", "Common_Friend", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "MainHUD/MainMenuUIGroup/Group/02HeroText", "Common_Hero", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "MainHUD/MainMenuUIGroup/Group/03HeroBookText", "PlayState_Collection", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "MainHUD/MainMenuUIGroup/Group/04AchievementText", "PlayState_Achievement", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "MainHUD/MainMenuUIGroup/Group/54ShopText", "Common_Shop", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "VisitHUD/VisitUIGroup/01FriendText", "Common_ToVillage", new object[0]);
        Util.SetLocalize(GameUI.uiVillageHUD_obj.transform, "VisitHUD/VisitUIGroup/02HeroText", "Common_Hero", new object[0]);

        ModuleBuilder.instance.buildModule(ModuleBuilder.MODULE_TYPE.MERCURY, true);

        // Colliders are placed last, after the HUD is set up.
        _GameAsset_RuntimeControl();
    }

    /// <summary>
    /// Sets the four village colliders for the current aspect ratio. It returns quietly if no
    /// Village object exists, and changes nothing for an aspect type not listed. boxCollider_3
    /// holds Collider2 and boxCollider_2 holds Collider3, so go by the Find path when editing
    /// values.
    /// </summary>
    private void _GameAsset_RuntimeControl()
    {
        GameObject _play_village = GameObject.Find("Village");
        if (null == _play_village)
        {
            return;
        }

        Transform CollidersGroupTransform = GameObject.Find("Village/CollidersGroup").transform;

        BoxCollider boxCollider_1 = GameObject.Find("Village/CollidersGroup/Collider1").GetComponent<BoxCollider>();
        BoxCollider boxCollider_3 = GameObject.Find("Village/CollidersGroup/Collider2").GetComponent<BoxCollider>();
        BoxCollider boxCollider_2 = GameObject.Find("Village/CollidersGroup/Collider3").GetComponent<BoxCollider>();
        BoxCollider boxCollider_4 = GameObject.Find("Village/CollidersGroup/Collider4").GetComponent<BoxCollider>();

        // Rotations are Euler degrees; Collider3 and Collider4 are tilted, and every scale is one
        // with box depth 1.
        if (CameraConfig.Instance.aspect == CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3)
        {
            SetCollider(boxCollider_1, new Vector3(-100f, -100f, 0f), Vector3.zero, Vector3.one, new Vector3(200f, 400f, 1f));
            SetCollider(boxCollider_3, new Vector3(0f, -210f, 0f), Vector3.zero, Vector3.one, new Vector3(1100f, 250f, 1f));
            SetCollider(boxCollider_2, new Vector3(-200f, -85f, 0f), new Vector3(60f, 0f, 45f), Vector3.one, new Vector3(500f, 500f, 1f));
            SetCollider(boxCollider_4, new Vector3(0f, -85f, 0f), new Vector3(71.5f, 0f, 45f), Vector3.one, new Vector3(780f, 780f, 1f));
        }
        else if (CameraConfig.Instance.aspect == CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._3X2)
        {
            SetCollider(boxCollider_1, new Vector3(-100f, -92f, 0f), Vector3.zero, Vector3.one, new Vector3(200f, 380f, 1f));
            SetCollider(boxCollider_3, new Vector3(0f, -185f, 0f), Vector3.zero, Vector3.one, new Vector3(1100f, 200f, 1f));
            SetCollider(boxCollider_2, new Vector3(-200f, -85f, 0f), new Vector3(60f, 0f, 45f), Vector3.one, new Vector3(500f, 500f, 1f));
            SetCollider(boxCollider_4, new Vector3(0f, -85f, 0f), new Vector3(71f, 0f, 45f), Vector3.one, new Vector3(780f, 780f, 1f));
        }
        else if (CameraConfig.Instance.aspect == CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._16X9)
        {
            SetCollider(boxCollider_1, new Vector3(-95f, -115f, 0f), Vector3.zero, Vector3.one, new Vector3(190f, 400f, 1f));
            SetCollider(boxCollider_3, new Vector3(-10f, -225f, 0f), Vector3.zero, Vector3.one, new Vector3(1360f, 210f, 1f));
            SetCollider(boxCollider_2, new Vector3(-200f, -120f, 0f), new Vector3(65f, 0f, 45f), Vector3.one, new Vector3(690f, 690f, 1f));
            SetCollider(boxCollider_4, new Vector3(0f, -120f, 0f), new Vector3(72f, 0f, 45f), Vector3.one, new Vector3(950f, 950f, 1f));
        }
        else if (CameraConfig.Instance.aspect == CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._ETC)
        {
            SetCollider(boxCollider_1, new Vector3(-100f, -100f, 0f), Vector3.zero, Vector3.one, new Vector3(230f, 360f, 1f));
            SetCollider(boxCollider_3, new Vector3(0f, -200f, 0f), Vector3.zero, Vector3.one, new Vector3(1150f, 200f, 1f));
            SetCollider(boxCollider_2, new Vector3(-220f, -100f, 0f), new Vector3(60f, 0f, 45f), Vector3.one, new Vector3(500f, 500f, 1f));
            SetCollider(boxCollider_4, new Vector3(20f, -100f, 0f), new Vector3(71f, 0f, 45f), Vector3.one, new Vector3(780f, 780f, 1f));
        }
        
    }

    /// <summary>
    /// Moves, rotates and scales the collider's own transform in local space and sets its box size.
    /// A null collider is skipped. Rotation (60, 0, 45) becomes Quaternion.Euler of those degrees.
    /// </summary>
    private void SetCollider(BoxCollider collider, Vector3 pos, Vector3 rot, Vector3 scale, Vector3 size)
    {
        if (null == collider)
            return;

        collider.transform.localPosition = pos;
        collider.transform.localRotation = Quaternion.Euler(rot);
        collider.transform.localScale = scale;
        collider.size = size;
    }

    /// <summary>
    /// Toggles the guide arrow on the normal dungeon button. The update and input hooks call it
    /// repeatedly, so it follows the idle sum rather than holding its own state.
    /// </summary>
    private void ShowGuideArrow(bool active)
    {
        Transform m_ButtonArrow = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/01NormalDungeonButton/GuideArrow");
        m_ButtonArrow.gameObject.SetActive(active);
    }
    /// <summary>
    /// Starts the opening. After the first start it only runs the waiting coroutine. On the first
    /// start it plays the camera move once, with CameraAniEventSendCoupon set as the animation
    /// event callback, plays camera particles, moves the menu and gold groups out to y -190 and
    /// 190, locks the UI and then starts the same coroutine.
    /// </summary>
    public void OpeningAniStart()
    {
        Camera cam = Game.fieldCam;
        if (!Game.isFirstStarting)
        {
            GameUI.Instance.StartCoroutine(__nef6cbd2161eaea7943ce8693());
            return;
        }
            AniEvent aniEvent = cam.GetComponent<AniEvent>();

            // The callback runs OpeningAniEnd, which plays the animations that bring both groups
            // back.
            aniEvent.SetRoutine(CameraAniEventSendCoupon, 1, null);
            
            bool t = cam.animation.Play("Camera_villageMove");
            cam.animation.wrapMode = WrapMode.Once;
            
            Game.twSound.SE_Play("request01", false, 1f, 1f);
            ParticleSystem[] ps = cam.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in ps)
            {
                p.Play();
            }

            Transform m_ButtonTransform = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group");
            Transform m_GoldTransform = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group");
            // The groups start off screen at ±190; IsOpeningAniEnd stays false until both are back
            // at y 0, so the waiting coroutine holds the UI lock until then.
            Vector3 v = m_ButtonTransform.localPosition;
            v.y = -190.0f;
            m_ButtonTransform.localPosition = v;

            v = m_GoldTransform.localPosition;
            v.y = 190.0f;
            m_GoldTransform.localPosition = v;

            GameUI.Instance.OpeningAniLock();

            Coroutine ttt = GameUI.Instance.StartCoroutine(__nef6cbd2161eaea7943ce8693());
    }
    /// <summary>
    /// Animation event callback set on the field camera's AniEvent; it only forwards to
    /// OpeningAniEnd.
    /// </summary>
    private void CameraAniEventSendCoupon()
    {
        OpeningAniEnd();
    }
    /// <summary>
    /// Sends the coupon and plays each group's default animation once. The coupon goes out each
    /// time the camera event fires.
    /// </summary>
    public void OpeningAniEnd()
    {
        GameUI.Instance.SendCoupon();
        GameObject m_ButtonObj = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group").gameObject;
        GameObject m_GoldObj = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group").gameObject;
        m_ButtonObj.animation.wrapMode = WrapMode.Once;
        bool t = m_ButtonObj.animation.Play();
        m_GoldObj.animation.wrapMode = WrapMode.Once;
        bool s = m_GoldObj.animation.Play();

    }
    /// <summary>
    /// True only when the camera move has stopped and both groups sit at exactly y 0. Before any
    /// opening movement both are at 0, so it is true at once when the camera is not moving.
    /// </summary>
    public bool IsOpeningAniEnd
    {
        get
        {
            GameObject m_ButtonObj = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group").gameObject;
            GameObject m_GoldObj = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group").gameObject;
            Camera cam = Game.fieldCam;
            if (cam.animation.IsPlaying("Camera_villageMove"))
                return false;
            if (m_ButtonObj.transform.localPosition.y != 0.0f)
                return false;
            if (m_GoldObj.transform.localPosition.y != 0.0f)
                return false;
            return true;
        }
    }


    /// <summary>
    /// End hook: marks ENDFINISH and destroys the HUD, the village and every dungeon UI, so the
    /// next entry's build hook works on fresh objects.
    /// </summary>
    public override void __ne52d9c508c502347344d8c07()
    {
        m_BGSState = GameStateObject.GS_State.ENDFINISH;

        UnityEngine.Object.Destroy(GameObject.Find("VillageHUD"));
        UnityEngine.Object.Destroy(GameObject.Find("Village"));
        UIDungeon.DestroyAll();
    }

    /// <summary>
    /// Sets the village camera group, culling and input camera.
    /// </summary>
    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        CameraConfig.Instance.ConfigureCam(CameraConfig.CAMERA_GROUP_CONFIG.VILLAGE_CONFIG);
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.VILLAGE_BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.VILLAGE_BATTLE);
    }

    /// <summary>
    /// Resume hook: marks STARTFINISH, then turns back on what the pause hook turned off, with sun
    /// particles, unit animations, transitions (resumed), fixed-size UI, AniEvents and Animations.
    /// The Village object must exist, since its lookup here is not null-checked.
    /// </summary>
    public override void __nbeead77994cf573341ec17b5()
    {
        m_BGSState = GameStateObject.GS_State.STARTFINISH;

        if (null == VillageBackGround_sunParticle)
        {
            // Looked up only while null, so after the first success the cached object is reused.
            VillageBackGround_sunParticle = GameObject.Find("Village/MainBackground/Town/lensflare_sun");
        }
        if (null == VillageUnitLayer)
        {
            VillageUnitLayer = GameObject.Find("UnitsLayer");
        }
        if (null == VillageUnitInfoLayer)
        {
            VillageUnitInfoLayer = GameObject.Find("UnitsInfoLayer");
        }

        if (null != VillageBackGround_sunParticle)
        {
            ParticleSystem[] effectList2 = VillageBackGround_sunParticle.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < effectList2.Length; i++)
            {
                effectList2[i].Play();
            }
        }

        if (null != VillageUnitLayer)
        {
            TPOCharAnimation[] tpoCharAnimationList = VillageUnitLayer.GetComponentsInChildren<TPOCharAnimation>();
            for (int i = 0; i < tpoCharAnimationList.Length; i++)
            {
                tpoCharAnimationList[i].enabled = true;
            }
            CharTransition[] charTransitionList = VillageUnitLayer.GetComponentsInChildren<CharTransition>();
            for (int i = 0; i < charTransitionList.Length; i++)
            {
                charTransitionList[i].enabled = true;
                // Resume follows enabling, the reverse of the pause hook's disable-then-suspend.
                charTransitionList[i].Resume();
            }
        }

        if (null != VillageUnitInfoLayer)
        {
            FixedSizeUI[] fixedSizeUIList = VillageUnitInfoLayer.GetComponentsInChildren<FixedSizeUI>();
            for (int i = 0; i < fixedSizeUIList.Length; i++)
            {
                fixedSizeUIList[i].enabled = true;
            }
        }

        GameObject _play_village = GameObject.Find("Village");
        AniEvent[] _ani_event = _play_village.GetComponentsInChildren<AniEvent>();
        for (int i = 0; i < _ani_event.Length; i++)
        {
            _ani_event[i].enabled = true;
        }

        Animation[] animation_list = _play_village.GetComponentsInChildren<Animation>();
        for (int i = 0; i < animation_list.Length; i++)
        {
            animation_list[i].enabled = true;
        }
    }

    /// <summary>
    /// Pause hook: marks ENDSTART and stops or disables what the resume hook starts. Units are set
    /// to IDLE_ORIGIN before their animation is disabled. Animations are disabled before AniEvents,
    /// the reverse of the resume order.
    /// </summary>
    public override void __n2b4c342f5433ebe591a1da77()
    {
        m_BGSState = GameStateObject.GS_State.ENDSTART;

        if (null == VillageBackGround_sunParticle)
        {
            VillageBackGround_sunParticle = GameObject.Find("Village/MainBackground/Town/lensflare_sun");
        }
        if (null == VillageUnitLayer)
        {
            VillageUnitLayer = GameObject.Find("UnitsLayer");
        }
        if (null == VillageUnitInfoLayer)
        {
            VillageUnitInfoLayer = GameObject.Find("UnitsInfoLayer");
        }

        if (null != VillageBackGround_sunParticle)
        {
            ParticleSystem[] effectList2 = VillageBackGround_sunParticle.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < effectList2.Length; i++)
            {
                effectList2[i].Stop();
            }
        }

        if (null != VillageUnitLayer)
        {
            TPOCharAnimation[] tpoCharAnimationList = VillageUnitLayer.GetComponentsInChildren<TPOCharAnimation>();
            for (int i = 0; i < tpoCharAnimationList.Length; i++)
            {
                // The state is set while the component is still enabled, so units rest in their
                // original idle pose.
                tpoCharAnimationList[i].AniState = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN;
                tpoCharAnimationList[i].enabled = false;
            }
            CharTransition[] charTransitionList = VillageUnitLayer.GetComponentsInChildren<CharTransition>();
            for (int i = 0; i < charTransitionList.Length; i++)
            {
                charTransitionList[i].enabled = false;
                charTransitionList[i].Suspend();
            }
        }

        if (null != VillageUnitInfoLayer)
        {
            FixedSizeUI[] fixedSizeUIList = VillageUnitInfoLayer.GetComponentsInChildren<FixedSizeUI>();
            for (int i = 0; i < fixedSizeUIList.Length; i++)
            {
                fixedSizeUIList[i].enabled = false;
            }
        }

        GameObject _play_village = GameObject.Find("Village");

        Animation[] animation_list = _play_village.GetComponentsInChildren<Animation>();
        for (int i = 0; i < animation_list.Length; i++)
        {
            animation_list[i].enabled = false;
        }
        AniEvent[] _ani_event = _play_village.GetComponentsInChildren<AniEvent>();
        for (int i = 0; i < _ani_event.Length; i++)
        {
            _ani_event[i].enabled = false;
        }
    }

    /// <summary>
    /// Polls every 0.5 seconds until the opening animation has ended and notifications have
    /// finished updating. It then unlocks the UI, activates the user achievement mark and checks
    /// all achievements. It clears the first-start flags, so later entries skip the camera move and
    /// the locks show, and after another 0.5 seconds marks STARTFINISH.
    /// </summary>
    protected virtual IEnumerator __nef6cbd2161eaea7943ce8693()
    {
        while (true)
        {
            if (IsOpeningAniEnd)
            {
                if (VillageNotificationMarkCenter.Instance.IsUpdateCompleted)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }

        GameUI.Instance.OpeningAniUnlock();

        VillageNotificationMarkCenter.Instance.ActiveUserAchievement();

        AchievementManager.CheckAchieveAll();

        // Once cleared, the next OpeningAniStart goes straight to this coroutine, and the build
        // hook's locks and store house follow IsAfterFirstStart being true.
        Game.isFirstStarting = false;
        TWSocial.IsAfterFirstStart = true;

        yield return new WaitForSeconds(0.5f);

        m_BGSState = GameStateObject.GS_State.STARTFINISH;
    }

    /// <summary>
    /// Input hook: touch handling runs first, then interrupt actions. Holding mouse button 0 zeroes
    /// the idle sum and hides the guide arrow.
    /// </summary>
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        Prolog_TouchController();

        InterruptActionManager.Execute();
        if (Input.GetMouseButton(0))
        {
            m_autoReconnectTimeout = 0f;
            ShowGuideArrow(false);
        }
    }

    /// <summary>
    /// Update hook. Achievement, refresh-instance, market and world boss checks run every call. The
    /// guide arrow idle count runs only with an empty sub-state stack and none of the early-return
    /// cases. Each of those returns also skips the TWMessenger.Instance.Reconnect call at the end,
    /// so Reconnect is reached only when a sub state is stacked or the arrow logic finishes.
    /// </summary>
    public override void __n084fed08b978af4d7d196a74()
    {
        AchievementManager.Update();

        RefreshInstanceManager.RefreshInstance_UpdateState();

        BlackMarket_RefreshTimeCheck();

        PointMarket_RefreshTimeCheck();

        WorldBossDungeon_RefreshTimeCheck();

        if (Game.CountSubGameStateStack == 0)
        {
            if (Game.isFirstLoading)
            {
                return;
            }

            if (PlayerInfo.isBossRaidPlay)
            {
                return;
            }

            if (TutorialManager.IsTutorialPlaying)
            {
                return;
            }

            // No dungeon with id 1 means the arrow logic is skipped.
            if (Game.dungeonSet.GetDungeonByID(1) == null)
            {
                return;
            }

            // Once the sum is above 5 it stops growing and the arrow stays shown until a mouse
            // press zeroes it.
            if (m_autoReconnectTimeout > AUTO_RECONNECT_TIMEOUT)
            {
                ShowGuideArrow(true);
            }
            else
            {
                ShowGuideArrow(false);
                m_autoReconnectTimeout += Game.Instance.IntervalGameLoopTime;
            }
        }

        TWMessenger.Instance.Reconnect();
    }

    /// <summary>
    /// Single-touch controller. Began records a bubble or an actor. Moved either picks up the
    /// pressed actor after a 20-unit drag or carries the picked one over ground. A release drops
    /// the carried actor or clicks the bubble or actor pressed at Began. Any touch over UI returns
    /// at once, skipping even the drop of a carried actor.
    /// </summary>
    public void Prolog_TouchController()
    {
        if (Game.DidAnyHitUI())
        {
            return;
        }
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // A new press resets the touch flags and closes all side icon popups before
                // anything is hit-tested.
                this.touch_state = 1;
                this.IsCharacterTouching = false;
                VillageSideIconManager.Instance.CloseAllPopups();

                // Actors are tested on a field camera ray and bubbles on a GUI camera ray from the
                // same screen point.
                Ray inputRay = Game.fieldCam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
                GameObject aa = Game.guiCam.gameObject;
                Ray ray2 = aa.GetComponent<Camera>().ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));

                // Bubbles win: if one is hit, no actor is recorded for this press.
                GameObject recvCollider_Bubble = Util.GetRaycastTarget(ray2, "tag_Bubble");
                if (null != recvCollider_Bubble)
                {
                    this.Touching_WorkingActorCollider_Bubble = recvCollider_Bubble;
                }
                else
                {
                    GameObject recvCollider = Util.GetRaycastTarget(inputRay, "tag_WorkingActor");
                    if (null != recvCollider)
                    {
                        this.TWActor_ObjectPickONCharacter = TWActor.GetTWActor_OfColliderObject(recvCollider).gameObject;
                        this.IsCharacterTouching = true;
                        this.draged_position = touch.position;
                    }
                }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // Only a press that began as a single touch counts; touch_state is 1 from its
                // Began.
                if (this.touch_state == 1)
                {
                    // Carrying: the actor follows the finger only where the touch point projects
                    // onto ground.
                    if (null != this.Touching_WorkingActorCollider)
                    {
                        TWActor aa = TWActor.GetTWActor_OfColliderObject(Touching_WorkingActorCollider);
                        TPOCharAnimation bb = aa.gameObject.GetComponentInChildren<TPOCharAnimation>();
                        if (null != bb)
                        {
                            Vector3 a = Game.fieldCam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
                            // The ray runs from the touch's world point along +Z to find ground
                            // below it.
                            Ray b = new Ray(a, new Vector3(0f, 0f, 1f));

                            GameObject c = Util.GetRaycastTarget(b, "tag_Ground");
                            if (null != c)
                            {
                                aa.gameObject.transform.position = a;
                                // Depth depends on height for sorting: z = 50 + localY *
                                // Game.ObjectZValueTerm. If the term were 0.1, a local y of -100
                                // would give z 40.
                                aa.gameObject.transform.localPosition = new Vector3(aa.gameObject.transform.localPosition.x, aa.gameObject.transform.localPosition.y, 50f + (aa.gameObject.transform.localPosition.y * Game.ObjectZValueTerm));
                            }

                            UnitActor AAA = aa as UnitActor;
                            if (null != AAA)
                            {
                                if (null != AAA.FsUI)
                                {
                                    // Keeps the unit's fixed-size UI at the unit's new local
                                    // position.
                                    AAA.FsUI.UpdateUI(aa.gameObject.transform.localPosition);
                                }
                            }
                        }
                    }
                    else if (this.IsCharacterTouching)
                    {
                        if (null != this.TWActor_ObjectPickONCharacter)
                        {
                            // Pick-up needs a move strictly over 20 units from the press point.
                            // From (100, 100), (112, 116) is exactly 20 and does nothing; (113,
                            // 116), about 20.6, picks the actor up.
                            float distance = Vector2.Distance(this.draged_position, touch.position);
                            if (distance > 20f)
                            {
                                CharTransition aa = this.TWActor_ObjectPickONCharacter.gameObject.GetComponentInChildren<CharTransition>();
                                if (null != aa)
                                {
                                    // The hero's move is cancelled and its animation set to PICKED
                                    // before it becomes the carried actor.
                                    aa.CancelHeroMove();
                                    TPOCharAnimation bb = aa.gameObject.GetComponent<TPOCharAnimation>();
                                    bb.AniState = TPOCharAnimation.CHAR_ANI_STATE.PICKED;

                                    TWActor a = this.TWActor_ObjectPickONCharacter.GetComponent<TWActor>();

                                    // Cleared so only one pick-up happens; later Moved events take
                                    // the carrying branch above.
                                    this.IsCharacterTouching = false;
                                    this.Touching_WorkingActorCollider = a.GetColliderObject();

                                    AudioSource c = TWActor_ObjectPickONCharacter.GetComponent<AudioSource>();
                                    Game.twSound.Play("UI_Character_Catched", false, c, 1f);
                                }
                            }
                        }
                    }
                }
            }
            else if (touch.phase == TouchPhase.Stationary)
            {

            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                // Ended and Canceled both count as a release, so a cancelled touch can still
                // click.
                if (this.touch_state == 1)
                {
                    Ray inputRay = Game.fieldCam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
                    GameObject aa = Game.guiCam.gameObject;
                    Ray ray2 = aa.GetComponent<Camera>().ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));

                    GameObject recvCollider_Bubble = Util.GetRaycastTarget(ray2, "tag_Bubble");
                    GameObject recvCollider = Util.GetRaycastTarget(inputRay, "tag_WorkingActor");

                    // Release actions only run while the game is in the play state; the press
                    // records are cleared below either way.
                    if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
                    {
                            // Dropping a carried actor sets PLACED, runs the collision check
                            // against other characters and plays the set sound; no click fires for
                            // that release.
                            if (null != this.Touching_WorkingActorCollider)
                            {
                                TWActor recvTWActor = TWActor.GetTWActor_OfColliderObject(this.Touching_WorkingActorCollider);
                                TPOCharAnimation ani = recvTWActor.gameObject.GetComponentInChildren<TPOCharAnimation>();
                                ani.AniState = TPOCharAnimation.CHAR_ANI_STATE.PLACED;

                                UnitActor.IsCrashWidthOherCharacterBySelectDown(recvTWActor);

                                AudioSource a = recvTWActor.gameObject.GetComponent<AudioSource>();
                                Game.twSound.Play("UI_Character_Fall&Set", false, a, 1f);
                                this.Touching_WorkingActorCollider = null;
                            }
                            else
                            {
                                // Click resolution: a bubble counts only if the release hits the
                                // same bubble as the press, giving that FixedSizeUI's target.
                                // Otherwise an actor collider counts only if it belongs to the
                                // actor pressed at Began.
                                GameObject objectResult = null;
                                if (null != recvCollider_Bubble)
                                {
                                    if (null != this.Touching_WorkingActorCollider_Bubble)
                                    {
                                        if (recvCollider_Bubble == this.Touching_WorkingActorCollider_Bubble)
                                        {
                                            objectResult = recvCollider_Bubble.transform.parent.gameObject.GetComponent<FixedSizeUI>().targetObject;
                                        }
                                    }
                                }
                                if (null == objectResult)
                                {
                                    if (null != recvCollider)
                                    {
                                        if (null != this.TWActor_ObjectPickONCharacter)
                                        {
                                            // The collider sits two levels below the actor root,
                                            // so its grandparent is matched against the pressed
                                            // actor.
                                            if (recvCollider.transform.parent.parent.gameObject == this.TWActor_ObjectPickONCharacter)
                                            {
                                                objectResult = TWActor.GetActorObjectOfCollider(recvCollider);
                                            }
                                        }
                                    }
                                }

                                if (null != objectResult)
                                {
                                    var result = objectResult.GetComponent<TWActor>();
                                    if (null != result)
                                    {
                                        // 클릭 이벤트에 의한 타 클래스 사용
                                        result.ResponseByClicked();
                                    }
                                }
                            }
                    }
                }
                // The press records are cleared after every release, whether or not a click fired.
                this.Touching_WorkingActorCollider_Bubble = null;
                this.TWActor_ObjectPickONCharacter = null;
            }
        }
        else if (Input.touchCount == 0 || Input.touchCount >= 2)
        {
            // No touches, or two or more, reset the touch state and press records, so a second
            // finger cancels the press.
            this.touch_state = 0;
            this.Touching_WorkingActorCollider_Bubble = null;
            this.TWActor_ObjectPickONCharacter = null;
        }

        // With any touch count other than 1, a carried actor is dropped as PLACED with its sound.
        // Unlike a release, this drop skips the collision check.
        if (Input.touchCount != 1)
        {
            if (null != this.Touching_WorkingActorCollider)
            {
                TWActor recvTWActor = TWActor.GetTWActor_OfColliderObject(Touching_WorkingActorCollider);
                TPOCharAnimation tpoAni = recvTWActor.gameObject.GetComponentInChildren<TPOCharAnimation>();
                tpoAni.AniState = TPOCharAnimation.CHAR_ANI_STATE.PLACED;

                AudioSource x_aud = recvTWActor.gameObject.GetComponent<AudioSource>();
                Game.twSound.Play("UI_Character_Fall&Set", false, x_aud, 1f);
                this.Touching_WorkingActorCollider = null;
            }
        }
    }

    /// <summary>
    /// Always takes a new timer from the black market popup state and starts it. The popup state
    /// must exist, since the cast result is used without a null check.
    /// </summary>
    public void SetBlackMarketTimeCheck()
    {
        BlackMarketPopupState blackmarket_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI) as BlackMarketPopupState;
        BlackMarketRefreshCheckTimer = blackmarket_popup.GetTimer();
        BlackMarketRefreshCheckTimer.StartRemainTimer();
    }
    /// <summary>
    /// Starts the timer again. If none is held, GetBlackMarketTimer creates and starts one first,
    /// so it is started twice in that case.
    /// </summary>
    public void ResetBlackMarketTimer()
    {
        if (null == BlackMarketRefreshCheckTimer)
        {
            BlackMarketRefreshCheckTimer = GetBlackMarketTimer();
        }
        BlackMarketRefreshCheckTimer.StartRemainTimer();
    }

    /// <summary>
    /// Lazily creates the timer through SetBlackMarketTimeCheck, so callers always get a started
    /// timer.
    /// </summary>
    public BlackMarketTimer GetBlackMarketTimer()
    {
        if (null == BlackMarketRefreshCheckTimer)
        {
            SetBlackMarketTimeCheck();
        }
        return BlackMarketRefreshCheckTimer;
    }

    /// <summary>
    /// Skipped while no timer is held, while the black market popup is on the stack, or while the
    /// icon is already active. Otherwise a due refresh sets the black market mark to 1, but only at
    /// or above the black market start level.
    /// </summary>
    public void BlackMarket_RefreshTimeCheck()
    {
        if (null == BlackMarketRefreshCheckTimer)
        {
            return;
        }

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI))
        {
            return;
        }
        if(!GameUI.Instance.BlackMarketIconActive())
        {
            if (BlackMarketRefreshCheckTimer.CheckRefresh())
            {
                if (UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket))
                {
                    VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.BlackMarket, 1);
                }
            }
        } 
    }

    /// <summary>
    /// The black market was opened on its new list: the village's new bubble goes and the refresh
    /// check starts over.
    /// </summary>
    public void RemoveBlackMarketIcon()
    {
        // Village/MainBackground must exist; the bubble is hidden before the timer restarts.
        GameObject.Find("Village/MainBackground").transform.Find("07DarkStore/Bubble_New").gameObject.SetActive(false);
        ResetBlackMarketTimer();
    }

    /// <summary>
    /// The point market was opened on its new list: its refresh check starts over.
    /// </summary>
    public void RemovePointMarketIcon()
    {
        // Only the timer restarts; the point market has no village bubble to hide here.
        ResetPointMarketTimer();
    }

    /// <summary>
    /// Unlike the black market, a timer already held is kept and not restarted here.
    /// </summary>
    public void SetPointMarketTimeCheck()
    {
        PointMarketPopupState pointmarket_popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI) as PointMarketPopupState;
        if (null == PointMarketRefreshCheckTimer)
        {
            PointMarketRefreshCheckTimer = pointmarket_popup.GetPointMarketTimer();
            PointMarketRefreshCheckTimer.StartRemainTimer();
        }
    }
    /// <summary>
    /// Starts the timer again, creating it first if needed, in which case it is started twice.
    /// </summary>
    public void ResetPointMarketTimer()
    {
        if (null == PointMarketRefreshCheckTimer)
        {
            PointMarketRefreshCheckTimer = GetPointMarketTimer();
        }
        PointMarketRefreshCheckTimer.StartRemainTimer();
    }
    /// <summary>
    /// Lazily creates the timer through SetPointMarketTimeCheck.
    /// </summary>
    public PointMarketTimer GetPointMarketTimer()
    {
        if (null == PointMarketRefreshCheckTimer)
        {
            SetPointMarketTimeCheck();
        }
        return PointMarketRefreshCheckTimer;
    }
    /// <summary>
    /// Same rules as the black market check: no timer, an open point market popup or an active icon
    /// skip it. A due refresh sets the mark to 1 only at or above the point market start level.
    /// </summary>
    public void PointMarket_RefreshTimeCheck()
    {
        if (null == PointMarketRefreshCheckTimer)
        {
            return;
        }

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI))
        {
            return;
        }
        if (!GameUI.Instance.PointMarketIconActive())
        {
            if (PointMarketRefreshCheckTimer.CheckRefresh())
            {
                if (UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.PointMarket))
                {
                    VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.PointMarket, 1);
                }
            }
        }
    }

    /// <summary>
    /// On a new server day of the year, resets the world boss tries to the maximum and refreshes
    /// the boss button if the world map is open without the boss info popup on it. It resets the
    /// daily side icon and, after a delay of 1f, sets the boss mark if still in play. From a last
    /// check on day 45, day 46 resets; later calls that day skip to the check below.
    /// </summary>
    private void WorldBossDungeon_RefreshTimeCheck()
    {
        if (GeneralData.GetGeneralData().worldbossInfo.lastCheckDayOfYear != TWNetwork.LocalServerDateTimeWithTimeZone.DayOfYear)
        {
            // The day is stored before anything else, so the reset runs once per day number.
            GeneralData.GetGeneralData().worldbossInfo.lastCheckDayOfYear = TWNetwork.LocalServerDateTimeWithTimeZone.DayOfYear;
            GeneralData.GetGeneralData().worldbossInfo.tryRemaining = GeneralData.GetGeneralData().world_boss_max_try_count;
            // The boss button is updated only when the world map is stacked and the boss info
            // popup is not.
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI))
            {
                if (false == Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_INFO_UI))
                    {
                    GameObject worldbossDungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.WorldBossDungeon, 0);
                    if (null != worldbossDungeon)
                    {
                        UIWorldBossDungeon worldbossDungeon_DS = worldbossDungeon.GetComponent<UIWorldBossDungeon>();
                        if (null != worldbossDungeon_DS)
                        {
                            worldbossDungeon_DS.UpdateTryCount();
                        }
                    }
                }
            }
            VillageSideIconManager.Instance.UpdateSideIconStatus(IconType.DAILY,0);
            GameUI.Instance.DelayedAction(delegate
            {
                // The delayed action runs later, so the play state is checked again before the
                // mark is set.
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
                {
                    // The badge shows the tries left only when it is 1 to 6. Zero, negatives and 7
                    // or more all show 0.
                    VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.WorldBoss, (GeneralData.GetGeneralData().worldbossInfo.tryRemaining > 0 && GeneralData.GetGeneralData().worldbossInfo.tryRemaining < 7) ? GeneralData.GetGeneralData().worldbossInfo.tryRemaining : 0);
                }
            }, 1f);
            // Returns early, so the raid time check below is skipped on the day of the reset.
            return;
        }

        // 데일리 보스레이드 체크
        if (Game.bossRaid.play_timesec < 0)
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.WorldBoss, 0);
    }
}
