/*
 * Fills the hero information sub-tab with the unit currently selected in the parent
 * HeroManageTabPanel, and handles that tab's leader, lock, sell, review and model-preview buttons.
 * init must run first: it resolves every child widget by path and attaches the button delegates,
 * and destroy detaches them again. open shows the right-hand controls only in the player's own
 * scope and then calls update, which redraws from SelectedUnit. The leader and lock handlers wait
 * 0.1 s, read the toggle state, apply it through UnitManager and refresh the hero pub list, while
 * the sell handler goes through a chain of refusals before starting the sale popup.
 */
using UnityEngine;
using System.Linq;
using GarsaTo;

public class HeroInfoTabPanel : AbstractTabPanel
{
	// 현재 선택된 유닛 정보 가져오기
	UnitScrollList UnitList{
		get{ return ((HeroManageTabPanel)parentTabPanel).UnitList; }
	}
	TWUnitInstance SelectedUnit{
		get{ return ((HeroManageTabPanel)parentTabPanel).SelectedUnit; }
	}

	/// <summary>
	/// The widget fields below are resolved in init from fixed child paths and set back to null in
	/// destroy.
	/// </summary>
	private UnitIcon unitIcon;
	private SpriteText nameText;
	private SpriteText starText;
	
	private UIProgressBar expProgressbar;
	private SpriteText expText;
	
	private Transform m_classIcon;
	private SpriteText typeText;

	private SpriteText lvText;
	private SpriteText lvMaxText;
	private SpriteText attText;
	private SpriteText attPlusText;
	private SpriteText defText;
	private SpriteText defPlusText;
	private SpriteText hpText;
	private SpriteText hpPlusText;
	
	private SpriteText spdText;
	private SpriteText spdPlusText;
	private SpriteText criticalText;
	private SpriteText criticalPlusText;
	private SpriteText criDmgText;
	private SpriteText criDmgPlusText;
	private SpriteText ignDefText;
	private SpriteText ignDefPlusText;
	private SpriteText accText;
	private SpriteText accPlusText;
	private SpriteText dodgeText;
	private SpriteText dodgePlusText;
	
	private GameObject modelViewObj;
	private SpriteText modelNameText;
	private SpriteText modelStarText;
	private Transform modelParentTrans;
	/// <summary>
	/// The preview model shown in the popup; OnDetailButton replaces it and OnModelCloseButton
	/// clears it.
	/// </summary>
	private UnitActor m_actor;
	
	private UIButton modelCloseButton;
	private UIButton detailButton;
	private UIStateToggleBtn representButton;
	private UIStateToggleBtn lockButton;
	private UIButton sellButton;
	private UIButton reviewButton;
	
	// ToggleBtn 상태의 이름
	private readonly string ON_STATE="On";
	/// <summary>
	/// These must match the state names set up on the toggle buttons, because update writes them
	/// and the delayed handlers compare StateName against them.
	/// </summary>
	private readonly string OFF_STATE="Off";

