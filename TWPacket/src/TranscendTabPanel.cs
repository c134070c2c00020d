/*
 * Lets the player pick a target hero and a material hero on the hero power-up screen, then sends
 * the transcend request for them. status steps through NONE (nothing picked), TARGET (target
 * picked), MATERIAL (both picked, result preview shown) and TRANSCEND (request sent, all buttons
 * off). Taps on units in the parent panel's UnitList arrive in SetTranscendUnit, which checks the
 * unit and advances status; FilterTranscendUnitList greys out the units those checks would reject.
 * The transcend button opens a confirmation popup whose callback, OnExecuteTranscend, sends the
 * request. The hero pub popup routes the reply to OnTranscendResponse, which resets the picks and
 * opens the result screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TranscendTabPanel : AbstractTabPanel
{
	/// <summary>
	/// Set only in SetTranscendUnit while status is NONE, and cleared by ToInitState.
	/// </summary>
	TWUnitInstance m_targetUnit = null; // Target
	/// <summary>
	/// The transcend button is enabled only in MATERIAL, which is reached only after this field and
	/// m_targetUnit are both set; OnTranscendButton and OnExecuteTranscend rely on that.
	/// </summary>
	TWUnitInstance m_materialUnit = null; // Material

	UnitIcon targetUnitIcon = null;
	UnitIcon materialUnitIcon = null;
	UnitIcon resultUnitIcon = null;

	CurrencyText currencyText;
	SpriteText targetRankText;
	SpriteText materialRankText;

	UIButton targetButton;
	UIButton materialButton;
	UIButton transcendButton;

	/// <summary>
	/// Highlights that point to the next slot to use: the target slot in NONE and the material slot
	/// in TARGET.
	/// </summary>
	GameObject targetButtonEFObj;
	GameObject materialButtonEFObj;

	TranscendStatus status = TranscendStatus.TSS_NONE;
	private enum TranscendStatus
	{
		TSS_NONE,
		TSS_TARGET,
		TSS_MATERIAL,
		TSS_TRANSCEND,
	}

	UnitScrollList UnitList
	{
		get
		{
			return ((HeroPowerupTabPanel)parentTabPanel).UnitList;
		}
	}

	public TranscendTabPanel()
		: base()
	{
	}

	public override void init(AbstractTabPanel parent)
	{
		base.init(parent);

		targetUnitIcon = transform.Find("01Target/Target_Button/Target_Hero").GetComponent<UnitIcon>();
		targetUnitIcon.SetUseObjectPool(false);

		materialUnitIcon = transform.Find("01Target/Material_Button/Material_Hero").GetComponent<UnitIcon>();
		materialUnitIcon.SetUseObjectPool(false);

		resultUnitIcon = transform.Find("02NewHero/New_Hero").GetComponent<UnitIcon>();
		resultUnitIcon.SetUseObjectPool(false);

		currencyText = transform.Find("03Transcend/Transcend_Button/CurrencyText").GetComponent<CurrencyText>();
		targetRankText = transform.Find("01Target/Target_Button/Title/Text").GetComponent<SpriteText>();
		materialRankText = transform.Find("01Target/Material_Button/Title/Text").GetComponent<SpriteText>();

		targetButtonEFObj = transform.Find("01Target/Target_Button/Light").gameObject;
		materialButtonEFObj = transform.Find("01Target/Material_Button/Light").gameObject;

		targetButton = transform.Find("01Target/Target_Button").GetComponent<UIButton>();
		targetButton.SetInputDelegate(OnTargetButton);

		materialButton = transform.Find("01Target/Material_Button").GetComponent<UIButton>();
		materialButton.SetInputDelegate(OnMaterialButton);

		transcendButton = transform.Find("03Transcend/Transcend_Button").GetComponent<UIButton>();
		transcendButton.SetInputDelegate(OnTranscendButton);

		Util.SetLocalize(transform, "00Title/01Text", "Common_HeroTranscend", new object[0]);
		Util.SetLocalize(transform, "01Target/Material_Button/Text", "Common_SelectMaterial", new object[0]);
		Util.SetLocalize(transform, "01Target/Target_Button/Text", "Common_SelectTarget", new object[0]);
		Util.SetLocalize(transform, "03Transcend/Transcend_Button/Text", "Common_Transend", new object[0]);
		Util.SetLocalize(transform, "02NewHero/Text", "Common_SelectedHero", new object[0]);
	}

	public override void open()
	{
		base.open();
		// Every open resets status to NONE, but the picked units stay until hide or ToInitState
		// clears them.
		status = TranscendStatus.TSS_NONE;
		update();
	}

	public override void update()
	{
		targetUnitIcon.Clear();

		if (m_targetUnit != null)
		{
			targetUnitIcon.SetUnit(m_targetUnit);
			targetUnitIcon.SetSize(145f, 145f);
			// The gold cost depends on the target's current breakout_cnt; with no target the price
			// reads 0.
			currencyText.SetCost(GarsaTo.TWGoodsType.Type.GOLD, GeneralData.GetUnitBreakoutCost(m_targetUnit.breakout_cnt), 28);
		}
		else
		{
			currencyText.SetCost(GarsaTo.TWGoodsType.Type.GOLD, 0, 28);
		}

		// The grade label always reads "6", whatever the target.
		Util.SetLocalize(targetRankText, "Common_HeroGrade", "6");
		Util.SetLocalize(materialRankText, "Common_EqualHero");

		materialUnitIcon.Clear();
		// Called whether or not a material is picked, so with no material the icon is handed null.
		materialUnitIcon.SetUnit(m_materialUnit);
		materialUnitIcon.SetSize(145f, 145f);

		resultUnitIcon.Clear();

		// The tap and filter delegates are set again on every update, so the shared UnitList
		// reports back to this panel while it is shown.
		UnitList.SetIconTapDelegate((icon)=> {
			SetTranscendUnit(icon.GetUnit());
		});
		UnitList.ResetIconFilterDelegate(new Action<UnitIcon>(FilterTranscendUnitList));

		switch (status)
		{
		case TranscendStatus.TSS_NONE:
			targetButton.controlIsEnabled = true;
			materialButton.controlIsEnabled = false;
			transcendButton.controlIsEnabled = false;
			targetButtonEFObj.SetActive(true);
			materialButtonEFObj.SetActive(false);
			break;
		case TranscendStatus.TSS_TARGET:
			targetButton.controlIsEnabled = true;
			materialButton.controlIsEnabled = true;
			transcendButton.controlIsEnabled = false;
			targetButtonEFObj.SetActive(false);
			materialButtonEFObj.SetActive(true);
			break;
		case TranscendStatus.TSS_MATERIAL:
			targetButton.controlIsEnabled = true;
			materialButton.controlIsEnabled = true;
			transcendButton.controlIsEnabled = true;
			targetButtonEFObj.SetActive(false);
			materialButtonEFObj.SetActive(false);
			// Once a material is chosen, the result preview shows the target unit itself.
			resultUnitIcon.SetUnit(m_targetUnit);
			resultUnitIcon.SetSize(145f, 145f);
			break;
		case TranscendStatus.TSS_TRANSCEND:
			targetButton.controlIsEnabled = false;
			materialButton.controlIsEnabled = false;
			transcendButton.controlIsEnabled = false;
			targetButtonEFObj.SetActive(false);
			materialButtonEFObj.SetActive(false);
			break;
		}
	}

	public override void hide()
	{
		// Picks are cleared before the base hide, so coming back to the tab starts fresh.
		ToInitState();
		base.hide();
	}

	public override void destroy()
	{
		targetUnitIcon.Clear();
		targetUnitIcon = null;
		materialUnitIcon.Clear();
		materialUnitIcon = null;
		resultUnitIcon.Clear();
		resultUnitIcon = null;
		currencyText = null;
		targetRankText = null;
		materialRankText = null;

		targetButton.RemoveInputDelegate(OnTargetButton);
		targetButton = null;

		materialButton.RemoveInputDelegate(OnMaterialButton);
		materialButton = null;

		transcendButton.RemoveInputDelegate(OnTranscendButton);
		transcendButton = null;

		base.destroy();
	}

	void ToInitState()
	{
		m_targetUnit = null;
		m_materialUnit = null;
		status = TranscendStatus.TSS_NONE;
		update();
	}

	void OnTargetButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// In NONE there is nothing to undo. In every other state, a tap on the target slot drops
		// both picks.
		if (status == TranscendStatus.TSS_NONE)
		{
			return;
		}

		ToInitState();
	}

	void OnMaterialButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// In TARGET there is no material to drop. In the other states the material is dropped and
		// status goes back to TARGET.
		if (status == TranscendStatus.TSS_TARGET)
		{

			return;
		}

		m_materialUnit = null;
		status = TranscendStatus.TSS_TARGET;

		Game.twSound.Play("UI_Button_Click");;
		update();
	}

	void OnTranscendButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// Sound
		Game.twSound.Play("UI_Button_Choose");

		// An exploring material is taken out of its team before payment is checked.
		if (m_materialUnit.IsExploring() == true)
		{
			Game.exploreSet.RemoveUserBattleTeamState(m_materialUnit.id, null);
		}

		// Without enough gold, nothing is sent; after 0.2 seconds a yes/no popup offers to open
		// the gold shop.
		if (UserStat.MyStat.Gold < GeneralData.GetUnitBreakoutCost(m_targetUnit.breakout_cnt))
		{
			GameUI.Instance.DelayedAction(()=> {
				string title = "Common_Notice";
				string content = "Common_GuideNeedGold";
				string no = "Common_No";
				string yes = "Common_Yes";

				GameUI.OpenMessageTwoButtonPopupWithTextID(
					title, content, no, yes,
					()=> {
						GameUI.Instance.OpenShop_GoldTap_Button();
					},
					null
				);
			}, 0.2f);
			return;
		}

		// The scroll position is saved so the unit list can return to it after the popups.
		UnitList.PrevScrollPosition = UnitList.scrollList.ScrollPosition;

		var state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TRANSCEND_POPUP) as TranscendPopupState;
		state.Open(m_targetUnit, m_materialUnit, OnExecuteTranscend);
	}

	void OnExecuteTranscend()
	{
		// When the material is the leader, the party is changed and sent first, and the reply
		// calls this method again to continue the transcend.
		if (m_materialUnit.IsLeader() == true)
		{
			// 대표 캐릭터를 합성 재료로 선택했을시 반영 처리
			Game.partySet.backupInitialParty();

			Game.partySet.removeTargetUuid(m_materialUnit.id);

			bool need_go_home = false;
			var partyList = Game.partySet.partyList;
			foreach (var party in partyList)
			{
				// rsc_id minus one is compared with the value of Main, so the party whose rsc_id
				// equals (int)Main + 1 sets need_go_home.
				if (party.rsc_id - 1 == (int)PartySet.PartyType.Main)
				{
					need_go_home = true;
					break;
				}
			}

			// Main party units re-enter only while the game is in the play state.
			if (need_go_home == true && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
			{
				Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
			}

			TWNetwork.RequestPacket("TWReqPartyListSetting", partyList).callback_DealWithResp = (result) => {
				OnExecuteTranscend();
			};
			return;
		}

		var materialID = m_materialUnit.id;
		var targetID = m_targetUnit.id;
		var state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
		// The handler is set before the request so that the reply reaches OnTranscendResponse.
		state.returnHandler = OnTranscendResponse;
		var result = TWNetwork.RequestPacket("TWReqUnitBreakout", targetID, materialID);

		// Every button stays off until the reply arrives.
		status = TranscendStatus.TSS_TRANSCEND;
		update();
	}

	public void SetTranscendUnit(TWUnitInstance unit)
	{
		if (unit == null)
			return;

		// A made-up tap event lets the button handlers' tap check pass when they are called from
		// here.
		POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);

		// Tapping a picked unit again undoes it: the target resets everything, and the material
		// sends status back to TARGET.
		if (m_targetUnit == unit)
		{
			OnTargetButton(ref ptr);
			return;
		}

		if (m_materialUnit == unit)
		{
			OnMaterialButton(ref ptr);
			return;
		}

		switch (status)
		{
		case TranscendStatus.TSS_NONE:
			{
				// The toast is picked in this order: transcend-material type,
				// skill-power-up-material type, breakout_cnt of 6 or more, and otherwise the
				// general condition.
				if (!unit.CanOfTargetTranscending())
				{
					if (unit.purposeType == GarsaTo.Unit.PurposeType.TRANSCEND_MATERIAL)
					{
						GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
					}
					else if (unit.purposeType == GarsaTo.Unit.PurposeType.SKILLPOWERUP_MATERIAL)
					{
						GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
					}
					else if (unit.breakout_cnt >= 6)
					{
						GameUI.ToastPopupMessegeWithTextID("TranscendTabPanel_AlreadyBreakCountMax");
					}
					else
					{
						GameUI.ToastPopupMessegeWithTextID("TranscendTabPanel_GuideTranscendCondition");
					}

					return;
				}

				m_targetUnit = unit;
				status = TranscendStatus.TSS_TARGET;
				Game.twSound.Play("UI_Button_Click");;
			}
			break;
		case TranscendStatus.TSS_TARGET:
		case TranscendStatus.TSS_MATERIAL:
			{
				// Checks run in this order, each stopping with its own toast: material rule,
				// treasure lock, leader, arena defence team, exploring. FilterTranscendUnitList
				// greys icons on the same five checks.
				if (!m_targetUnit.BeMaterialTranscendObject(unit))
				{
					// The first matching reason is shown; a different rsc_id from the target comes
					// after the two type checks.
					if (unit.purposeType == GarsaTo.Unit.PurposeType.TRANSCEND_MATERIAL && m_targetUnit.purposeType == GarsaTo.Unit.PurposeType.MELEE_DAMAGE)
					{
						GameUI.ToastPopupMessegeWithTextID("TranscendTabPanel_GuideMaterialCondition2"); // 타겟은 근딜
					}
					else if (unit.purposeType == GarsaTo.Unit.PurposeType.SKILLPOWERUP_MATERIAL)
					{
						GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
					}
					else if (unit.rsc_id != m_targetUnit.rsc_id)
					{
						GameUI.ToastPopupMessegeWithTextID("TranscendTabPanel_GuideTranscendMaterialCondition");
					}
					else
					{
						GameUI.ToastPopupMessegeWithTextID("TranscendTabPanel_GuideTranscendCondition");
					}

					return;
				}

				if (UnitManager.TreasureMarked(unit.id))
				{
					GameUI.ToastPopupMessege(LocalizedText.GetText("Common_IsLockUnit_Transend"));
					return;
				}

				if (UnitManager.IsLeaderUnit(unit.id))
				{
					GameUI.ToastPopupMessege(LocalizedText.GetText("Common_IsLeaderExclude_Transend"));
					return;
				}

				if (Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id))
				{
					GameUI.ToastPopupMessegeWithTextID("Common_NotUseArenaDefenceHero");
					return;
				}

				if (unit.IsExploring())
				{
					GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
					return;
				}

				m_materialUnit = unit;
				status = TranscendStatus.TSS_MATERIAL;
				Game.twSound.Play("UI_Button_Click");;
			}
			break;
		case TranscendStatus.TSS_TRANSCEND:
			// Do nothing
			break;
		}

		// The chosen unit no longer counts as new, and its new mark goes away on the next filter
		// pass.
		if (Game.newUnitSet.Contains(unit))
		{
			var ret = Game.newUnitSet.Remove(unit);
		}

		update();
	}

	public void FilterTranscendUnitList(UnitIcon icon)
	{
		if (icon.GetUnit() == null)
			return;

		TWUnitInstance unit = icon.GetUnit();

		// Reset others
		icon.MarkSelect(false);
		// The target and material marks follow the current picks, so an icon loses its mark after
		// an undo.
		icon.MarkTarget(m_targetUnit == unit);
		icon.MarkMaterial(m_materialUnit == unit);

		icon.MarkLock(UnitManager.TreasureMarked(unit.id));
		icon.MarkUsing(unit.IsLeader(), unit.IsExploring(), unit.IsExploring());
		icon.MarkNew(((!unit.IsLeader() && !unit.IsExploring()) && Game.newUnitSet.Contains(icon.GetUnit())));
		icon.MarkRepresent(UnitManager.IsLeaderUnit(unit.id));

		switch (status)
		{
		case TranscendStatus.TSS_NONE:
			// In NONE, units that cannot be a target are greyed.
			icon.SetBlind(!unit.CanOfTargetTranscending());
			break;
		case TranscendStatus.TSS_TARGET:
		case TranscendStatus.TSS_MATERIAL:
			icon.SetBlind(
				!m_targetUnit.BeMaterialTranscendObject(unit) ||
				UnitManager.TreasureMarked(unit.id) ||
				UnitManager.IsLeaderUnit(unit.id) ||
				Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) ||
				unit.IsExploring()
				);
			break;
		case TranscendStatus.TSS_TRANSCEND:
			// After the request is sent, no icon is greyed.
			icon.SetBlind(false);
			break;
		}
	}

	/// <summary>
	/// The reply to the transcend request: the picks are cleared, the panel starts over and the
	/// transcend screen shows the unit with its raised level.
	/// </summary>
	void OnTranscendResponse(object param)
	{
		// Reset first, so the panel is back in NONE behind the result screen.
		ToInitState();

		Game.twSound.SE_Play("request05", false);

		// The used-up heroes leave the list when the hero pub comes back to the top.
		(GetParentPopup() as HeroPubUIPopupState).dirtyMark();

		// The reply is a tuple whose Item2 goes to the result screen as instBeforeInfo and whose
		// Item3 goes as titleCachedSize; Item1 is not read here.
		NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>> result = param as NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>>;
		EvolutionUIPopupState resultState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EVOLITION_UI) as EvolutionUIPopupState;
		resultState.instBeforeInfo = result.Item2;
		resultState.titleCachedSize = result.Item3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVOLITION_UI);
	}
}
