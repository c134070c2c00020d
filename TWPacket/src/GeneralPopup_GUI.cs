/*
 * Four popup sub states follow one pattern: a static PopState stores its arguments on the instance
 * that Game.GetSubGSO returns for a SUB_GAME_STATE, then pushes that state. The overrides look up
 * child transforms of contents by path, build icons and wire button delegates, and closing goes
 * through Game.PopSubGameState. The explore list popup lets the player pick an explore deck, tap
 * units into its empty class positions and save the decks before closing. The other popups show
 * the units of one exploration's deck, a fragment unit with an open-then-loop animation, or a
 * goods reward whose confirm tap is accepted only after a one-second delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// Shows the units of one exploration's deck, one icon per filled position, packed into ten fixed
/// slots.
/// </summary>
public class ExploreExpPopupState : PopupState
{
    Transform    _popup;			
	/// <summary>
	/// Ten slot objects, found by path as "07/Slot_01" through "07/Slot_10".
	/// </summary>
	GameObject[] _slotObjArr = new GameObject[10];
	Vector3      pos = Vector3.zero;
	/// <summary>
	/// Set through PopState before the push; the slot build reads its exploreId to pick the deck.
	/// </summary>
	Explore      _exploreInfo;

	#region MEMBER_FUNCTIONS
	/// <summary>
	/// Sets active, hooks the cancel button, empties every slot of icons from an earlier opening,
	/// then fills slots from the deck.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		active = true;
		
		_popup = contents.transform.Find("Popup");

		UIButton cancel_button = _popup.Find("02Cancel_Button").GetComponent<UIButton>();
		cancel_button.SetInputDelegate(ButtonClickBack);
		
		for( int i=0; i<10; i++)
		{
			// "{0:00}" pads to two digits: i = 0 gives "07/Slot_01", and i = 9 gives "07/Slot_10".
			_slotObjArr[i] = _popup.Find( "07/Slot_"+String.Format("{0:00}",i+1) ).gameObject;			
			// Object.Destroy only takes effect after the current frame's update, so the children
			// stay in the transform while this loop walks it.
			foreach( Transform old in _slotObjArr[i].transform )
				UnityEngine.Object.Destroy( old.gameObject );
		}
		// The heroes of the exploration whose reward was taken, one a slot.
		ExploreDeck deck = Game.exploreSet.ExploreDeckLists[_exploreInfo.exploreId];
		// slot advances only when a position holds a unit, so icons pack to the front: with
		// positions 0 and 2 filled and 1 empty, they land in slots 0 and 1.
		for( int i=0, slot=0; i<ExploreDeck.POSITION_COUNT; i++ )
		{
			TWUnitInstance unit = deck.GetExploreUnit(i);
			if( unit == null )
				continue;
			// CreateReward builds a fresh TWUnitInstance from rsc_id alone; SetUnit below is
			// called again with the deck's own unit.
			GameObject icon = CreateReward(TWGoodsType.Type.UNIT, unit.rsc_id);
			// The icon is parented first, so the zero local position that follows centres it in
			// its slot.
			icon.transform.parent = _slotObjArr[slot++].transform;
			icon.transform.localPosition = Vector3.zero;
			icon.GetComponent<UnitIcon>().SetUnit(unit);
		}
	}

	/// <summary>
	/// Writes the localized "Common_GetRewardList" text into the title label at Popup/05/01Text.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup/05/01Text", "Common_GetRewardList", new object[0]);
	}

	/// <summary>
	/// The exploration is kept on the registered sub state before the push; its start shows it.
	/// </summary>
	public static void PopState(Explore explore)
	{
		// The as cast yields null if the registered object for this sub state is of another type.
		ExploreExpPopupState subState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EXPLORE_EXP_POPUP) as ExploreExpPopupState;
		subState._exploreInfo = explore;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLORE_EXP_POPUP);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}
	#endregion

	#region INPUT_CALLBACK
	
	/// <summary>
	/// Reacts only to a TAP event; presses, releases and drags on the cancel button are ignored.
	/// </summary>
	private void ButtonClickBack(ref POINTER_INFO click)
	{
		if( click.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

		Game.PopSubGameState();
	}
	
	/// <summary>
	/// Builds one icon GameObject for a goods type. The currency types use CreateGoodsIcon at large
	/// size with zero id and sizes. Unit and item types get a new ScriptableObject instance with
	/// rsc_id set, on a new "sprite" GameObject that is not pooled, sized 116 by 116 and put on the
	/// modeless layer. A type outside the switch returns null.
	/// </summary>
	private GameObject CreateReward(GarsaTo.TWGoodsType.Type type, int id)
	{
		float width = 116;
		float height = 116;
		
		GameObject iconObj = null;

		switch( type )
		{
		case TWGoodsType.Type.TDM:
			iconObj = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.TDM, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE,0,0,0, false );
		break;
		case TWGoodsType.Type.VIS:
			iconObj = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.VIS, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE,0,0,0, false );
			break;
		case TWGoodsType.Type.SAPPHIRE:
			iconObj = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.SAPPHIRE, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE,0,0,0, false );
			break;
		case TWGoodsType.Type.SP:
			iconObj = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.SP, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE,0,0,0, false );
			break;
		case TWGoodsType.Type.ST:
			iconObj = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.ST, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE,0,0,0, false );
			break;
		case TWGoodsType.Type.KC:
			iconObj = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.KC, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE,0,0,0, false );
			break;
		case TWGoodsType.Type.Fragment:
		{
			// rsc_id is assigned first, then icon_piece_id takes the master record's value before
			// SetUnit reads the instance.
			TWUnitInstance inst = ScriptableObject.CreateInstance<TWUnitInstance>();
			inst.rsc_id = id;
			inst.icon_piece_id = inst.rsc_master.icon_piece_id;
			
			GameObject image = new GameObject("sprite");
			UnitIcon unitIcon = image.AddComponent<UnitIcon>();
			// The icon component is built fresh on a new GameObject instead of being drawn from a
			// pool.
			unitIcon.SetUseObjectPool( false );
			unitIcon.SetUnit( inst );
			unitIcon.SetSize( width, height );
			unitIcon.SetLayer( Game.modelessLayer );
			unitIcon.MarkPowerupLv( false );
			unitIcon.MarkUnitLv( false );
			// Fragment icons hide the powerup and unit level marks and show the fragment mark; the
			// UNIT case below shows the unit level instead.
			unitIcon.MarkFragment( true );
			iconObj = image;
		}
			break;
		case TWGoodsType.Type.UNIT:
		{
			TWUnitInstance inst = ScriptableObject.CreateInstance<TWUnitInstance>();
			inst.rsc_id = id;
			
			GameObject image = new GameObject("sprite");
			UnitIcon unitIcon = image.AddComponent<UnitIcon>();
			unitIcon.SetUseObjectPool( false );
			unitIcon.SetUnit( inst );
			unitIcon.SetSize( width, height );
			unitIcon.SetLayer( Game.modelessLayer );
			unitIcon.MarkPowerupLv( false );
			unitIcon.MarkUnitLv( true );
			iconObj = image;
		}
			break;
		
		case TWGoodsType.Type.UNIT_TICKET:
		{
			TWUnitTicketInstance inst = ScriptableObject.CreateInstance<TWUnitTicketInstance>();
			inst.rsc_id = id;
			
			GameObject image = new GameObject("sprite");
			ItemIcon itemIcon = image.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool( false );
			itemIcon.SetItem( inst );
			itemIcon.SetSize( width, height );
			itemIcon.SetLayer( Game.modelessLayer );
			iconObj = image;
		}
			break;

		case TWGoodsType.Type.EQUIPMENT:
		{
			TWEquipmentInstance inst = ScriptableObject.CreateInstance<TWEquipmentInstance>();
			inst.rsc_id = id;
			
			GameObject image = new GameObject("sprite");
			ItemIcon itemIcon = image.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool( false );
			itemIcon.SetItem( inst );
			itemIcon.SetSize( width, height );
			itemIcon.SetLayer( Game.modelessLayer );
			iconObj = image;
		}
			break;
		
		case TWGoodsType.Type.EQUIPMENT_TICKET:
		{
			TWEquipmentTicketInstance inst = ScriptableObject.CreateInstance<TWEquipmentTicketInstance>();
			inst.rsc_id = id;
			
			GameObject image = new GameObject("sprite");
			ItemIcon itemIcon = image.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool( false );
			itemIcon.SetItem( inst );
			itemIcon.SetSize( width, height );
			itemIcon.SetLayer( Game.modelessLayer );
			iconObj = image;
		}
			break;

		case TWGoodsType.Type.JEWEL_TICKET:
		{
			TWJewelTicketInstance inst = ScriptableObject.CreateInstance<TWJewelTicketInstance>();
			inst.rsc_id = id;
			
			GameObject image = new GameObject("sprite");
			ItemIcon itemIcon = image.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool( false );
			itemIcon.SetItem( inst );
			itemIcon.SetSize( width, height );
			itemIcon.SetLayer( Game.modelessLayer );
			iconObj = image;
		}
		break;
		
		case TWGoodsType.Type.JEWEL:
		{
			TWJewelInstance inst = ScriptableObject.CreateInstance<TWJewelInstance>();
			inst.rsc_id = id;
			
			GameObject image = new GameObject("sprite");
			ItemIcon itemIcon = image.AddComponent<ItemIcon>();
			itemIcon.SetUseObjectPool( false );
			itemIcon.SetItem( inst );
			itemIcon.SetSize( width, height );
			itemIcon.SetLayer( Game.modelessLayer );
			iconObj = image;
		}
			break;
		}
		
		// The UnityEngine.Object bool conversion makes this a null check. The zero local position
		// here has no parent yet, so callers set it again after parenting.
		if( iconObj )
		{
			iconObj.transform.localPosition = Vector3.zero;
		}
		
		return iconObj;
	}
	#endregion
}

public partial class ExploreListPopupState : PopupState
{
	public delegate void ExploreCallback();
	public delegate bool SetListItemCallback( ExploreListItemContainer targetItem );
	
	Transform _popup;
	SpriteText _selectExplorName;
	/// <summary>
	/// Also serves as the built flag: the build returns early while it is non-null, and the
	/// teardown sets it back to null.
	/// </summary>
	public UnitScrollList _unitList;
	UIScrollList _exploreList;
	UIScrollList _tipsList;
    TextListItemContainer _helpTips;
    TWUnitInstance _selectedUnit = null;

	/// <summary>
	/// Flips on each sort button tap: a tap while closed opens the sort panel, and a tap while open
	/// closes it and applies that button's sort.
	/// </summary>
	bool _sortListOpen = false;
    /// <summary>
    /// Replaced by the index parsed from the name of the sort button tapped to close the panel.
    /// </summary>
    UnitScrollList.UNIT_SORT_TYPE _selectedSortType = UnitScrollList.UNIT_SORT_TYPE.RARE;
	
    Transform _sortList_trans;
    SpriteText _selectedSlotText;

    /// <summary>
    /// Badge that is shown only while at least one exploration's reward is ready.
    /// </summary>
    GameObject _RewardCount;
    SpriteText _RewardCountNumber;
    ExploreListItemContainer _exploreExp_item;
    SpriteText _RewardCountText;

	#region MEMBER_FUNCTIONS
	/// <summary>
	/// Hides the play-state GUI and shows the info UI unless a battle load is pending or a tutorial
	/// is playing, then builds the lists once.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        if (!PlayerInfo.ReceiveBattleLoad)
        {
            if (!TutorialManager.IsTutorialPlaying)
            {
                GameUI.SetVisibleInfoUI(true, true);
            }
        }

		// Built once an opening: when the list comes back to the top Game starts it again, and its
		// lists stay as they are (the end hook clears them).
		if (_unitList != null)
			return;

		_popup = contents.transform.Find("ExploreList");
		
		// A unit grid five columns wide with a 530-unit viewable height, placed under
		// 04Left/04UnitList on the default UI layer, with long press enabled.
		_unitList = UnitScrollList.Create(null, null);
        _unitList.ColumnCount = 5;
        _unitList.SetViewableAreaVertical(530f);
		_unitList.transform.parent = _popup.Find("04Left/04UnitList");
		_unitList.gameObject.layer = LayerMask.NameToLayer(WTLayerMaskDef.UI.Default);
		_unitList.transform.localPosition = new Vector3(-355, -64f, 3f);
		_unitList.bUnitClip = false;
		_unitList.EnabledLongPress = true;


		_sortListOpen = false;

        // The sort buttons must be named "01" to "07": ButtonSortChange turns the tapped button's
        // name into the sort type with int.Parse.
        for (int i = 1; i <= 7; i++)
        {
            UIButton sort02_button = ((UIButton)((Component)_popup.transform.Find("04Left/02Sort/0" + i.ToString())).GetComponent<UIButton>());
            sort02_button.SetInputDelegate(ButtonSortChange);
        }
		_sortList_trans = _popup.Find("04Left/02Sort");
		_selectedSlotText = _popup.Find("04Left/01Slot_Number/Text").GetComponent<SpriteText>();


		UIButton deckClose_button = _popup.Find("01Top/Close_Button").GetComponent<UIButton>();
		deckClose_button.SetInputDelegate(ButtonCloseClick);

		_exploreList = _popup.Find("03Right_Explore/01ExploreList").GetComponent<UIScrollList>();

		_RewardCount = _popup.Find( "03Right_Explore/02Title_Explore/Reward_Number" ).gameObject;
		_RewardCountNumber = _popup.Find( "03Right_Explore/02Title_Explore/Reward_Number/Number" ).GetComponent<SpriteText>();
		
		_tipsList = contents.transform.Find("ExploreList/04Left/03InfoBox/Info_TEXT").GetComponent<UIScrollList>();
		_tipsList.ClearList(true);
		// The tips box holds one text item whose width is the tips list's viewable width.
		GameObject obj = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer",typeof(GameObject)));

		if (obj != null)
		{
			_helpTips = obj.GetComponent<TextListItemContainer>();
			_helpTips.Init(LocalizedText.GetText("ExploreListPopupState_TipExplore"), (int)_tipsList.viewableArea.x, 32.0f);
			_tipsList.AddItem(obj);
			_helpTips.ScanChildren();
			_helpTips.UpdateCamera();
			_tipsList.UpdateCamera();  // 꼭 호출
		}

        // SetUnitList also hooks the icon filter, which reads _selectExploreId; SetExploreList,
        // which runs last, is where that id is first set.
        SetUnitList();
        UpdateRewardCount();
        SetExploreList();
	}
	
	/// <summary>
	/// Localizes the title, the seven sort button labels and the explore column title.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
        Util.SetLocalize(contents.transform, "ExploreList/01Top/01Title/01Title_Hero/01Title_Frame/Text", "ExploreListPopupState_Explore", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/01/Text", "Common_Quality", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/02/Text", "Common_AttackPoint", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/03/Text", "Common_DefencePoint", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/04/Text", "Common_HelathPoint", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/05/Text", "Common_AcquireBy", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/06/Text", "Common_Level", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/04Left/02Sort/07/Text", "Common_Using", new object[0]);
        Util.SetLocalize(contents.transform, "ExploreList/03Right_Explore/02Title_Explore/Text_Frame/Text", "ExploreListPopupState_RemoveExploreMember", new object[0]);
	}

    /// <summary>
    /// Repeats only the visibility part of the build, with the same battle-load and tutorial
    /// checks, and rebuilds nothing.
    /// </summary>
    public override void __nbeead77994cf573341ec17b5()
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        if (!PlayerInfo.ReceiveBattleLoad)
        {
            if (!TutorialManager.IsTutorialPlaying)
            {
                GameUI.SetVisibleInfoUI(true, true);
            }
        }
    }
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	/// <summary>
	/// Undoes the build: it ends the unit list and releases each explore item's pool objects before
	/// the list is cleared. It then removes the delegates the build added and resets the temporary
	/// sorted party list.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		_unitList.End();
        // Nulling the unit list makes the next build run in full instead of returning early.
        _unitList = null;
        for (int i = 0; i < _exploreList.Count; i++)
        {
            ExploreListItemContainer item = _exploreList.GetItem(i) as ExploreListItemContainer;
            item.ReleasePoolObject();
        }
        _exploreList.ClearList(true);
        _exploreList = null;
        _tipsList.ClearList(true);
        _tipsList = null;
        _selectExplorName = null;
        // _popup is kept, so its buttons can still be found here to take the sort and close
        // delegates off.
        for (int i = 1; i <= 7; i++)
        {
            UIButton sort02_button = ((UIButton)((Component)_popup.transform.Find("04Left/02Sort/0" + i.ToString())).GetComponent<UIButton>());
            sort02_button.RemoveInputDelegate(ButtonSortChange);
        }
        UIButton deckClose_button = _popup.Find("01Top/Close_Button").GetComponent<UIButton>();
        deckClose_button.RemoveInputDelegate(ButtonCloseClick);

		Game.partySet.ResetTempSortedPartyList();
	}

	
    /// <summary>
    /// Shows the reward badge only for a positive count: two CLEARED items show "2", and none hides
    /// the badge.
    /// </summary>
    void UpdateRewardCount()
    {
        if (_RewardCount == null || _RewardCountNumber == null)
            return;

        int exp_necessary = GetReward();
        if (exp_necessary <= 0)
            _RewardCount.SetActive(false);
        else
            _RewardCount.SetActive(true);

        _RewardCountNumber.Text = GetReward().ToString();   
    }

    /// <summary>
    /// Deselects every explore item; entries that are not ExploreListItemContainer are skipped.
    /// </summary>
    public void ClearExploreList()
    {
        for (int i = 0; i < _exploreList.Count; i++)
        {
            ExploreListItemContainer targetItem = _exploreList.GetItem(i) as ExploreListItemContainer;
            if (targetItem == null)
                continue;

            targetItem.SetSelected(false);
        }
    }

    /// <summary>
    /// Asks each explore item to refresh its data, passing null.
    /// </summary>
    private void UpdateExploreListData()
    {
        for (int i = 0; i < _exploreList.Count; i++)
        {
            ExploreListItemContainer targetItem = _exploreList.GetItem(i) as ExploreListItemContainer;
            if (targetItem == null)
                continue;

            targetItem.UpdateData(null);
        }
    }

    /// <summary>
    /// Returns the first explore item, or null when the list is missing or empty.
    /// </summary>
    public ExploreListItemContainer GetExploreExpItem()
    {
		if( _exploreList == null || _exploreList.Count == 0 )
			return null;

        return _exploreList.GetItem(0) as ExploreListItemContainer;    
    }
	#endregion
	
	#region LIST_UPDATE
	/// 리스트 업데이트
	public void ListUpdate()
	{
		UpdateUnitList();
        UpdateRewardCount();
	}

    /// <summary>
    /// Reapplies the unit icon reset, tap and filter delegates, then lays the explore items out
    /// again while keeping the selected item where it was.
    /// </summary>
    public void UpdateUnitList()
    {
        // The UnityEngine.Object bool conversion is false for null and for a destroyed list.
        if (_unitList)
        {
            _unitList.CallIconFilterDelegate(UnitIconReset);
            _unitList.SetIconTapDelegate(UnitList_SetIconTapDelegate);
            _unitList.ResetIconFilterDelegate(ResetUnitIconFilter);
        }

		if( _exploreList ) 
		{
			int exploreItemCount = _exploreList.Count;
			Vector3 selectedItemPos = Vector3.zero;

			for( int i=0; i<exploreItemCount; i++ ) 
			{
				ExploreListItemContainer item = _exploreList.GetItem( i ) as ExploreListItemContainer;
				if( item.GetSelected() == true ) 
				{
					// If several items are selected, the position of the last one is kept and
					// later given to all of them.
					selectedItemPos = item.transform.localPosition;
				}

				item.ScanChildren();
			}

			// RepositionItems recomputes every item's position; the second loop puts the selected
			// item back at its saved spot.
			_exploreList.RepositionItems();

			for( int i=0; i<exploreItemCount; i++ ) 
			{
				ExploreListItemContainer item = _exploreList.GetItem( i ) as ExploreListItemContainer;
				if( item.GetSelected() == true ) 
				{
					item.transform.localPosition = selectedItemPos;
				}
			}
		}
		
		// The slot label shows the count from Game.exploreSet.QueryCount().
		Util.SetLocalize( _selectedSlotText, "ExploreListPopupState_Explorecount", Game.exploreSet.QueryCount() ); // 슬롯
    }

    private static void UnitIconReset(UnitIcon icon)
    {
        icon.MarkSelect(false);
    }

    /// 출격할 유닛 선택
    private IEnumerator AddExploreMember(UnitIcon icon)
    {
        TWUnitInstance unit = icon.GetUnit();

        bool isSuccess = true;

        TWNetResult res = null;
        /// 스페셜 부대로 편성됨
        if (unit.IsExistInParty())
        {
            if (icon.IsBlinded() == false)
            {
                Game.partySet.removeTargetUuid(unit.id);
                res = TWNetwork.RequestPacket("TWReqPartyListSetting", Game.partySet.partyList);

                // Polls once a frame until the request finishes; the add waits on the server
                // reply.
                while (!res.process_finished)
                    yield return null;

                if (res.ReceivedPacketSucceeded == false)
                    isSuccess = false;
            }
        }

        if (unit.IsExistInAssistParty())
        {
            if (icon.IsBlinded() == false)
            {
                long unitId = unit.id;
                ExploreSet exploreSet = Game.exploreSet;
                foreach (ExploreDeck exploreDeck in exploreSet.ExploreDeckLists.Values)
                {
                    if (exploreDeck == null)
                        continue;

                    exploreDeck.RemoveSupportUnit(unitId);
                }
            }
        }

        if (isSuccess)
        {
            /// 출격에 등록
            ExploreDeck exploreDeck = Game.exploreSet.ExploreDeckLists[_selectExploreId];
            if (exploreDeck != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (exploreDeck.GetExploreUnit(i) == null)
                    {
                        // The position needs a matching class id and a required level no higher
                        // than the unit's. For example, a position needing class 2 at level 10
                        // takes a class-2 unit at level 12 but skips one at level 9.
                        if (exploreDeck.GetExploreClassPositionId(i) == (int)unit.rsc_master.class_type)
                        {
                            if (exploreDeck.GetExplorClassPositionLevel(i) <= unit.level)
                            {
                                exploreDeck.SetExploreUnitId(i, unit.id);
                                // The grid marks and the explore items are refreshed only when a
                                // position was actually filled.
                                UpdateUnitList();
                                UpdateExploreListData();
                                break;
                            }
                        }
                    }

                }
            }
        }

        _exploreList.UpdateCamera();
    }

    #endregion

    #region INPUT_CALLBACK
	/// 백키 처리
	void ButtonCloseClick(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

        Game.twSound.SE_Play("UI_Button_Choose", false);

		/// 빈 슬롯 지우고 저장하는 로직
		Game.exploreSet.SaveExploreDeck(OnExploreDeckSaved);
	}

    /// <summary>
    /// Ignores taps while the sort panel animation plays. The first tap opens the panel, and the
    /// next tap closes it and takes that button's index as the sort type.
    /// </summary>
    void ButtonSortChange(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

        Animation anim01 = _sortList_trans.GetComponent<Animation>();

        if (anim01.isPlaying == true)
            return;
                
        // The panel's default clip is set to play once.
        anim01.clip.wrapMode = WrapMode.Once;

		// Parsed before the toggle, so a button name that is not a number throws before
		// _sortListOpen changes; "03" gives 3.
		int nSortBtnIndex = int.Parse((ptr.targetObj as UIButton).name);
		_sortListOpen = !_sortListOpen;
		if (_sortListOpen == true)
		{
			anim01.Play("SortButtonAni_On");
		}
		else
		{
			/// 정수형 -> enum으로 변경
			_selectedSortType = (UnitScrollList.UNIT_SORT_TYPE)nSortBtnIndex;
			_unitList.SortUnit();
			ResetUnitIconFilter();
		}
	}
    #endregion

    #region EXPLORE_LIST
    // Key of the explore deck the units are added to (Game.exploreSet.ExploreDeckLists).
    int _selectExploreId;

    /// <summary>
    /// Fills the unit list with the account's heroes in the chosen order, then marks and hooks its icons.
    /// </summary>
    void SetUnitList()
    {
        // The list gets a new List built from the values of Game.unitInstanceDic, in that
        // dictionary's enumeration order.
        _unitList.SetUnitList(new List<TWUnitInstance>(Game.unitInstanceDic.Values));
        _unitList.SortUnit(_selectedSortType);
        UpdateUnitList();
    }

    /// <summary>
    /// One list item per explore deck; the first deck is the one units are added to.
    /// </summary>
    void SetExploreList()
    {
        // Items follow the key enumeration order of ExploreDeckLists, and OnBtn_ItemState depends
        // on that same order to map an item index back to its deck id.
        _exploreList.ClearList(true);
        GameObject prefab = (GameObject)Game.contents.Load("Prefabs/ListItems/ExploreListItemContainer", typeof(GameObject));
        bool first = true;
        foreach (int deckId in Game.exploreSet.ExploreDeckLists.Keys)
        {
            ExploreListItemContainer item = _exploreList.CreateItem(prefab) as ExploreListItemContainer;
            // Each item gets ListUpdate to refresh the grid and badge, and OnBtn_ItemState for its
            // buttons.
            item.SetExplore(Game.exploreSet.ExploreDeckLists[deckId].explore, ListUpdate, OnBtn_ItemState);
            if (first)
            {
                _selectExploreId = deckId;
                item.SetSelected(true);
                first = false;
            }
        }
        _exploreList.UpdateCamera();
    }

    /// <summary>
    /// Number of explorations whose reward is ready.
    /// </summary>
    int GetReward()
    {
        int count = 0;
        for (int i = 0; i < _exploreList.Count; i++)
        {
            ExploreListItemContainer item = _exploreList.GetItem(i) as ExploreListItemContainer;
            if (item != null && item.CurrState == Explore.State.CLEARED)
                count++;
        }
        return count;
    }

    /// <summary>
    /// A tapped unit joins the chosen explore deck.
    /// </summary>
    void UnitList_SetIconTapDelegate(UnitIcon icon)
    {
        // Each tap starts its own coroutine on Game.Instance.
        Game.Instance.StartCoroutine(AddExploreMember(icon));
    }

    /// <summary>
    /// Units of the chosen explore deck are marked.
    /// </summary>
    void ResetUnitIconFilter(UnitIcon icon)
    {
        // When the id is not in ExploreDeckLists, TryGetValue leaves deck null and the icon is
        // unmarked; otherwise the icon is marked only if the deck holds that unit's id.
        ExploreDeck deck;
        Game.exploreSet.ExploreDeckLists.TryGetValue(_selectExploreId, out deck);
        icon.MarkSelect(deck != null && icon.GetUnit() != null && deck.HasUnit(icon.GetUnit().id));
    }

    /// <summary>
    /// Overload resolution passes the UnitIcon overload of ResetUnitIconFilter to the unit list,
    /// matching the delegate's parameter type.
    /// </summary>
    void ResetUnitIconFilter()
    {
        _unitList.ResetIconFilterDelegate(ResetUnitIconFilter);
    }

    /// <summary>
    /// The decks are saved: the popup closes.
    /// </summary>
    void OnExploreDeckSaved()
    {
        Game.PopSubGameState();
    }

    /// <summary>
    /// The list item of the chosen explore deck.
    /// </summary>
    public ExploreListItemContainer MyExploreList()
    {
        for (int i = 0; i < _exploreList.Count; i++)
        {
            ExploreListItemContainer item = _exploreList.GetItem(i) as ExploreListItemContainer;
            if (item != null && item.GetSelected())
                return item;
        }
        return GetExploreExpItem();
    }

    /// <summary>
    /// A button of an explore item was pressed: that item becomes the chosen one.
    /// </summary>
    public void OnBtn_ItemState(ref POINTER_INFO ptr)
    {
        int index = 0;
        foreach (int deckId in Game.exploreSet.ExploreDeckLists.Keys)
        {
            ExploreListItemContainer item = _exploreList.GetItem(index) as ExploreListItemContainer;
            Transform t = ptr.targetObj != null ? ptr.targetObj.transform : null;
            while (t != null && item != null && t != item.transform)
                t = t.parent;
            if (item != null && t != null)
            {
                ClearExploreList();
                item.SetSelected(true);
                _selectExploreId = deckId;
                // Remarks the grid icons so that they show the newly chosen deck's units.
                ResetUnitIconFilter();
                return;
            }
            index++;
        }
    }
    #endregion
}

/// <summary>
/// Shows one unit as a fragment icon with its name. The open clip is followed by a loop, and the
/// popup closes on a mouse release once the open clip has ended.
/// </summary>
public class FragmentSummonDisplayPopupState : PopupState
{
    /// <summary>
    /// Set by PopState before the push, then looked up through UnitManager.GetUnit.
    /// </summary>
    long unitId;
    SpriteText _name;
    Transform _parentIcon;

    #region MEMBER_FUNCTIONS
    public override void __n4bf5122f344554c53bde2ebb()
    {
        active = true;

        _parentIcon = contents.transform.Find("01Icon");
        if (_parentIcon.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount and the GetChild indices
            // stay stable while the loop runs.
            for (int i = 0; i < _parentIcon.childCount; i++)
            {
                UnityEngine.Object.Destroy(_parentIcon.GetChild(i).gameObject);
            }
        }
        _name = contents.transform.Find("Text_HeroName").GetComponent<SpriteText>();
        TWUnitInstance inst = UnitManager.GetUnit(unitId);
        _name.Text = inst.rsc_master.name;

        // Writes icon_piece_id onto the instance that UnitManager returned, before SetUnit reads
        // it.
        inst.icon_piece_id = inst.rsc_master.icon_piece_id;

        GameObject image = new GameObject("sprite");
        UnitIcon unitIcon = image.AddComponent<UnitIcon>();
        unitIcon.SetUseObjectPool(false);
        unitIcon.SetUnit(inst);
        unitIcon.SetSize(132, 132);
        unitIcon.SetLayer(Game.modelessLayer);
        unitIcon.MarkPowerupLv(false);
        unitIcon.MarkUnitLv(false);
        unitIcon.MarkFragment(true);


        unitIcon.transform.parent = _parentIcon;

        // The icon sits at -10 on local z, in front of its parent.
        unitIcon.transform.localPosition = new Vector3(0, 0, -10);

        AniEvent aniEvt = contents.GetComponent<AniEvent>();

        {
            // HandleOpenAnim, which switches to the looping clip, is handed to the AniEvent on
            // contents.
            aniEvt.SetRoutine(HandleOpenAnim, 1, null);
        }
        Animation anim = contents.GetComponent<Animation>();
        anim.wrapMode = WrapMode.Once;
        bool res1 = anim.Play("FragmentOpen_on");
    }
    
    /// <summary>
    /// While the open clip is still playing, clicks are ignored. After it ends, GetMouseButtonUp(0)
    /// is true only in the frame the button is released, and that release closes the popup.
    /// </summary>
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        Animation anim = contents.GetComponent<Animation>();
        if (anim.IsPlaying("FragmentOpen_on") == false)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Game.PopSubGameState();
            }
        }
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

   private void PlayLoop()
    {
        Animation anim = contents.GetComponent<Animation>();
        // The loop clip uses WrapMode.Loop, while the open clip uses WrapMode.Once.
        anim.wrapMode = WrapMode.Loop;
        bool res = anim.Play("FragmentOpen_Loop");

    }

    public override void __ne52d9c508c502347344d8c07()
    {

    }
    #endregion

    private void HandleOpenAnim()
    {
        PlayLoop();
    }

    /// <summary>
    /// Stores the unit id on the registered instance before pushing the sub state.
    /// </summary>
    public static void PopState(long inge)
    {
        FragmentSummonDisplayPopupState subState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_FRAGMENT_SUMMON_DISPLAY_POPUP) as FragmentSummonDisplayPopupState;
        subState.unitId = inge;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_FRAGMENT_SUMMON_DISPLAY_POPUP);
    }

}

/// <summary>
/// Shows one goods reward: icon, name, "x" count, a window animation and particles. Confirm is
/// accepted only after OnComplete has run, which is about one second after the build.
/// </summary>
public class GenericRewardPopupState : PopupState
{
	TWGoodsType.Type _type;
	int 			 _id;
	int 			 _count;

	Transform _window;
	GameObject _image;
	
	SpriteText _title;
	SpriteText _product;
	SpriteText _info;
	/// <summary>
	/// Stays false until OnComplete; ButtonClickOtherPlace ignores taps until then.
	/// </summary>
	bool _isCanGetReward;

	#region MEMBER_FUNCTIONS
	public override void __n4bf5122f344554c53bde2ebb()
	{
        active = true;
		_isCanGetReward = false;
		_window = contents.transform;

        _title = _window.Find("Popup/Text_Title").GetComponent<SpriteText>();
        _product = _window.Find("Popup/Text_Product").GetComponent<SpriteText>();
        _info = _window.Find("Popup/Text_Info").GetComponent<SpriteText>();
		_image = _window.Find("Popup/Icon").gameObject;

		UIButton receptionButton = contents.transform.Find("Popup/Button").GetComponent<UIButton>();
        receptionButton.SetInputDelegate(ButtonClickOtherPlace);
        _window.gameObject.SetActive(true);

		// An extra-large 240 by 240 icon for the stored type and id, centred under Popup/Icon.
		GameObject obj = TWGoodsTypeInstance.CreateGoodsIcon(_type, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, _id, 240, 240, false );
		obj.transform.parent = _image.transform;
		obj.transform.localPosition = Vector3.zero;

		_title.Text = TWGoodsTypeInstance.GetTextItemRscName(_type, _id);
		// A count of 5 shows as "x5".
		_product.Text = "x"+_count;
		
		_info.gameObject.SetActive( false );
        
		// The legacy Component.animation property; Play() with no argument plays the default clip.
		bool res = _window.Find("Popup").animation.Play();


        ParticleSystem once = contents.transform.Find("Popup/particle_center_once").GetComponent<ParticleSystem>();
        // Stop before Play restarts the one-shot burst from the beginning, even if it was still
        // running, children included.
        once.Stop(true);
        once.Play(true);

		GameUI.Instance.DelayedAction( OnComplete, 1.0f );
	}

	/// <summary>
	/// Swaps the one-shot particles for the looping ones and unlocks the confirm button.
	/// </summary>
	void OnComplete()
    {
        ParticleSystem once = contents.transform.Find("Popup/particle_center_once").GetComponent<ParticleSystem>();
		ParticleSystem loop = contents.transform.Find("Popup/particle_center_loop").GetComponent<ParticleSystem>();
        once.Stop(true);
		loop.Stop(true);
        loop.Play(true);
		
		_isCanGetReward 		= true;
    }
    public override void __n9d1e0e2d9459d06523ad13e2()
	{
        Util.SetLocalize(contents.transform, "Popup/Button/Text_YES", "Common_Confirm", new object[0]);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		if (_image)
        {
            // Destroying the children of _image removes the reward icon parented under it in CallState.
            Util.DestroyAllChildren(_image);
        }

        // _image is found again on the next build, and the window stays hidden until that build
        // activates it.
        _image = null;
        _window.gameObject.SetActive(false);
	}
	#endregion
	
	#region INPUT_CALLBACK
	/// <summary>
	/// Stores type, id and count on the registered instance before the push; the build reads all
	/// three.
	/// </summary>
	public static void PopState(TWGoodsType.Type type, int id, int count)
	{
		GenericRewardPopupState subState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_GENERIC_REWARD_POPUP) as GenericRewardPopupState;
        subState._type = type;
        subState._id = id;
        subState._count = count;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_GENERIC_REWARD_POPUP);
	}

	/// <summary>
	/// Needs a TAP after the delay; the popup is popped first, then the item sound plays.
	/// </summary>
	void ButtonClickOtherPlace(ref POINTER_INFO click)
	{
		if( click.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		if(_isCanGetReward == false)
			return;
		
		Game.PopSubGameState();

		// 아이템 출력 사운드
		Game.twSound.PostGetItemSFX_Event();
	}
	#endregion
}
