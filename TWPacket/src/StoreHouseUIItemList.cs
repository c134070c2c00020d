/*
 * Drives a scrolling store-house list of ticket or fragment entries and the four popups beside it.
 * SetItemList builds the rows: a Notice row first, then one row per entry of
 * Game.storeHouseInfoList that passes the category filter, each row's radio button named after
 * that entry's index. OnSelectStoreHouse parses the name back into m_selectedTabIndex, and the
 * summon handlers read that index to look up the entry, check inventory space or fragment count
 * and send a request. On success the reply callbacks deduct locally where needed and rebuild the
 * list. Popup_Show keeps at most one popup visible and toggles the list through BASE_POPUP, which
 * must be assigned before SetItemList runs.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed partial class StoreHouseUIItemList : MonoBehaviour
{
	/// <summary>
	/// Which goods the list shows; SetItemList stores it in tCategory, and it picks both the row
	/// filter and the notice title, text and logo.
	/// </summary>
	public enum Category
	{
		Scroll = 0,
		Fragment = 1,
	}

	/// <summary>
	/// Popup_Show's argument: NOTICE hides every popup and shows the list, the two NOTICE_ values
	/// open the notice and fragment-info popups, FRAGMENT opens the hero popup and STOREHOUSE the
	/// summon popup.
	/// </summary>
	public enum ITEM_LIST_TYPE
	{
		NOTICE = 0,
		NOTICE_STOREHOUSE,
		NOTICE_FRAGMENT,
		FRAGMENT,
		STOREHOUSE
	}

	/// <summary>
	/// Same 132 by 132 size that CreateSpriteForUI gives its icons through literals of its own.
	/// </summary>
	private const float ItemIconSize = 132f;

	private const float socketIconSize = 98f;

	/// <summary>
	/// The no-selection value UnSelectItemFlag writes; row names are loop indices from 0, so no row
	/// ever matches it.
	/// </summary>
	private const int selectedTabIndex_base_value = -1;

	private const string noticeStr = "Notice";

	/// <summary>
	/// Index into Game.storeHouseInfoList of the selected row, or -1; the summon handlers and reply
	/// callbacks all read it, so it must stay set until a reply arrives.
	/// </summary>
	private int m_selectedTabIndex = -1;

	/// <summary>
	/// Set when a mouse press lands on a skill icon, so dragging keeps updating the skill box and
	/// the release hides it; presses elsewhere leave it as it was.
	/// </summary>
	private bool m_bSkillIconPress;

	/// <summary>
	/// Fetched from this object on first SetItemList; Destroy nulls it so the next build fetches it
	/// again.
	/// </summary>
	private UIScrollList m_scroll;

	/// <summary>
	/// Every row's radio button, Notice row included, kept so their OnSelectStoreHouse delegates
	/// can be removed before the rows are cleared.
	/// </summary>
	private List<UIRadioBtn> m_tabButtonList;

	/// <summary>
	/// The popup transforms are found under the transform passed to SetItemList; calls with a null
	/// transform reuse the ones already found.
	/// </summary>
	private Transform m_noticePopup;

	private Transform m_summonPopup;

	private Transform m_fragmentPopup;

	private Transform m_heroPopup;

	/// <summary>
	/// Popup_Init_SkillInfoBox looks its text fields up under this transform while they are unset,
	/// so it has to be found before that runs.
	/// </summary>
	private Transform m_skillInfoPopup;

	/// <summary>
	/// Popup_Init_SkillInfoBox releases every non-null slot of both arrays; Popup_Set_Hero fills
	/// only slot 0 of this one.
	/// </summary>
	private SkillIcon[] normalSkillIcon = new SkillIcon[2];

	private SkillIcon[] awakenSkillIcon = new SkillIcon[3];

	/// <summary>
	/// Read through CATEGORY; written only by SetItemList.
	/// </summary>
	private Category tCategory;

	private SpriteText m_noticePopup_Title;

	private Transform m_noticePopup_Logo_01_Summon;

	private Transform m_noticePopup_Logo_02_Fragment;

	private SpriteText m_noticePopup_Text;

	private SpriteText m_unit_titleName;

	private SpriteText m_unit_atk;

	private SpriteText m_unit_atk_num;

	private SpriteText m_unit_def;

	private SpriteText m_unit_def_num;

	private SpriteText m_unit_hp;

	private SpriteText m_unit_hp_num;

	private SpriteText m_unit_normal_skill_title;

	private SpriteText m_unit_awaken_skill_title;

	private SpriteText m_unit_type;

	private SkillIcon advanceSKillIcon;

	private SpriteText m_skillInfoBox_title;

	private SpriteText m_skillInfoBox_comment;

	private SpriteText summon_title;

	private SpriteText summon_text;

	/// <summary>
	/// Icon built by CreateSpriteForUI for the summon popup; Popup_Set_Summon destroys the previous
	/// one before building the next.
	/// </summary>
	private GameObject m_itemSpriteObject;

	/// <summary>
	/// Owning popup state reached through BASE_POPUP; Popup_Show and both reply callbacks call it
	/// without a null check.
	/// </summary>
	private StoreHousePopupState basePopup;

	/// <summary>
	/// Blanks the skill box and tears down the fragment list; when the skill box text fields are
	/// still unset this needs m_skillInfoPopup from an earlier SetItemList with a transform.
	/// </summary>
	public void InitPopupList()
	{
		Popup_Init_SkillInfoBox();
		Popup_Init_FragmentInfo();
	}

	/// <summary>
	/// Skill box input is polled only while the hero popup is shown, the popup that holds the skill
	/// icon here.
	/// </summary>
	public void UpdateProcess()
	{
		if (m_heroPopup.gameObject.activeInHierarchy)
		{
			SkillInfoBox();
		}
	}

	public Category CATEGORY
	{
		get
		{
			return tCategory;
		}
	}

	/// <summary>
	/// Detaches the select handler from each row button and empties the list, keeping the list
	/// object for reuse; Destroy is the method that also drops it.
	/// </summary>
	public void InitTabButton()
	{
		if (m_tabButtonList != null)
		{
			foreach (UIRadioBtn mTabButton in m_tabButtonList)
			{
				mTabButton.RemoveInputDelegate(OnSelectStoreHouse);
			}
			m_tabButtonList.Clear();
		}
	}

	/// <summary>
	/// Passes a null transform, so the cached popups and their button delegates stay as they are
	/// and only the rows are rebuilt for the current category.
	/// </summary>
	public void Refresh()
	{
		UnSelectItemFlag();
		UnsetItemList();
		SetItemList(null, CATEGORY);
	}

	/// <summary>
	/// Same rebuild, but SetItemList stores the given category in tCategory, switching the view.
	/// </summary>
	public void Refresh(Category _category)
	{
		UnSelectItemFlag();
		UnsetItemList();
		SetItemList(null, _category);
	}

	public void InitScroll()
	{
		if (m_scroll != null)
		{
			m_scroll.ClearList(true);
		}
	}

	/// <summary>
	/// Clears the rows from the scroll, then removes the button handlers; SetItemList repeats both
	/// steps itself.
	/// </summary>
	public void UnsetItemList()
	{
		InitScroll();
		InitTabButton();
	}

	/// <summary>
	/// Unlike UnsetItemList, drops the button list and the scroll reference as well, then blanks
	/// the skill box and the fragment list.
	/// </summary>
	public void Destroy()
	{
		if (m_tabButtonList != null)
		{
			foreach (UIRadioBtn mTabButton in m_tabButtonList)
			{
				mTabButton.RemoveInputDelegate(OnSelectStoreHouse);
			}
			m_tabButtonList.Clear();
			m_tabButtonList = null;
		}
		if (m_scroll != null)
		{
			m_scroll.ClearList(true);
			m_scroll = null;
		}
		Popup_Init_SkillInfoBox();
		Popup_Init_FragmentInfo();
	}

	/// <summary>
	/// With a non-null trans it first finds the four popups; if any of those four is missing it
	/// returns before touching the list, so the previous rows and category stay. A null trans skips
	/// both the lookup and the button wiring, which is how Refresh calls it.
	/// </summary>
	public void SetItemList(Transform trans, Category category)
	{
		GameObject gameObject = null;
		if (m_scroll == null)
		{
			m_scroll = GetComponent<UIScrollList>();
		}
		if (trans != null)
		{
			m_noticePopup = trans.Find("Popup01_Info");
			m_summonPopup = trans.Find("Popup02_Summon");
			m_fragmentPopup = trans.Find("Popup03_FragmentInfo");
			m_heroPopup = trans.Find("Popup04_HeroInfo");
			m_skillInfoPopup = trans.Find("SkillInfoBox");
			if (m_noticePopup == null || m_summonPopup == null || m_fragmentPopup == null || m_heroPopup == null)
			{
				return;
			}
		}
		m_scroll.ClearList(true);
		m_scroll.methodToInvokeOnSelect = "OnSelectStoreHouse";
		// Detaches handlers from the previous rows' buttons and empties the list before the new
		// rows add theirs.
		InitTabButton();
		if (m_tabButtonList == null)
		{
			m_tabButtonList = new List<UIRadioBtn>();
		}
		if (trans != null)
		{
			// The notice Ok and fragment-info Cancel both return to the list through OnExplainOk;
			// summon and hero Cancel use OnCancel; Buy sends a ticket summon and the hero Ok a
			// fragment summon.
			UIButton component = trans.Find("Popup01_Info/03Button_Ok").GetComponent<UIButton>();
			component.SetInputDelegate(OnExplainOk);
			UIButton component2 = trans.Find("Popup03_FragmentInfo/03Button_Cancel").GetComponent<UIButton>();
			component2.SetInputDelegate(OnExplainOk);
			UIButton component3 = trans.Find("Popup02_Summon/04Button_Cancel").GetComponent<UIButton>();
			component3.SetInputDelegate(OnCancel);
			UIButton component4 = trans.Find("Popup02_Summon/03Button_Buy").GetComponent<UIButton>();
			component4.SetInputDelegate(OnSummon);
			UIButton component5 = trans.Find("Popup04_HeroInfo/04Button_Cancel").GetComponent<UIButton>();
			component5.SetInputDelegate(OnCancel);
			UIButton component6 = trans.Find("Popup04_HeroInfo/03Button_Ok").GetComponent<UIButton>();
			component6.SetInputDelegate(OnFragmentSummon);
		}
		// Stored before AddNotice and Popup_Set_Notice run, since Popup_Set_Notice reads CATEGORY
		// rather than the parameter.
		tCategory = category;
		// The Notice row is always the first item and uses the same container prefab as the entry
		// rows.
		gameObject = (GameObject)Object.Instantiate(Game.contents.Load("Prefabs/StoreHouse/01StoreHouseListItemContainer", typeof(GameObject)));
		if (gameObject != null)
		{
			AddNotice(gameObject, category);
			m_scroll.AddItem(gameObject);
		}
		Popup_Set_Notice();
		// Row names are the entry's index in Game.storeHouseInfoList, not its position in the
		// scroll, so skipped entries leave gaps: if only entries 0 and 2 pass, the rows are
		// Notice, 0 and 2.
		for (int i = 0; i < Game.storeHouseInfoList.GetCount(); i++)
		{
			StoreHouseItem storeHouseItem = Game.storeHouseInfoList.Get(i);
			if (storeHouseItem == null)
			{
				continue;
			}
			// The Fragment view keeps only Fragment entries the player still holds. The Hero view keeps
			// only max, eqp and gem tickets with a positive count, each checked through its own
			// TWTicketManager lookup.
			switch (category)
			{
			case Category.Fragment:
				if (storeHouseItem.type != GarsaTo.TWGoodsType.Type.Fragment || UserStat.MyStat.GetFragment(GarsaTo.TWGoodsType.Type.Fragment, storeHouseItem.itemID) <= 0)
				{
					continue;
				}
				break;
			case Category.Scroll:
				if (storeHouseItem.type != GarsaTo.TWGoodsType.Type.UNIT_TICKET && storeHouseItem.type != GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET && storeHouseItem.type != GarsaTo.TWGoodsType.Type.JEWEL_TICKET)
				{
					continue;
				}
				if (storeHouseItem.type == GarsaTo.TWGoodsType.Type.UNIT_TICKET && TWTicketManager.GetUnitTicketCount(storeHouseItem.itemID) <= 0)
				{
					continue;
				}
				if (storeHouseItem.type == GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET && TWTicketManager.GetEquipmentTicketCount(storeHouseItem.itemID) <= 0)
				{
					continue;
				}
				if (storeHouseItem.type == GarsaTo.TWGoodsType.Type.JEWEL_TICKET && TWTicketManager.GetJewelTicketCount(storeHouseItem.itemID) <= 0)
				{
					continue;
				}
				break;
			}
			gameObject = (GameObject)Object.Instantiate(Game.contents.Load("Prefabs/StoreHouse/01StoreHouseListItemContainer", typeof(GameObject)));
			if (gameObject != null)
			{
				AddItem(gameObject, i.ToString(), storeHouseItem);
				m_scroll.AddItem(gameObject);
			}
		}
		// Runs once after every row is added; the list then opens with all popups hidden.
		m_scroll.UpdateCamera();
		Popup_Show(ITEM_LIST_TYPE.NOTICE);
	}

	/// <summary>
	/// The row named Notice is what OnSelectStoreHouse tests by name; SetItemInfo receives the
	/// category instead of an entry.
	/// </summary>
	private void AddNotice(GameObject storeHouseItemPrefab, Category category)
	{
		UIRadioBtn componentInChildren = storeHouseItemPrefab.GetComponentInChildren<UIRadioBtn>();
		componentInChildren.gameObject.name = "Notice";
		componentInChildren.SetInputDelegate(OnSelectStoreHouse);
		m_tabButtonList.Add(componentInChildren);
		UIListItemContainer component = storeHouseItemPrefab.GetComponent<UIListItemContainer>();
		StoreHouseUIItem component2 = component.gameObject.GetComponent<StoreHouseUIItem>();
		component2.SetItemInfo(storeHouseItemPrefab, category);
		component.ScanChildren();
		component.UpdateCamera();
	}

	/// <summary>
	/// name must parse as an int, because OnSelectStoreHouse passes it to int.Parse.
	/// </summary>
	private void AddItem(GameObject storeHouseItemPrefab, string name, StoreHouseItem itemInfo = null)
	{
		UIRadioBtn componentInChildren = storeHouseItemPrefab.GetComponentInChildren<UIRadioBtn>();
		componentInChildren.gameObject.name = name;
		componentInChildren.SetInputDelegate(OnSelectStoreHouse);
		m_tabButtonList.Add(componentInChildren);
		UIListItemContainer component = storeHouseItemPrefab.GetComponent<UIListItemContainer>();
		StoreHouseUIItem component2 = component.gameObject.GetComponent<StoreHouseUIItem>();
		component2.SetItemInfo(storeHouseItemPrefab, ref itemInfo);
		component.ScanChildren();
		component.UpdateCamera();
	}

	private void SelectedNotice()
	{
	}

	private void SelectedItemFlag(int index)
	{
		m_selectedTabIndex = index;
	}

	private void UnSelectItemFlag()
	{
		m_selectedTabIndex = -1;
	}



	/// <summary>
	/// Acts only on release and only while the notice or fragment-info popup is showing, clearing
	/// the selection and returning to the list.
	/// </summary>
	private void OnExplainOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (m_noticePopup.gameObject.activeInHierarchy || m_fragmentPopup.gameObject.activeInHierarchy)
		{
			UnSelectItemFlag();
			Popup_Show(ITEM_LIST_TYPE.NOTICE);
		}
	}

	/// <summary>
	/// Same release-only rule for the summon and hero popups.
	/// </summary>
	private void OnCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (m_summonPopup.gameObject.activeInHierarchy || m_heroPopup.gameObject.activeInHierarchy)
		{
			UnSelectItemFlag();
			Popup_Show(ITEM_LIST_TYPE.NOTICE);
		}
	}

	private void Summon(int index)
	{
	}

	/// <summary>
	/// Sends a ticket exchange for the first held ticket of the selected entry's item id;
	/// OnRecvPurchaseItem handles the reply. When no such ticket is found it returns before the
	/// sound plays.
	/// </summary>
	private void SendServerSummon()
	{
		TWNetResult.SuccessCallbackMethod successHandler = OnRecvPurchaseItem;
		StoreHouseItem @byIndex = Game.storeHouseInfoList.Get(m_selectedTabIndex);

		switch (@byIndex.type)
		{
		case GarsaTo.TWGoodsType.Type.UNIT_TICKET: /* CHARACTER TICKET */
		{
			var unitTicketInstance = TWTicketManager.GetFirstUnitTicket(@byIndex.itemID);
			if (unitTicketInstance == null) 
			{
				return;
			}
			// Formats to the same packet name the other two cases pass directly.
			TWNetwork.RequestPacket(string.Format("{0}", "TWReqTicketChange"), unitTicketInstance.id).callback_DealWithResp = successHandler;
			break;
		}
		case GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET: /* ETQ. TICKET */
		{
			var equipmentTicketInstance = TWTicketManager.GetFirstEquipmentTicket(@byIndex.itemID);
			if (equipmentTicketInstance == null) {
				return;
			}
			TWNetwork.RequestPacket("TWReqTicketChange", equipmentTicketInstance.id).callback_DealWithResp = successHandler;
			break;
		}
		case GarsaTo.TWGoodsType.Type.JEWEL_TICKET:  /* GEM TICKET */
		{
			var jewelTicketInstance = TWTicketManager.GetFirstJewelTicket(@byIndex.itemID);
			if (jewelTicketInstance == null) {
				return;
			}
			TWNetwork.RequestPacket("TWReqTicketChange", jewelTicketInstance.id).callback_DealWithResp = successHandler;
			break;
		}
		}
		Game.twSound.SE_Play("request08", false);
	}

	/// <summary>
	/// Runs on release while the summon or hero popup is showing. A full unit inventory stops unit
	/// tickets and a full equipment inventory stops equipment and jewel tickets; each opens a
	/// two-button prompt whose callback opens the hero pub UI, and no request is sent.
	/// </summary>
	private void OnSummon(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (m_summonPopup.gameObject.activeInHierarchy || m_heroPopup.gameObject.activeInHierarchy)
        {
          StoreHouseItem summonitem = Game.storeHouseInfoList.Get(m_selectedTabIndex);
			if (summonitem == null)
			{
				return;
			}

            if (summonitem.type == GarsaTo.TWGoodsType.Type.UNIT_TICKET)
            {
                if (UnitManager.IsInventoryFull())
                {
                  // The tab values are set before the hero pub state is pushed, so it opens on
                  // them.
                  System.Action callback = delegate
                    {
                        HeroPubUIPopupState.defaultTabIdx = 3;
                        HeroPubUIPopupState.selectedTabNum = 1;
                        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                    };
					GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_NoSlot", "Common_No", "Common_Yes", callback);
					return;
                }
            }
            else if (summonitem.type == GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET || summonitem.type == GarsaTo.TWGoodsType.Type.JEWEL_TICKET)
			{
				if (EquipmentSys.IsInventoryFull())
				{
					System.Action callback2 = delegate
					{
						HeroPubUIPopupState.defaultTabIdx = 2;
						HeroPubUIPopupState.selectedTabNum = 3;
						Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
					};
					GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideIsFullEquipmentInventory", "Common_No", "Common_Yes", callback2);
					return;
				}
			}
			SendServerSummon();
		}
	}

	/// <summary>
	/// Deducts the entry's cost from the held fragments once the server has confirmed; for example
	/// 50 held with cost 30 leaves 20. Entries of other types are left alone.
	/// </summary>
	private void FragmentSummon(int index)
	{
		if (Game.storeHouseInfoList.Get(index).type == GarsaTo.TWGoodsType.Type.Fragment)
		{
			var qnb = Game.storeHouseInfoList.Get(index).cost;
			StoreHouseItem @byIndex = Game.storeHouseInfoList.Get(index);
			int num = UserStat.MyStat.GetFragment(GarsaTo.TWGoodsType.Type.Fragment, @byIndex.itemID) - qnb;
			UserStat.MyStat.SetFragment(GarsaTo.TWGoodsType.Type.Fragment, @byIndex.itemID, num);
		}
	}

	/// <summary>
	/// The server is told which entry by its UUID, not by its itemID.
	/// </summary>
	private void SendServerFragmentSummon()
	{
		TWNetResult.SuccessCallbackMethod successHandler = OnRecvFragmentSummon;
		StoreHouseItem @byIndex = Game.storeHouseInfoList.Get(m_selectedTabIndex);
		TWNetwork.RequestPacket("TWReqMarketSummonMarketBuy", @byIndex.UUID).callback_DealWithResp = successHandler;
	}

	/// <summary>
	/// Checks run in order: entry exists, enough fragments, room in the unit inventory. With 20
	/// held and cost 30 the fragment-limit message shows and nothing is sent.
	/// </summary>
	private void OnFragmentSummon(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (m_summonPopup.gameObject.activeInHierarchy || m_heroPopup.gameObject.activeInHierarchy)
		{
			StoreHouseItem @byIndex = Game.storeHouseInfoList.Get(m_selectedTabIndex);
			if (@byIndex == null)
			{
				return;
			}
			var qnb = @byIndex.cost;
			if (UserStat.MyStat.GetFragment(GarsaTo.TWGoodsType.Type.Fragment, @byIndex.itemID) < qnb)
			{
				GameUI.OpenMessagePopupWithTextID("Common_Notice", "StoreHouseUIItemList_FragmentLimit");
				return;
			}
			if (UnitManager.IsInventoryFull())
			{
                System.Action callback = delegate
                {
                    HeroPubUIPopupState.defaultTabIdx = 3;
                    HeroPubUIPopupState.selectedTabNum = 1;
                    Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                };
				GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_NoSlot", "Common_No", "Common_Yes", callback);
				return;
			}
			SendServerFragmentSummon();
		}
	}

	/// <summary>
	/// The Notice row toggles: with the notice or fragment-info popup open it returns to the list,
	/// otherwise it opens the notice popup for Scroll or the fragment-info popup for Fragment. An
	/// entry row opens the hero popup for fragments and the summon popup for anything else;
	/// clicking the already selected row closes back to the list.
	/// </summary>
	private void OnSelectStoreHouse(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		UIRadioBtn uIRadioBtn = ptr.targetObj as UIRadioBtn;
		Game.twSound.SE_Play("UI_Button_Click", false);
		if (uIRadioBtn.gameObject.name == "Notice")
		{
			// Without found popups a Notice click only plays the sound.
			if (m_noticePopup != null)
			{
				if (m_noticePopup.gameObject.activeInHierarchy || m_fragmentPopup.gameObject.activeInHierarchy)
				{
					Popup_Show(ITEM_LIST_TYPE.NOTICE);
				}
				else
				{
					switch (CATEGORY)
					{
					case Category.Scroll:
						Popup_Show(ITEM_LIST_TYPE.NOTICE_STOREHOUSE);
						break;
					case Category.Fragment:
						Popup_Show(ITEM_LIST_TYPE.NOTICE_FRAGMENT);
						break;
					}
					SelectedNotice();
				}
			}
			return;
		}

		int num = int.Parse(uIRadioBtn.gameObject.name);
		// A second click on the selected row returns to the list, and Popup_Show resets the index.
		if (m_selectedTabIndex == num)
		{
			Popup_Show(ITEM_LIST_TYPE.NOTICE);
			return;
		}
		SelectedItemFlag(num);
		// Always true for names written by SetItemList.
		if (num >= 0)
		{
			StoreHouseItem @byIndex = Game.storeHouseInfoList.Get(num);
			switch (@byIndex.type)
			{
			case GarsaTo.TWGoodsType.Type.Fragment:
				Popup_Show(ITEM_LIST_TYPE.FRAGMENT);
				Popup_Set_Hero(@byIndex);
				break;
			default:
				Popup_Show(ITEM_LIST_TYPE.STOREHOUSE);
				Popup_Set_Summon(@byIndex);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the same tCategory as CATEGORY.
	/// </summary>
	public Category CATEGORYm_heroPopup
	{
		get
		{
			return tCategory;
		}
	}

	/// <summary>
	/// Each call writes every popup, the chosen one on and the rest off, so at most one is visible;
	/// NOTICE shows the list instead. All but FRAGMENT and STOREHOUSE clear the selection, because
	/// those two open after SelectedItemFlag and the summon handlers still need the index.
	/// </summary>
	private void Popup_Show(ITEM_LIST_TYPE type)
	{
		bool active = false;
		bool active2 = false;
		bool active3 = false;
		bool active4 = false;
		switch (type)
		{
		case ITEM_LIST_TYPE.NOTICE:
			UnSelectItemFlag();
			BASE_POPUP.ShowStoreHouseItemList(true);
			break;
		case ITEM_LIST_TYPE.NOTICE_STOREHOUSE:
			active = true;
			UnSelectItemFlag();
			BASE_POPUP.ShowStoreHouseItemList(false);
			break;
		case ITEM_LIST_TYPE.NOTICE_FRAGMENT:
			// The fragment list inside the popup is rebuilt every time that popup opens.
			Popup_Set_FragmentInfo();
			active2 = true;
			UnSelectItemFlag();
			BASE_POPUP.ShowStoreHouseItemList(false);
			break;
		case ITEM_LIST_TYPE.FRAGMENT:
			active4 = true;
			BASE_POPUP.ShowStoreHouseItemList(false);
			break;
		case ITEM_LIST_TYPE.STOREHOUSE:
			active3 = true;
			BASE_POPUP.ShowStoreHouseItemList(false);
			break;
		}
		if (m_noticePopup != null)
		{
			m_noticePopup.gameObject.SetActive(active);
		}
		if (m_fragmentPopup != null)
		{
			m_fragmentPopup.gameObject.SetActive(active2);
		}
		if (m_summonPopup != null)
		{
			m_summonPopup.gameObject.SetActive(active3);
		}
		if (m_heroPopup != null)
		{
			m_heroPopup.gameObject.SetActive(active4);
		}
	}

	/// <summary>
	/// Returns null for goods types other than Fragment and the unit, equipment and jewel tickets.
	/// </summary>
	private GameObject CreateSpriteForUI(StoreHouseItem item)
	{
		float width = 132f;
		float height = 132f;
		GameObject gameObject = null;
		switch (item.type)
		{
		case GarsaTo.TWGoodsType.Type.Fragment:
		{
			GameObject gameObject2 = new GameObject("sprite");
			// A new unit instance holding only the resource id and grade 1 is enough for UnitIcon
			// to draw the hero; the level and power-up marks are turned off.
			TWUnitInstance instance = ScriptableObject.CreateInstance<TWUnitInstance>();
			instance.rsc_id = item.itemID;
			instance.grade = 1;
			UnitIcon unitIcon = gameObject2.AddComponent<UnitIcon>();
			// Pooling is off, and Popup_Set_Summon disposes of the object with Object.Destroy.
			unitIcon.SetUseObjectPool(false);
			unitIcon.SetUnit(instance);
			unitIcon.SetSize(width, height);
			unitIcon.SetLayer(Game.modelessLayer);
			unitIcon.MarkPowerupLv(false);
			unitIcon.MarkUnitLv(false);
			gameObject = gameObject2;
			break;
		}
		case GarsaTo.TWGoodsType.Type.UNIT_TICKET:
		{
			GameObject gameObject2 = new GameObject("sprite");
			var itemIcon = gameObject2.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool(false);
			var unitTicketInstance = TWTicketManager.GetFirstUnitTicket(item.itemID);
			itemIcon.SetItem(unitTicketInstance);
			itemIcon.SetSize(width, height);
			itemIcon.SetLayer(Game.modelessLayer);
			gameObject = gameObject2;
			break;
		}
		case GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET:
		{
			GameObject gameObject2 = new GameObject("sprite");
			var itemIcon = gameObject2.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool(false);
			var equipmentTicketInstance = TWTicketManager.GetFirstEquipmentTicket(item.itemID);
			itemIcon.SetItem(equipmentTicketInstance);
			itemIcon.SetSize(width, height);
			itemIcon.SetLayer(Game.modelessLayer);
			gameObject = gameObject2;
			break;
		}
		case GarsaTo.TWGoodsType.Type.JEWEL_TICKET:
		{
			GameObject gameObject2 = new GameObject("sprite");
			var itemIcon = gameObject2.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool(false);
			var jewelTicketInstance = TWTicketManager.GetFirstJewelTicket(item.itemID);
			itemIcon.SetItem(jewelTicketInstance);
			itemIcon.SetSize(width, height);
			itemIcon.SetLayer(Game.modelessLayer);
			gameObject = gameObject2;
			break;
		}
		}
		return gameObject;
	}

	/// <summary>
	/// Finds the title, text and both logos under the notice popup on first use, then writes the
	/// current category's texts and shows only that category's logo.
	/// </summary>
	public void Popup_Set_Notice()
	{
		// The Unity object test also treats a destroyed object as missing, so the cached parts are
		// looked up again after the popup is rebuilt.
		if (!m_noticePopup)
		{
			return;
		}
		if (!m_noticePopup_Title)
		{
			m_noticePopup_Title = m_noticePopup.Find("00Title_Name").GetComponent<SpriteText>();
		}
		if (!m_noticePopup_Logo_01_Summon)
		{
			m_noticePopup_Logo_01_Summon = m_noticePopup.Find("01Icon/Simbol_01Summon");
		}
		if (!m_noticePopup_Logo_02_Fragment)
		{
			m_noticePopup_Logo_02_Fragment = m_noticePopup.Find("01Icon/Simbol_02Fragment");
		}
		if (!m_noticePopup_Text)
		{
			m_noticePopup_Text = m_noticePopup.Find("02Text/02Info").GetComponent<SpriteText>();
		}
		bool active = false;
		bool active2 = false;
		switch (CATEGORY)
		{
		case Category.Scroll:
			active = true;
			m_noticePopup_Title.Text = LocalizedText.GetText("Common_StoreHouse");
			m_noticePopup_Text.Text = LocalizedText.GetText("StoreHouseUIItemList_StoreHouseDetail");
			break;
		case Category.Fragment:
			active2 = true;
			m_noticePopup_Title.Text = LocalizedText.GetText("Common_FragmentList");
			m_noticePopup_Text.Text = LocalizedText.GetText("StoreHouseUIItemList_FragmentDetail");
			break;
		}
		m_noticePopup_Logo_01_Summon.gameObject.SetActive(active);
		m_noticePopup_Logo_02_Fragment.gameObject.SetActive(active2);
	}

	/// <summary>
	/// Tears down the nested fragment list; skipped when the fragment popup was never found.
	/// </summary>
	public void Popup_Init_FragmentInfo()
	{
		if (!m_fragmentPopup)
		{
			return;
		}
		FragmentUIItemList component = m_fragmentPopup.Find("02FragmentList").GetComponent<FragmentUIItemList>();
		component.Destroy();
	}

	public void Popup_Set_FragmentInfo()
	{
		if (!m_fragmentPopup)
		{
			return;
		}
		FragmentUIItemList component = m_fragmentPopup.Find("02FragmentList").GetComponent<FragmentUIItemList>();
		component.SetItemList(component.transform);
	}

	/// <summary>
	/// On first use it finds the two text fields and leaves their text; later calls blank them.
	/// Either way it clears the press flag and releases every held skill icon.
	/// </summary>
	private void Popup_Init_SkillInfoBox()
	{
		if (m_skillInfoBox_title != null)
		{
			m_skillInfoBox_title.Text = string.Empty;
		}
		else
		{
			m_skillInfoBox_title = m_skillInfoPopup.Find("Text_SkillName").GetComponent<SpriteText>();
		}
		if (m_skillInfoBox_comment != null)
		{
			m_skillInfoBox_comment.Text = string.Empty;
		}
		else
		{
			m_skillInfoBox_comment = m_skillInfoPopup.Find("Text_SkillInfo").GetComponent<SpriteText>();
		}
		m_bSkillIconPress = false;
		// Loop bounds 2 and 3 match the sizes of the two icon arrays.
		for (int i = 0; i < 2; i++)
		{
			if (normalSkillIcon[i] != null)
			{
				normalSkillIcon[i].ReleaseObject();
			}
		}
		for (int j = 0; j < 3; j++)
		{
			if (awakenSkillIcon[j] != null)
			{
				awakenSkillIcon[j].ReleaseObject();
			}
		}
		if (advanceSKillIcon != null)
		{
			advanceSKillIcon.ReleaseObject();
		}
	}

	private void Popup_SkillInfoBoxOn(bool bOn)
	{
		if (m_skillInfoPopup != null)
		{
			m_skillInfoPopup.gameObject.SetActive(bOn);
		}
	}

	public StoreHousePopupState BASE_POPUP
	{
		get
		{
			return basePopup;
		}
		set
		{
			basePopup = value;
		}
	}

	/// <summary>
	/// The Notice row is one of the scroll's items; 0 before the scroll has been fetched.
	/// </summary>
	public int LIST_COUNT
	{
		get
		{
			if (m_scroll == null)
			{
				return 0;
			}
			return m_scroll.Count;
		}
	}

	/// <summary>
	/// Raycasts from the GUI camera for tag_BlackMarket objects on two layers. A press on a skill
	/// icon opens its info and starts tracking; while the button is held, moving onto another icon
	/// switches the info; release hides the box only if the press started on an icon.
	/// </summary>
	private void SkillInfoBox()
	{
		// One bit per layer index, for example layers 8 and 9 give 256 | 512 = 768.
		int num = 1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI) | 1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.Modeless);
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Game.guiCam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			GameObject gameObject = Util.GetRaycastTargetWithMask(ray, "tag_BlackMarket", num);
			if (gameObject != null)
			{
				SkillIcon component = gameObject.GetComponent<SkillIcon>();
				if (component != null)
				{
					SetSkillBoxInfo(component);
					m_bSkillIconPress = true;
				}
			}
		}
		else if (Input.GetMouseButton(0))
		{
			if (!m_bSkillIconPress)
			{
				return;
			}
			Ray ray2 = Game.guiCam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
			GameObject gameObject2 = Util.GetRaycastTargetWithMask(ray2, "tag_BlackMarket", num);
			if (gameObject2 != null)
			{
				SkillIcon component2 = gameObject2.GetComponent<SkillIcon>();
				if (component2 != null)
				{
					SetSkillBoxInfo(component2);
				}
			}
		}
		else if (Input.GetMouseButtonUp(0) && m_bSkillIconPress)
		{
			// Only hides the box; the text stays until the next SetSkillBoxInfo or
			// Popup_Init_SkillInfoBox.
			Popup_SkillInfoBoxOn(false);
		}
	}

	/// <summary>
	/// A failed reply leaves the selection and popup as they were. On success the view returns to
	/// the list and Refresh rebuilds it, whose filter leaves out tickets with no count left, then
	/// the base popup runs its follow-up.
	/// </summary>
	private void OnRecvPurchaseItem(TWNetResult result)
	{
		if (result.ReceivedPacketSucceeded)
		{
			Summon(m_selectedTabIndex);
			UnSelectItemFlag();
			Popup_Show(ITEM_LIST_TYPE.NOTICE);
			Refresh();
			BASE_POPUP.SummonAfterActions();
		}
	}
	
	private void OnRecvFragmentSummon(TWNetResult result)
	{
		if (result.ReceivedPacketSucceeded)
		{
			// Must run before UnSelectItemFlag, which resets the index it reads, and before
			// Refresh, so the reduced count decides whether the entry stays listed.
			FragmentSummon(m_selectedTabIndex);
			UnSelectItemFlag();
			Popup_Show(ITEM_LIST_TYPE.NOTICE);
			Refresh();
			BASE_POPUP.SummonAfterActions();
		}
	}

	/// <summary>
	/// The hero popup for a fragment entry: the hero's name and its active skill. The text fields
	/// and skill icons are looked up on first use and kept.
	/// </summary>
	private void Popup_Set_Hero(StoreHouseItem item)
	{
		if (!m_heroPopup || item == null)
		{
			return;
		}
		if (!m_unit_titleName)
		{
			m_unit_titleName = m_heroPopup.Find("00Title_Name").GetComponent<SpriteText>();
		}
		if (normalSkillIcon[0] == null)
		{
			normalSkillIcon[0] = m_heroPopup.Find("03Skill/SkillIcon01").GetComponent<SkillIcon>();
		}
		// Blanks the text and releases the icons before the new skill is set, then hides the box
		// so the previous hero's skill text is not left showing.
		Popup_Init_SkillInfoBox();
		Popup_SkillInfoBoxOn(false);
		GarsaTo.Unit unit = item.unitinfo;
		// An entry without unit info shows an empty name and passes null to SetSkill.
		m_unit_titleName.Text = (unit != null) ? unit.name : string.Empty;
		normalSkillIcon[0].SetSkill((unit != null) ? ActiveSkillSys.GetData(unit.active_skill) : null);
	}

	/// <summary>
	/// The summon popup for a ticket entry: the ticket's icon and how many are held. The previous
	/// icon is destroyed first.
	/// </summary>
	private void Popup_Set_Summon(StoreHouseItem item)
	{
		if (!m_summonPopup || item == null)
		{
			return;
		}
		if (!summon_title)
		{
			summon_title = m_summonPopup.Find("00Title_Name").GetComponent<SpriteText>();
		}
		if (!summon_text)
		{
			summon_text = m_summonPopup.Find("02Text/02Info").GetComponent<SpriteText>();
		}
		if (m_itemSpriteObject != null)
		{
			// Detached first, because Object.Destroy takes effect later in the frame, so the old
			// icon leaves the 01Icon node at once.
			m_itemSpriteObject.transform.parent = null;
			UnityEngine.Object.Destroy(m_itemSpriteObject);
			m_itemSpriteObject = null;
		}
		summon_title.Text = LocalizedText.GetText("Common_StoreHouse");
		summon_text.Text = UserStat.MyStat.GetFragment(item.type, item.itemID).ToString();
		m_itemSpriteObject = CreateSpriteForUI(item);
		if (m_itemSpriteObject != null)
		{
			// Parented under 01Icon and centred on it.
			m_itemSpriteObject.transform.parent = m_summonPopup.Find("01Icon");
			m_itemSpriteObject.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Opens the skill box over the pressed icon's skill: an active skill's name and description,
	/// or an awakened skill's value.
	/// </summary>
	private void SetSkillBoxInfo(SkillIcon icon)
	{
		if (m_skillInfoPopup == null || icon == null)
		{
			return;
		}
		// The fields can still be unset if the box was never initialized; Popup_Init_SkillInfoBox
		// finds them.
		if (m_skillInfoBox_title == null || m_skillInfoBox_comment == null)
		{
			Popup_Init_SkillInfoBox();
		}
		// GetSkill returns an object, so the type checks below choose how the box is filled.
		object skill = icon.GetSkill();
		if (skill is GarsaTo.ActiveSkill)
		{
			m_skillInfoBox_title.Text = (skill as GarsaTo.ActiveSkill).__NAME;
			m_skillInfoBox_comment.Text = (skill as GarsaTo.ActiveSkill).description;
		}
		else if (skill is GarsaTo.AwakenedSkill)
		{
			GarsaTo.AwakenedSkill awakened = skill as GarsaTo.AwakenedSkill;
			m_skillInfoBox_title.Text = LocalizedText.GetText("Common_AwakenSkill");
			// Rate values get a percent sign: a value of 15 shows as 15% when is_rate is set, else
			// as 15.
			m_skillInfoBox_comment.Text = awakened.is_rate ? Util.Concat(new object[] { awakened.value, "%" }) : awakened.value.ToString();
		}
		else
		{
			// An icon without an active or awakened skill leaves the box unchanged and hidden or
			// shown as before.
			return;
		}
		Popup_SkillInfoBoxOn(true);
	}
}
