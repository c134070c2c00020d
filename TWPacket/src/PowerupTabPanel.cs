/*
 * Runs the hero power-up tab: the player picks a target hero, then a material hero, from the
 * parent's unit list, confirms, and a power-up request goes to the server. A four-value status
 * drives the panel. SetPowerUpUnit and the button handlers change the picks and the status, then
 * call update, which redraws the icons, cost and buttons and reinstalls FilterPowerUpUnitList so
 * list icons are blinded by the same rules. The power-up button checks gold and opens a
 * confirmation popup; OnExecutePowerup first takes the material out of any party, resending the
 * party list, before it sends the power-up request. The reply comes through OnPowerUpResponse,
 * which resets the panel and opens the result screen.
 */
using System;
using System.Collections.Generic;
using NordaZa;
using UnityEngine;
using GarsaTo;

public partial class PowerupTabPanel : AbstractTabPanel
{
	/// <summary>
	/// The hero to be powered up; it is set by SetPowerUpUnit only in NO_SELECTION, and ToInitState
	/// clears it.
	/// </summary>
	private TWUnitInstance m_targetUnit;
	/// <summary>
	/// The hero to be used up; it is set only once a target exists, and tapping the material slot
	/// or the same unit again clears it.
	/// </summary>
	private TWUnitInstance m_materialUnit;
	private GameObject canPowerupObject;
	/// <summary>
	/// Gold price from GeneralData for the target's resource id and level, recomputed on each
	/// update while a target is set; the power-up button compares it with the player's gold.
	/// </summary>
	private int m_expectedCost = 0;
	/// <summary>
	/// Extra success rate for the bonus label; SetPowerupInfo hides the label while this is zero or
	/// less.
	/// </summary>
	private int bonusRate = 0;

	private UnitIcon targetUnitIcon;
	private UnitIcon materialUnitIcon;
	private CurrencyText currencyText;
	private UIButton targetButton;
	private UIButton materialButton;
	private UIButton powerupButton;

	private GameObject targetButtonEFObj;
	private GameObject materialButtonEFObj;

	private SpriteText subText;
	private SpriteText bonusText;

	private enum PowerupType
	{
		POWERUP_TARGET,
		POWERUP_ENHANCE,
		DIAMONDPOWERUP,
	}

	/// <summary>
	/// Steps of one power-up: nothing picked, target only, target and material, request sent;
	/// update enables the buttons from this value alone.
	/// </summary>
	private enum PowerupStatus
	{
		NO_SELECTION,
		ONLY_TARGET_SELECTION,
		FULL_SELECTION,
		WAITING_RESPONSE,
	}
	private PowerupStatus status = PowerupStatus.NO_SELECTION;

	public PowerupTabPanel()
		: base()
	{
	}

	/// <summary>
	/// The list belongs to the parent, which must be a HeroPowerupTabPanel; with another parent
	/// type the cast gives null.
	/// </summary>
	private UnitScrollList UnitList
	{
		get
		{
			return (parentTabPanel as HeroPowerupTabPanel).UnitList;
		}	
	}

	public override void init(AbstractTabPanel parent)
	{
		base.init(parent);

		canPowerupObject = transform.Find("00Title/02CanPowerup").gameObject;

		targetUnitIcon = transform.Find("01Target/Target_Button/Target_Hero").GetComponent<UnitIcon>();
		targetUnitIcon.SetUseObjectPool(false);
		materialUnitIcon = transform.Find("01Target/Material_Button/Material_Hero").GetComponent<UnitIcon>();
		materialUnitIcon.SetUseObjectPool(false);
		currencyText = transform.Find("03Powerup/Powerup_Button/CurrencyText").GetComponent<CurrencyText>();

		targetButtonEFObj = transform.Find("01Target/Target_Button/Light").gameObject;
		materialButtonEFObj = transform.Find("01Target/Material_Button/Light").gameObject;

		subText = transform.Find("02Info/01Powerup/02Text_Sub").GetComponent<SpriteText>();
		Util.SetLocalize(subText, "Common_ProbabilityOFSuccessPowerUp");
		bonusText = transform.Find("02Info/01Powerup/02Text_bonus").GetComponent<SpriteText>();

		// The bonus label is moved to 10 units right of the end of the sub text, keeping its own
		// y: with the sub text at x 100 and 200 wide, the bonus lands at x 310. The sub text is
		// localized just above so that TotalWidth measures the final string.
		Vector3 subPos = subText.transform.localPosition;
		Vector3 bonusPos = bonusText.transform.localPosition;
		subPos.x += subText.TotalWidth + 10;
		bonusPos.x = subPos.x;
		bonusText.transform.localPosition = bonusPos;

		targetButton = transform.Find("01Target/Target_Button").GetComponent<UIButton>();
		targetButton.SetInputDelegate(OnTargetButton);
		materialButton = transform.Find("01Target/Material_Button").GetComponent<UIButton>();
		materialButton.SetInputDelegate(OnMaterialButton);
		powerupButton = transform.Find("03Powerup/Powerup_Button").GetComponent<UIButton>();
		powerupButton.SetInputDelegate(OnPowerupButton);
	}

