/*
 * Drives a two-pick hero mix screen: the player picks a target hero, then a matching hero of the
 * same quality as material, and the mix raises the target's quality by one. Taps in the parent's
 * shared unit list go through SetMixUnit, which changes m_targetUnit, m_materialUnit and status.
 * update then redraws the icons, grade texts and gold cost and enables the buttons by status. The
 * mix button opens a destroy-confirm popup whose end action is OnExecuteFixedMix. That method
 * first re-saves the party if the material is the leader, then sends the evolution request and
 * holds NETWORK_WAIT until OnMixResponse resets the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MixTabPanel : AbstractTabPanel
{
    /// <summary>
    /// Steps of the mix flow: INIT has no target, TARGET has a target but no material, MATERIAL has
    /// both so mixing is possible, and NETWORK_WAIT locks every button while the evolution request
    /// is out.
    /// </summary>
    enum MixStatus
    {
        INIT,
        TARGET,
        MATERIAL,
        NETWORK_WAIT
    }

    TWUnitInstance 				m_targetUnit;
    TWUnitInstance 				m_materialUnit;
    /// <summary>
    /// Preview of the mixed hero, created once per panel and overwritten in place by SetResultUnit
    /// each time a target is picked.
    /// </summary>
    TWUnitInstance              m_resultUnit = ScriptableObject.CreateInstance<TWUnitInstance>();

    UnitIcon                    targetUnitIcon;
    UnitIcon                    materialUnitIcon;
    UnitIcon                    resultUnitIcon;

    CurrencyText                currencyText;

	SpriteText                  targetRankText;
	SpriteText                  materialRankText;
	SpriteText                  resultRankText;
    UIButton                    targetButton;
    UIButton 					materialButton;
    UIButton 					mixButton;
    /// <summary>
    /// Highlights that point at the next button to press; update shows the target one only in INIT
    /// and the material one only in TARGET.
    /// </summary>
    GameObject                  targetButtonEFObj;
    GameObject                  materialButtonEFObj;

    MixStatus 					status;

    /// <summary>
    /// The hero list belongs to the parent HeroPowerupTabPanel, so this panel installs its own tap
    /// and filter delegates on every update.
    /// </summary>
    UnitScrollList UnitList
    {
        get
        {
            return (parentTabPanel as HeroPowerupTabPanel).UnitList;
        }
    }

	/// <summary>
	/// Finds the child widgets by fixed hierarchy paths and hooks the three buttons; destroy
	/// removes these same delegates and clears these icons.
	/// </summary>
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
        resultUnitIcon = transform.Find("02NewHero/New_Hero/Icon").GetComponent<UnitIcon>();
		resultUnitIcon.SetUseObjectPool(false);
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
        Util.SetLocalize(transform, "03Mix/Mix_Button/Text", "Common_Mix", new object[0]);
        Util.SetLocalize(transform, "02NewHero/Text", "Common_SelectedHero", new object[0]);
    }

    public override void open()
    {
        base.open();

		// Opening always starts at INIT but keeps any picks still held; it is hide, through
		// ToInitState, that drops them.
		status = MixStatus.INIT;

		update();
    }

    /// <summary>
    /// Redraws everything from the current picks and status; most handlers in this class end with a
    /// call here.
    /// </summary>
    public override void update()
    {
        // 대상
        targetUnitIcon.Clear();
        // The result icon is only refilled when a target exists, so clearing it here leaves it
        // empty in INIT.
        resultUnitIcon.Clear();
		if (m_targetUnit != null) 
        { 
			targetUnitIcon.SetUnit( m_targetUnit ); 
			targetUnitIcon.SetSize(145, 145); 

			// Example: a target at quality 3 shows grade 3 for target and material and grade 4 for
			// the result, because SetMixUnit only accepts material of the target's quality.
			Util.SetLocalize(targetRankText, "Common_HeroGrade", m_targetUnit.quality_now_preinit );
			Util.SetLocalize(materialRankText, "Common_HeroGrade", m_targetUnit.quality_now_preinit );
			Util.SetLocalize(resultRankText, "Common_HeroGrade", m_targetUnit.quality_now_preinit + 1 );

            resultUnitIcon.SetUnit(m_resultUnit);
			resultUnitIcon.SetSize(145, 145);

            // The cost depends only on the target's quality; OnMixButton checks the player's gold
            // against the same value.
            currencyText.SetCost(GarsaTo.TWGoodsType.Type.GOLD, GeneralData.GetUnitEvolutionFixCost(m_targetUnit.quality_now_preinit), 28);

		} 
        else 
        {
			Util.SetLocalize(targetRankText, "Common_HeroGrade", "?");
			Util.SetLocalize(materialRankText, "Common_HeroGrade", "?");
			Util.SetLocalize(resultRankText, "Common_HeroGrade", "?");

            currencyText.SetCost(GarsaTo.TWGoodsType.Type.GOLD, 0, 28);
        }

        // 재료
		materialUnitIcon.Clear ();
		// Unlike the target icon, this one is set whether or not a material is picked.
		materialUnitIcon.SetUnit( m_materialUnit );
		materialUnitIcon.SetSize(145, 145);

        // 재료 선택 Dialog
        UnitList.SetIconTapDelegate(delegate(UnitIcon icon) {
			SetMixUnit(icon.GetUnit());
		});
        UnitList.ResetIconFilterDelegate(FilterMixUnitList);

		// The target button stays usable until a request is out, the material button opens once a
		// target exists, and mix opens only with both picks.
		switch (status) 
		{
            case MixStatus.INIT:
                targetButton.controlIsEnabled = true;
                materialButton.controlIsEnabled = false;
                mixButton.controlIsEnabled = false;

                targetButtonEFObj.SetActive(true);
                materialButtonEFObj.SetActive(false);
                break;
            case MixStatus.TARGET:
                targetButton.controlIsEnabled = true;
                materialButton.controlIsEnabled = true;
                mixButton.controlIsEnabled = false;

                targetButtonEFObj.SetActive(false);
                materialButtonEFObj.SetActive(true);
                break;
            case MixStatus.MATERIAL:
                targetButton.controlIsEnabled = true;
                materialButton.controlIsEnabled = true;
                mixButton.controlIsEnabled = true;

                targetButtonEFObj.SetActive(false);
                materialButtonEFObj.SetActive(false);
                break;
            case MixStatus.NETWORK_WAIT:
                targetButton.controlIsEnabled = false;
                materialButton.controlIsEnabled = false;
                mixButton.controlIsEnabled = false;

                targetButtonEFObj.SetActive(false);
                materialButtonEFObj.SetActive(false);
			    break;
        }
    }

	public override void hide()
	{
		// Leaving the tab drops both picks, so the next visit starts at INIT.
		ToInitState();
		base.hide();
    }

    public override void destroy()
    {
		targetUnitIcon.Clear();
        targetUnitIcon = null;

		materialUnitIcon.Clear();
		materialUnitIcon = null;

        currencyText = null;

        targetRankText = null;
        materialRankText = null;

		resultUnitIcon.Clear();
        resultUnitIcon = null;

        resultRankText = null;

        targetButton.RemoveInputDelegate(OnTargetButton);
        targetButton = null;

        materialButton.RemoveInputDelegate(OnMaterialButton);
        materialButton = null;

        mixButton.RemoveInputDelegate(OnMixButton);
        mixButton = null;

        base.destroy();
    }


	/// <summary>
	/// Resets picks and status together and redraws; m_resultUnit is left as is because update only
	/// shows it while a target exists.
	/// </summary>
	void ToInitState(){

		m_targetUnit 	= null;
		m_materialUnit 	= null;

		status 			= MixStatus.INIT;

		update ();
	}

    #region CallBack

    /// <summary>
    /// Tapping the target button, or tapping the picked target again in the list, undoes the whole
    /// selection; in INIT there is nothing to undo.
    /// </summary>
    void OnTargetButton(ref POINTER_INFO ptr)
    {        
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

		if( status == MixStatus.INIT )
			return;

		ToInitState ();
    }

    /// <summary>
    /// Drops only the material and falls back to TARGET, and does nothing while already in TARGET.
    /// SetMixUnit takes the same path when the picked material is tapped again.
    /// </summary>
    void OnMaterialButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (status == MixStatus.TARGET)
            return;
        
        m_materialUnit = null;
		status = MixStatus.TARGET;

		Game.twSound.SE_Play( "UI_Button_Click" , false);

		update ();
    }

    /// <summary>
    /// Reached with both picks set, since mixButton is only enabled in MATERIAL.
    /// </summary>
    void OnMixButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // 탐험중인 유닛이라면 강제로 제작중지 후 진행
		if( m_targetUnit.IsExploring())
		{
			Game.exploreSet.RemoveUserBattleTeamState( m_targetUnit.id, null );
		}

		if( m_materialUnit.IsExploring())
		{
			Game.exploreSet.RemoveUserBattleTeamState( m_materialUnit.id, null );
		}

        // With too little gold the flow stops here: after a 0.2 delay a two-button popup asks
        // whether to open the gold tab of the shop, and the picks stay as they are.
        if (UserStat.MyStat.Gold < GeneralData.GetUnitEvolutionFixCost(m_targetUnit.quality_now_preinit))
        {
            GameUI.Instance.DelayedAction(() =>
			{
				string title		= "Common_Notice";
				string content 		= "Common_GuideNeedGold";
				string cancel 		= "Common_No";
				string ok 			= "Common_Yes";
				GameUI.OpenMessageTwoButtonPopupWithTextID(title, content, cancel, ok,
                () =>
					{
                        GameUI.Instance.OpenShop_GoldTap_Button();
					} );
			}, 0.2f);

            return;
        }

        UnitList.PrevScrollPosition = UnitList.scrollList.ScrollPosition;

        // The mix is not sent here; the destroy-confirm popup is handed the material as its only
        // entry and the gold cost as its value, and OnExecuteFixedMix is its end action.
        var subGso = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP) as UnitDestroyPopupState;
        subGso.m_endAction = () =>
        {
            OnExecuteFixedMix();
        };
        subGso.m_type = UnitDestroyPopupState.DestroyType.Mix;
        subGso.m_value = GeneralData.GetUnitEvolutionFixCost(m_targetUnit.quality_now_preinit);
        subGso.m_ClearDestroyList();
        subGso.m_destroyParamList.Add(m_materialUnit);
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP);

		Game.twSound.SE_Play( "UI_Button_Choose" , false);
    }

    // 천장 있는 합성
    void OnExecuteFixedMix()
    {
        // If the material is the leader, the party is changed and saved to the server first, and
        // the response callback calls this method again; the evolution request goes out only once
        // the material no longer counts as leader.
        if (m_materialUnit.IsLeader())
        {
            Game.partySet.backupInitialParty();

            // 제물로 사용한 히어로가 대표 히어로라면 다른 히어로로 변경
            Game.partySet.removeTargetUuid(m_materialUnit.id);

            // Looks for the main party in the list; a party's rsc_id minus one is compared with
            // the PartyType.Main value.
            bool isRepresentParty = false;
            var useParty = Game.partySet.partyList;
            foreach (var value in useParty)
            {
                if (value.rsc_id - 1 == (int)PartySet.PartyType.Main)
                {
                    isRepresentParty = true;
                    break;
                }
            }
            // The main party is re-entered only while the game is in the play state.
            if (isRepresentParty && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
            {
                Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
            }
			
			var result = TWNetwork.RequestPacket("TWReqPartyListSetting", useParty);
            // The reply's content is not used; its arrival is what restarts the mix.
            result.callback_DealWithResp = (reuslt) => {
                OnExecuteFixedMix();
			};
            
            return;
        }

        // The request lists the target first and the material second and asks for the target's
        // quality plus one, so two quality 3 heroes request rank 4.
        List<long> materials = new List<long>();
        materials.Add(m_targetUnit.id);
        materials.Add(m_materialUnit.id);

        int rank = m_targetUnit.quality_now_preinit + 1;

        // OnMixResponse is registered as the hero pub popup's return handler before the request
        // goes out.
        var subGso = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        subGso.returnHandler = OnMixResponse;

        TWNetwork.RequestPacket("TWReqUnitEvolution", (int)GarsaTo.Unit.EvoType.UNIT_EVOLUTION, rank, materials);

		// NETWORK_WAIT disables all three buttons and makes SetMixUnit ignore list taps until
		// OnMixResponse returns to INIT.
		status = MixStatus.NETWORK_WAIT;
		update ();
    }
    #endregion

    #region 소재 선택

    /// <summary>
    /// Handles a tap on a hero in the list. Tapping a current pick again undoes it through the
    /// button handlers; otherwise INIT tries the hero as target and TARGET or MATERIAL try it as
    /// material, and each refusal shows a toast for the first rule that failed.
    /// </summary>
    public void SetMixUnit(TWUnitInstance unit)
    {
        if (unit == null)
            return;

        // A made-up tap lets the button handlers, which ignore every event but a tap, be reused
        // here.
        var ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);

        if (status == MixStatus.NETWORK_WAIT)
            return;

        if (m_targetUnit == unit)
        {
            OnTargetButton(ref ptr);
            return;
        }
        else if (m_materialUnit == unit)
        {
            OnMaterialButton(ref ptr);
            return;
        }
        else
        {
            switch (status)
            {
                case MixStatus.INIT:
                    // Checked in order, so a transcendence or skill type hero gets its type
                    // message even at quality 6 or more.
                    if (!unit.CanUpgrade())
                    {
                        if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.TRANSCENDENCE)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
                        }
                        else if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.SKILLPIECE_REGIST)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
                        }
                        else if (unit.quality_now_preinit >= 6)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_AlreadyQualityMax");
                        }
						else
						{
							GameUI.ToastPopupMessegeWithTextID("Common_GuideMixCondition");
						}
                    }
                    else
                    {
                        // This refusal returns before update, so nothing is redrawn and the new
                        // mark stays.
                        if (unit.IsExploring())
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
                            return;
                        }

                        m_targetUnit = unit;
                        SetResultUnit(unit);
                        status = MixStatus.TARGET;

                        Game.twSound.SE_Play("UI_Button_Click", false);
                    }
                    break;
                // In MATERIAL a new pick replaces the earlier material, so both states share these
                // checks.
                case MixStatus.TARGET:
                case MixStatus.MATERIAL:

                    // Reasons are checked in order: quality first, then the three special unit
                    // types, then a general message.
                    if (!m_targetUnit.IsSameUnit(unit))
                    {
                        if (m_targetUnit.quality_now_preinit != unit.quality_now_preinit)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_SelectHeroEqualQuality");
                        }
                        else if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.TRANSCENDENCE)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
                        }
                        else if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.SKILLPIECE_REGIST)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
                        }
                        else if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.SKILLUP_MATERIAL)
                        {
                            GameUI.ToastPopupMessegeWithTextID("MixRandomTapPanel_GuideMixMaterialCondition");
                        }
                        else
                        {
							GameUI.ToastPopupMessegeWithTextID("Common_GuideMixCondition");
                        }
                    }
                    else
                    {
                        // A matching hero is still refused if it is locked, the leader, in the
                        // arena defence party or exploring; FilterMixUnitList blinds icons by
                        // these same tests.
                        if (UnitManager.TreasureMarked(unit.id))
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_IsLockMaterialUnit");
                        }
                        else if (UnitManager.IsLeaderUnit(unit.id))
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_IsLeaderMaterialUnit");
                        }
                        else if (Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id))
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_NotUseArenaDefenceHero");
                        }
                        else if (unit.IsExploring())
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
                        }
                        else
                        {
                            m_materialUnit = unit;
                            status = MixStatus.MATERIAL;
                            Game.twSound.SE_Play("UI_Button_Click", false);
                        }
                    }

                    break;
                case MixStatus.NETWORK_WAIT:
                    return;
            }
        }

		// Reached after a success and after a refusal message alike, so a refused hero also loses
		// its new mark.
		if (Game.newUnitSet.Contains (unit)) {
			Game.newUnitSet.Remove (unit);
		}

        update();
    }

    /// <summary>
    /// The preview copies the target's rsc_id and id, takes quality one higher, zeroes the levels
    /// and sets state to 1.
    /// </summary>
    void SetResultUnit(TWUnitInstance unit) 
    {
        m_resultUnit.rsc_id = unit.rsc_id;

        m_resultUnit.id = unit.id;
        m_resultUnit.quality_now_preinit = unit.quality_now_preinit + 1;
        m_resultUnit.powerup_lv = 0;
        m_resultUnit.powerup_lv = 0;
        m_resultUnit.skill_level = 0;

        m_resultUnit.state = 1;
    }

    /// <summary>
    /// Called for each icon by the list: marks show each hero's role, and blinding follows status,
    /// with INIT blinding heroes that cannot upgrade or are exploring, TARGET and MATERIAL using
    /// SetMixUnit's material tests, and NETWORK_WAIT blinding none.
    /// </summary>
    public void FilterMixUnitList(UnitIcon icon)
    {
        if (icon.GetUnit() == null)
            return;

        TWUnitInstance unit = icon.GetUnit();
        icon.MarkSelect (false);
        icon.MarkTarget (m_targetUnit == unit);
        icon.MarkMaterial (m_materialUnit == unit);
        icon.MarkLock (UnitManager.TreasureMarked (unit.id));
        icon.MarkUsing (unit.IsLeader (), unit.IsExploring(), unit.IsNewHero());
        // The new mark is hidden on leaders and exploring heroes even while they are still in
        // newUnitSet.
        icon.MarkNew ((unit.IsLeader() || unit.IsExploring()) ? false : Game.newUnitSet.Contains(icon.GetUnit()));
        icon.MarkRepresent (UnitManager.IsLeaderUnit (unit.id));
        
        switch (status)
        {
            case MixStatus.INIT:
                icon.SetBlind(!unit.CanUpgrade() || unit.IsExploring());
                break;
            case MixStatus.TARGET:
            case MixStatus.MATERIAL:
                icon.SetBlind(!m_targetUnit.IsSameUnit(unit)
                    || UnitManager.TreasureMarked(unit.id)
                    || UnitManager.IsLeaderUnit(unit.id)
                    || Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id)
                    || unit.IsExploring());
                break;
            case MixStatus.NETWORK_WAIT:
                icon.SetBlind(false);
                break;
        }
    }
    #endregion

    /// <summary>
    /// The reply to the fixed mix: the new unit is already in the unit list, so the picks are
    /// cleared, the panel starts over and the new unit is shown (fixed evolution).
    /// </summary>
    void OnMixResponse(object param)
    {
        // Also brings status back from NETWORK_WAIT to INIT, which re-enables the target button.
        ToInitState();

        Game.twSound.SE_Play("request05", false);

        // The used-up heroes leave the list when the hero pub comes back to the top.
        (GetParentPopup() as HeroPubUIPopupState).dirtyMark();

        // The reply is a tuple whose second item is the new unit, which is shown in the class-up
        // popup.
        ClassUpUIPopupState.SetPopupInfo((param as NordaZa.Tuple<bool, TWUnitInstance>).Item2, 4);
    }
}
