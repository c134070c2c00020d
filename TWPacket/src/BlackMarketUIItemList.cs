/*
 * Builds a scrollable list of black-market goods from Game.balckMarketInfoList, one row per goods
 * index. Taps on a row or on the "Notice" button go to Popup_Show, which toggles the notice panel
 * and opens the matching detail popup. m_selectedTabIndex and m_ItemInfo carry the chosen row from
 * selection to OnBuy, then to SendServerBuyItem and OnBuyItemResult. Buying checks gold, sold-out
 * state and inventory space, asks for confirmation, sends the request, and on success marks the
 * row sold out and sets BASE_POPUP's speech. BASE_POPUP must be assigned before any Popup_Show
 * call, and SetItemList must run before rows can be tapped.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;

public sealed class BlackMarketUIItemList : MonoBehaviour
{
	private const float ItemIconSize = 132.000000f;
	private const float socketIconSize = 98.000000f;
	private UIScrollList m_scroll;
	private List<UIRadioBtn> m_tabButtonList;
	/// <summary>
	/// -1 means no row is selected, and UnSelectItemFlag restores it. Rows are named by their
	/// index, so a value of 0 or more is both the goods index and the slot sent to the server.
	/// </summary>
	private int m_selectedTabIndex = -1;
	private const int selectedTabIndex_base_value = -1;
	/// <summary>
	/// The "Popup02" child of the transform given to SetItemList. Its active state tells
	/// OnSelectBackMarket and OnExplainOk whether the notice panel is open.
	/// </summary>
	private Transform m_noticePopup;
	private const string noticeStr = "Notice";
	/// <summary>
	/// Item of the row last selected, set by Popup_ItemSetting. Popup_Show reads its goodsType, and
	/// SendServerBuyItem reads its goodsId.
	/// </summary>
	private BlackMarketItem m_ItemInfo;
	/// <summary>
	/// Chooses what Popup_Show brings up: INFOR_SLOT shows the notice, cph the item detail and cpi
	/// the unit detail. cpf, or any other value, shows none and calls ActiveAnimation with true as
	/// its first argument.
	/// </summary>
	public enum ITEM_LIST_TYPE
	{
		cpf = 0,
		INFOR_SLOT = 1,
		cph = 2,
		cpi = 3,
	}

	private BlackMarketPopupState basePopup;
	public BlackMarketPopupState BASE_POPUP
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
	public void InitPopupList()
	{
		Popup_Show(ITEM_LIST_TYPE.cpf);
	}
	public void SetKeyTouchProcess()
	{
	}
	/// <summary>
	/// Handles both the row buttons and the notice button. Tapping the selected row or the open
	/// notice again returns to cpf. For example, tapping row "3" while m_selectedTabIndex is 3
	/// closes it; otherwise 3 becomes the selection and UNIT goods open cpi while all others open
	/// cph.
	/// </summary>
	private void OnSelectBackMarket(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		UIRadioBtn radioBtn = ptr.targetObj as UIRadioBtn;
		Game.twSound.SE_Play( "UI_Button_Click", false, 1f, 1f );
		if( radioBtn.gameObject.name == noticeStr )
		{
			if( m_noticePopup != null )
			{
				if( m_noticePopup.gameObject.activeInHierarchy )
				{
					Popup_Show( ITEM_LIST_TYPE.cpf );
				}
				else
				{
					Popup_Show( ITEM_LIST_TYPE.INFOR_SLOT );
					SelectedNotice();
				}
			}
		}
		else
		{
			// AddItem names each non-notice button with its row index, so parsing the name gives
			// back the goods index.
			int tabIndex = int.Parse( radioBtn.gameObject.name );
			if( m_selectedTabIndex == tabIndex )
			{
				Popup_Show( ITEM_LIST_TYPE.cpf );
			}
			else
			{
				// This must come before Popup_Show, because it sets m_ItemInfo, which Popup_Show
				// reads.
				SelectedItemFlag( tabIndex );
				if( tabIndex >= 0 )
				{
					if( Game.balckMarketInfoList.GetItem( tabIndex ).goodsType == TWGoodsType.Type.UNIT )
					{
						Popup_Show( ITEM_LIST_TYPE.cpi );
					}
					else
					{
						Popup_Show( ITEM_LIST_TYPE.cph );
					}
				}
			}
		}
	}
	/// <summary>
	/// Disables the row and sets the sold-out flag isBought locally, so that the list and later OnBuy
	/// checks agree without rebuilding the list.
	/// </summary>
	private void BuyItem( int index )
	{
		foreach( UIRadioBtn button in m_tabButtonList )
		{
			if( button.gameObject.name != noticeStr )
			{
				if( int.Parse( button.gameObject.name ) == index )
				{
					button.controlIsEnabled = false;
					break;
				}
			}
		}
		// The scroll list gets its rows in goods order in SetItemList, so the same index finds the
		// container here.
		UIListItemContainer container = m_scroll.GetItem( index ) as UIListItemContainer;
		if( container != null )
		{
			BlackMarketUIItem marketItem = container.gameObject.GetComponent< BlackMarketUIItem >();
			if( marketItem != null )
			{
				marketItem.ChangeStateSoldOut();
				BlackMarketItem itemInfo = Game.balckMarketInfoList.GetItem( index );
				itemInfo.isBought = true;
			}
		}
	}
	private void SelectedNotice()
	{
	}
	private void SelectedItemFlag( int index )
	{
		// Stored before the loop, so the selection is set even when no button matches.
		m_selectedTabIndex = index;
		foreach( UIRadioBtn button in m_tabButtonList )
		{
			if( int.Parse( button.gameObject.name ) == index )
			{
				Popup_ItemSetting( index );
			}
		}
	}
	private void UnSelectItemFlag()
	{
		m_selectedTabIndex = -1;
	}
	private void SendServerBuyItem()
	{
		TWNetResult.SuccessCallbackMethod fun;
		fun = new TWNetResult.SuccessCallbackMethod(OnBuyItemResult);
		// Sends the goods id and the row index. OnBuyItemResult reads m_selectedTabIndex when the
		// reply arrives, so the row it marks is whichever one is selected at that moment.
		TWNetwork.RequestPacket( "TWReqMarketBlackMarketBuy", new object[]
			{
				m_ItemInfo.goodsId,
				m_selectedTabIndex
			} ).callback_DealWithResp = fun;
	}
	/// <summary>
	/// Acts only while one of the detail popups is on top. Gold is checked before the
	/// sold-out flag, so short gold always offers the gold shop.
	/// </summary>
	private void OnBuy()
	{
		if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI
			&& Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI
			&& Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI
			&& Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI )
		{
			return;
		}
		// Uses the current selection; a null result ends the call with no message.
		BlackMarketItem item = Game.balckMarketInfoList.GetItem( m_selectedTabIndex );
		if( item == null )
		{
			return;
		}
		if( UserStat.MyStat.Gold < item.displayGold )
		{
			string a_lStringPath = "Common_Notice";
			string a_lStringPath2 = "Common_GuideNeedGold";
			string a_lStringId = "Common_No";
			string a_lStringId2 = "Common_Yes";
			GameUI.OpenMessageTwoButtonPopupWithTextID( a_lStringPath, a_lStringPath2, a_lStringId, a_lStringId2, new System.Action( OpenGoldShop ), null );
		}
		else
		{
			if( item.isBought )
			{
				return;
			}
			switch( item.goodsType )
			{
				case TWGoodsType.Type.UNIT:
				{
					// A full unit inventory offers GoToHeroPubUnitTab instead of buying.
					if( UnitManager.IsInventoryFull() )
					{
						GameUI.OpenMessageTwoButtonPopupWithTextID( "Common_Notice", "Common_NoSlot", "Common_No", "Common_Yes", new System.Action( GoToHeroPubUnitTab ), null );
					}
					else
					{
						// Opens a gold-priced confirmation for displayGold and quantity 1; its
						// final action sends the buy request.
						BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, item.unit.rsc_master.name, item.displayGold, 1, 0, item.unit.rsc_id, null, new System.Action( delegate()
						{
							SendServerBuyItem();
						}
							) );
					}
					break;
				}
				case TWGoodsType.Type.EQUIPMENT:
				{
					if( EquipmentSys.IsInventoryFull() )
					{
						// The yes action leaves the detail popup, resets the list, and opens the
						// hero pub with defaultTabIdx 2 and selectedTabNum 3, while
						// GoToHeroPubUnitTab uses 3 and 1.
						GameUI.OpenMessageTwoButtonPopupWithTextID( "Common_Notice", "Common_GuideIsFullEquipmentInventory", "Common_No", "Common_Yes", new System.Action( delegate()
						{
							Game.PopSubGameState( false );
							CloseSubPopup();
							HeroPubUIPopupState.defaultTabIdx = 2;
							HeroPubUIPopupState.selectedTabNum = 3;
							Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI );
						}
							), null );
					}
					else
					{
						BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, item.equipment.displayName, item.displayGold, 1, 0, item.equipment.rsc_id, null, new System.Action( delegate()
						{
							SendServerBuyItem();
						}
							) );
					}
					break;
				}
				// Jewels are checked against the equipment inventory, the same check as equipment.
				case TWGoodsType.Type.JEWEL:
				{
					if( EquipmentSys.IsInventoryFull() )
					{
						GameUI.OpenMessageTwoButtonPopupWithTextID( "Common_Notice", "Common_GuideIsFullEquipmentInventory", "Common_No", "Common_Yes", new System.Action( delegate()
						{
							Game.PopSubGameState( false );
							CloseSubPopup();
							HeroPubUIPopupState.defaultTabIdx = 2;
							HeroPubUIPopupState.selectedTabNum = 3;
							Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI );
						}
							), null );
					}
					else
					{
						BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, item.jewel.displayName, item.displayGold, 1, 0, item.jewel.rsc_id, null, new System.Action( delegate()
						{
							SendServerBuyItem();
						}
							) );
					}
					break;
				}
				case TWGoodsType.Type.UNIT_TICKET:
				{
					BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, item.unitTicket.displayName, item.displayGold, 1, 0, item.unitTicket.rsc_id, null, new System.Action( delegate()
					{
						SendServerBuyItem();
					}
						) );
					break;
				}
				case TWGoodsType.Type.EQUIPMENT_TICKET:
				{
					BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, item.equipmentTicket.displayName, item.displayGold, 1, 0, item.equipmentTicket.rsc_id, null, new System.Action( delegate()
					{
						SendServerBuyItem();
					}
						) );
					break;
				}
				case TWGoodsType.Type.JEWEL_TICKET:
				{
					BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, item.jewelTicket.displayName, item.displayGold, 1, 0, item.jewelTicket.rsc_id, null, new System.Action( delegate()
					{
						SendServerBuyItem();
					}
						) );
					break;
				}
				default:
				{
					// Any goods type not listed above gets an empty name and resource id 0 in the
					// confirmation.
					BuyRequestPopupState.Show( item.goodsType, TWGoodsType.Type.GOLD, string.Empty, item.displayGold, 1, 0, 0, null, new System.Action( delegate()
					{
						SendServerBuyItem();
					}
						) );
					break;
				}
			}
		}
	}
	/// <summary>
	/// Clears the selection and returns the panels to the list state; the cpf branch of Popup_Show
	/// also clears it.
	/// </summary>
	private void CloseSubPopup()
	{
		UnSelectItemFlag();
		Popup_Show( ITEM_LIST_TYPE.cpf );
	}
	private void OnExplainOk( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		// Closes only while the notice panel is showing, so a tap does nothing once it is hidden.
		if( m_noticePopup.gameObject.activeInHierarchy )
		{
			CloseSubPopup();
		}
	}
	/// <summary>
	/// When goodsCount differs from ItemCount() this returns after only locating the notice popup, and the
	/// existing list is left as it was.
	/// </summary>
	public void SetItemList( Transform trans )
	{
		GameObject newBlackMarketItem = null;
		if( m_scroll == null )
		{
			m_scroll = GetComponent< UIScrollList >();
		}
		m_noticePopup = trans.Find( "Popup02" );
		if( Game.balckMarketInfoList.goodsCount != Game.balckMarketInfoList.ItemCount() )
		{
			return;
		}
		// The OK button sits under Popup02 and closes the notice through OnExplainOk.
		UIButton okButton = trans.Find( "Popup02/03Button_Ok" ).GetComponent< UIButton >();
		Util.SetLocalize( trans, "Popup02/03Button_Ok/Text", "Common_Close", new object[0] );
		okButton.SetInputDelegate( new EZInputDelegate( OnExplainOk ) );
		Util.SetLocalize( m_noticePopup, "00Title_Name", "BlackMarketUIItemList_Familiarity", new object[]
			{
				Game.balckMarketInfoList.familiarity
			} );
		Util.SetLocalize( m_noticePopup, "02Text/02Info", "BlackMarketUIItemList_Comment", new object[0] );
		// Clearing the list and then running InitTabButton removes the old rows, handlers and
		// button list, so a repeated call rebuilds from empty.
		m_scroll.ClearList( true );
		// The same handler is also set on each row's radio button in AddItem.
		m_scroll.methodToInvokeOnSelect = "OnSelectBackMarket";
		InitTabButton();
		if( m_tabButtonList == null )
		{
			m_tabButtonList = new List< UIRadioBtn >();
		}
		// Row i is named i.ToString(). Goods for which GetItem returns null get no row and no
		// button.
		for( int i = 0; i < Game.balckMarketInfoList.goodsCount; i++ )
		{
			newBlackMarketItem = ( GameObject )Object.Instantiate( Game.contents.Load( "Prefabs/BlackMarket/01GoodsListItemContainer", typeof( GameObject ) ) );
			if( newBlackMarketItem != null )
			{
				BlackMarketItem blackMarketItem = Game.balckMarketInfoList.GetItem( i );
				if( blackMarketItem == null )
				{
					continue;
				}
				// Passing cph here is what makes AddItem apply the sold-out state.
				AddItem( newBlackMarketItem, ITEM_LIST_TYPE.cph, i.ToString(), blackMarketItem );
				m_scroll.AddItem( newBlackMarketItem );
			}
		}
		m_scroll.UpdateCamera();
	}
	private void AddItem( GameObject blackMarketItemPrefab, ITEM_LIST_TYPE type, string name, BlackMarketItem itemInfo = null )
	{
		// Adds to m_tabButtonList, which SetItemList creates before calling this.
		UIRadioBtn radioBtn = blackMarketItemPrefab.GetComponentInChildren< UIRadioBtn >();
		radioBtn.gameObject.name = name;
		radioBtn.SetInputDelegate( new EZInputDelegate( OnSelectBackMarket ) );
		m_tabButtonList.Add( radioBtn );
		UIListItemContainer container = blackMarketItemPrefab.GetComponent< UIListItemContainer >();
		BlackMarketUIItem marketItem = container.gameObject.GetComponent< BlackMarketUIItem >();
		marketItem.SetItemInfo( blackMarketItemPrefab, type, ref itemInfo );
		if( type == ITEM_LIST_TYPE.cph )
		{
			// Goods already bought when the list is built are shown disabled and sold out, the
			// same state BuyItem sets after a purchase.
			if( itemInfo.isBought )
			{
				radioBtn.controlIsEnabled = false;
				marketItem.ChangeStateSoldOut();
			}
		}
		// Rescans the container's children after SetItemInfo has changed its contents.
		container.ScanChildren();
		container.UpdateCamera();
	}
	public void Refresh()
	{
		UnSelectItemFlag();
		// After this the list is empty, and SetItemList has to run again to rebuild it.
		UnsetItemList();
	}
	public void InitScroll()
	{
		if( m_scroll != null )
		{
			m_scroll.ClearList( true );
			// Setting this to null makes SetItemList fetch the UIScrollList component again.
			m_scroll = null;
		}
	}
	public void InitTabButton()
	{
		if( m_tabButtonList != null )
		{
			foreach( UIRadioBtn button in m_tabButtonList )
			{
				button.RemoveInputDelegate( new EZInputDelegate( OnSelectBackMarket ) );
			}
			m_tabButtonList.Clear();
			m_tabButtonList = null;
		}
	}
	public void UnsetItemList()
	{
		InitScroll();
		InitTabButton();
		Popup_Show( ITEM_LIST_TYPE.cpf );
	}
	private void Popup_ItemSetting( int index )
	{
		// A negative index leaves m_ItemInfo as it was from the previous selection.
		if( index < 0 )
		{
			return;
		}
		m_ItemInfo = Game.balckMarketInfoList.GetItem( index );
	}
	private void Popup_Show( ITEM_LIST_TYPE type )
	{
		// All flags start false, so every call hides the notice unless the type is INFOR_SLOT.
		bool showNotice = false;
		bool showItemInfo = false;
		bool showSocketInfo = false;
		switch( type )
		{
			case ITEM_LIST_TYPE.INFOR_SLOT:
			{
				showNotice = true;
				UnSelectItemFlag();
				// Any open panel passes false as ActiveAnimation's first argument; only the list
				// state passes true.
				this.BASE_POPUP.ActiveAnimation( false, true );
				break;
			}
			case ITEM_LIST_TYPE.cph:
			{
				showItemInfo = true;
				this.BASE_POPUP.ActiveAnimation( false, true );
				break;
			}
			case ITEM_LIST_TYPE.cpi:
			{
				showSocketInfo = true;
				this.BASE_POPUP.ActiveAnimation( false, true );
				break;
			}
			default:
			{
				UnSelectItemFlag();
				this.BASE_POPUP.ActiveAnimation( true, true );
				break;
			}
		}
		// Stays null until SetItemList has found Popup02.
		if( m_noticePopup != null )
		{
			m_noticePopup.gameObject.SetActive( showNotice );
		}
		// The three ticket kinds share EtcInfoPopupState, and any other type opens no detail
		// popup.
		if( showItemInfo )
		{
			if( m_ItemInfo.goodsType == TWGoodsType.Type.EQUIPMENT )
			{
				EquipmentInfoPopupState.Show( m_ItemInfo.equipment, PopupState.PopupPosition.Right, new EquipmentInfoPopupState.CloseAction( CloseSubPopup ), new EquipmentInfoPopupState.CloseAction( OnBuy ) );
			}
			else if( m_ItemInfo.goodsType == TWGoodsType.Type.JEWEL )
			{
				JewelInfoPopupState.Open( m_ItemInfo.jewel, PopupState.PopupPosition.Right, new JewelInfoPopupState.CloseAction( CloseSubPopup ), new JewelInfoPopupState.CloseAction( OnBuy ) );
			}
			else if( m_ItemInfo.goodsType == TWGoodsType.Type.UNIT_TICKET )
			{
				EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup( m_ItemInfo.unitTicket, PopupState.PopupPosition.Right, new EtcInfoPopupState.CloseAction( CloseSubPopup ), new EtcInfoPopupState.CloseAction( OnBuy ) );
			}
			else if( m_ItemInfo.goodsType == TWGoodsType.Type.EQUIPMENT_TICKET )
			{
				EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup( m_ItemInfo.equipmentTicket, PopupState.PopupPosition.Right, new EtcInfoPopupState.CloseAction( CloseSubPopup ), new EtcInfoPopupState.CloseAction( OnBuy ) );
			}
			else if( m_ItemInfo.goodsType == TWGoodsType.Type.JEWEL_TICKET )
			{
				EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup( m_ItemInfo.jewelTicket, PopupState.PopupPosition.Right, new EtcInfoPopupState.CloseAction( CloseSubPopup ), new EtcInfoPopupState.CloseAction( OnBuy ) );
			}
		}
		if( showSocketInfo )
		{
			// The unit detail gets the same close and buy actions as the other detail popups.
			UnitInfoPopupState.ShowDisplay( m_ItemInfo.unit, PopupState.PopupPosition.Right, true, new UnitInfoPopupState.CloseAction( CloseSubPopup ), new UnitInfoPopupState.CloseAction( OnBuy ) );
		}
	}
	private void OnBuyItemResult( TWNetResult result )
	{
		// A failed reply leaves the row and the selection unchanged.
		if( !result.ReceivedPacketSucceeded )
		{
			return;
		}
		// BuyItem must run first, because it sets isBought, which IsAllBought then sees.
		BuyItem( m_selectedTabIndex );
		if( Game.balckMarketInfoList.IsAllBought() )
		{
			this.BASE_POPUP.SetSpeakType( BlackMarketPopupState.MarketState.SpeakSoldOut );
		}
		else
		{
			this.BASE_POPUP.SetSpeakType( BlackMarketPopupState.MarketState.FriendShipUp );
		}
		// Runs after BuyItem, which still needed m_selectedTabIndex; this clears it.
		CloseSubPopup();
		// Pops only if the detail popup is still on top.
		if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI || ( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI || ( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI ) ) )
		{
			Game.PopSubGameState();
		}
	}
	private static void OpenGoldShop()
	{
		GameUI.Instance.OpenShop_GoldTap_Button();
	}
	private void GoToHeroPubUnitTab()
	{
		// Pops the detail popup, then any stacked hero pub, so the push below opens it fresh on
		// tab 3 with selectedTabNum 1.
		Game.PopSubGameState( false );
		CloseSubPopup();
		if( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI ) )
		{
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI, true );
		}
		HeroPubUIPopupState.defaultTabIdx = 3;
		HeroPubUIPopupState.selectedTabNum = 1;
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI );
	}
}