	public override void SetUIText()
	{
		Util.SetLocalize(transform, "00Title/01Text"							, "Common_HeroPowerUp", new object[0]);
		Util.SetLocalize(transform, "00Title/02CanPowerup/Text"				, "Common_CanPowerUp", new object[0]);
		Util.SetLocalize(transform, "01Target/Material_Button/Text"			, "Common_SelectMaterial", new object[0]);
		Util.SetLocalize(transform, "01Target/Target_Button/Text"				, "Common_SelectTarget", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/01Text_sucess"			, "Common_ProbabilityOfSuccess", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/02Text_"				, "Common_IfFail", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/02Text_Sub"				, "Common_ProbabilityOFSuccessPowerUp", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/03Text_"				, "Common_IfSucceed", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/03Text_ATT"				, "Common_AttackPoint", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/04Text_DEF"				, "Common_DefencePoint", new object[0]);
		Util.SetLocalize(transform, "02Info/01Powerup/05Text_HP"				, "Common_HelathPoint", new object[0]);
		Util.SetLocalize(transform, "02Info/02Growup/02Text_"					, "Common_EarnExp", new object[0]);
		Util.SetLocalize(transform, "02Info/02Growup/03Text_"					, "Common_AttackPoint", new object[0]);
		Util.SetLocalize(transform, "02Info/02Growup/04Text_"					, "Common_DefencePoint", new object[0]);
		Util.SetLocalize(transform, "02Info/02Growup/05Text_"					, "Common_HelathPoint", new object[0]);
		Util.SetLocalize(transform, "03Powerup/Powerup_Button/Text"			, "Common_PowerUp", new object[0]);
	}

	public override void open()
	{
		base.open();
		status = PowerupStatus.NO_SELECTION;
		update();		
	}

	public override void update()
	{
		targetUnitIcon.Clear();
		if (m_targetUnit != null)
		{
			// The cost follows the target's current level; the gold label shows it only when the
			// target passes IsFullPowerUp, and zero otherwise.
			m_expectedCost = GeneralData.GetUnitPowerupCost(m_targetUnit.rsc_id, m_targetUnit.level);
			targetUnitIcon.SetUnit(m_targetUnit);
			targetUnitIcon.SetSize(145, 145);
			currencyText.SetCost(TWGoodsType.Type.GOLD, m_targetUnit.IsFullPowerUp() ? m_expectedCost : 0);
		}
		else
		{
			currencyText.SetCost(TWGoodsType.Type.GOLD, 0);
		}

		materialUnitIcon.Clear();
		materialUnitIcon.SetUnit(m_materialUnit);
		materialUnitIcon.SetSize(145, 145);
		// Both delegates are set again on every refresh, so taps in the shared list reach
		// SetPowerUpUnit and the icons are marked for the current status.
		UnitList.SetIconTapDelegate(icon => SetPowerUpUnit(icon.GetUnit()));
		UnitList.ResetIconFilterDelegate(FilterPowerUpUnitList);

		switch (status)
		{
			case PowerupStatus.NO_SELECTION:
				targetButton.controlIsEnabled = true;
				materialButton.controlIsEnabled = false;
				powerupButton.controlIsEnabled = false;
				canPowerupObject.SetActive(false);

				targetButtonEFObj.SetActive(true);
				materialButtonEFObj.SetActive(false);
				SetPowerupInfo(PowerupType.POWERUP_TARGET);
				break;
			case PowerupStatus.ONLY_TARGET_SELECTION:
				targetButton.controlIsEnabled = true;
				materialButton.controlIsEnabled = true;
				powerupButton.controlIsEnabled = false;
				canPowerupObject.SetActive(false);

				targetButtonEFObj.SetActive(false);
				materialButtonEFObj.SetActive(true);
				SetPowerupInfo(PowerupType.POWERUP_TARGET);
				break;
			case PowerupStatus.FULL_SELECTION:
				targetButton.controlIsEnabled = true;
				materialButton.controlIsEnabled = true;
				powerupButton.controlIsEnabled = true;

				// The power-up button is enabled in this state whatever these checks give; they
				// only drive the can-power-up badge and repeat material rules that SetPowerUpUnit
				// already applied.
				bool canPowerUp		= m_targetUnit.Material_CanPowerup(m_materialUnit);
				bool isNotLock		= !UnitManager.TreasureMarked(m_materialUnit.id);
				bool isNotLeader	= !UnitManager.IsLeaderUnit(m_materialUnit.id);
				canPowerupObject.SetActive(canPowerUp && isNotLock && isNotLeader);

				targetButtonEFObj.SetActive(false);
				materialButtonEFObj.SetActive(false);
				SetPowerupInfo(PowerupType.POWERUP_ENHANCE);
				break;
			// While the reply is pending, all three buttons are off so the picks cannot change.
			case PowerupStatus.WAITING_RESPONSE:
				targetButton.controlIsEnabled = false;
				materialButton.controlIsEnabled = false;
				powerupButton.controlIsEnabled = false;
				canPowerupObject.SetActive(false);

				targetButtonEFObj.SetActive(false);
				materialButtonEFObj.SetActive(false);
				SetPowerupInfo(PowerupType.POWERUP_TARGET);
				break;
		}	
	}

