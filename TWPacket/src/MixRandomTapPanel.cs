/*
 * Lets the player pick a target hero and a material hero of equal quality, then sends a random
 * evolution request that uses up both. A status value drives the flow: Init (pick a target),
 * MaterialPening (pick a material), Possible (mixing allowed) and WaitingResult. update redraws
 * the icons, grade texts, cost and button states from that status and the two picks. Picks come
 * through the parent popup's unit scroll list: its tap delegate calls SetMixRandomUnit, and its
 * filter greys out units that would be refused. The mix button checks gold and opens the unit
 * destroy confirmation, whose end action runs OnExecuteMixRandom; that method may update parties
 * before it sends the evolution request, and OnMixResponse resets the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;


public partial class MixRandomTapPanel : AbstractTabPanel
{
    /// <summary>
    /// The status decides which buttons update enables, how SetMixRandomUnit treats a tapped unit
    /// and which units FilterMixUnitList greys out.
    /// </summary>
    private enum MixRandomStatus
    {
        Init,
        MaterialPening,
        Possible,
        WaitingResult,
    }


    #region Property
    /// <summary>
    /// The list belongs to the HeroPubUIPopupState and is reached through the parent
    /// HeroPowerupTabPanel, so this panel only borrows it.
    /// </summary>
    UnitScrollList UnitList
    {
        get 
        {
            return (parentTabPanel as HeroPowerupTabPanel).UnitList;
        }
    }
    #endregion


    #region UIObject member
    /// <summary>
    /// Both picks are null in Init. The target is set when the flow leaves Init, and the material
    /// is non-null only in Possible and WaitingResult.
    /// </summary>
    private TWUnitInstance m_targetUnit = null;
    private TWUnitInstance m_materialUnit = null;
    private UnitIcon targetUnitIcon = null;
    private UnitIcon materialUnitIcon = null;
    private CurrencyText currencyText = null;
    private SpriteText targetRankText = null;
    private SpriteText materialRankText = null;
    private SpriteText resultRankText = null;
    private UIButton targetButton = null;
    private UIButton materialButton = null;
    private UIButton mixButton = null;
    private GameObject targetButtonEFObj = null;
    private GameObject materialButtonEFObj = null;
    #endregion


    private MixRandomStatus status = MixRandomStatus.Init;


    public override void init(AbstractTabPanel parent)
    {
        base.init(parent);

        targetUnitIcon = transform.Find("01Target/Target_Button/Target_Hero").GetComponent<UnitIcon>();
        targetUnitIcon.SetUseObjectPool(false);
        materialUnitIcon = transform.Find("01Target/Material_Button/Material_Hero").GetComponent<UnitIcon>();
        materialUnitIcon.SetUseObjectPool(false);
        currencyText = transform.Find("03Mix/Mix_Button/CurrencyText").GetComponent<CurrencyText>();
        targetRankText = transform.Find("01Target/Target_Button/Title/Text").GetComponent<SpriteText>();
        materialRankText = transform.Find("01Target/Material_Button/Title/Text").GetComponent<SpriteText>();
        resultRankText = transform.Find("02NewHero/Title/Text").GetComponent<SpriteText>();
        targetButtonEFObj = transform.Find("01Target/Target_Button/Light").gameObject;
        materialButtonEFObj = transform.Find("01Target/Material_Button/Light").gameObject;

        targetButton = transform.Find("01Target/Target_Button").GetComponent<UIButton>();
        targetButton.SetInputDelegate(OnTargetButton);
        materialButton = transform.Find("01Target/Material_Button").GetComponent<UIButton>();
        materialButton.SetInputDelegate(OnMaterialButton);
        mixButton = transform.Find("03Mix/Mix_Button").GetComponent<UIButton>();
        mixButton.SetInputDelegate(OnMixButton);
    }

    public override void SetUIText()
    {
        Util.SetLocalize(transform, "00Title/01Text", "Common_HeroMix", new object[0]);
        Util.SetLocalize(transform, "01Target/Material_Button/Text", "Common_SelectMaterial", new object[0]);
        Util.SetLocalize(transform, "01Target/Target_Button/Text", "Common_SelectTarget", new object[0]);
        Util.SetLocalize(transform, "03Mix/Mix_Button/Text", "Common_MixRandom", new object[0]);
    }

    public override void open()
    {
        base.open();

        // Every open restarts the flow at Init and redraws; hide clears the picks themselves
        // through ToInitState.
        status = MixRandomStatus.Init;
        update();
    }

    public override void update()
    {
        targetUnitIcon.Clear();
        if (m_targetUnit != null)
        {
            targetUnitIcon.SetUnit(m_targetUnit);
            targetUnitIcon.SetSize(145.0f, 145.0f);

            // The material must share the target's quality, so both slots show the target's grade
            // and the result shows one grade higher. For example, quality_now_preinit 4 shows 4, 4
            // and 5, and the cost is GetUnitEvolutionRandomCost(4).
            Util.SetLocalize(targetRankText, "Common_HeroGrade", m_targetUnit.quality_now_preinit.ToString());
            Util.SetLocalize(materialRankText, "Common_HeroGrade", m_targetUnit.quality_now_preinit.ToString());
            Util.SetLocalize(resultRankText, "Common_HeroGrade", (m_targetUnit.quality_now_preinit + 1).ToString());
            currencyText.SetCost(TWGoodsType.Type.USER_MONEY, GeneralData.GetUnitEvolutionRandomCost(m_targetUnit.quality_now_preinit), 28, string.Empty);
        }
        else
        {
            // With no target, all three grades read "?" and the cost shows 0.
            Util.SetLocalize(targetRankText, "Common_HeroGrade", "?");
            Util.SetLocalize(materialRankText, "Common_HeroGrade", "?");
            Util.SetLocalize(resultRankText, "Common_HeroGrade", "?");
            currencyText.SetCost(TWGoodsType.Type.USER_MONEY, 0, 28, string.Empty);
        }

        materialUnitIcon.Clear();
        materialUnitIcon.SetUnit(m_materialUnit);
        materialUnitIcon.SetSize(145.0f, 145.0f);

        // Because the list belongs to the popup, each update reinstalls this panel's tap and
        // filter delegates; tapping any icon passes its unit to SetMixRandomUnit.
        UnitList.SetIconTapDelegate(
            delegate(UnitIcon icon)
            {
                SetMixRandomUnit(icon.GetUnit());
            }
        );

        UnitList.ResetIconFilterDelegate(FilterMixUnitList);

        // The target button is usable in every status except WaitingResult, and the mix button
        // only in Possible. The Light objects mark the next slot to fill: the target in Init, the
        // material in MaterialPening.
        switch (status)
        {
            case MixRandomStatus.Init:
                {
                    targetButton.controlIsEnabled = true;
                    materialButton.controlIsEnabled = false;
                    mixButton.controlIsEnabled = false;

                    targetButtonEFObj.SetActive(true);
                    materialButtonEFObj.SetActive(false);
                }
                break;
            case MixRandomStatus.MaterialPening:
                {
                    targetButton.controlIsEnabled = true;
                    materialButton.controlIsEnabled = true;
                    mixButton.controlIsEnabled = false;

                    targetButtonEFObj.SetActive(false);
                    materialButtonEFObj.SetActive(true);
                }
                break;
            case MixRandomStatus.Possible:
                {
                    targetButton.controlIsEnabled = true;
                    materialButton.controlIsEnabled = true;
                    mixButton.controlIsEnabled = true;

                    targetButtonEFObj.SetActive(false);
                    materialButtonEFObj.SetActive(false);
                }
                break;
            case MixRandomStatus.WaitingResult:
                {
                    targetButton.controlIsEnabled = false;
                    materialButton.controlIsEnabled = false;
                    mixButton.controlIsEnabled = false;

                    targetButtonEFObj.SetActive(false);
                    materialButtonEFObj.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    public override void hide()
    {
        // Leaving the sub-tab drops both picks and returns to Init.
        ToInitState();
        base.hide();
    }

    public override void destroy()
    {
        // Input delegates are removed before the button references are dropped.
        targetUnitIcon.Clear();
        targetUnitIcon = null;
        materialUnitIcon.Clear();
        materialUnitIcon = null;

        currencyText = null;
        targetRankText = null;
        materialRankText = null;
        resultRankText = null;

        targetButton.RemoveInputDelegate(OnTargetButton);
        targetButton = null;
        materialButton.RemoveInputDelegate(OnMaterialButton);
        materialButton = null;
        mixButton.RemoveInputDelegate(OnMixButton);
        mixButton = null;

        base.destroy();
    }

    void ToInitState()
    {
        // Clears both picks and the status together, then redraws so the buttons, texts and list
        // filter match.
        m_targetUnit = null;
        m_materialUnit = null;
        status = MixRandomStatus.Init;

        update();
    }

    #region Button delegate
    void OnTargetButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // In Init there is no target to clear. In any other status, a tap on the target slot
        // cancels both picks and starts over.
        if (status == MixRandomStatus.Init)
            return;

        ToInitState();
    }

    void OnMaterialButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;


        // From Possible, this drops the current material and reopens the material pick while
        // keeping the target.
        if (status == MixRandomStatus.MaterialPening)
            return;


        m_materialUnit = null;
        status = MixRandomStatus.MaterialPening;
        Game.twSound.SE_Play("UI_Button_Click", false);
        update();
    }

    void OnMixButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Locked units go to RemoveUserBattleTeamState before the gold check, so this runs even
        // when the mix is then refused for lack of gold.
        if (m_targetUnit.is_locked == true)
            Game.exploreSet.RemoveUserBattleTeamState(m_targetUnit.id, null);

        if (m_materialUnit.is_locked == true)
            Game.exploreSet.RemoveUserBattleTeamState(m_materialUnit.id, null);

        // The gold needed is the same GetUnitEvolutionRandomCost value that the mix button shows
        // for the target's grade.
        if (UserStat.MyStat.Gold < GeneralData.GetUnitEvolutionRandomCost(m_targetUnit.quality_now_preinit))
        {
            // The notice opens after a 0.2 delay, and its one callback calls
            // OpenShop_GoldTap_Button.
            GameUI.Instance.DelayedAction(
                delegate ()
                {
                    GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice",
                                                               "Common_GuideNeedGold",
                                                               "Common_No",
                                                               "Common_Yes",
                                                               delegate ()
                                                               {
                                                                   GameUI.Instance.OpenShop_GoldTap_Button();
                                                               },
                                                               null);
                },
                0.2f
                );

            return;
        }


        // The scroll position is saved before the confirmation popup is pushed over the list.
        UnitList.PrevScrollPosition = UnitList.scrollList.ScrollPosition;

        // The destroy popup is set up before it is pushed: both units go on its cleared list, its
        // value is the cost, and its end action continues with OnExecuteMixRandom.
        UnitDestroyPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP) as UnitDestroyPopupState;
        state.m_endAction = delegate () { OnExecuteMixRandom(); };
        state.m_type = UnitDestroyPopupState.DestroyType.Mix;
        state.m_value = GeneralData.GetUnitEvolutionRandomCost(m_targetUnit.quality_now_preinit);
        state.m_ClearDestroyList();
        state.m_destroyParamList.Add(m_targetUnit);
        state.m_destroyParamList.Add(m_materialUnit);

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP);
        Game.twSound.SE_Play("UI_Button_Choose", false);
    }

    void OnExecuteMixRandom()
    {
        // Units still in a party are first removed from the parties, after the initial party is
        // backed up, and the new party list is sent. On reply this method runs again and reaches
        // the evolution request once neither unit is in a party.
        if (m_materialUnit.IsExistInParty() || m_targetUnit.IsExistInParty())
        {
            Game.partySet.backupInitialParty();

            Game.partySet.removeTargetUuid(m_materialUnit.id);
            Game.partySet.removeTargetUuid(m_targetUnit.id);

            bool hasFirstParty = false;
            List<Party> partyList = Game.partySet.partyList;
            // unitEntry runs for the main party only when a party with rsc_id 1 exists and the
            // game is in GAMESTATE_PLAY.
            foreach (Party party in partyList)
            {
                if (party.rsc_id == 1)
                {
                    hasFirstParty = true;
                    break;
                }
            }

            if (hasFirstParty && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
                Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);

            TWNetwork.RequestPacket("TWReqPartyListSetting", new object[] { partyList }).callback_DealWithResp =
                delegate (TWNetResult result)
                {
                    OnExecuteMixRandom();
                };

            // The buttons stay locked in WaitingResult while the party update is pending.
            status = MixRandomStatus.WaitingResult;
            update();
            return;
        }

        List<long> materialUnitIDs = new List<long>();
        materialUnitIDs.Add(m_targetUnit.id);
        materialUnitIDs.Add(m_materialUnit.id);

        // The request asks for one grade above the target. For example, quality_now_preinit 5
        // sends 6 with both unit IDs, target first.
        int gradeInfoID = m_targetUnit.quality_now_preinit + 1;

        (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState).returnHandler = OnMixResponse;
        TWNetwork.RequestPacket(
                        "TWReqUnitEvolution",
                        new object[]
                        { 
                            3,
                            gradeInfoID,
                            materialUnitIDs
                        }
                );

        status = MixRandomStatus.WaitingResult;
        update();
    }

    public void SetMixRandomUnit(TWUnitInstance unit)
    {
        if (unit == null)
            return;

        // A made-up TAP pointer lets the button handlers' tap check pass when the tap comes from a
        // list icon.
        POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);

        // In the list, tapping the current target cancels both picks and tapping the current
        // material drops just the material; neither applies in WaitingResult.
        if (m_targetUnit == unit && status != MixRandomStatus.WaitingResult)
        {
            OnTargetButton(ref ptr);
            return;
        }

        if (m_materialUnit == unit && status != MixRandomStatus.WaitingResult)
        {
            OnMaterialButton(ref ptr);
            return;
        }

        switch (status)
        {
            case MixRandomStatus.Init:
                {
                    // A refused target gets a toast naming the reason: transcend, skill-powerup or
                    // event purpose, quality 6 or above, or the general mix condition.
                    if (unit.IsAssignableUnit() == false)
                    {
                        if (unit.rsc_master.purpose_type == Unit.PurposeType.TRANSCEND)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
                        }
                        else if (unit.rsc_master.purpose_type == Unit.PurposeType.SKILLPOWERUP)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
                        }
                        else if (unit.rsc_master.purpose_type == Unit.PurposeType.EVENT)
                        {
                            GameUI.ToastPopupMessegeWithTextID("MixRandomTapPanel_GuideMixCondition2");
                        }
                        else if (unit.quality_now_preinit >= 6)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_AlreadyQualityMax");
                        }
                        else
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideMixCondition");
                        }

                        return;
                    }

                    // Arena defence, exploring, treasure-marked and leader units cannot be the
                    // target, and each check returns before any state changes.
                    if (Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_NotUseArenaDefenceHero");
                        return;
                    }

                    if (unit.IsExploring() == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
                        return;
                    }

                    if (UnitManager.TreasureMarked(unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_IsLockMaterialUnit");
                        return;
                    }

                    if (UnitManager.IsLeaderUnit(unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_IsLeaderMaterialUnit");
                        return;
                    }

                    m_targetUnit = unit;

                    status = MixRandomStatus.MaterialPening;
                    Game.twSound.SE_Play("UI_Button_Click", false);

                    break;
                }
            // In Possible, a new tap replaces the material. The picked target never reaches this
            // point, because the identity checks above catch it first.
            case MixRandomStatus.MaterialPening:
            case MixRandomStatus.Possible:
                {
                    // IsSameQuality gates the material. When it fails, the toast reports a quality
                    // mismatch first and otherwise the unit's purpose type.
                    if (m_targetUnit.IsSameQuality(unit) == false)
                    {
                        if (m_targetUnit.quality_now_preinit != unit.quality_now_preinit)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_SelectHeroEqualQuality");
                        }
                        else if (unit.rsc_master.purpose_type == Unit.PurposeType.TRANSCEND)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
                        }
                        else if (unit.rsc_master.purpose_type == Unit.PurposeType.SKILLPOWERUP)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupTyp");
                        }
                        else if (unit.rsc_master.purpose_type == Unit.PurposeType.EVENT)
                        {
                            GameUI.ToastPopupMessegeWithTextID("MixRandomTapPanel_GuideMixCondition2");
                        }
                        else
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideMixCondition");
                        }

                        return;
                    }

                    if (UnitManager.TreasureMarked(unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_IsLockMaterialUnit");
                        return;
                    }

                    if (UnitManager.IsLeaderUnit(unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_IsLeaderMaterialUnit");
                        return;
                    }

                    if (Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_NotUseArenaDefenceHero");
                        return;
                    }

                    if (unit.IsExploring() == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
                        return;
                    }

                    m_materialUnit = unit;

                    status = MixRandomStatus.Possible;
                    Game.twSound.SE_Play("UI_Button_Click", false);

                    break;
                }
            case MixRandomStatus.WaitingResult:
                break;
            default:
                break;
        }


        // A tapped unit loses its new mark only if no check above returned early; in WaitingResult
        // a tap still reaches this line.
        if (Game.newUnitSet.Contains(unit) == true)
            Game.newUnitSet.Remove(unit);

        update();
    }

    /// <summary>
    /// Runs for each icon when the list refilters. It sets the target, material, lock, in-use, new
    /// and leader marks, and greys out units that SetMixRandomUnit would refuse in the current
    /// status.
    /// </summary>
    public void FilterMixUnitList(UnitIcon icon)
    {
        if (icon.GetUnit() == null)
            return;

        TWUnitInstance unit = icon.GetUnit();
        icon.MarkSelect(false);
        icon.MarkTarget(m_targetUnit == unit);
        icon.MarkMaterial(m_materialUnit == unit);
        icon.MarkLock(UnitManager.TreasureMarked(unit.id));
        icon.MarkUsing(unit.IsExistInParty(),
                       unit.is_locked,
                       unit.IsArenaDefenceUnit());
        // A unit that is in a party or locked never shows the new mark.
        icon.MarkNew((unit.IsExistInParty() == true || unit.is_locked == true) ? false : Game.newUnitSet.Contains(unit));
        icon.MarkRepresent(UnitManager.IsLeaderUnit(unit.id));
        
        switch (status)
        {
            case MixRandomStatus.Init:
                // Treasure-marked and leader units are not greyed out in Init; they stay
                // selectable in the list and are refused with a toast on tap.
                icon.SetBlind(unit.IsAssignableUnit() == false || Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) == true || unit.IsExploring() == true);
                break;
            case MixRandomStatus.MaterialPening:
            case MixRandomStatus.Possible:
                icon.SetBlind(
                    m_targetUnit.IsSameQuality(unit) == false || 
                    UnitManager.TreasureMarked(unit.id) == true || 
                    UnitManager.IsLeaderUnit(unit.id) == true ||
                    Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) == true ||
                    unit.IsExploring() == true
                );
                break;
            case MixRandomStatus.WaitingResult:
                // Nothing is greyed out while waiting for a result.
                icon.SetBlind(false);
                break;
        }

    }
    #endregion

    /// <summary>
    /// The reply to the random mix: the new unit is already in the unit list, so the picks are
    /// cleared and the panel starts over.
    /// </summary>
    void OnMixResponse(object param)
    {
        // Leaving WaitingResult through ToInitState enables the target button again and reapplies
        // the filter.
        ToInitState();

        Game.twSound.SE_Play("request05", false);

        // The used-up heroes leave the list when the hero pub comes back to the top.
        (GetParentPopup() as HeroPubUIPopupState).dirtyMark();

        // The new unit is shown (random evolution).
        ClassUpUIPopupState.SetPopupInfo((param as NordaZa.Tuple<bool, TWUnitInstance>).Item2, 3);
    }
}
