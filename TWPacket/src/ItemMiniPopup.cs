/*
 * Shows one item, handled as either equipment or a jewel, in a popup: its icon, its name, up to
 * three option rows and up to four jewel sockets, along with equip/unequip, powerup, sell and
 * close buttons. Awake finds the child widgets by fixed hierarchy paths and attaches a handler to
 * each button, and OnDestroy detaches them. ShowPopup stores the owning EquipmentTabPanel, the
 * item and an optional close callback, activates the object and calls UpdateUI. UpdateUI redraws
 * everything and picks which buttons to show from the tab's state and the item's mount state. Most
 * handlers pass the action on to the tab's MountItem, PowerupItem or SellItem after tutorial and
 * jewel-colour checks; a tap on an empty socket changes the tab's state and selected socket shape.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using NordaZa;

using GarsaTo;



public sealed partial class ItemMiniPopup : MonoBehaviour
{
	/// <summary>
	/// The owning tab, set by ShowPopup. UpdateUI and every handler read its state or call into it,
	/// so ShowPopup must have run before any of them.
	/// </summary>
	private EquipmentTabPanel parentTab;

	/// <summary>
	/// The item on display. Null means the popup is hidden, and UpdateUI then returns without
	/// drawing.
	/// </summary>
	private TWElementSO m_item;
	/// <summary>
	/// Run by OnCloseButton and then cleared, so it fires at most once for each ShowPopup.
	/// </summary>
	private Action m_closeCallback;

	private ItemIcon itemIcon;
	private SpriteText nameText;
	/// <summary>
	/// Three option rows, each a label text and a value text. SetMainInfo fills them in list order.
	/// </summary>
	private List<NordaZa.Tuple<SpriteText, SpriteText>> functionTotalTextList = new List<NordaZa.Tuple<SpriteText, SpriteText>>();
	/// <summary>
	/// Four sockets, each holding an empty-socket icon, a jewel icon, a jewel name text and two
	/// texts under Text_Legend. Index i belongs to the child "jewelry0" plus (i + 1).
	/// </summary>
	private List<NordaZa.Tuple<ItemIcon, ItemIcon, SpriteText, SpriteText, SpriteText>> jewelFunctionList = new List<NordaZa.Tuple<ItemIcon, ItemIcon, SpriteText, SpriteText, SpriteText>>();
	/// <summary>
	/// The "equip on" and "powerup on" markers for each socket, indexed like jewelFunctionList;
	/// SetJewelInfo switches both off.
	/// </summary>
	private List<NordaZa.Tuple<GameObject, GameObject>> jewelStateObjList = new List<NordaZa.Tuple<GameObject, GameObject>>();
	/// <summary>
	/// The jewelry_Info panel and its text_Legend_exp child; SetJewelInfo hides the panel.
	/// </summary>
	private NordaZa.Tuple<GameObject, GameObject> jewelExtendObj;

	private UIScrollList legendJewelOptionList;
	private SpriteText legendJewelOptionText;

	// Use this for initialization
	private void Awake()
	{
		// Every lookup uses a fixed child path. If a child is renamed in the hierarchy, Find
		// returns null and the chained GetComponent or gameObject access throws.
		this.itemIcon = base.transform.Find("EquipFrame").GetComponent<ItemIcon>();
		this.nameText = base.transform.Find("01Name").GetComponent<SpriteText>();
		// Rows 02, 03 and 04 become indices 0 to 2, and SetMainInfo puts options[i] in row i.
		this.functionTotalTextList.Add(new NordaZa.Tuple<SpriteText, SpriteText>(base.transform.Find("02Option").GetComponent<SpriteText>(), base.transform.Find("02Option_Num").GetComponent<SpriteText>()));
		this.functionTotalTextList.Add(new NordaZa.Tuple<SpriteText, SpriteText>(base.transform.Find("03Option").GetComponent<SpriteText>(), base.transform.Find("03Option_Num").GetComponent<SpriteText>()));
		this.functionTotalTextList.Add(new NordaZa.Tuple<SpriteText, SpriteText>(base.transform.Find("04Option").GetComponent<SpriteText>(), base.transform.Find("04Option_Num").GetComponent<SpriteText>()));
		// Sockets 01 to 04 become indices 0 to 3. SetJewelInfo and PlaySocketSelectedEffect
		// rebuild the child name from the index, so list order and child names must match.
		this.jewelFunctionList.Add(new NordaZa.Tuple<ItemIcon, ItemIcon, SpriteText, SpriteText, SpriteText>(base.transform.Find("jewelry01/BT_Frame/empty_socket").GetComponent<ItemIcon>(), base.transform.Find("jewelry01/BT_Frame/jewel_icon").GetComponent<ItemIcon>(), base.transform.Find("jewelry01/BT_Frame/text").GetComponent<SpriteText>(), base.transform.Find("jewelry01/BT_Frame/Text_Legend/text").GetComponent<SpriteText>(), base.transform.Find("jewelry01/BT_Frame/Text_Legend/text_Legend").GetComponent<SpriteText>()));
		this.jewelFunctionList.Add(new NordaZa.Tuple<ItemIcon, ItemIcon, SpriteText, SpriteText, SpriteText>(base.transform.Find("jewelry02/BT_Frame/empty_socket").GetComponent<ItemIcon>(), base.transform.Find("jewelry02/BT_Frame/jewel_icon").GetComponent<ItemIcon>(), base.transform.Find("jewelry02/BT_Frame/text").GetComponent<SpriteText>(), base.transform.Find("jewelry02/BT_Frame/Text_Legend/text").GetComponent<SpriteText>(), base.transform.Find("jewelry02/BT_Frame/Text_Legend/text_Legend").GetComponent<SpriteText>()));
		this.jewelFunctionList.Add(new NordaZa.Tuple<ItemIcon, ItemIcon, SpriteText, SpriteText, SpriteText>(base.transform.Find("jewelry03/BT_Frame/empty_socket").GetComponent<ItemIcon>(), base.transform.Find("jewelry03/BT_Frame/jewel_icon").GetComponent<ItemIcon>(), base.transform.Find("jewelry03/BT_Frame/text").GetComponent<SpriteText>(), base.transform.Find("jewelry03/BT_Frame/Text_Legend/text").GetComponent<SpriteText>(), base.transform.Find("jewelry03/BT_Frame/Text_Legend/text_Legend").GetComponent<SpriteText>()));
		this.jewelFunctionList.Add(new NordaZa.Tuple<ItemIcon, ItemIcon, SpriteText, SpriteText, SpriteText>(base.transform.Find("jewelry04/BT_Frame/empty_socket").GetComponent<ItemIcon>(), base.transform.Find("jewelry04/BT_Frame/jewel_icon").GetComponent<ItemIcon>(), base.transform.Find("jewelry04/BT_Frame/text").GetComponent<SpriteText>(), base.transform.Find("jewelry04/BT_Frame/Text_Legend/text").GetComponent<SpriteText>(), base.transform.Find("jewelry04/BT_Frame/Text_Legend/text_Legend").GetComponent<SpriteText>()));

		this.legendJewelOptionText = Util.GetChild<SpriteText>(this.transform, "jewelry_Info/OptionList/TextListItemContainer/Text");
		this.legendJewelOptionList = Util.GetChild<UIScrollList>(this.transform, "jewelry_Info/OptionList");

		this.jewelExtendObj = new NordaZa.Tuple<GameObject, GameObject>(base.transform.Find("jewelry_Info").gameObject, base.transform.Find("jewelry_Info/text_Legend_exp").gameObject);

		this.jewelStateObjList.Add(new NordaZa.Tuple<GameObject, GameObject>(base.transform.Find("jewelry01/BT_Frame/BT_Equip_on").gameObject, base.transform.Find("jewelry01/BT_Frame/BT_Powerup_on").gameObject));
		this.jewelStateObjList.Add(new NordaZa.Tuple<GameObject, GameObject>(base.transform.Find("jewelry02/BT_Frame/BT_Equip_on").gameObject, base.transform.Find("jewelry02/BT_Frame/BT_Powerup_on").gameObject));
		this.jewelStateObjList.Add(new NordaZa.Tuple<GameObject, GameObject>(base.transform.Find("jewelry03/BT_Frame/BT_Equip_on").gameObject, base.transform.Find("jewelry03/BT_Frame/BT_Powerup_on").gameObject));
		this.jewelStateObjList.Add(new NordaZa.Tuple<GameObject, GameObject>(base.transform.Find("jewelry04/BT_Frame/BT_Equip_on").gameObject, base.transform.Find("jewelry04/BT_Frame/BT_Powerup_on").gameObject));

		// Each socket gets two handlers: one on the close button of its BT_Setting menu, and one
		// on the BT_Frame itself for taps on the socket.
		UIButton component = base.transform.Find("jewelry01/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry01/BT_Frame").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));
		component = base.transform.Find("jewelry02/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry02/BT_Frame").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));
		component = base.transform.Find("jewelry03/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry03/BT_Frame").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));
		component = base.transform.Find("jewelry04/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry04/BT_Frame").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));

		// Button01 is equip/unequip, Button02 is powerup and Button03 is sell.
		component = base.transform.Find("Button01").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnEquipButton));
		component = base.transform.Find("Button02").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnPowerupButton));
		component = base.transform.Find("Button03").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnSellButton));

		component = base.transform.Find("ButtonClose").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnCloseButton));
	}

	/// <summary>
	/// Drops the cached references and detaches the handlers added in Awake. Each removal creates a
	/// new delegate for the same method on this instance, which is equal under delegate equality to
	/// the one added.
	/// </summary>
	private void OnDestroy()
	{
		this.nameText = null;
		this.itemIcon = null;
		this.functionTotalTextList.Clear();
		this.functionTotalTextList = null;
		this.jewelFunctionList.Clear();
		this.jewelFunctionList = null;
		this.jewelStateObjList.Clear();
		this.jewelStateObjList = null;
		this.jewelExtendObj = null;

		UIButton component = base.transform.Find("jewelry01/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry01/BT_Frame").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));
		component = base.transform.Find("jewelry02/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry02/BT_Frame").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));
		component = base.transform.Find("jewelry03/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry03/BT_Frame").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));
		component = base.transform.Find("jewelry04/BT_Setting/BT_Close").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketMenuCloseButton));
		component = base.transform.Find("jewelry04/BT_Frame").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSocketJewelButton));

		component = base.transform.Find("Button01").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnEquipButton));
		component = base.transform.Find("Button02").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnPowerupButton));
		component = base.transform.Find("Button03").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnSellButton));

		component = base.transform.Find("ButtonClose").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnCloseButton));
	}

	/// <summary>
	/// A null item is ignored: the popup stays as it was and parentTab is left unchanged.
	/// </summary>
	public void ShowPopup(EquipmentTabPanel parent, TWElementSO item, Action onClose = null)
	{
		if (item == null)
		{
			return;
		}

		// Assigned before UpdateUI runs, because UpdateUI reads the tab's state.
		this.parentTab = parent;

		this.gameObject.SetActive(true);

		m_item = item;
		m_closeCallback = onClose;

		UpdateUI();
	}

	/// <summary>
	/// Closes the popup; UpdateUI does nothing until the next ShowPopup.
	/// </summary>
	public void HidePopup()
	{
		m_item = null;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Redraws the icon, the text and the sockets, then chooses the buttons. It can run again on
	/// the same item to refresh after the tab changes.
	/// </summary>
	public void UpdateUI()
	{
		if (m_item == null)
		{
			return;
		}
		
		itemIcon.SetItem(null);
		itemIcon.SetItem(m_item);
		// The icon is drawn at 146x146 with its socket, jewel-level and powerup-level marks turned
		// off.
		itemIcon.SetSize(146f, 146f);
		itemIcon.MarkSocket(false);
		itemIcon.MarkJewelLv(false);
		itemIcon.MarkPowerupLv(false);

		SetMainInfo();
		SetJewelInfo();

		// In the DEFAULT_JEWEL state all three action buttons are hidden, so only the close button
		// is left.
		if (parentTab.state == EquipmentTabPanel.EquipmentTabState.DEFAULT_JEWEL)
		{
			//장비 착용, 끄기, 판매 버튼
			base.transform.Find("Button01").gameObject.SetActive(false);
			base.transform.Find("Button02").gameObject.SetActive(false);
			base.transform.Find("Button03").gameObject.SetActive(false);
		}
		else
		{
			//Powerup
			base.transform.Find("Button02").gameObject.SetActive(true);
			// Sell appears only for an item that is not mounted.
			if (m_item is TWEquipmentInstance)
			{
				TWEquipmentInstance equip = m_item as TWEquipmentInstance;
				
				//판매하기
				base.transform.Find("Button03").gameObject.SetActive(!equip.IsMounted);
			}
			else
			{
				TWJewelInstance jewel = m_item as TWJewelInstance;
				
				//판매하기
				base.transform.Find("Button03").gameObject.SetActive(!jewel.IsMounted);
			}

			//장비 착용, 끄기
			if (m_item is TWJewelInstance)
			{
				// The equip button is shown for a jewel only if it is not RAINBOW and the selected
				// equipment has a socket that fits it (index not -1).
				base.transform.Find("Button01").gameObject.SetActive((m_item as TWJewelInstance).color != Jewel.JEWEL_COLOR.RAINBOW
				 && (parentTab.GetSocketIndexOfSelectedEquipment(m_item as TWJewelInstance) != -1));
				// Hides the powerup button shown a few lines above for a RAINBOW jewel; other
				// jewels keep it.
				base.transform.Find("Button02").gameObject.SetActive(!((m_item as TWJewelInstance).color == Jewel.JEWEL_COLOR.RAINBOW));

				TWJewelInstance jewel = m_item as TWJewelInstance;
				// The label follows the jewel's mount state: a mounted jewel gets the unequip text
				// and an unmounted one the equip text.
				if (jewel.IsMounted)
				{
					base.transform.Find("Button01/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_UnEquipping");
				}
				else
				{
					base.transform.Find("Button01/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_Equip");
				}
			}
			else if(parentTab.equipedMiniPopup == this)
			{
				//장착
				if(parentTab.tempSelectedEquipment != null)
				{
					base.transform.Find("Button01").gameObject.SetActive(false);
				}
				else
				{		
					base.transform.Find("Button01").gameObject.SetActive(true);
					base.transform.Find("Button01/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_UnEquipping");
				}
			}
			else
			{
				//장착한상태보기
				if(parentTab.SelectedUnit.isMountedItem() == false)
				{
					base.transform.Find("Button01").gameObject.SetActive(false);
				}
				else
				{
					base.transform.Find("Button01").gameObject.SetActive(true);
					//장착상태
					base.transform.Find("Button01/Text").GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_Equip");
				}
			}
		}

		// The powerup and sell labels are set on every redraw; Button01's label is set only in the
		// branches above.
		Util.SetLocalize(this.transform, "Button02/Text", "Common_PowerUp", new object[0]);
		Util.SetLocalize(this.transform, "Button03/Text", "Common_Sell", new object[0]);
	}

	/// <summary>
	/// The name and the option rows: an equipment's options in order, a jewel's one option. Rows
	/// with no option are emptied.
	/// </summary>
	private void SetMainInfo()
	{
		this.nameText.Text = m_item.displayName;

		// For example, equipment with two options fills rows 0 and 1 and empties row 2, while a
		// jewel fills only row 0. Options past the third are not shown.
		List<EquipmentOption> options = new List<EquipmentOption>();
		if (m_item is TWEquipmentInstance)
		{
			options.AddRange((m_item as TWEquipmentInstance).optionList);
		}
		else if (m_item is TWJewelInstance)
		{
			options.Add((m_item as TWJewelInstance).option);
		}

		for (int i = 0; i < functionTotalTextList.Count; i++)
		{
			EquipmentOption option = (i < options.Count) ? options[i] : null;
			if (option == null || option.function == EquipmentOption.OPTION_FUNCTION_TYPE.NONE)
			{
				functionTotalTextList[i].Item1.Text = string.Empty;
				functionTotalTextList[i].Item2.Text = string.Empty;
				continue;
			}
			functionTotalTextList[i].Item1.Text = LocalizedText.GetText(EquipmentOption.GetUiText(option.function));
			// A rate function gets a percent sign: a value of 5 shows "+5%", and any other
			// function shows "+5".
			functionTotalTextList[i].Item2.Text = EquipmentOption.IsRate(option.function) ? string.Format("+{0}%", option.value) : string.Format("+{0}", option.value);
		}
	}

	/// <summary>
	/// The sockets of an equipment: an empty socket icon, or the jewel in it with its name. Sockets
	/// past the equipment's count, and all of them for a jewel, are hidden.
	/// </summary>
	private void SetJewelInfo()
	{
		// Null when the item is a jewel, which hides every socket below.
		TWEquipmentInstance equip = m_item as TWEquipmentInstance;
		for (int i = 0; i < jewelFunctionList.Count; i++)
		{
			GameObject socket = base.transform.Find("jewelry0" + (i + 1).ToString()).gameObject;
			// For example, with socketCount 2, jewelry01 and jewelry02 are shown and jewelry03 and
			// jewelry04 are hidden.
			if (equip == null || i >= equip.socketCount)
			{
				socket.SetActive(false);
				continue;
			}
			socket.SetActive(true);
			TWJewelInstance jewel = equip.GetJewelInstance(i);
			// Exactly one of the empty-socket icon and the jewel icon is visible for each shown
			// socket.
			jewelFunctionList[i].Item1.gameObject.SetActive(jewel == null);
			jewelFunctionList[i].Item2.gameObject.SetActive(jewel != null);
			jewelFunctionList[i].Item2.SetItem(jewel);
			jewelFunctionList[i].Item3.Text = (jewel != null) ? jewel.displayName : string.Empty;
			jewelStateObjList[i].Item1.SetActive(false);
			jewelStateObjList[i].Item2.SetActive(false);
		}
		jewelExtendObj.Item1.SetActive(false);
	}

	/// <summary>
	/// index is zero-based and points to "jewelry0" plus (index + 1). The bool returned by Play is
	/// not used. Stop halts every animation on that socket's Animation component.
	/// </summary>
	public void PlaySocketSelectedEffect(int index, bool isEnable)
	{
		Animation anim = base.transform.Find("jewelry0" + (index + 1).ToString()).GetComponent<Animation>();

		if (isEnable)
		{
			bool b = anim.Play("SocketSelectedAni");
		}
		else
		{
			anim.Stop();
		}
	}


	#region "[ Event Methord ]"

	/// <summary>
	/// Unmounts the jewel in the tapped socket. When this popup is the tab's item popup, it first
	/// makes the shown equipment the tab's temporary selection.
	/// </summary>
	private void OnUnequipJewelButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		if (PlayerInfo.isTutorial)
		{
			return;
		}
		UIButton button = ptr.targetObj as UIButton;

		// The button's grandparent is the socket root. "jewelry0" is 8 characters, so "jewelry03"
		// gives Substring(8) = "3" and an index of 2. This only parses names with one digit after
		// that prefix.
		int socketIndex = int.Parse((button.transform.parent.parent).name.Substring(8)) - 1;

		TWJewelInstance mItem = (m_item as TWEquipmentInstance).GetJewelInstance(socketIndex);

		if (parentTab.itemMiniPopup == this)
		{
			parentTab.tempSelectedEquipment = m_item as TWEquipmentInstance;
		}
		
		parentTab.MountItem(mItem, false);
	}

	/// <summary>
	/// Parses the socket index the same way and passes the jewel in that socket to the tab's
	/// powerup flow.
	/// </summary>
	private void OnSocketJewelPowerupButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		if (PlayerInfo.isTutorial)
		{
			return;
		}
		UIButton button = ptr.targetObj as UIButton;

		int socketIndex = int.Parse((button.transform.parent.parent).name.Substring(8)) - 1;

		TWJewelInstance mItem = (m_item as TWEquipmentInstance).GetJewelInstance(socketIndex);
		
		parentTab.PowerupItem(mItem);
	}

	/// <summary>
	/// A tap on a socket that holds a jewel shows that jewel through the tab. A tap on an empty socket switches
	/// the tab to choosing a jewel of the socket's shape; its cancel button undoes this.
	/// </summary>
	public void OnSocketJewelButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIButton button = ptr.targetObj as UIButton;

		// BT_Frame sits directly under its socket root "jewelry0N".
		int socketIndex = int.Parse(button.transform.parent.name.Substring(8)) - 1;
		TWEquipmentInstance equip = m_item as TWEquipmentInstance;
		// A filled socket is handed to the tab's SelectEquiptedJewel and the rest of the method is
		// skipped.
		if (equip.GetSocketState(socketIndex) == Socket.SOCKET_STATE.EXIST)
		{
			parentTab.SelectEquiptedJewel(this, equip, socketIndex);
			return;
		}

		if (parentTab.itemMiniPopup == this)
		{
			parentTab.tempSelectedEquipment = equip;
		}
		PlaySocketSelectedEffect(socketIndex, true);
		parentTab.selectedSocketShape = equip.GetSocketShape(socketIndex);
		parentTab.state = EquipmentTabPanel.EquipmentTabState.JEWEL_SOCKET_SELECT;
		// The tab's refresh calls come last, after the shape and state they may read have been
		// set.
		parentTab.UpdateItemList();
		parentTab.update();
	}

	/// <summary>
	/// Hides the BT_Setting menu of the socket root that is the close button's grandparent.
	/// </summary>
	private void OnSocketMenuCloseButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		if (PlayerInfo.isTutorial)
		{
			return;
		}
		UIButton button = ptr.targetObj as UIButton;

		((button.transform.parent.parent).Find("BT_Setting")).gameObject.SetActive(false);
	}

	public void OnEquipButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		if (PlayerInfo.isTutorial)
		{
			// && binds tighter than ||. In the EquipmentManagement tutorial only step 9 passes, in
			// the AwakenSkill tutorial only step 14 passes, and other tutorial types pass.
			if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.EquipmentManagement && TutorialManager.CurrentTutorialProcess.CurProcessNum != 9 ||
				TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.AwakenSkill && TutorialManager.CurrentTutorialProcess.CurProcessNum != 14)
			{
				return;
			}
		}

		UIButton button = ptr.targetObj as UIButton;

		// The label key sets the first value, but the mount state overrides it for jewels and
		// equipment, so the label decides only for other item types.
		bool bEquip = button.transform.Find("Text").GetComponent<SpriteText>().localizedTextKey == "Common_Equip";

		if (m_item is TWJewelInstance)
		{
			TWJewelInstance jInst = (TWJewelInstance)m_item;
			bEquip = !jInst.IsMounted; 
		}
		else if (m_item is TWEquipmentInstance)
		{
			TWEquipmentInstance eInst = (TWEquipmentInstance)m_item;
			bEquip = !eInst.IsMounted;
		}

		if (parentTab.itemMiniPopup == this && m_item is TWJewelInstance)
		{
			// In the item popup, a jewel needs a target equipment: either the equipped-gear popup
			// is open or a temporary equipment is selected.
			if (!parentTab.equipedMiniPopup.isActiveAndEnabled && parentTab.tempSelectedEquipment == null)
			{
				GameUI.ToastPopupMessegeWithTextID("Common_DonotExistEquipment");
				return;
			}
		}

		//해당 장비에 맞는 지정된 문양인가 확인
		if (m_item is TWJewelInstance)
		{
			// This check runs before the rainbow check, so a RAINBOW jewel with no fitting socket
			// shows the socket message instead of the rainbow one.
			if (parentTab.GetSocketIndexOfSelectedEquipment(m_item as TWJewelInstance) == -1)
			{
				// The socket check runs whether the jewel is being mounted or unmounted.
				GameUI.ToastPopupMessegeWithTextID("Common_DonotExistCorrectSocket");
				return;
			}
		}

		//레인보우 문장은 장착할 수 없습니다.
		if (m_item is TWJewelInstance && bEquip)
		{
			// Rainbow jewels are refused only when equipping; the unequip path skips this check.
			if (((m_item as TWJewelInstance).color == Jewel.JEWEL_COLOR.RAINBOW))
			{
				GameUI.ToastPopupMessegeWithTextID("Common_CannotEquipRainbowJewel");
				return;
			}
		}

		//범용 보석의 경우에는 애니메이션을 출력
		if (parentTab.itemMiniPopup == this && m_item is TWJewelInstance && bEquip)
		{
			if (parentTab.equipedMiniPopup.isActiveAndEnabled)
			{
				int socketIndex = parentTab.GetSocketIndexOfSelectedEquipment(m_item as TWJewelInstance);

				// For a FREE-shape socket, MagicSocketPopupState.Go is given a callback that
				// mounts the jewel after a one-second particle effect. Input stays locked until
				// the mount is done.
				if (parentTab.GetSocketShapeOfSelectedEquipment(socketIndex) == Jewel.JEWEL_SHAPE.FREE)
				{
					MagicSocketPopupState.Go(m_item as TWJewelInstance, () =>
					{			
						GameUI.Instance.LockInput();

						GameObject effect = GameObject.Instantiate(Game.contents.Load("Prefabs/UIEffect/MagicSocket_particle_once", typeof(GameObject))) as GameObject;
						// The effect is parented to the empty-socket icon of the target socket in
						// the equipped-gear popup. A local z of -10 places it in front of the
						// icon.
						effect.transform.parent = parentTab.equipedMiniPopup.transform.Find("jewelry0" + (socketIndex + 1).ToString() + "/BT_Frame/empty_socket");

						effect.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);

						GameUI.Instance.DelayedAction(() =>
						{
							GameObject.Destroy(effect);

							// m_item is read when the delayed action runs, not at the time of the
							// tap.
							parentTab.MountItem(m_item, true);

							GameUI.Instance.UnlockInput();
						}, 1.0f);
					});
					// Returns here so the mount happens only through the callback, not also on the
					// line below.
					return;
				}
			}
		}


		// The normal path: mount or unmount with no effect.
		parentTab.MountItem(m_item, bEquip);
	}

	public void OnPowerupButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		if (PlayerInfo.isTutorial)
		{
			// In the EquipmentManagement tutorial only step 11 passes; other tutorial types pass.
			if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.EquipmentManagement)
			{
				if (TutorialManager.CurrentTutorialProcess.CurProcessNum != 11)
				{
					return;
				}
			}
		}

		if (m_item is TWJewelInstance)
		{
			//레인보우 문장은 강화할 수 없습니다.
			if((m_item as TWJewelInstance).color == Jewel.JEWEL_COLOR.RAINBOW)
			{
				GameUI.ToastPopupMessegeWithTextID("ItemMiniPopup_CannotPowerUpRainbowJewel");
				return;
			}
		}

		parentTab.PowerupItem(m_item);
	}

	private void OnSellButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		// Selling is blocked during any tutorial.
		if (PlayerInfo.isTutorial)
		{
			return;
		}

		parentTab.SellItem(m_item);
	}

	public void OnCloseButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		if (PlayerInfo.isTutorial)
		{
			return;
		}

		// The callback runs before HidePopup, so m_item is still set while it runs.
		if (m_closeCallback != null)
		{
			m_closeCallback();
			m_closeCallback = null;
		}
		this.HidePopup();
		// The click sound plays after the popup has been hidden.
		Game.twSound.SE_Play("UI_Button_Click", false);
	}

	/// <summary>
	/// Builds a synthetic RELEASE pointer so the tab's cancel handler, which appears to act only on
	/// release events, goes ahead as if its button had been released.
	/// </summary>
	void OnUnequipJewelButtonAll()
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
		parentTab.OnModeCancelButton(ref ptr);
	}
	#endregion
}