	public override void hide()
	{
		// Picks are dropped before hiding, so the tab comes back with nothing chosen.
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

		// Input delegates are detached before the button references are dropped.
		targetButton.RemoveInputDelegate(OnTargetButton);
		targetButton = null;
		materialButton.RemoveInputDelegate(OnMaterialButton);
		materialButton = null;
		powerupButton.RemoveInputDelegate(OnPowerupButton);
		powerupButton = null;

		base.destroy();
	}

	private void ToInitState()
	{
		m_targetUnit = null;
		m_materialUnit = null;
		status = PowerupStatus.NO_SELECTION;
		update();
	}

	private void OnTargetButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// Once anything is picked, tapping the target slot throws away both target and material;
		// the same path runs when the current target is tapped in the list.
		if(status == PowerupStatus.NO_SELECTION)
			return;

		ToInitState();
	}

	public void OnMaterialButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// From FULL_SELECTION this clears only the material and goes back to choosing one; in
		// ONLY_TARGET_SELECTION it does nothing.
		if (status == PowerupStatus.ONLY_TARGET_SELECTION)
			return;

		m_materialUnit = null;
		status = PowerupStatus.ONLY_TARGET_SELECTION;			
		Game.twSound.SE_Play("UI_Button_Click", false);
		update();
	}

	public void OnPowerupButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.twSound.SE_Play("UI_Button_Choose", false);

		// A player who is short of gold gets a two-button notice, and its callback opens the gold
		// tab of the shop; nothing else happens on this tap.
		if (UserStat.MyStat.Gold < m_expectedCost)
		{
			string messageTextID = "Common_GuideNeedGold";
			string no = "Common_No";
			string yes = "Common_Yes";
			GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", messageTextID, no, yes, delegate
			{
				GameUI.Instance.OpenShop_GoldTap_Button();
			});
			return;
		}

		// The material leaves its assist team before the confirmation popup opens.
		if (m_materialUnit.IsExistInAssistParty())
		{
			Game.exploreSet.RemoveUserBattleTeamState(m_materialUnit.id, null);
		}
		
		(parentTabPanel as HeroPowerupTabPanel).UnitList.PrevScrollPosition = (parentTabPanel as HeroPowerupTabPanel).UnitList.scrollList.ScrollPosition;
		// The confirmation popup gets target, material and cost, and calls OnExecutePowerup to go
		// on.
		PowerUpPopupState popState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POWERUP_POPUP) as PowerUpPopupState;
		popState.ShowPopup(m_targetUnit, m_materialUnit, m_expectedCost, OnExecutePowerup);
	}

	private void OnExecutePowerup()
	{
		// A material that is still in a party is first removed locally, with the initial party
		// backed up, and the whole party list is sent to the server.
		if (m_materialUnit.IsExistInParty())
		{
			Game.partySet.backupInitialParty();
			Game.partySet.removeTargetUuid(m_materialUnit.id);
			
			bool isSendPacketPartyListSetting = false;
			List<Party> partys = Game.partySet.partyList;
			foreach (Party party in partys)
			{
				// Party resource ids are offset by one from the PartyType values; the main party,
				// if present, needs its unit entry redone.
				if (party.rsc_id - 1 == (int)PartySet.PartyType.Main)
				{
					isSendPacketPartyListSetting = true;
					break;
				}
			}

			// The main party's unit entry is redone only while the game is in its play state.
			if (isSendPacketPartyListSetting && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
			{
				Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
			}

			// The power-up itself waits for the party reply: the callback runs this method again,
			// and once IsExistInParty is false it takes the request path below.
			TWNetwork.RequestPacket("TWReqPartyListSetting", partys).callback_DealWithResp =
			(result) =>
			{	
				OnExecutePowerup();
			};
			return;
		}

        // The hero pub popup's returnHandler is set before the request goes out, so the reply is
        // handled by OnPowerUpResponse.
        long materialId = m_materialUnit.id;
        long unitId = m_targetUnit.id;
        HeroPubUIPopupState popState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        popState.returnHandler = OnPowerUpResponse;
        TWNetwork.RequestPacket("TWReqUnitPowerup", unitId, materialId);
		// The buttons stay disabled until OnPowerUpResponse resets the panel.
		status = PowerupStatus.WAITING_RESPONSE;
		update();
	}

	public void SetPowerUpUnit(TWUnitInstance unit)
	{
		if (unit == null)
			return;

		// A TAP pointer is built so the slot handlers' tap filter lets these calls through.
		POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);

		// Tapping a unit that is already picked acts like its slot: the target resets everything,
		// and the material is deselected.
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
			case PowerupStatus.NO_SELECTION:
				// A unit becomes the target only when IsFullPowerUp returns true; otherwise a
				// toast chosen by its purpose type explains the refusal, and nothing changes.
				if (!unit.IsFullPowerUp())
				{
					if (unit.purposeType == Unit.PurposeType.TRANSCENDENCE)	
					{
						GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
					}
					else if (unit.purposeType == Unit.PurposeType.SKILLPOWERUP)	
					{
						GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
					}
					else
					{
						GameUI.ToastPopupMessegeWithTextID("PowerupTabPanel_IsFullPowerUp");
					}
					return;
				}
				m_targetUnit = unit;
				status = PowerupStatus.ONLY_TARGET_SELECTION;
                Game.twSound.SE_Play("UI_Button_Click", false);
				break;

			// With a target chosen, the tapped unit is tried as material, replacing any earlier
			// material. The checks run in order, and the first one that fails shows its toast and
			// leaves the picks as they were.
			case PowerupStatus.ONLY_TARGET_SELECTION:
			case PowerupStatus.FULL_SELECTION:
				if (!m_targetUnit.IsFullPowerUp())
				{
					GameUI.ToastPopupMessegeWithTextID("PowerupTabPanel_AlreadyPowerMax");	
					return;
				}

				if (!m_targetUnit.Material_CanPowerup(unit))
				{
					if (unit.purposeType == Unit.PurposeType.TRANSCENDENCE)	GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
					else if (unit.purposeType == Unit.PurposeType.SKILLPOWERUP) GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
					else if (unit.purposeType == Unit.PurposeType.SACRIFICE)	GameUI.ToastPopupMessegeWithTextID("PowerupTabPanel_GuideMaterialCondition1");
					else GameUI.ToastPopupMessegeWithTextID("PowerupTabPanel_SelectHeroMoreThanLowerQuality");
					return;
				}


				if (UnitManager.TreasureMarked(unit.id))	
				{
					GameUI.ToastPopupMessege(LocalizedText.GetText("Common_IsLockUnit_PowerUp"));
					return;
				}

				if (UnitManager.IsLeaderUnit(unit.id))
				{
                    GameUI.ToastPopupMessege(LocalizedText.GetText("Common_IsLeaderExclude_PowerUp"));
					return;
				}

				// Heroes placed in the colosseum party cannot be used up.
				if (Game.partySet.isContainParty(PartySet.PartyType.COLOSSEUM, unit.id))
				{
					GameUI.ToastPopupMessegeWithTextID("Common_NotUseArenaDefenceHero");
					return;
				}

				if (unit.IsExistInAssistParty())
				{
					GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
					return;
				}

                
                m_materialUnit = unit;
                status = PowerupStatus.FULL_SELECTION;
                Game.twSound.SE_Play("UI_Button_Click", false);
				break;
		}

		// Reached after a successful pick, or in WAITING_RESPONSE, where no case matches and the
		// picks stay; either way the unit loses its new mark.
		if(Game.newUnitSet.Contains(unit))
		{
			Game.newUnitSet.Remove(unit);
		}

		update();
	}

	public void FilterPowerUpUnitList(UnitIcon icon)
	{
		// Icons without a unit keep their current marks.
		if (icon.GetUnit() == null)
		{
			return;
		}

		TWUnitInstance unit = icon.GetUnit();

		icon.MarkSelect(false);
		icon.MarkTarget(m_targetUnit == unit);
		icon.MarkMaterial(m_materialUnit == unit);
		icon.MarkLock(UnitManager.TreasureMarked(unit.id));
		icon.MarkUsing(unit.IsExistInParty(), unit.IsExistInAssistParty(), unit.IsExploring());
		// The new mark shows only for units in neither a party nor an assist party.
		icon.MarkNew(!unit.IsExistInParty() && !unit.IsExistInAssistParty() ? Game.newUnitSet.Contains(icon.GetUnit()) : false);
		icon.MarkRepresent(UnitManager.IsLeaderUnit(unit.id));
		switch (status)
		{
			case PowerupStatus.NO_SELECTION:
				// Before a target exists, icons that SetPowerUpUnit would refuse as target are
				// blinded.
				if (unit.IsFullPowerUp())
				{
					icon.SetBlind(false);
				}
				else
				{
					icon.SetBlind(true);
				}
				break;
			case PowerupStatus.WAITING_RESPONSE:
				icon.SetBlind(false);
				break;
			case PowerupStatus.ONLY_TARGET_SELECTION:
			case PowerupStatus.FULL_SELECTION:
				// An icon is blinded when any material check fails; these are the material checks
				// of SetPowerUpUnit, without its test of the target's own IsFullPowerUp.
				bool res = (m_targetUnit.Material_CanPowerup(unit) && !UnitManager.TreasureMarked(unit.id) && !UnitManager.IsLeaderUnit(unit.id) && !Game.partySet.isContainParty(PartySet.PartyType.COLOSSEUM, unit.id) && !unit.IsExistInAssistParty()) ? false : true;
				icon.SetBlind(res);
				break;
		}
	}

	/// <summary>
	/// The reply to the power-up request: the picks are cleared, the panel starts over and the
	/// result screen shows the outcome (success, the unit, its stat gains).
	/// </summary>
	private void OnPowerUpResponse(object param)
	{
		ToInitState();

		Game.twSound.SE_Play("request05", false);

		// The used-up heroes leave the list when the hero pub comes back to the top.
		(GetParentPopup() as HeroPubUIPopupState).dirtyMark();

		// The reply must be this tuple of success flag, unit and stat dictionary; another type
		// makes the cast null and the reads below throw.
		NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>> result = param as NordaZa.Tuple<bool, TWUnitInstance, Dictionary<string, float>>;
		PowerUpUIPopupState resultState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POWERUP_UI) as PowerUpUIPopupState;
		resultState.isSuccess = result.Item1;
		resultState.unit = result.Item2;
		resultState.beforAndAfterStatus = result.Item3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POWERUP_UI);
	}

	/// <summary>
	/// The success box shows once target and material are both chosen, the growth box before
	/// that. The bonus rate shows only when there is one.
	/// </summary>
	private void SetPowerupInfo(PowerupType type)
	{
		transform.Find("02Info/01Powerup").gameObject.SetActive(type != PowerupType.POWERUP_TARGET);
		transform.Find("02Info/02Growup").gameObject.SetActive(type == PowerupType.POWERUP_TARGET);

		bonusText.gameObject.SetActive(bonusRate > 0);
		if (bonusRate > 0)
		{
			bonusText.Text = string.Format("+{0}%", bonusRate);
		}
	}
}