	/// <summary>
	/// A missing child path makes transform.Find return null, and the chained GetComponent call
	/// then throws, so the prefab layout has to match these strings exactly.
	/// </summary>
	public override void init (AbstractTabPanel parent)
	{
		base.init(parent);

		unitIcon = transform.Find("01HeroInfo/Hero_Icon").GetComponent<UnitIcon>();
		unitIcon.SetUseObjectPool(false);
		nameText = transform.Find("01HeroInfo/Name_Text").GetComponent<SpriteText>();
		starText = transform.Find("01HeroInfo/Star_Text").GetComponent<SpriteText>();

		expProgressbar = transform.Find("01HeroInfo/GaugeBar").GetComponent<UIProgressBar>();
		expText = transform.Find("01HeroInfo/GaugeBar/EXP_TextNum").GetComponent<SpriteText>();

		m_classIcon = transform.Find("01HeroInfo/01ClassIcon");
		typeText = transform.Find("01HeroInfo/Class_Text").GetComponent<SpriteText>();

		lvText = transform.Find("02DefaultInfo/00Level_Num").GetComponent<SpriteText>();
		lvMaxText = transform.Find("02DefaultInfo/00Level_Max").GetComponent<SpriteText>();
		attText = transform.Find("02DefaultInfo/01ATT_Num").GetComponent<SpriteText>();
		attPlusText = transform.Find("02DefaultInfo/01ATT_Num+").GetComponent<SpriteText>();
		defText = transform.Find("02DefaultInfo/02DEF_Num").GetComponent<SpriteText>();
		defPlusText = transform.Find("02DefaultInfo/02DEF_Num+").GetComponent<SpriteText>();
		hpText = transform.Find("02DefaultInfo/03HP_Num").GetComponent<SpriteText>();
		hpPlusText = transform.Find("02DefaultInfo/03HP_Num+").GetComponent<SpriteText>();
		
		spdText = transform.Find("03SpecialInfo/01Speed_Num").GetComponent<SpriteText>();
		spdPlusText = transform.Find("03SpecialInfo/01Speed_Plus").GetComponent<SpriteText>();
		criticalText = transform.Find("03SpecialInfo/02Critical_Num").GetComponent<SpriteText>();
		criticalPlusText = transform.Find("03SpecialInfo/02Critical_Plus").GetComponent<SpriteText>();
		criDmgText = transform.Find("03SpecialInfo/03Damage_Num").GetComponent<SpriteText>();
		criDmgPlusText = transform.Find("03SpecialInfo/03Damage_Plus").GetComponent<SpriteText>();
		ignDefText = transform.Find("03SpecialInfo/04Penetrate_Num").GetComponent<SpriteText>();
		ignDefPlusText = transform.Find("03SpecialInfo/04Penetrate_Plus").GetComponent<SpriteText>();
		accText = transform.Find("03SpecialInfo/05Hit_Num").GetComponent<SpriteText>();
		accPlusText = transform.Find("03SpecialInfo/05Hit_Plus").GetComponent<SpriteText>();
		dodgeText = transform.Find("03SpecialInfo/06Dodge_Num").GetComponent<SpriteText>();
		dodgePlusText = transform.Find("03SpecialInfo/06Dodge_Plus").GetComponent<SpriteText>();
		
		modelViewObj = transform.Find("05Popup_UnitModel") .gameObject;
		modelNameText=transform.Find("05Popup_UnitModel/01Title/01Text").GetComponent<SpriteText>();
		modelStarText=transform.Find("05Popup_UnitModel/01Title/02Text_Star").GetComponent<SpriteText>();
		
		modelParentTrans = transform.Find("05Popup_UnitModel/03Model");
		modelCloseButton = transform.Find("05Popup_UnitModel/02Cancel_Button").GetComponent<UIButton>();
		// The close button only hides the popup and releases the actor; the popup object itself
		// stays in the hierarchy.
		modelCloseButton.SetInputDelegate(OnModelCloseButton);

		//	모델 썸네일 끄기
		if (m_actor!=null)
		{
			Game.ClearUnitActor(m_actor,false);
			Util.SetLocalizeText(modelNameText,string.Empty);
			Util.SetLocalizeText(modelStarText,string.Empty);
			modelParentTrans = transform.Find("05Popup_UnitModel/03Model");
			modelViewObj.SetActive(false);
		}

		detailButton = transform.Find("01HeroInfo/HeroPreview").GetComponent<UIButton>();
		detailButton.SetInputDelegate(OnDetailButton);
		representButton = transform.Find("04Right_Controls/Represent_Button").GetComponent<UIStateToggleBtn>();
		representButton.SetInputDelegate(OnRepresentButton);
		lockButton = transform.Find("04Right_Controls/Lock_Button").GetComponent<UIStateToggleBtn>();
		lockButton.SetInputDelegate(OnLockButton);
		sellButton = transform.Find("04Right_Controls/Sell_Button").GetComponent<UIButton>();
		sellButton.SetInputDelegate(OnSellButton);
		reviewButton = transform.Find("04Right_Controls/Review_Button").GetComponent<UIButton>();
		reviewButton.SetInputDelegate(OnReviewButton);
	}
	
