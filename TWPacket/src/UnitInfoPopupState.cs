/*
 * Shows a unit's details in a popup: its icon, name, two active-skill icons and three
 * awakened-skill icons, where tapping a skill icon shows a toast. ShowDisplay stores the unit,
 * screen side, buy mode and callbacks on the shared sub-state object and pushes it. The setup
 * method reads these to place and fill the popup and to choose which buttons are visible. OK, the
 * backdrop and Close run endAction and then pop, while Buy runs selectedAction and leaves the
 * popup open. The removal method unhooks the handlers, clears the icons and disables placement.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class UnitInfoPopupState : PopupState
{
	/// <summary>
	/// Takes no arguments and returns nothing. It is used for both the closing callback and the Buy
	/// callback.
	/// </summary>
	public delegate void CloseAction();

	/// <summary>
	/// Size of the unit portrait, 135 wide by 132 high.
	/// </summary>
	private const float m_fIconWidth = 135f;

	private const float m_fIconHeight = 132f;

	private TWUnitInstance m_twUnitInstance;

	private PopupState.PopupPosition m_popupPositionType;

	private GameObject m_tweenParent;

	private bool m_bShowMode;

	private UIButton m_oCancelButton;

	private UIButton m_oOkButton;

	private UIButton m_oBuyButton;

	private bool m_bShowBuy;

	private UnitInfoPopupState.CloseAction m_endAction;

	/// <summary>
	/// Called by Buy, which only shows when showBuy is set.
	/// </summary>
	private UnitInfoPopupState.CloseAction m_selectedAction;

	private Vector3 m_nowPosition = Vector3.zero;

	/// <summary>
	/// This overload always sets selectedAction to null, so if showBuy is true here, Buy does
	/// nothing.
	/// </summary>
	public static void ShowDisplay(TWUnitInstance unit, PopupState.PopupPosition popupPositionType, bool showBuy, UnitInfoPopupState.CloseAction endAction)
	{
		UnitInfoPopupState subGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI) as UnitInfoPopupState;
		subGSO.m_twUnitInstance = unit;
		subGSO.m_popupPositionType = popupPositionType;
		subGSO.m_bShowBuy = showBuy;
		subGSO.m_endAction = endAction;
		subGSO.m_selectedAction = null;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI);
	}

	/// <summary>
	/// A call with only a unit uses PopupPosition.BUTTON. The setup method has no case for it, so
	/// it lands in the final branch and the popup is shown on the right.
	/// </summary>
	public static void ShowDisplay(TWUnitInstance unit, PopupState.PopupPosition popupPositionType = PopupState.PopupPosition.BUTTON, bool showBuy = false, UnitInfoPopupState.CloseAction endAction = null, UnitInfoPopupState.CloseAction selectedAction = null)
	{
		UnitInfoPopupState subGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI) as UnitInfoPopupState;
		subGSO.m_twUnitInstance = unit;
		subGSO.m_popupPositionType = popupPositionType;
		subGSO.m_bShowBuy = showBuy;
		subGSO.m_endAction = endAction;
		subGSO.m_selectedAction = selectedAction;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI);
	}

	/// <summary>
	/// Fills the popup with the unit of the last ShowDisplay: its icon, name, active skill and
	/// awakened skills, and wires OK and the backdrop to close it (running endAction) and, when
	/// showBuy is set, Buy to selectedAction beside a Close button. It is placed as
	/// EquipmentInfoPopupState places itself. It runs again when the popup comes back to the top.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		Transform popupUI = this.contents.transform;
		EZScreenPlacement placement = this.contents.GetComponent<EZScreenPlacement>();
		// Center anchors to the screen centre with no offset. Left anchors to the left edge and
		// moves the panel 550 inward. Every other value anchors to the right edge and moves it 550
		// inward, which is -550.
		if (this.m_popupPositionType == PopupState.PopupPosition.Center)
		{
			placement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER;
			popupUI.Find("Popup").localPosition = Vector3.zero;
		}
		else if (this.m_popupPositionType == PopupState.PopupPosition.Left)
		{
			placement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
			popupUI.Find("Popup").localPosition = new Vector3(550f, 0f, 0f);
		}
		else
		{
			placement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
			popupUI.Find("Popup").localPosition = new Vector3(-550f, 0f, 0f);
		}
		// This is turned off again in the removal method, so each showing applies its own
		// alignment.
		placement.enabled = true;
		UnitIcon unitIcon = popupUI.Find("Popup/01Icon/UnitFrame").GetComponent<UnitIcon>();
		unitIcon.SetUnit(this.m_twUnitInstance);
		unitIcon.SetSize(m_fIconWidth, m_fIconHeight);
		popupUI.Find("Popup/00Title_Name").GetComponent<SpriteText>().Text = this.m_twUnitInstance.rsc_master.name;
		// Index i from 0 to 1 maps to children "1" and "2", and GetActiveSkill gets the same i.
		// The awakened loop below maps j from 0 to 2 to children "1" through "3".
		for (int i = 0; i < 2; i++)
		{
			UIButton skillButton = popupUI.Find("Popup/02Text/04SkillIcon/" + (i + 1)).GetComponent<UIButton>();
			SkillIcon skillIcon = skillButton.GetComponent<SkillIcon>();
			skillIcon.SetSkill(this.m_twUnitInstance.GetActiveSkill(i));
			// Storing the SkillIcon in Data lets one shared handler tell which icon was pressed.
			skillButton.Data = skillIcon;
			skillButton.SetInputDelegate(new EZInputDelegate(this.SkillIconInputDelegate));
		}
		for (int j = 0; j < 3; j++)
		{
			UIButton awakenButton = popupUI.Find("Popup/02Text/05AwakenIcon/" + (j + 1)).GetComponent<UIButton>();
			SkillIcon awakenIcon = awakenButton.GetComponent<SkillIcon>();
			awakenIcon.SetSkill(this.m_twUnitInstance.GetAwakenedSkill(j));
			awakenButton.Data = awakenIcon;
			awakenButton.SetInputDelegate(new EZInputDelegate(this.AwakenIconInputDelegate));
		}
		this.m_oOkButton = popupUI.Find("Popup/03Button_Ok").GetComponent<UIButton>();
		this.m_oOkButton.SetInputDelegate(new EZInputDelegate(this.OkButtonInputDelegate));
		// In buy mode OK is hidden while Close and Buy are shown, and the reverse otherwise. The
		// backdrop closes the popup in both modes.
		this.m_oOkButton.gameObject.SetActive(!this.m_bShowBuy);
		popupUI.Find("Popup/BACK_CLICK").GetComponent<UIButton>().SetInputDelegate(new EZInputDelegate(this.OkButtonInputDelegate));
		this.m_oCancelButton = popupUI.Find("Popup/05Button_Cancel").GetComponent<UIButton>();
		this.m_oCancelButton.SetInputDelegate(new EZInputDelegate(this.OkButtonInputDelegate));
		this.m_oCancelButton.gameObject.SetActive(this.m_bShowBuy);
		this.m_oBuyButton = popupUI.Find("Popup/04Button_Buy").GetComponent<UIButton>();
		this.m_oBuyButton.SetInputDelegate(new EZInputDelegate(this.BuyButtonInputDelegate));
		this.m_oBuyButton.gameObject.SetActive(this.m_bShowBuy);
	}

	/// <summary>
	/// Writes the fixed labels for the stats, the two skill headers and the three buttons from
	/// their text IDs.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(this.contents.transform, "Popup/02Text/01Att", "Common_AttackPoint", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/02Text/02Def", "Common_DefencePoint", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/02Text/03HP", "Common_HelathPoint", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/02Text/04Skill_Title", "Common_Skill", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/02Text/05Awaken_Title", "Common_AwakenSkill", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/05Button_Cancel/Text", "Common_Close", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/03Button_Ok/Text", "Common_Confirm", new object[0]);
		Util.SetLocalize(this.contents.transform, "Popup/04Button_Buy/Text", "Common_Buy", new object[0]);
	}

	/// <summary>
	/// Releases the unit portrait, detaches the skill, awakened, OK and backdrop handlers, and
	/// empties each icon and its Data.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		UnitIcon component = this.contents.transform.Find("Popup/01Icon/UnitFrame").GetComponent<UnitIcon>();
		component.Clear();
		component.ReleaseObject();
		for (int i = 0; i < 2; i++)
		{
			UIButton component2 = this.contents.transform.Find("Popup/02Text/04SkillIcon/" + (i + 1)).GetComponent<UIButton>();
			component2.RemoveInputDelegate(new EZInputDelegate(this.SkillIconInputDelegate));
			component2.Data = null;
			SkillIcon component3 = component2.GetComponent<SkillIcon>();
			component3.Clear();
		}
		for (int j = 0; j < 3; j++)
		{
			UIButton component4 = this.contents.transform.Find("Popup/02Text/05AwakenIcon/" + (j + 1)).GetComponent<UIButton>();
			component4.Data = null;
			component4.RemoveInputDelegate(new EZInputDelegate(this.AwakenIconInputDelegate));
			SkillIcon component5 = component4.GetComponent<SkillIcon>();
			component5.Clear();
		}
		SkillIcon component6 = this.contents.transform.Find("Popup/02Text/04SkillIcon/3").GetComponent<SkillIcon>();
		component6.Clear();
		UIButton button = this.contents.transform.Find("Popup/03Button_Ok").GetComponent<UIButton>();
		button.RemoveInputDelegate(new EZInputDelegate(this.OkButtonInputDelegate));
		button = this.contents.transform.Find("Popup/BACK_CLICK").GetComponent<UIButton>();
		button.RemoveInputDelegate(new EZInputDelegate(this.OkButtonInputDelegate));
		EZScreenPlacement placement = this.contents.GetComponent<EZScreenPlacement>();
		placement.enabled = false;
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		// Turns the play-state GUI and the info UI back on only when the hero pub state is stacked
		// and exactly two sub-states are on the stack.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
		{
			if (Game.CountSubGameStateStack == 2)
			{
				GameUI.SetActiveGUI_ON_PLAY_STATE(true);
				GameUI.SetVisibleInfoUI(true, false);
			}
		}
	}

	private void OkButtonInputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// Unlike the other popups, this one calls the end action before it pops itself.
		if (this.m_endAction != null)
		{
			this.m_endAction();
		}
		Game.PopSubGameState(false);
	}

	/// <summary>
	/// A skill icon (its SkillIcon is the button's Data) tells the skill's name and description in a
	/// toast.
	/// </summary>
	private void SkillIconInputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		SkillIcon icon = (ptr.targetObj as UIButton).Data as SkillIcon;
		GarsaTo.ActiveSkill skill = (icon != null) ? icon.GetSkill() as GarsaTo.ActiveSkill : null;
		if (skill != null)
		{
			SkillInfoToastPopup.ShowSkillInfoToastPopup(Util.Concat(skill.__NAME, "\n", skill.description), icon.IconName, GarsaTo.TWGoodsType.Type.None, 0);
		}
	}

	/// <summary>
	/// An awakening icon works as a skill icon.
	/// </summary>
	private void AwakenIconInputDelegate(ref POINTER_INFO ptr)
	{
		SkillIconInputDelegate(ref ptr);
	}

	private void BuyButtonInputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// Buy does not pop the popup. It stays open until selectedAction or a closing button
		// removes it.
		if (this.m_selectedAction != null)
		{
			this.m_selectedAction();
		}
	}
}
