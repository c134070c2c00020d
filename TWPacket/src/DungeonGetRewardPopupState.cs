/*
 * Shows the dungeon clear reward popup. Show stores the end callback and dungeon name on the popup
 * sub-state, parses the reward JSON and pushes the state. The setup method builds one icon object
 * per reward, and a chain of delayed actions then reveals the frame, the reward row, the info text
 * and the OK button. Parsing sums currency amounts into _goodsDic and turns tickets, jewels,
 * units, equipment and boosters into instances in _itemInstanceList, registering all but boosters
 * with game-wide collections. Tapping OK pops the sub-state, and OnDestroyPopup destroys the
 * icons, runs the callback and clears the collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarsaTo;
using static UnityEngine.Object;

public class DungeonGetRewardPopupState : PopupState {

	System.Action _endCallBack;

	UIButton _okButton;

	/// <summary>
	/// Set from provision_type by CreateMailBox, where 0 gives false and 1 gives true; it picks
	/// between the GetMailBox and GetReward info texts.
	/// </summary>
	bool isMailGet;

	/// <summary>
	/// Currency totals per goods type, summed across JSON entries. Filled before the push, read by
	/// SetReward, and cleared in OnDestroyPopup.
	/// </summary>
	public Dictionary<GarsaTo.TWGoodsType.Type, int> _goodsDic = new Dictionary<TWGoodsType.Type, int>();
	/// <summary>
	/// Ticket, jewel, unit, equipment and booster instances parsed from the reward JSON, in parse
	/// order; SetReward makes one icon per entry.
	/// </summary>
	public List<TWElementSO> _itemInstanceList = new List<TWElementSO>();
	/// <summary>
	/// Reawrd List 의 아이템들
	/// </summary>
	List<GameObject> rewardList = new List<GameObject>();

	/// <summary>
	/// Horizontal gap between the centres of neighbouring reward items, used by ShowRewardList to
	/// spread them symmetrically around x = 0.
	/// </summary>
	float middleDistance = 300.0f;

	string clearDungeonName = string.Empty;

	SpriteText _textGetReward;

	Transform rewardCenter;
	/// <summary>
	/// 연출 시간
	/// </summary>
	float rewardAnimTimeEach = 0.25f;
	/// <summary>
	/// rewardList 지급 연출 시간 (개별)
	/// </summary>
	float rewardAnimTime = 0.5f;
	/// <summary>
	/// _textGetReward 지급 연출 시간
	/// </summary>
	float textGetRewardAnimTime = 0.5f;

	/// <summary>
	/// Delay after the info text starts scaling in before the OK button is shown.
	/// </summary>
	float fButtonShowTime = 0.3f;

	/// <summary>
	/// 던전 클리어 보상 팝업을 출력한다.
	/// </summary>
	/// <param name="endCallBack">System.Action</param>
	/// <param name="dungeonGetReward">JSONObject</param>
	/// <param name="dungeonList">클리어한 던전 이름</param>
	public static void Show ( System.Action endCallBack , JSONObject dungeonGetReward , string dungeonList ) {
		// Fetches the sub-state instance so the callback, dungeon name and parsed rewards can be
		// stored on it before it is pushed.
		DungeonGetRewardPopupState rewardPopupState =  Game.GetSubGSO ( Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP ) as DungeonGetRewardPopupState;

		rewardPopupState._endCallBack = endCallBack;
		rewardPopupState.clearDungeonName = dungeonList;

		// Parsing runs before the push, so isMailGet, _goodsDic and _itemInstanceList are already
		// filled when the setup method reads them.
		rewardPopupState.CreateMailBox ( dungeonGetReward );

		// panel을 넘겨줄 GameState를 등록
		Game.PushSubGameState ( Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP );


		Game.twSound.SE_Play( "RewardPopup" , false);
	}

	/// <summary>
	/// Builds the popup UI in order. isMailGet chooses the info text, SetReward creates the icons,
	/// and ShowRewardList is scheduled to run after the open clip's length. The OK button and
	/// reward row are hidden last, so they stay hidden until the delayed steps turn them on.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{		
		_isInited = true;

		_okButton = Util.GetChild<UIButton>(contents.transform, "RewardFrame/Button/Button_OK");
		_okButton.SetInputDelegate ( OnClickOKButton );

		Util.SetLocalize(contents.transform, "RewardFrame/TitleFrame/TEXT_Title", "DungeonGetRewardPopupState_DungeonClear", this.clearDungeonName );


		_textGetReward = Util.GetChild<SpriteText>(contents.transform, "RewardFrame/TEXT_GetInfo");
		if ( isMailGet == true )
		{
			Util.SetLocalize(_textGetReward, "DungeonGetRewardPopupState_GetMailBox" );
		}
		else
		{
			Util.SetLocalize(_textGetReward, "DungeonGetRewardPopupState_GetReward" );
		}


		Util.SetLocalize(contents.transform, "RewardFrame/Button/Button_OK/ButtonText_OK", "Common_Confirm" , new object[0]);

		// Hidden until ShowGetReWardText activates it and scales it in.
		_textGetReward.gameObject.SetActive(false);

		SetReward();


		rewardCenter = Util.GetChild<Transform>(contents.transform, "RewardFrame/Reward");
		Animation rewardFrameAnim = Util.GetChild<Animation>(contents.transform, "RewardFrame");
		AnimationClip	clip = rewardFrameAnim.GetClip("DungeonClearReward_Open");
		// Scheduled for the clip length, so the reward row appears only once the open animation
		// has finished.
		GameUI.Instance.DelayedAction(ShowRewardList, clip.length );
		rewardFrameAnim.Play( "DungeonClearReward_Open" );

		ShowPopup();

		_okButton.gameObject.SetActive(false);
		rewardCenter.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reward Item 들의 등장 연출
	/// </summary>
	void ShowRewardList()
	{
		rewardCenter.gameObject.SetActive(true);

		int rewardCount = rewardList.Count;

		// Centres the row on zero. With 3 items: 300/2 - (300*3)/2 = -300, giving x = -300, 0 and
		// 300. With 2 items: 150 - 300 = -150, giving -150 and 150.
		float startPos = middleDistance / 2-( ( middleDistance * rewardCount ) / 2 );

		for ( int ii = 0; ii < rewardCount; ii++ )
		{
			GameObject rewardItem = rewardList[ii];

			Vector3 localPosition = rewardItem.transform.localPosition;

			localPosition.x = startPos + middleDistance * ii;

			rewardItem.transform.localPosition = localPosition;


			// Each item grows from zero scale over rewardAnimTime, with its start delayed by its
			// index times rewardAnimTimeEach; with 3 items they start at 0, 0.25 and 0.5 seconds.
			Hashtable args = iTween.Hash( "scale", Vector3.zero, "time", rewardAnimTime, "delay", rewardAnimTimeEach * ii, "easetype", "easeoutback" );
			iTween.ScaleFrom(rewardItem, args);
		}


		// Runs ShowGetReWardText again 0.1 seconds after the row starts. This replays the text
		// scale-in and schedules ShowOkButton once more.
		GameUI.Instance.DelayedAction(ShowGetReWardText, 0.1f);
	}

	void ShowOkButton()
	{
		_okButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// || 5. 4:4 메일보관일 경우 보관 메일 알려주는 텍스트 연출, 메세지 지급 연출  ||
	/// </summary>
	void ShowGetReWardText()
	{
		_textGetReward.gameObject.SetActive(true);
		Hashtable args = iTween.Hash( "scale", Vector3.zero, "time", textGetRewardAnimTime, "delay", 0f, "easetype", "easeoutback" );
		iTween.ScaleFrom(_textGetReward.gameObject, args);

		// Chains the OK button reveal to the text animation.
		GameUI.Instance.DelayedAction(ShowOkButton, fButtonShowTime);
	}



	void OnClickOKButton(ref POINTER_INFO ptr)
	{
		// Only a tap closes the popup; other pointer events are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		Game.PopSubGameState();
	}

	/// <summary>
	/// Creates the icon for one reward and a copy of frameObj, puts the icon inside the copy's
	/// Frame child, writes numString into its Text child and appends the copy to rewardList. When
	/// inItem is given, it is bound to an ItemIcon for non-unit types, or to a UnitIcon for UNIT
	/// and NEW_UNIT.
	/// </summary>
	void CreateRewardIcon(GameObject frameObj, GarsaTo.TWGoodsType.Type type, TWGoodsTypeInstance.ITEM_UISIZE_TYPE _itemUISizeType, string numString, int thisId = 0, TWElementSO inItem = null )
	{

		GameObject rewardIcon = TWGoodsTypeInstance.CreateGoodsIcon(type, _itemUISizeType, thisId );

		GameObject rewardItem = UnityEngine.Object.Instantiate(frameObj);



		if ( inItem != null )
		{
			if ( type != GarsaTo.TWGoodsType.Type.UNIT && type != GarsaTo.TWGoodsType.Type.NEW_UNIT )
			{
				ItemIcon itemIcon = rewardIcon.GetComponent<ItemIcon>();

				if ( itemIcon != null )
				{
					itemIcon.SetItem( inItem );
				}

			}
		}


		if ( inItem != null )
		{
			if ( type == GarsaTo.TWGoodsType.Type.UNIT || type == GarsaTo.TWGoodsType.Type.NEW_UNIT )
			{
				UnitIcon _unitIcon = rewardIcon.GetComponent<UnitIcon>();

				if ( _unitIcon != null )
				{
					// For unit types, inItem must be a TWUnitInstance or this cast throws.
					_unitIcon.SetUnit( (TWUnitInstance)inItem );
				}

			}
		}


		rewardItem.transform.parent = contents.transform.Find( "RewardFrame/Reward" );
		// Only parented and zeroed here; ShowRewardList sets the final x position.
		rewardItem.transform.localPosition = Vector3.zero;

		rewardIcon.transform.parent = rewardItem.transform.Find( "Frame" );
		// A z of -1 draws the icon in front of its frame.
		rewardIcon.transform.localPosition = new Vector3 ( 0, 0, -1.0f );
		rewardIcon.layer = Game.modelessLayer;

		Util.SetLocalize( rewardItem.transform, "Text", numString );

		rewardList.Add(rewardItem);
	}

	/// <summary>
	/// Builds rewardList in two passes. The first makes one entry per currency type with a positive
	/// total, and the second makes one entry per instance in _itemInstanceList, so currencies
	/// always come before items.
	/// </summary>
	void SetReward()
	{
		GameObject frameObj = (GameObject)Game.contents.Load("Prefabs/GotDungeonClearItem", typeof(GameObject));
		TWGoodsTypeInstance.ITEM_UISIZE_TYPE _itemUISizeType = TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE;

		foreach (KeyValuePair<GarsaTo.TWGoodsType.Type, int> current in _goodsDic)
		{
			// Zero or negative totals produce no icon.
			if (current.Value <= 0)
			{
				continue;
			}

			if (current.Key == GarsaTo.TWGoodsType.Type.BOOSTER_SAME || current.Key == GarsaTo.TWGoodsType.Type.BOOSTER_NORMAL)
			{
				_itemUISizeType = TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL;
			}

			CreateRewardIcon(frameObj, current.Key, _itemUISizeType, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, current.Value, (int)current.Key, 0 ) );
		}


		for (int i = 0; i < _itemInstanceList.Count; i++)
		{
			// Stays NONE if the instance matches none of the casts below.
			GarsaTo.TWGoodsType.Type goodsType = GarsaTo.TWGoodsType.Type.NONE;
			int thisId = 0;
			_itemUISizeType = TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL;

			// The type checks below run one after another; if an instance matched several, the
			// last matching check decides goodsType and thisId.
			TWUnitTicketInstance unitTicketInstance = _itemInstanceList[i] as TWUnitTicketInstance;
			if (unitTicketInstance != null )
			{
				goodsType = GarsaTo.TWGoodsType.Type.UNIT_TICKET;
				thisId = unitTicketInstance.rsc_id;
			}

			TWJewelTicketInstance jewelTicketInstance = _itemInstanceList[i] as TWJewelTicketInstance;
			if (jewelTicketInstance != null )
			{
				goodsType = GarsaTo.TWGoodsType.Type.JEWEL_TICKET;
				thisId = jewelTicketInstance.rsc_id;
			}

			TWEquipmentTicketInstance equipmentTicketInstance = _itemInstanceList[i] as TWEquipmentTicketInstance;
			if (equipmentTicketInstance != null )
			{
				goodsType = GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET;
				thisId = equipmentTicketInstance.rsc_id;
			}

			TWEquipmentInstance _equipmentInstance = _itemInstanceList[i] as TWEquipmentInstance;
			if (_equipmentInstance != null )
			{
				goodsType = GarsaTo.TWGoodsType.Type.EQUIPMENT;
				thisId = _equipmentInstance.rsc_id;
			}

			TWUnitInstance _unitInstance = _itemInstanceList[i] as TWUnitInstance;
			if (_unitInstance != null )
			{
				goodsType = GarsaTo.TWGoodsType.Type.UNIT;
				thisId = _unitInstance.rsc_id;
			}
			TWJewelInstance _jewelInstance = _itemInstanceList[i] as TWJewelInstance;
			if (_jewelInstance != null )
			{
				goodsType = GarsaTo.TWGoodsType.Type.JEWEL;
				thisId = _jewelInstance.rsc_id;
			}
			TWBoosterInstance _boosterInstance = _itemInstanceList[i] as TWBoosterInstance;
			if (_boosterInstance != null )
			{
				// Boosters carry their own goods type instead of a fixed one.
				goodsType = _boosterInstance.type;
				thisId = _boosterInstance.rsc_id;
			}
			// Each instance is shown with an amount of 1.
			CreateRewardIcon(frameObj, goodsType, _itemUISizeType, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, 1f, (int)goodsType, thisId ), thisId, _itemInstanceList[i] );

		}
	}

	/// <summary>
	/// Tears down the popup. It hides the contents, unhooks the OK handler, destroys every reward
	/// object and resets the fields so the next Show starts empty.
	/// </summary>
	public override void OnDestroyPopup()
	{
		contents.gameObject.SetActive(false);

		_okButton.RemoveInputDelegate( OnClickOKButton );
		_okButton= null;

		foreach ( GameObject obj in rewardList )
		{
			Destroy(obj);
		}


		// The callback is cleared after it runs, so it fires at most once per Show.
		if(_endCallBack != null) _endCallBack();
		_endCallBack = null;
		clearDungeonName = string.Empty;

		_textGetReward = null;


		_goodsDic.Clear ();
		_itemInstanceList.Clear ();
		rewardList.Clear ();
	}

	/// <summary>
	/// 메일 파싱 하기 전에 또 먼저 파싱함.
	/// </summary>
	/// <param name="json">JSONObject</param>
	void CreateMailBox( JSONObject json )
	{
		// Drops any rewards left from an earlier popup before parsing the new JSON.
		_goodsDic.Clear();
		_itemInstanceList.Clear ();
		rewardList.Clear();

		// A provision_type other than 0 or 1 leaves isMailGet at its previous value.
		if ( ( (int)json["provision_type"].n ).Equals ( 0 ) )
		{
			isMailGet = false;
		}
		else if ( ( (int)json["provision_type"].n ).Equals ( 1 ) )
		{
			isMailGet = true;
		}





		//------------------------------------------------crsytal------------------------------------------


		JSONObject crystal = json[ "crystal" ];
		CreateMailBox( GarsaTo.TWGoodsType.Type.CRYSTAL, crystal );

		JSONObject gold = json[ "gold" ];
		CreateMailBox( GarsaTo.TWGoodsType.Type.GOLD, gold );


		JSONObject action_point = json[ "action_point" ];
		CreateMailBox( GarsaTo.TWGoodsType.Type.ACTION_POINT, action_point );


		JSONObject ticket = json[ "ticket" ];
		CreateTicket( ticket );


		JSONObject jewel = json[ "jewel" ];
		CreateItem( jewel, GarsaTo.TWGoodsType.Type.JEWEL );


		JSONObject unit = json[ "unit" ];
		CreateItem( unit, GarsaTo.TWGoodsType.Type.UNIT );


		JSONObject equipment = json[ "equipment" ];
		CreateItem( equipment, GarsaTo.TWGoodsType.Type.EQUIPMENT );


		JSONObject booster = json[ "booster" ];
		CreateUnitBooster( booster );

	}

	/// <summary>
	/// Adds each entry's qty to the running total for tWGoodsType; for example, gold entries of 100
	/// and 50 give _goodsDic[GOLD] = 150. Null entries and entries without qty are skipped.
	/// </summary>
	void CreateMailBox( GarsaTo.TWGoodsType.Type tWGoodsType, JSONObject mail )
	{
		if ( mail == null )
		{
			return;
		}

		for ( int ii = 0; ii < mail.Count; ++ii )
		{
			JSONObject td = mail[ii];

			if ( td == null || td.type == JSONObject.Type.NULL )
			{
				continue;
			}

			if ( Nullable.HasValue( td[ "qty" ] ) == true )
			{
				int qty = (int)td[ "qty" ].n;

				if ( _goodsDic.ContainsKey( tWGoodsType ) == false )
				{
					_goodsDic.Add ( tWGoodsType, qty );
				}
				else
				{
					_goodsDic[tWGoodsType] += qty;
				}
			}
		}
	}

	void CreateTicket( JSONObject mail )
	{
		if ( mail == null )
		{
			return;
		}

		for ( int ii = 0; ii < mail.Count; ++ii )
		{
			JSONObject td = mail[ii];

			if ( td == null || td.type == JSONObject.Type.NULL )
			{
				continue;
			}





			if ( Nullable.HasValue( td[ "ticket_type" ] ) == true )
			{
				// The numeric ticket_type is cast straight to the goods type enum and decides
				// which instance is created.
				GarsaTo.TWGoodsType.Type type = ( GarsaTo.TWGoodsType.Type ) (int)td[ "ticket_type" ].n;

				TWElementSO ticketTWElementSO = TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam( type, td );

				if ( type == GarsaTo.TWGoodsType.Type.UNIT_TICKET )
				{
					TWUnitTicketInstance unitTicketInstance = (TWUnitTicketInstance)ticketTWElementSO;

					// The ticket is registered with TWTicketManager as well as being shown.
					TWTicketManager.AddUnitTicketInstance( unitTicketInstance );
				}
				else if ( type == GarsaTo.TWGoodsType.Type.JEWEL_TICKET )
				{
					TWJewelTicketInstance jewelTicketInstance = (TWJewelTicketInstance)ticketTWElementSO;

					TWTicketManager.AddJewelTicketInstance( jewelTicketInstance );
				}
				else if ( type == GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET )
				{
					TWEquipmentTicketInstance equipmentTicketInstance = (TWEquipmentTicketInstance)ticketTWElementSO;

					TWTicketManager.AddEquipmentTicketInstance( equipmentTicketInstance );
				}


				// Every parsed ticket is shown, including one whose type matched none of the three
				// registration branches.
				_itemInstanceList.Add ( ticketTWElementSO );
			}
		}
	}

	/// <summary>
	/// Creates one instance per JSON entry for JEWEL, EQUIPMENT or UNIT and registers it in the
	/// game's collections; any other goodsType adds nothing.
	/// </summary>
	void CreateItem( JSONObject mail, GarsaTo.TWGoodsType.Type goodsType )
	{
		if ( mail == null )
		{
			return;
		}

		for ( int ii = 0; ii < mail.Count; ++ii )
		{
			JSONObject td = mail[ii];

			if ( td == null || td.type == JSONObject.Type.NULL )
			{
				continue;
			}



			if ( goodsType == GarsaTo.TWGoodsType.Type.JEWEL )
			{

				TWJewelInstance jewelInstance = (TWJewelInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(goodsType, td);

				// new 태그 달기위한 임시 리스트
				if(!Game.newItemList.Contains((TWElementSO)jewelInstance))
					Game.newItemList.Add((TWElementSO)jewelInstance);

				// Registered under its id in the game's jewel table.
				Game.jewelInstanceDic.Add(jewelInstance.id, jewelInstance);

				_itemInstanceList.Add ( (TWElementSO)jewelInstance );
			}
			else if ( goodsType == GarsaTo.TWGoodsType.Type.EQUIPMENT )
			{

				TWEquipmentInstance equipmentInstance = (TWEquipmentInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(goodsType, td);

				// new 태그 달기위한 임시 리스트
				if(!Game.newItemList.Contains((TWElementSO)equipmentInstance))
					Game.newItemList.Add((TWElementSO)equipmentInstance);

				Game.equipmentInstanceDic.Add(equipmentInstance.id, equipmentInstance);

				_itemInstanceList.Add ( (TWElementSO)equipmentInstance );
			}
			else if ( goodsType == GarsaTo.TWGoodsType.Type.UNIT )
			{
				
				TWUnitInstance unitInstance = (TWUnitInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(goodsType, td);

				// Units are registered through Game.AddUnitInstance rather than a table written
				// here.
				Game.AddUnitInstance(unitInstance);
				_itemInstanceList.Add ( unitInstance );
			}
		}
	}

	void CreateUnitBooster( JSONObject mail )
	{
		if ( mail == null )
		{
			return;
		}

		for ( int ii = 0; ii < mail.Count; ++ii )
		{
			JSONObject td = mail[ii];

			if ( td == null || td.type == JSONObject.Type.NULL )
			{
				continue;
			}


			// Only rsc_id is read from the JSON for a booster; the instance is not registered
			// anywhere else.
			TWBoosterInstance boosterInstance = ScriptableObject.CreateInstance<TWBoosterInstance>();
			boosterInstance.rsc_id = (int)td[ "boost_rsc_id" ].n;

			_itemInstanceList.Add ( boosterInstance );
		}
	}

	// The popup shows with its title text; the rewards follow once the frame has opened.
	void ShowPopup()
	{
		contents.SetActive(true);
		// This also schedules ShowOkButton after fButtonShowTime. The setup method hides the
		// button right after this call, so the scheduled call is what reveals it.
		ShowGetReWardText();
	}
}
