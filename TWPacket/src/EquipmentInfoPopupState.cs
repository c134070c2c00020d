/*
 * Fills and shows a popup describing one equipment item. Show stores the item, placement and close
 * callbacks on the shared sub-state object from Game, then pushes that sub-state.
 * __n4bf5122f344554c53bde2ebb then positions the popup, wires its buttons, and writes the icon,
 * name, option rows and socket jewels. Because the same object is reused, each Show call
 * overwrites the fields the build reads. OnDestroyPopup clears the icons and removes the input
 * delegates that the build registered.
 */
using UnityEngine;
using GarsaTo;

public class EquipmentInfoPopupState : PopupState
{
    /// <summary>
    /// Parameterless callback run by a button tap on the popup.
    /// </summary>
    public delegate void CloseAction();

	/// <summary>
	/// Side length for the equipment icon; jewel icons use 37 less, so 98.
	/// </summary>
	private const float GRID_SIZE = 135;

	private TWEquipmentInstance m_EquipmentInfo = null;
	private PopupPosition       m_PopupPosition = PopupPosition.Center;

	private bool				m_MouseRightButtonDown = false;

	private Vector3				m_AnchorOffset = Vector3.zero;

	private UIButton			m_CloseButton;
	private UIButton			m_GoShopButton;
	private UIButton			m_TreatButton;

	/// <summary>
	/// okCloseAction runs before the popup pops on Ok, Cancel or BACK_CLICK. A non-null
	/// cancelCloseAction switches the popup to the Cancel-plus-Buy layout and runs on a Buy tap.
	/// </summary>
	private CloseAction			okCloseAction;
	private CloseAction			cancelCloseAction;