	public override void SetUIText ()
	{
		// Only fixed labels are set here; the per-unit values are written by update.
		Util.SetLocalize(transform,"01HeroInfo/EXP_Text","Common_ExperiencePoint", new object[0]);
		
		Util.SetLocalize(transform,"01HeroInfo/00Title/01Text","Common_DefaultInfo", new object[0]);
		Util.SetLocalize(transform,"02DefaultInfo/00Level","Common_Level", new object[0]);
		Util.SetLocalize(transform,"02DefaultInfo/01ATT","Common_AttackPoint", new object[0]);
		Util.SetLocalize(transform,"02DefaultInfo/02DEF","Common_DefencePoint", new object[0]);
		Util.SetLocalize(transform,"02DefaultInfo/03HP","Common_HelathPoint", new object[0]);
		
		Util.SetLocalize(transform,"03SpecialInfo/01Speed","Common_AttackSpeed", new object[0]);
		Util.SetLocalize(transform,"03SpecialInfo/02Critical","Common_CriticalRate", new object[0]);
		Util.SetLocalize(transform,"03SpecialInfo/03Damage","Common_AddCiriticalRate", new object[0]);
		Util.SetLocalize(transform,"03SpecialInfo/04Penetrate","Common_IgnoreDefence", new object[0]);
		Util.SetLocalize(transform,"03SpecialInfo/05Hit","Common_HitRate", new object[0]);
		Util.SetLocalize(transform,"03SpecialInfo/06Dodge","Common_EvasionRate", new object[0]);
		
		Util.SetLocalize(transform,"05Popup_UnitModel/02Cancel_Button/Text","Common_Close", new object[0]);
	}

	public override void open (){
		base.open();
		
		// The leader, lock, sell and review controls are shown only for the player's own heroes.
		transform.Find("04Right_Controls").gameObject.SetActive(TWSocial.isMyScope);
		
		// update runs after the controls' visibility is set, so the toggles also get their states
		// while hidden in another player's scope.
		update();
	}
	
	public override void hide (){
		base.hide();
	}

	/// <summary>
	/// unitIcon is cleared before its reference is dropped, and every button delegate is removed
	/// before the button is nulled, so no handler can reach this panel after destroy; base.destroy
	/// runs last.
	/// </summary>
	public override void destroy ()
	{
		unitIcon.Clear();
		unitIcon=null;
		nameText=null;
		starText=null;

		expProgressbar=null;
		expText=null;

		typeText=null;

		lvText=null;
		lvMaxText=null;
		attText=null;
		attPlusText=null;
		defText=null;
		defPlusText=null;
		hpText=null;
		hpPlusText=null;
		
		spdText=null;
		spdPlusText=null;
		criticalText=null;
		criticalPlusText=null;
		criDmgText=null;
		criDmgPlusText=null;
		ignDefText=null;
		ignDefPlusText=null;
		accText=null;
		accPlusText=null;
		dodgeText=null;
		dodgePlusText=null;
		
		modelNameText=null;
		modelStarText=null;

		modelCloseButton.RemoveInputDelegate(OnModelCloseButton);
		modelCloseButton=null;

		representButton.RemoveInputDelegate(OnRepresentButton);
		representButton=null;
		lockButton.RemoveInputDelegate(OnLockButton);
		lockButton=null;
		sellButton.RemoveInputDelegate(OnSellButton);
		sellButton=null;
		detailButton.RemoveInputDelegate(OnDetailButton);
		detailButton=null;
		reviewButton.RemoveInputDelegate(OnReviewButton);
		reviewButton=null;

		base.destroy();
	}
	
	private void OnRepresentButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		
		// Units of the two leader-kill purpose types are refused with a toast before any state is
		// read or changed.
		if(SelectedUnit.rsc_master.purpose_type == Unit.PurposeType.KINGDOM_LEADER_KILL){
			GameUI.ToastPopupMessegeWithTextID("Common_CannotUseLeaderTranscendMonster",0);
			return;
		}
		else if(SelectedUnit.rsc_master.purpose_type == Unit.PurposeType.KINGDOM_LEADER_KILL_OVERDRIVE){
			GameUI.ToastPopupMessegeWithTextID("Common_CannotUseLeaderSkillpowerupMonster",0);
			return;
		}
		
		// The state is read 0.1 s after the tap, not at tap time. If the button is On at that
		// point the unit becomes the leader; otherwise (the leader was tapped) the button is forced On.
		GameUI.Instance.DelayedAction(() => 
		{
			// The handler does not choose the toggle's new state itself; it relies on the button
			// having switched during the 0.1 s delay.
			if (representButton.StateName == ON_STATE) {
				// 대표설정
				UnitManager.SetEmperor(SelectedUnit.id);
			} else {
				representButton.SetToggleState(ON_STATE);
			}
			
			// 딜레이 후 정렬을 위해. list 초기화
			var ps = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
			// Requires the hero pub popup sub-state to exist as a HeroPubUIPopupState; otherwise
			// ps is null and this call throws.
			ps.updateList_();

			Game.twSound.SE_Play("UI_Button_Choose", false);
		},0.1f);
	}
	
	/// <summary>
	/// After the same 0.1 s delay, the toggle's state becomes the flag for BlockSellTreasure: On
	/// passes true and Off passes false, for the selected unit's id.
	/// </summary>
	private void OnLockButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		GameUI.Instance.DelayedAction(() => 
		{
			UnitManager.BlockSellTreasure(SelectedUnit.id, lockButton.StateName == ON_STATE);
			
			// 딜레이 후 정렬을 위해. list 초기화
			var ps = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
			ps.updateList_();
		},0.1f);
	}
	
	/// <summary>
	/// Repeated taps while the popup is open do nothing, so only one preview actor exists at a
	/// time.
	/// </summary>
	private void OnDetailButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		if (modelViewObj.activeSelf) {
			return;
		}
		
		modelViewObj.SetActive(true);
		
		// The popup title copies the text already drawn in the info area instead of reading it
		// again from the unit.
		Util.SetLocalizeText(modelNameText, nameText.Text);
		Util.SetLocalizeText(modelStarText, starText.Text);
		Game.ClearUnitActor(m_actor,false);
		// Any previous actor is cleared before a new one is built from the unit's resource id; if
		// the builder returns null, the popup stays open with its titles but no model.
		m_actor = TWUnitInstance.MakeHeroSmallActorDisplayer(SelectedUnit.rsc_id, UnitActor.SETTING_TYPE.FRIEND, false);
		
		if(m_actor != null)
		{
			// The model plays its wait animation and sits under the popup's model anchor at local
			// position (0, 0, -10).
			TPOCharAnimation m_ca = m_actor.GetCA();
			m_ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.WAIT;
			m_actor.gameObject.name = "actor";
			m_actor.transform.parent = modelParentTrans;
			m_actor.transform.localPosition = new Vector3(0,0,-10);
			
			UnitEffect effect_manager = m_actor.gameObject.GetComponentInChildren<UnitEffect>();
			// The aura is set only when the model has a UnitEffect among its children, using the
			// unit's legend-acquisition flag and growth level.
			if (effect_manager != null) 
			{
				if (SelectedUnit != null) 
				{ 
					effect_manager.SetAuraShow(SelectedUnit.IsCanLegendAcquisition(), SelectedUnit.GetGrowthLevel());
				}
			} 
		}
	}
	
	private void OnSellButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		// The checks run in order and the first one that matches shows its notice and stops:
		// grades 2, 10 and 11 first, then exploring, arena defence, locked and leader. A unit that
		// is both locked and the leader gets the lock notice.
		if (SelectedUnit.rsc_master.m_grade == 2)
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsLegendHero_Sell");
		}
		else if(SelectedUnit.rsc_master.m_grade == 10)
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsTranscendMonster_Sell");
		}
		else if(SelectedUnit.rsc_master.m_grade == 11)
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsSkillpowerupMonster_Sell");
		}
		else if(SelectedUnit.IsExploring())
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsExplorationHero_Sell");
		}
		else if(SelectedUnit.IsArenaDefenceUnit())
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsArenaDefenceHero_Sell");
		}
		else if(SelectedUnit.is_locked)
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsLockUnit_Sell");
		}
		else if(UnitManager.IsLeaderUnit(SelectedUnit.id))
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice","Common_IsLeaderExclude_Sell");
		}
		else
		{
			// The return handler is installed before the sale sub-state is pushed, so it is
			// already in place by the time the sale popup can return.
			GameUI.RemoveProcessPopup(SelectedUnit,()=>
			{
				var pop = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
				pop.returnHandler = delegate(object o) {
					// 마지막 페이지에서 판매했으면 인덱스-1
					int idx = UnitList.GetIndex(pop.forceUnitInstance);
					
					// The index is taken from the sold unit and then clamped, e.g. the sold unit
					// at index 5 with 5 units left becomes 4, the new last slot.
					if (idx == UnitManager.CountTotal) idx--;
					
					// The forced selection is cleared and the states are closed before update, so
					// update runs against the state left after the sale.
					pop.forceUnitInstance = null;
					pop.SelectedUnit_freeObject();
					pop.CloseAllState();
					update();
					
					// An icon is tapped only while units remain, so an empty list gets no
					// selection.
					if (UnitManager.CountTotal > 0)
					{
						UnitList.TapIconAt(idx);
					}
				};
				
				Game.PushSubGameState (Game.SUB_GAME_STATE.SUBSTATE_SALE_POPUP);
				var _sip = Game.SubGameStateOBJECT as SalePopupState;
				
				// If the top sub-state is not a SalePopupState, nothing more happens; no target,
				// scroll position or sound is set.
				if(_sip == null)
					return;
				
				_sip.SetTargetUnitInfo(SelectedUnit,null);
				
				// Saves the list's scroll offset so the list can later return to the same place.
				UnitList.PrevScrollPosition = UnitList.scrollList.ScrollPosition;
				Game.twSound.SE_Play("UI_Button_Choose", false);
			});
		}
	}
	
	private void OnReviewButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		UnitReviewPopupState.ShowPopup(SelectedUnit);
		Game.twSound.SE_Play("UI_Button_Click", false);
	}
	
	/// <summary>
	/// Reverses OnDetailButton: the actor is released and set to null, the titles are emptied and
	/// the popup is hidden, so the next detail tap builds a fresh model.
	/// </summary>
	private void OnModelCloseButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		Game.ClearUnitActor(m_actor,false);
		m_actor = null;
		Util.SetLocalizeText(modelNameText,string.Empty);
		Util.SetLocalizeText(modelStarText,string.Empty);
		modelParentTrans = transform.Find("05Popup_UnitModel/03Model");
		modelViewObj.SetActive(false);
	}

	/// <summary>
	/// Shows the unit's icon, level against its maximum, and its progress through the current
	/// level's experience; with no unit nothing changes.
	/// </summary>
	public override void update()
	{
		TWUnitInstance unit = SelectedUnit;
		if (unit == null)
			return;
		unitIcon.SetUnit(unit);
		// These toggle states are the values the leader and lock handlers read back after their
		// delay.
		representButton.SetToggleState(UnitManager.IsLeaderUnit(unit.id) ? ON_STATE : OFF_STATE);
		lockButton.SetToggleState(unit.is_locked ? ON_STATE : OFF_STATE);
		lvText.Text = unit.level.ToString();
		lvMaxText.Text = "/" + unit.unit_max_lv.ToString();
		// Experience is measured from the start of the current level. For example, start 100, max
		// 300 and exp 250 give range 200 and now 150, so the bar shows 0.75 and the text
		// "150/200". A range of zero or less shows a full bar and avoids dividing by zero.
		int expRange = unit.lv_max_exp - unit.lv_start_exp;
		int expNow = unit.unit_exp - unit.lv_start_exp;
		expProgressbar.Value = (expRange > 0) ? (float)expNow / expRange : 1f;
		expText.Text = string.Format("{0}/{1}", expNow, expRange);
	}
}