	public static void Show(TWEquipmentInstance Model,
			PopupState.PopupPosition PopupPosition = PopupState.PopupPosition.Center,
			CloseAction okClose = null, CloseAction cancelClose = null)
	{
		EquipmentInfoPopupState eipGSO = (EquipmentInfoPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI);
		eipGSO.m_EquipmentInfo = Model;
		eipGSO.m_PopupPosition = PopupPosition;
		eipGSO.okCloseAction   = okClose;
		eipGSO.cancelCloseAction   = cancelClose;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI);
	}

	/// <summary>
	/// Same as the other overload, but it clears cancelCloseAction so a value left by an earlier
	/// call cannot bring back the two-button layout.
	/// </summary>
	public static void Show(TWEquipmentInstance Model,
			PopupState.PopupPosition PopupPosition = PopupState.PopupPosition.Center,
			CloseAction okClose = null)
	{
		EquipmentInfoPopupState eipGSO = (EquipmentInfoPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI);
		eipGSO.m_EquipmentInfo = Model;
		eipGSO.m_PopupPosition = PopupPosition;
		eipGSO.cancelCloseAction = null;
		eipGSO.okCloseAction   = okClose;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI);
	}

	override public void __n4bf5122f344554c53bde2ebb()
	{
		IsFullyLoaded = true;

		Transform PopupUI = contents.transform;
		PopupUI.gameObject.SetActive(true);

		EZScreenPlacement ezsp = PopupUI.GetComponent<EZScreenPlacement>();
		// Left and right placements anchor to that screen edge and shift the inner Popup 550 units
		// inward. Any value other than Center or Left takes the right-hand case.
		if (m_PopupPosition == PopupPosition.Center)
		{
			ezsp.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER;
			PopupUI.Find("Popup").localPosition = Vector3.zero;
		}
		else if (m_PopupPosition == PopupPosition.Left)
		{
			ezsp.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
			PopupUI.Find("Popup").localPosition = new Vector3(550.0f, 0.0f, 0.0f);
		}
		else
		{
			ezsp.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
			PopupUI.Find("Popup").localPosition = new Vector3(-550.0f, 0.0f, 0.0f);
		}
		ezsp.enabled = true;

		// Ok, BACK_CLICK and Cancel all route to Selection_OnInput, so a tap on any of them runs
		// okCloseAction and closes. Only Buy goes to HandleOnInput.
		UIButton Button = PopupUI.Find("Popup/05Button_Ok").GetComponent<UIButton>();
		Button.SetInputDelegate(Selection_OnInput);
		m_CloseButton = Button;

		Button = PopupUI.Find("Popup/BACK_CLICK").GetComponent<UIButton>();
		Button.SetInputDelegate(Selection_OnInput);

		Button = PopupUI.Find("Popup/04Button_Cancel").GetComponent<UIButton>();
		Button.SetInputDelegate(Selection_OnInput);
		m_GoShopButton = Button;

		Button = PopupUI.Find("Popup/03Button_Buy").GetComponent<UIButton>();
		Button.SetInputDelegate(HandleOnInput);
		m_TreatButton = Button;

		// All three buttons are hidden first because the reused object may still show the last
		// layout. Then either Cancel plus Buy (cancel callback given) or Ok alone is turned on.
		m_CloseButton.gameObject.SetActive(false);
		m_GoShopButton.gameObject.SetActive(false);
		m_TreatButton.gameObject.SetActive(false);

		if( cancelCloseAction != null )
		{
			m_GoShopButton.gameObject.SetActive(true);
			m_TreatButton.gameObject.SetActive(true);
		} else {
			m_CloseButton.gameObject.SetActive(true);
		}
	
		ItemIcon EquipIcon = PopupUI.Find("Popup/01Icon/EquipFrame").GetComponent<ItemIcon>();
		EquipIcon.SetItem(m_EquipmentInfo);
		EquipIcon.SetSize(GRID_SIZE, GRID_SIZE);
		EquipIcon.SetLayer(contents.layer);
		EquipIcon.MarkSocket(false);

		SpriteText Text = PopupUI.Find("Popup/00Title_Name").GetComponent<SpriteText>();
		Text.Text = m_EquipmentInfo.displayName;
		Text.Color = m_EquipmentInfo.GetColor();

		// There are three fixed rows named 01Option to 03Option, since {0:00} turns 1 into "01".
		// Row 0 shows BaseOption and rows 1 and 2 read optionList at the same index. With Count 2,
		// rows 0 and 1 are filled and row 2 is blanked.
		for (int i = 0; i < 3; ++i)
		{
			SpriteText OptionText = PopupUI.Find("Popup/02Text/" + string.Format("{0:00}", i+1) + "Option").GetComponent<SpriteText>();
			SpriteText OptionValue = PopupUI.Find("Popup/02Text/" + string.Format("{0:00}", i+1) + "Option_Num").GetComponent<SpriteText>();
			if (i < m_EquipmentInfo.optionList.Count)
			{
				EquipmentOption option;
				if (i==0) {
					option = m_EquipmentInfo.BaseOption;
				}else{
					option = m_EquipmentInfo.optionList[i];
				}

				Util.SetLocalizeText(OptionText, EquipmentOption.GetUiText(option.function));
				if (OptionValue != null)
				{
					// Rate functions get a percent sign: value 5 shows "+5%", otherwise "+5".
					if (EquipmentOption.IsRate(option.function))
					{
						OptionValue.Text = string.Format("+{0}%",option.value);
					} else {
						OptionValue.Text = string.Format("+{0}",option.value);
					}
					OptionValue.Color = TWEquipmentInstance.GetNumbColor();
				}
			} else {
				// Missing row objects are skipped rather than written.
				if (OptionText != null)
				{
					OptionText.Text = string.Empty;
				}
				if (OptionValue != null)
				{
					OptionValue.Text = string.Empty;
				}
			}
		}

		for (int i = 0; i < m_EquipmentInfo.socketCount; ++i)
		{
			ItemIcon jewelIcon = PopupUI.Find("Popup/02Text/jewelry0" + (i+1).ToString()).GetComponent<ItemIcon>();
			// Each socket gets a fresh jewel object that only selects its icon from the socket
			// shape. For example, a shape whose int value is 3 gives rsc_id 300.
			TWJewelInstance jewel = ScriptableObject.CreateInstance<TWJewelInstance>();
			// The cast binds before the multiply. The socket shape becomes an int and is then
			// scaled by 100.
			jewel.rsc_id = (int)m_EquipmentInfo.GetSocketShape(i)*100;
			jewelIcon.SetItem(jewel);
			// Jewel icons are drawn on Game.modelessUILayer, not contents.layer like the equipment
			// icon.
			jewelIcon.SetSize(GRID_SIZE-37, GRID_SIZE-37);
			jewelIcon.SetLayer(Game.modelessUILayer);
			jewelIcon.SetHidden(false);
			jewelIcon.MarkJewelLv(false);
		}

		m_MouseRightButtonDown = Input.GetMouseButton(0);

		RefreshUI();
	}

	/// <summary>
	/// Shows only the jewel slots the equipment has (of the four), and the socket label only when it
	/// has any.
	/// </summary>
	private void RefreshUI()
	{
		for (int i = 0; i < 4; ++i)
		{
			contents.transform.Find("Popup/02Text/jewelry0" + (i+1).ToString()).gameObject.SetActive(i < m_EquipmentInfo.socketCount);
		}
		contents.transform.Find("Popup/06Text_Soket").gameObject.SetActive(m_EquipmentInfo.socketCount > 0);
	}

	/* virtual */ public override void __n9d1e0e2d9459d06523ad13e2()
	{
		// Sets captions: Buy on the Buy button, Close on the Cancel button, Confirm on the Ok
		// button, plus the socket label.
		Util.SetLocalize(contents.transform, "Popup/03Button_Buy/Text",  "Common_Buy", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/04Button_Cancel/Text",  "Common_Close", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/05Button_Ok/Text",  "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/06Text_Soket",  "Common_JewelSocket", new object[0]);

	}

	/* virtual */ public override void OnDestroyPopup()
	{
		// Clears and releases the same icons the build filled. Jewel icons are handled only up to
		// socketCount, and all of them are skipped when no equipment is stored.
		ItemIcon EquipIcon = contents.transform.Find("Popup/01Icon/EquipFrame").GetComponent<ItemIcon>();
		EquipIcon.Clear();
		EquipIcon.ReleaseObject();
		if (m_EquipmentInfo != null)
		{
			for (int i = 0; i < m_EquipmentInfo.socketCount; ++i)
			{
				ItemIcon jewelIcon = contents.transform.Find("Popup/02Text/jewelry0" + (i+1).ToString()).GetComponent<ItemIcon>();
				jewelIcon.Clear();
				jewelIcon.ReleaseObject();
			}
		}

		Transform popupUI = contents.transform;
		UIButton Button = popupUI.Find("Popup/05Button_Ok").GetComponent<UIButton>();
		Button.RemoveInputDelegate(Selection_OnInput);

		Button = popupUI.Find("Popup/BACK_CLICK").GetComponent<UIButton>();
		Button.RemoveInputDelegate(Selection_OnInput);

		Button = popupUI.Find("Popup/04Button_Cancel").GetComponent<UIButton>();
		Button.RemoveInputDelegate(Selection_OnInput);

		Button = popupUI.Find("Popup/03Button_Buy").GetComponent<UIButton>();
		Button.RemoveInputDelegate(HandleOnInput);

		// Placement is switched off here; the build turns it back on after setting relativeTo.
		EZScreenPlacement ezsp = contents.GetComponent<EZScreenPlacement>();
		ezsp.enabled = false;
	}

	/* virtual */ public override void __ne52d9c508c502347344d8c07()
	{
		// The play-state GUI and info UI are turned back on only when the hero pub sub-state is
		// stacked and the stack holds exactly two sub-states.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
		{
			if (Game.CountSubGameStateStack == 2)
			{
				GameUI.SetActiveGUI_ON_PLAY_STATE(true);
				GameUI.SetVisibleInfoUI(true, false);
			}
		}
	}

	private void Selection_OnInput(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

		// The ok callback runs before the pop, while this popup is still on the stack.
		if(okCloseAction != null) {
			okCloseAction();
		}
		Game.PopSubGameState(false);
	}

	private void HandleOnInput(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

		// A Buy tap only runs the cancel callback; this handler does not pop the sub-state itself.
		if(cancelCloseAction != null) {
			cancelCloseAction();
		}
	}
}
