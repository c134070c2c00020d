/*
 * Builds the post-battle result screen for the current dungeon category and steps through its
 * reveal animation. SetDestination calls the setup method for the category. That method finds the
 * category's panel under the battle object, fills in texts, reward items and buttons, and sets the
 * first state. RewardExpGageUpdate is then called repeatedly and advances _resultAniState on
 * elapsed time since the last _ChangeAniState, on animations stopping, on button releases or on
 * popups closing. The nested BattleResultReward holds five reward slots and the level gauges for
 * each squad slot. ResetReward must create the slots before AddItem fills them, and SetLevelInfo
 * must create the gauge entries before the level-up methods read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;
using System;

public partial class BattleResult {
    /// <summary>
    /// Delay in seconds for the timed states of RewardExpGageUpdate. It is compared with Time.time
    /// - _startTime, so each timed step waits about a third of a second after its state was
    /// entered.
    /// </summary>
    private const float _nextDelayBossResult = 0.33333f;

    /// <summary>
    /// Root battle object taken from the battle bundle by the setup methods. ClearResult treats
    /// null as nothing to clear and sets it back to null.
    /// </summary>
    private GameObject _battleResultChild;
    /// <summary>
    /// Panel of the current category, set by each SetDestinationFor method. The reward, clear-state
    /// and point methods search paths below it, so it must be set before they run.
    /// </summary>
    private GameObject _battleResultUi;        // NGUI 오브젝트

    /// <summary>
    /// Reward item objects created by the setup methods, in display order. DROP_ITEM_GET waits 0.25
    /// s longer for each entry, and PlayNextItemAnimation scans the list for the next item to
    /// reveal.
    /// </summary>
    public List<GameObject> _itemList = new List<GameObject>();
    /// <summary>
    /// Outcome code: 1 shows the clear frame and lets tower and equip/jewel rewards proceed. In
    /// PVP, 1 is a win, 2 a loss and any other value a draw.
    /// </summary>
    public int _battleResult = 0;
	/// <summary>
	/// In a normal dungeon, WAIT_START_ANI goes on to the second timed step when this is above 1,
	/// and that step goes to the third when it is above 2. Otherwise the chain skips ahead to
	/// BONUS_ITEM_GET.
	/// </summary>
	public int _win_lose = 0;
    /// <summary>
    /// MASTER_REWARD takes one entry per popup, so each entry shows its own master-unit reward
    /// popup in turn.
    /// </summary>
    public Queue<MasterRewardInfo> _masterRewardQueue = new Queue<MasterRewardInfo>();
	/// <summary>
	/// When set, a won tower battle runs MasterUnitRewardShow before the tower reward popup.
	/// </summary>
	public bool _isLastBattle = false;
    public bool _hasShownInfiniteWarrior = false;
    public BattleResultInfo _battleResultInfo = new BattleResultInfo();
    public BattleResultReward _battleResultReward = new BattleResultReward();
    public JSONObject _jsonForLevelLimit;
	/// <summary>
	/// Time.time of the last _ChangeAniState; every timed wait is measured from it.
	/// </summary>
	public float _startTime;
	/// <summary>
	/// Current step of the result animation. RewardExpGageUpdate advances it, and the setup methods
	/// set it directly.
	/// </summary>
	public RESULT_ANI_STATE _resultAniState;
	public bool levelup = false;            // 유저 레벨업 (the answer's level_up)
	public bool bzr = false;                // 비밀 스테이지가 열렸다 (secret_stage_info.open)
	public JSONObject bzw;                  // 던전 보상 (dungeon_reward with a provision_type), else null
	public bool isClear = false;            // 탑 층 클리어

	/// <summary>
	/// Advances the result animation by at most one state per call, so it must be called
	/// repeatedly. Every transition goes through _ChangeAniState, which also restarts the clock for
	/// the timed states. START and RESULT_MESSAGE_WAIT do nothing here, and
	/// BOSS_BONUS_MESSAGE_WAIT3 and BONUS_ITEM_GET_FINISH have no case, so this method never moves
	/// on from those four states.
	/// </summary>
	public void RewardExpGageUpdate()
	{
		switch ( _resultAniState )
		{
		case RESULT_ANI_STATE.START:
			break;
		case RESULT_ANI_STATE.WAIT_EXP_START:
			// A one-call pause: the experience step starts on the next call.
			_ChangeAniState( RESULT_ANI_STATE.START_EXP );
			break;
		case RESULT_ANI_STATE.START_EXP:
			// With no experience reward, the gauge animation is skipped, and the next state saves
			// nothing.
			if(_battleResultReward._expReward > 0)
			{
				if ( _battleResultReward.IsLevelUpDone == false )
				{
					// Moves each playing gauge on by one frame. This case repeats until
					// IsLevelUpDone reports that no gauge is still playing.
					_battleResultReward.UpdateLevelUp( Battle.Instance.heroSquad );
				}
				else
				{
					_ChangeAniState( RESULT_ANI_STATE.START_NEXTLEVEL );
				}
			}
			else
			{
				_ChangeAniState( RESULT_ANI_STATE.START_NEXTLEVEL );
			}
			
			break;
		case RESULT_ANI_STATE.START_NEXTLEVEL:
			if(_battleResultReward._expReward > 0)
			{
				// Adds the experience to the units and requests the unit list. It runs only once,
				// because the state leaves START_NEXTLEVEL in the same call.
				_battleResultReward.Save( Battle.Instance.heroSquad );
			}
			_ChangeAniState( RESULT_ANI_STATE.WAIT_START_ANI );
			break;
		case RESULT_ANI_STATE.WAIT_START_ANI:
			// 전투 종료 연출이 끝날때까지 기다림
            if (Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.NORMAL)
            {
                // Example with _win_lose 3: this step moves on 0.333 s after the state was
                // entered, the second step 0.333 s later and the third after another 0.333 s,
                // reaching BONUS_ITEM_GET about 1 s in. With _win_lose 1 it goes straight to
                // BONUS_ITEM_GET after 0.333 s.
                if (_nextDelayBossResult < Time.time - _startTime)
                {
                    if (_win_lose > 1)
                    {
                        _ChangeAniState(RESULT_ANI_STATE.WAIT_BOSSSUCCESS_ANI_2ND);
                    }
                    else
                    {
                        _ChangeAniState(RESULT_ANI_STATE.BONUS_ITEM_GET);
                    }
                }
            }
            else
            {
                // A secret stage has no stars to show.
                _ChangeAniState(RESULT_ANI_STATE.BONUS_ITEM_GET);
            }
			break;
		case RESULT_ANI_STATE.WAIT_BOSSSUCCESS_ANI_2ND:
			// The same 0.333 s wait, counted from entering this state.
			if ( _nextDelayBossResult < Time.time - _startTime )
			{
				if(_win_lose > 2)
				{
					_ChangeAniState( RESULT_ANI_STATE.WAIT_BOSSSUCCESS_ANI_3RD );
				}
				else
				{
					_ChangeAniState( RESULT_ANI_STATE.BONUS_ITEM_GET );
				}
			}
			break;
		case RESULT_ANI_STATE.WAIT_BOSSSUCCESS_ANI_3RD:
			if ( _nextDelayBossResult < Time.time - _startTime )
			{
				_ChangeAniState( RESULT_ANI_STATE.BONUS_ITEM_GET );
			}
			break;
		case RESULT_ANI_STATE.BONUS_ITEM_GET:
			// 추가 보상 획득 연출이 끝날 때까지 대기
            if (Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.NORMAL)
            {
                // Normal dungeons pass through without waiting; the other categories wait the
                // 0.333 s first.
                _ChangeAniState(RESULT_ANI_STATE.DROP_ITEM_GET);
            }
            else if (_nextDelayBossResult < Time.time - _startTime)
            {
                _ChangeAniState(RESULT_ANI_STATE.DROP_ITEM_GET);
            }
			break;
		case RESULT_ANI_STATE.DROP_ITEM_GET:
			// {0}초 후 통과
			if ( (_nextDelayBossResult + (_itemList.Count * 0.25f)) < Time.time - _startTime )
			{
				// Example: with three reward items the wait is 0.333 + 3 × 0.25 ≈ 1.08 s after
				// entering DROP_ITEM_GET. With none it is just 0.333 s.
				_ChangeAniState( RESULT_ANI_STATE.MASTER_REWARD );
			}
			break;
		case RESULT_ANI_STATE.MASTER_REWARD:
			// Nothing happens while a master-unit reward popup is stacked, so each queued reward
			// waits for the previous popup to close. Once the queue is empty the state moves on.
			if ( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_MASTER_UNIT_REWARD_POPUP ) == false )
			{
				if ( _masterRewardQueue.Count > 0 )
				{
					MasterRewardInfo data = _masterRewardQueue.Dequeue();
					TWUnitInstance unit = UnitManager.GetUnit( data.UnitID );
					MasterUnitRewardPopupState.Show( unit, data.ExpReward, data.GoldReward );
				}
				else
				{
					_ChangeAniState( RESULT_ANI_STATE.MASTER_REWARD_WAIT );
				}
			}
			break;
		case RESULT_ANI_STATE.MASTER_REWARD_WAIT:
			// 튜토리얼 스크립트가 완전히 끝났는지?
			if ( null == TutorialManager.CurrentStoryProcess )
			{
				// The tutorial check repeats on each call until no story process is running.
				_ChangeAniState( RESULT_ANI_STATE.RESULT_MESSAGE_WAIT );
			}
			break;
		case RESULT_ANI_STATE.RESULT_MESSAGE_WAIT:
			break;
		case RESULT_ANI_STATE.RESULT_TOUCH_WAIT:
			if ( Input.GetMouseButtonUp( 0 ) )
			{
				// Releasing the primary mouse button this frame hands control back through
				// _prevInterrupter. The state itself is left unchanged here.
				Battle.Instance._prevInterrupter();
			}
			break;
		case RESULT_ANI_STATE.BOSS_BONUS_BOX_OPEN_START:
			// Boss-raid box chain: wait for BossRaid_Result to stop, then for a button release,
			// then for BossRaid_Result_Open to stop. It ends in BOSS_BONUS_MESSAGE_WAIT3, which
			// this method does not advance. The animation is read from
			// _BossRaidBonusEffectInstance on each call.
			if ( Battle.Instance._BossRaidBonusEffectInstance().animation.IsPlaying( "BossRaid_Result" ) == false )
			{
				_ChangeAniState( RESULT_ANI_STATE.BOSS_BONUS_MESSAGE_WAIT2 );
			}
			break;
		case RESULT_ANI_STATE.BOSS_BONUS_MESSAGE_WAIT2:
			if ( Input.GetMouseButtonUp( 0 ) )
			{
				_ChangeAniState( RESULT_ANI_STATE.BOSS_BONUS_BOX_OPEN2 );
			}
			break;
		case RESULT_ANI_STATE.BOSS_BONUS_BOX_OPEN2:
			if ( Battle.Instance._BossRaidBonusEffectInstance().animation.IsPlaying( "BossRaid_Result_Open" ) == false )
			{
				_ChangeAniState( RESULT_ANI_STATE.BOSS_BONUS_MESSAGE_WAIT3 );
			}
			break;
		case RESULT_ANI_STATE.BONUSITEM_DROP_MESSAGE_WAIT:
			// Equip/jewel box chain, following the same pattern: EquipJewel_Result stops, a button
			// is released, then EquipJewel_Result_Open stops, ending in BONUS_ITEM_GET_FINISH.
			if ( Battle.Instance._BossRaidBonusEffectInstance().animation.IsPlaying( "EquipJewel_Result" ) == false )
			{
				_ChangeAniState( RESULT_ANI_STATE.BONUSITEM_DROP_START_WAIT );
			}
			break;
		case RESULT_ANI_STATE.BONUSITEM_DROP_START_WAIT:
			if ( Input.GetMouseButtonUp( 0 ) )
			{
				_ChangeAniState( RESULT_ANI_STATE.BONUSITEM_OPEN_START );
			}
			break;
		case RESULT_ANI_STATE.BONUSITEM_OPEN_START:
			if ( Battle.Instance._BossRaidBonusEffectInstance().animation.IsPlaying( "EquipJewel_Result_Open" ) == false )
			{
				_ChangeAniState( RESULT_ANI_STATE.BONUS_ITEM_GET_FINISH );
			}
			break;
		}
	}

    /// <summary>
    /// Only the normal dungeon updates anything, namely the energy text. The listed categories, and
    /// any category not listed, leave the screen as it is.
    /// </summary>
    public void SetBattleResultData() {
        switch ( Battle.Instance.CurrentStage.category ) {
		case Dungeon.DUNGEON_CATEGORY.NORMAL:
			SearchUpdateStatView();
			break;
		case Dungeon.DUNGEON_CATEGORY.TOWER:
		case Dungeon.DUNGEON_CATEGORY.PVP:
		case Dungeon.DUNGEON_CATEGORY.SECRET:
		case Dungeon.DUNGEON_CATEGORY.EQUIP_JEWEL:
		case Dungeon.DUNGEON_CATEGORY.EQUIP:
		case Dungeon.DUNGEON_CATEGORY.WEEKEND:
			break;
		}
    }
    
	/// <summary>
	/// Writes the player's energy as current/limit, for example 12/50, into the normal HUD's
	/// ResultUI. When that path or its text is missing, it does nothing more.
	/// </summary>
	void SearchUpdateStatView()
	{
		_battleResultChild = Battle.Instance.m_BattleBundle.BattleObject;
		Transform _search = _battleResultChild.transform.Find( "BattleHUD/Normal/ResultUI" );

		if ( _search == null )
		{
			return;
		}
		
		#region Update Stat View
		if ( _search != null )
		{
			SpriteText spriteText_energy = Util.GetChild<SpriteText>( _search, "EnergyGroup/Text_Energy" );
			
			if ( spriteText_energy != null )
			{
				spriteText_energy.Text = string.Format( "{0}/{1}", UserStat.MyStat.Energy, UserStat.MyStat.EnergyDefaultLimit );
			}
		}
		#endregion
	}
	
    /// <summary>
    /// Normal and secret dungeons build their panel and then start the experience chain at
    /// WAIT_EXP_START. Tower, PVP, world boss and the equip/jewel categories return early and keep
    /// whatever state their own methods set. A category not listed here reaches WAIT_EXP_START with
    /// no panel set up.
    /// </summary>
    public void SetDestination() {
        switch ( Battle.Instance.CurrentStage.category ) {
		case Dungeon.DUNGEON_CATEGORY.NORMAL:
			SetDestinationForNormalDungeon();
			break;
		case Dungeon.DUNGEON_CATEGORY.SECRET:
			SetDestinationForSecretDungeon();
			break;
		case Dungeon.DUNGEON_CATEGORY.TOWER:
			SetDestinationForTower();
			return;
		case Dungeon.DUNGEON_CATEGORY.PVP:
			SetDestinationForPVP();
			return;
		case Dungeon.DUNGEON_CATEGORY.WORLD_BOSS:
			// The raid's result dialog (BossRaidResultDlg) shows it.
			return;
		case Dungeon.DUNGEON_CATEGORY.EQUIP_JEWEL:
		case Dungeon.DUNGEON_CATEGORY.EQUIP:
        case Dungeon.DUNGEON_CATEGORY.WEEKEND:
            SetDestinationForEquipJewel();
			return;
		}
		_ChangeAniState( RESULT_ANI_STATE.WAIT_EXP_START );
    }

	/// <summary>
	/// Fills the normal panel's ItemGroup. It clears old items but keeps the anchor, and creates
	/// one reward item under the anchor for each non-empty slot. It then hides the item's sprites
	/// and texts and lays a clear 132×132 button over each icon; tapping it opens the info popup
	/// for that reward. Finally the anchor is shifted left so the row is centred.
	/// </summary>
	private void SetRewardItems()
	{
		GameObject itemGroup = _battleResultUi.transform.Find( "ItemGroup" ).gameObject;
		ClearChildren( itemGroup );
		GameObject anchor = itemGroup.transform.Find( "anchor" ).gameObject;
		anchor.transform.localPosition = Vector3.zero;

		int count = 0;
		for ( int i = 0; i < _battleResultReward._itemList.Length; i++ )
		{
			// Null slots and slots with Value 0 are skipped. count only grows for shown items, so
			// the row has no gaps.
			if ( _battleResultReward._itemList[i] == null || _battleResultReward._itemList[i].Value == 0 )
			{
				continue;
			}

			GameObject item = _battleResultReward._itemList[i].CreateRewardItem();
			_itemList.Add( item );
			item.transform.parent = anchor.transform;
			// Items are 132 wide with 10 between them, so centre x = 66 + 142 × count. For
			// example, the third shown item sits at 350 and its left edge at 284.
			item.transform.localPosition = new Vector3( 66f + count * 142f, 0f, -1f );

			SpriteRoot[] sprites = item.GetComponentsInChildren<SpriteRoot>();
			foreach ( SpriteRoot sprite in sprites )
			{
				sprite.Hide( true );
			}
			SpriteText[] texts = item.GetComponentsInChildren<SpriteText>( true );
			foreach ( SpriteText text in texts )
			{
				text.Hide( true );
			}

			GameObject buttonGO = new GameObject( "button" );
			buttonGO.layer = Game.battleUILayer;
			// CreateRewardItem names the icon sprite and parents it under Item, which is why this
			// path resolves.
			buttonGO.transform.parent = item.transform.Find( "Item/sprite" ).transform;
			buttonGO.transform.localPosition = new Vector3( 0f, 0f, -1f );
			buttonGO.transform.localScale = Vector3.one;

			UIButton button = buttonGO.AddComponent<UIButton>();
			button.SetSize( 132f, 132f );
			button.SetColor( Color.clear );
			button.SetInputDelegate( _minimumIconPopupNormalTable );
			// The button borrows the material of the first SpriteRoot, so the item must contain at
			// least one; with none, sprites[0] throws.
			button.SetMaterial( sprites[0].GetComponent<MeshRenderer>().material );
			// The tap handler reads the reward back from Data.
			button.Data = _battleResultReward._itemList[i];
			count++;
		}

		if ( _battleResultReward.ItemCount > 0 )
		{
			// Example with ItemCount 3: width = 132 × 3 + 10 × 2 = 416, so the anchor moves to x =
			// -208 and the row is centred on the group. With no items the anchor stays at 0.
			float width = RewardItemConstants.ITEM_ICON_SIZE * _battleResultReward.ItemCount + RewardItemConstants.ITEM_ICON_PADDING * ( _battleResultReward.ItemCount - 1 );
			anchor.transform.localPosition = new Vector3( -( width / 2f ), 0f, 0f );
		}

		SpriteText noneText = itemGroup.transform.Find( "Text_ItemNone" ).gameObject.GetComponent<SpriteText>();
		Util.SetLocalize( noneText, "BattleResult_Nothing" );
		// The none text is localized but stays hidden in every case here.
		noneText.Hide( true );
	}

	/// <summary>
	/// Starts the reveal animation of the first item that is still shrunk (x scale below 1, as
	/// SetupItem leaves it) and not already animating, then returns. Items that are animating are
	/// passed over, so each call starts at most one more item. Once every item has reached scale 1,
	/// it does nothing.
	/// </summary>
	public void PlayNextItemAnimation()
	{
		foreach ( GameObject item in _itemList )
		{
			if ( item.transform.localScale.x < 1f )
			{
				if ( item.animation.isPlaying == false )
				{
					item.animation.Play();
					return;
				}
			}
		}
	}

	/// <summary>
	/// StageClear shows only for _battleResult 1; any other value shows StageFail.
	/// </summary>
	private void SetStageClearState()
	{
		GameObject stageClear = _battleResultUi.transform.Find( "UIFrame/StageClear" ).gameObject;
		GameObject stageFail = _battleResultUi.transform.Find( "UIFrame/StageFail" ).gameObject;
		if ( _battleResult == 1 )
		{
			stageClear.gameObject.SetActive( true );
			stageFail.gameObject.SetActive( false );
		}
		else
		{
			stageClear.gameObject.SetActive( false );
			stageFail.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Same layout as SetRewardItems. It also posts a chat notification for each dropped character
	/// whose unit is a hero.
	/// </summary>
	private void SetRewardItemsWithNotify()
	{
		GameObject itemGroup = _battleResultUi.transform.Find( "ItemGroup" ).gameObject;
		ClearChildren( itemGroup );
		GameObject anchor = itemGroup.transform.Find( "anchor" ).gameObject;
		anchor.transform.localPosition = Vector3.zero;

		int count = 0;
		for ( int i = 0; i < _battleResultReward._itemList.Length; i++ )
		{
			if ( _battleResultReward._itemList[i] == null || _battleResultReward._itemList[i].Value == 0 )
			{
				continue;
			}

			GameObject item = _battleResultReward._itemList[i].CreateRewardItem();
			_itemList.Add( item );
			item.transform.parent = anchor.transform;
			item.transform.localPosition = new Vector3( 66f + count * 142f, 0f, -1f );

			SpriteRoot[] sprites = item.GetComponentsInChildren<SpriteRoot>();
			foreach ( SpriteRoot sprite in sprites )
			{
				sprite.Hide( true );
			}
			SpriteText[] texts = item.GetComponentsInChildren<SpriteText>( true );
			foreach ( SpriteText text in texts )
			{
				text.Hide( true );
			}

			GameObject buttonGO = new GameObject( "button" );
			buttonGO.layer = Game.battleUILayer;
			buttonGO.transform.parent = item.transform.Find( "Item/sprite" ).transform;
			buttonGO.transform.localPosition = new Vector3( 0f, 0f, -1f );
			buttonGO.transform.localScale = Vector3.one;

			UIButton button = buttonGO.AddComponent<UIButton>();
			button.SetSize( 132f, 132f );
			button.SetColor( Color.clear );
			button.SetInputDelegate( _minimumIconPopupNormalTable );
			button.SetMaterial( sprites[0].GetComponent<MeshRenderer>().material );
			button.Data = _battleResultReward._itemList[i];
			count++;

			BattleResultReward.reward_item reward = _battleResultReward._itemList[i];
			// reward cannot be null here because null slots were skipped above. Id 0 is skipped,
			// and so is a null unit from GetUnit.
			if ( reward.DropType == BattleLoot.DROP_TYPE.DT_CHARACTER && reward != null && reward.Id != 0L )
			{
				TWUnitInstance unit = UnitManager.GetUnit( reward.Id );
				if ( unit != null )
				{
					if ( unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.HERO )
					{
						// The chat UI is looked up under the common UI once for each notified
						// unit. When the found object has no TWChatUI, nothing is sent.
						TWChatUI chatUI = GameUI.uiCommonUI.transform.Find( "Messenger/ChattingUI" ).GetComponent<TWChatUI>();
						if ( chatUI != null )
						{
							chatUI.SendNotify( unit, TWChatUI.GotType.Dungeon );
						}
					}
				}
			}
		}

		if ( _battleResultReward.ItemCount > 0 )
		{
			float width = RewardItemConstants.ITEM_ICON_SIZE * _battleResultReward.ItemCount + RewardItemConstants.ITEM_ICON_PADDING * ( _battleResultReward.ItemCount - 1 );
			anchor.transform.localPosition = new Vector3( -( width / 2f ), 0f, 0f );
		}

		SpriteText noneText = itemGroup.transform.Find( "Text_ItemNone" ).gameObject.GetComponent<SpriteText>();
		Util.SetLocalize( noneText, "BattleResult_Nothing" );
		noneText.Hide( true );
	}

	/// <summary>
	/// Builds the world-boss result panel. With at least one bonus item it shows a box chosen by
	/// boxGrade, the touch text and the effect, hides and disables the buttons, and shows the first
	/// reward's icon and name. It then ends in BOSS_BONUS_BOX_OPEN_START so the box chain runs.
	/// Without a bonus item it shows the buttons and ends in BOSS_BONUS_MESSAGE_WAIT3. Score, high
	/// score and remaining tries are filled in either way.
	/// </summary>
	public void SetDestinationForBossRaid( JSONObject resultJson, int boxGrade, int battleScore )
    {
        _ChangeAniState(RESULT_ANI_STATE.START);

	    _battleResultChild = Battle.Instance.m_BattleBundle.BattleObject;
		_battleResultUi = _battleResultChild.transform.Find( "BattleHUD/WorldBoss/04BattleResult" ).gameObject;
		
		MonoBehaviour script_with_method_to_invoke = GameObject.Find( "GameUI" ).GetComponent<GameUI>();
		BossRaidItem bossRaidItem = Battle.Instance.CurrentBossRaidItem;

		int score = battleScore;
		// The high score comes from the current boss raid item, not from battleScore.
		int recordScore = bossRaidItem.highScore;
		
		bool isOpenBox = false;
		GameObject boxImage = null;
		// All four boxes are hidden first, so only the one picked below is visible.
		boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_01" ).gameObject;
		boxImage.SetActive( false );
		boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_02" ).gameObject;
		boxImage.SetActive( false );
		boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_03" ).gameObject;
		boxImage.SetActive( false );
		boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_04" ).gameObject;
		boxImage.SetActive( false );
		
		SpriteText messageText = Util.GetChild<SpriteText>( _battleResultUi.transform, "07Touch" );
		if ( messageText != null )
		{
			messageText.Text = LocalizedText.GetText("BattleResult_TouchTreasureBox");
		}

		GameObject buttonRoot = _battleResultUi.transform.Find( "08Button" ).gameObject;
		GameObject effectRoot = _battleResultUi.transform.Find( "02EF" ).gameObject;

        if (_battleResultReward.BonusItemCount > 0)
        {
			isOpenBox = true;

			SpriteText titleText = Util.GetChild<SpriteText>( _battleResultUi.transform, "01Reward/Text_Reward" );
			if ( titleText != null )
			{
				titleText.Text = LocalizedText.GetText("Common_Reward");
			}

			// Grade to box: 0–1 gives Box_01, 2–3 gives Box_02, 4–5 gives Box_03, and 6 or above
			// gives Box_04. A negative grade also gives Box_01.
			if ( boxGrade < 2 )
			{
				boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_01" ).gameObject;
			}
			else if ( boxGrade < 4 )
			{
				boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_02" ).gameObject;
			}
			else if ( boxGrade < 6 )
			{
				boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_03" ).gameObject;
			}
			else
			{
				boxImage = _battleResultUi.transform.Find( "01Reward/Box/Box_04" ).gameObject;
			}
			boxImage.SetActive( true );
			messageText.gameObject.SetActive( true );
			buttonRoot.SetActive( false );
			effectRoot.SetActive( true );
        }
        else
        {
            messageText.gameObject.SetActive( false );
			buttonRoot.SetActive( true );
			effectRoot.SetActive( false );
        }

		// The buttons call GameUI methods by name through scriptWithMethodToInvoke, so these
		// strings must match method names on GameUI.
		UIButton button_exit = _battleResultUi.transform.Find( "08Button/01Button/Button_Exit" ).gameObject.GetComponent<UIButton>();
		button_exit.scriptWithMethodToInvoke = script_with_method_to_invoke;
		button_exit.methodToInvoke = "BattleEndButton";
		if ( isOpenBox )
		{
			// While the box is still to be opened, exit stays disabled.
			button_exit.controlIsEnabled = false;
		}

		UIButton button_replay = _battleResultUi.transform.Find( "08Button/02Button/Button_Replay" ).gameObject.GetComponent<UIButton>();
		button_replay.scriptWithMethodToInvoke = script_with_method_to_invoke;
		button_replay.methodToInvoke = "WorldBossBattlePlayAgainButton";
		// Replay is also disabled when the boss raid item reports any state other than 0.
		if ( isOpenBox || Battle.Instance.CurrentBossRaidItem.GetState() != 0 )
		{
			button_replay.controlIsEnabled = false;
		}

		GameObject rewardGO = _battleResultUi.transform.Find( "01Reward/Item" ).gameObject;
		// 안에 있는 오브젝트 지우기
		{
			// DestroyImmediate removes the previous icon at once rather than at the end of the
			// frame. The old sprite object is therefore gone before the new icon is parented under
			// Item.
			Transform trAll = _battleResultUi.transform.Find( "01Reward/Item/sprite" );
			if(trAll)
			{
				GameObject.DestroyImmediate(trAll.gameObject);
				trAll = null;
			}
		}

		// 개인 보상 아이템
        if ( isOpenBox )
		{
			// Only the first reward slot is shown in the boss raid panel.
			BattleResultReward.reward_item reward_data = _battleResultReward.FirstItem;
			if ( reward_data != null )
			{
				GameObject icon = reward_data.CreateIcon( TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM, 150f );
				if ( icon != null )
				{
					icon.transform.parent = rewardGO.transform;
					icon.transform.localPosition = Vector3.zero;
					icon.transform.localScale = Vector3.one;
				}

				SpriteRoot[] sprites = icon.GetComponentsInChildren<SpriteRoot>( true );

				GameObject buttonGO = new GameObject("button");
				buttonGO.layer = Game.battleUILayer;
				buttonGO.transform.parent = rewardGO.transform;
				buttonGO.transform.localPosition = new Vector3( 0f, 0f, -1f );
				buttonGO.transform.localScale = Vector3.one;

				UIButton button = buttonGO.AddComponent<UIButton>();
				if ( reward_data.DropType == BattleLoot.DROP_TYPE.DT_EQUIPMENT || reward_data.DropType == BattleLoot.DROP_TYPE.DT_CHARACTER )
				{
					button.width = button.height = 132f;
				}
				else
				{
					button.SetSize( 132f, 132f );
				}
				button.SetColor( Color.clear );
				button.SetInputDelegate( _minimumIconPopupNormalTable );
				button.SetMaterial( sprites[0].GetComponent<MeshRenderer>().material );
				button.Data = reward_data;

				SpriteText labelName = _battleResultUi.transform.Find( "01Reward/Text_Name" ).GetComponent<SpriteText>();
				// Currencies show Value as the amount. Item-like drops show an amount of 1 and
				// pass Value as the id. Other drop types leave both at 0.
				int amount = 0;
				int id = 0;
				switch ( reward_data.DropType )
				{
				case BattleLoot.DROP_TYPE.DT_COIN:
				case BattleLoot.DROP_TYPE.SPECIAL_KEY_FRAGMENT:
				case BattleLoot.DROP_TYPE.RUBY:
					amount = reward_data.Value;
					break;
				case BattleLoot.DROP_TYPE.DT_CHARACTER:
				case BattleLoot.DROP_TYPE.DT_EQUIPMENT:
				case BattleLoot.DROP_TYPE.DT_JEWEL:
				case BattleLoot.DROP_TYPE.MATERIAL:
				case BattleLoot.DROP_TYPE.TICKET:
				case BattleLoot.DROP_TYPE.ARTIFACT:
				case BattleLoot.DROP_TYPE.RELIC:
					amount = 1;
					id = reward_data.Value;
					break;
				}
				labelName.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_ONLY, amount, (int)BattleLoot.ConvertLootType2TwGoodsType( reward_data.DropType ), id );
			}
		}

		GeneralData generalData = GeneralData.GetGeneralData();
		SpriteText tryCountText = _battleResultUi.transform.Find( "06Challenge/Text_Number" ).GetComponent<SpriteText>();
		SpriteText tryTitleText = Util.GetChild<SpriteText>( _battleResultUi.transform, "06Challenge/Text_Title" );
		if ( tryTitleText != null )
		{
			tryTitleText.Text = LocalizedText.GetText("BattleResult_BossTryCount");
		}
		// Shown as remaining/max, for example 2/5.
		tryCountText.Text = string.Format( "{0}/{1}", generalData.worldbossInfo.tryRemaining, generalData.world_boss_max_try_count );

		SpriteText recordScoreText = _battleResultUi.transform.Find( "05RaidPoint_Record/Text_Number" ).GetComponent<SpriteText>();
		SpriteText scoreText = _battleResultUi.transform.Find( "04RaidPoint_Now/Text_Number" ).GetComponent<SpriteText>();
		Util.SetLocalize( scoreText, "Common_ScoreFormat", score );
		Util.SetLocalize( recordScoreText, "Common_ScoreFormat", recordScore );

		SpriteText scoreTitleText = Util.GetChild<SpriteText>( _battleResultUi.transform, "04RaidPoint_Now/Text_Title" );
		if ( scoreTitleText != null )
		{
			scoreTitleText.Text = LocalizedText.GetText("Common_Score");
		}
		SpriteText recordTitleText = Util.GetChild<SpriteText>( _battleResultUi.transform, "05RaidPoint_Record/Text_Title" );
		if ( recordTitleText != null )
		{
			recordTitleText.Text = LocalizedText.GetText("Common_HighScore");
		}

		Util.SetLocalize( _battleResultUi.transform, "08Button/01Button/Text_Button_Exit", "Common_Exit", new object[0]);
		Util.SetLocalize( _battleResultUi.transform, "08Button/02Button/Text_Button_Replay", "BattleResult_Rechallenge", new object[0]);

		if ( isOpenBox )
		{
			_ChangeAniState( RESULT_ANI_STATE.BOSS_BONUS_BOX_OPEN_START );
		}
		else
		{
			_ChangeAniState( RESULT_ANI_STATE.BOSS_BONUS_MESSAGE_WAIT3 );
		}
    }

	/// <summary>
	/// Tower result: the reward popup appears only for a won battle on the floor equal to
	/// UserStat.MyStat.MineFloor. Any other outcome hands control back through _prevInterrupter at
	/// once. On the last battle, the reward waits for MasterUnitRewardShow, which runs as a
	/// coroutine on Game.Instance and calls the reward at its end.
	/// </summary>
	public void SetDestinationForTower()
	{
		_ChangeAniState( RESULT_ANI_STATE.START );

		if ( _battleResult == 1 && Battle.Instance.CurrentTowerFloor == UserStat.MyStat.MineFloor )
		{
			System.Action showReward = ShowTowerReward;
			if ( _isLastBattle )
			{
				Game.Instance.StartCoroutine( MasterUnitRewardShow( showReward ) );
			}
			else
			{
				showReward();
			}
		}
		else
		{
			Battle.Instance._prevInterrupter();
		}
	}

	/// <summary>
	/// Tap handler for the reward buttons. Other pointer events are ignored. The reward stored in
	/// Data opens a unit, equipment or jewel info popup, and other drop types do nothing. The
	/// equipment and jewel lookups use the dictionary indexer, so the reward Id must be present or
	/// a KeyNotFoundException is thrown.
	/// </summary>
	void _minimumIconPopupNormalTable(ref POINTER_INFO ptr)
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		
		UIButton button = ptr.targetObj as UIButton;
		if ( button.Data != null )
		{
			BattleResultReward.reward_item reward = button.Data as BattleResultReward.reward_item;
			switch ( reward.DropType )
			{
			case BattleLoot.DROP_TYPE.DT_CHARACTER:
				TWUnitInstance unit = UnitManager.GetUnit( reward.Id );
				UnitInfoPopupState.ShowDisplay( unit, PopupState.PopupPosition.Center, false, null );
				break;
			case BattleLoot.DROP_TYPE.DT_EQUIPMENT:
				TWEquipmentInstance equipment = Game.equipmentInstanceDic[reward.Id];
				EquipmentInfoPopupState.Show( equipment, PopupState.PopupPosition.Center, null );
				break;
			case BattleLoot.DROP_TYPE.DT_JEWEL:
				TWJewelInstance jewel = Game.jewelInstanceDic[reward.Id];
				JewelInfoPopupState.Open( jewel, PopupState.PopupPosition.Center, null );
				break;
			}
		}
	}

	/// <summary>
	/// PVP result: fills in points, recent-result marks and the win/loss record. After 2 s it moves
	/// to RESULT_TOUCH_WAIT, where a button release hands control back.
	/// </summary>
	public void SetDestinationForPVP()
	{
		_ChangeAniState( RESULT_ANI_STATE.START );
		_battleResultChild = Battle.Instance.m_BattleBundle.BattleObject;
		_battleResultUi = _battleResultChild.transform.Find( "BattleHUD/PVP/BattleResult" ).gameObject;

		// Point
		_battleResultUi.transform.Find( "02BattlePoint/Icon_BattlePoint" ).GetComponent<PackedSprite>().Hide( true );
		// The point icons stay hidden until the AniEvent routine runs SetBattlePointPlay.
		_battleResultUi.transform.Find( "03HonorPoint/Icon_HonorPoint" ).GetComponent<PackedSprite>().Hide( true );

		AniEvent aniEvent = _battleResultUi.GetComponent<AniEvent>();
		aniEvent.SetRoutine( SetBattlePointPlay, 1, null );

		// my rank
		RankData rankData = RankData.Instance;

		SpriteText spriteTextBattlePointNumber = _battleResultUi.transform.Find( "02BattlePoint/Text_BattlePointNumber" ).GetComponent<SpriteText>();
		SpriteText spriteTextBonusPoint = _battleResultUi.transform.Find( "02BattlePoint/Text_BonusPoint" ).GetComponent<SpriteText>();
		SpriteText spriteTextHonorPointNumber = _battleResultUi.transform.Find( "03HonorPoint/Text_HonorPointNumber" ).GetComponent<SpriteText>();

		// Shows the new total: current battle points plus this battle's reward.
		spriteTextBattlePointNumber.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, rankData.MyRankInfo.battlePoint + _battleResultReward._battlePointReward, 0, 0 );
		
		// The sign picks the format. A positive reward uses the addition format and zero leaves
		// the text empty. A negative reward uses the subtraction format with its absolute value,
		// so -15 is passed as 15.
		if ( 0 < _battleResultReward._battlePointReward )
		{
			spriteTextBonusPoint.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT, Mathf.Abs( _battleResultReward._battlePointReward ), 0, 0 );
		}
		else if ( 0 == _battleResultReward._battlePointReward )
		{
			spriteTextBonusPoint.Text = string.Empty;
		}
		else
		{
			spriteTextBonusPoint.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_SUBTRACTION_AMOUNT, Mathf.Abs( _battleResultReward._battlePointReward ), 0, 0 );
		}

		spriteTextHonorPointNumber.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT, _battleResultReward._honorPointReward, 0, 0 );
		UserStat.MyStat.HonorPoint += _battleResultReward._honorPointReward;	// 클라이언트 딴에서도 올ㄹ려주어야 HelpPopup 등에서 나오는 수가 정확해진다.

		SpriteText spriteTextBattleRecord = _battleResultUi.transform.Find( "04Record/Text_Record" ).GetComponent<SpriteText>();

		// update win lose value
		int winStack = rankData.Win_stack;
		int lossStack = rankData.Loss_stack;
		int winLossStackIndex = 0;
		int logIndex = 1;
		// Marks earlier results on labels 04Record/1, 04Record/2 and so on, in list order.
		// logIndex only advances for a win, loss or draw, so an entry in any other state uses no
		// label.
		while ( winLossStackIndex < rankData.Win_loss_stack_list.Count )
		{
			RankerInfo rankerInfo = rankData.Win_loss_stack_list[winLossStackIndex];
			GameObject battleResultUiLogLabel = _battleResultUi.transform.Find( Util.Concat( "04Record/", logIndex.ToString() ) ).gameObject;

			switch ( rankerInfo.arena_result_state )
			{
			case RankerInfo.ArenaResultState.ARENA_RESULT_WIN:
				battleResultUiLogLabel.transform.Find( "WIN" ).GetComponent<MeshRenderer>().enabled = true;
				++logIndex;
				break;
			case RankerInfo.ArenaResultState.ARENA_RESULT_LOSE:
				battleResultUiLogLabel.transform.Find( "LOSE" ).GetComponent<MeshRenderer>().enabled = true;
				++logIndex;
				break;
			case RankerInfo.ArenaResultState.ARENA_RESULT_DRAW:
				battleResultUiLogLabel.transform.Find( "DRAW" ).GetComponent<MeshRenderer>().enabled = true;
				++logIndex;
				break;
			}

			++winLossStackIndex;
		}

		// WIN LOSE
		SpriteText spriteTextWin = _battleResultUi.transform.Find( "01Result/Text_WIN" ).GetComponent<SpriteText>();
		// The mark for this battle goes on label Win_stack + 1, for example 04Record/4 when
		// Win_stack is 3.
		GameObject battleResultUiLogLabelParam = _battleResultUi.transform.Find( Util.Concat( "04Record/", (rankData.Win_stack + 1).ToString() ) ).gameObject;
		// Record text: a win adds 1 to the win count, a loss adds 1 to the loss count, and a draw
		// keeps both. For example, 4 wins and 2 losses become 5 and 2 after a win.
		if ( 1 == _battleResult )
		{
			spriteTextWin.Text = "WIN";
			battleResultUiLogLabelParam.transform.Find( "WIN" ).GetComponent<MeshRenderer>().enabled = true;
			Util.SetLocalize( spriteTextBattleRecord, "BattleResult_BattleResultState", winStack + 1, lossStack );
		}
		else if ( 2 == _battleResult )
		{
			spriteTextWin.Text = "LOSE";
			battleResultUiLogLabelParam.transform.Find( "LOSE" ).GetComponent<MeshRenderer>().enabled = true;
			Util.SetLocalize( spriteTextBattleRecord, "BattleResult_BattleResultState", winStack, lossStack + 1 );
		}
		else
		{
			spriteTextWin.Text = "DRAW";
			battleResultUiLogLabelParam.transform.Find( "DRAW" ).GetComponent<MeshRenderer>().enabled = true;
			Util.SetLocalize( spriteTextBattleRecord, "BattleResult_BattleResultState", winStack, lossStack );
		}

		GameUI.Instance.DelayedAction( ToAfterAniState, 2f );
	}

	/// <summary>
	/// Equip, equip-jewel and weekend result. On a win it picks a box, lays out the reward items,
	/// wires up exit and replay, and starts at BONUSITEM_DROP_MESSAGE_WAIT. Any other result hands
	/// control back through _prevInterrupter.
	/// </summary>
	public void SetDestinationForEquipJewel()
	{
		if ( _battleResult == 1 )
		{
			_ChangeAniState( RESULT_ANI_STATE.BONUSITEM_DROP_MESSAGE_WAIT );
			_battleResultChild = Battle.Instance.m_BattleBundle.BattleObject;
			_battleResultUi = _battleResultChild.transform.Find( "BattleHUD/EquipJewel/BattleResult" ).gameObject;

			MonoBehaviour script_with_method_to_invoke = GameObject.Find( "GameUI" ).GetComponent<GameUI>();

			GameObject rewardGO = _battleResultUi.transform.Find( "01Reward/Item" ).gameObject;
			ClearChildren( rewardGO );

			GameObject boxRoot = _battleResultUi.transform.Find( "01Reward/Box" ).gameObject;
			GameObject box1 = boxRoot.transform.Find( "Box_01" ).gameObject;
			box1.SetActive( false );
			GameObject box2 = boxRoot.transform.Find( "Box_02" ).gameObject;
			box2.SetActive( false );
			GameObject box3 = boxRoot.transform.Find( "Box_03" ).gameObject;
			box3.SetActive( false );
			GameObject box4 = boxRoot.transform.Find( "Box_04" ).gameObject;
			box4.SetActive( false );

			// The equipment dungeon picks the box by the rarity of the first equipment drop. The search
			// stops at that first equipment even when it is missing from the dictionary. With no
			// rarity match, box 1 is shown.
			if ( Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.EQUIP )
			{
				bool isBoxShown = false;
				int index = 0;
				// Only the first ItemCount slots are searched.
				while ( index < _battleResultReward.ItemCount )
				{
					if ( _battleResultReward._itemList[index].DropType == BattleLoot.DROP_TYPE.DT_EQUIPMENT )
					{
						if ( Game.equipmentInstanceDic.ContainsKey( _battleResultReward._itemList[index].Id ) )
						{
							isBoxShown = true;
							TWEquipmentInstance equipment = Game.equipmentInstanceDic[_battleResultReward._itemList[index].Id];
							switch ( equipment.rsc_info.rarity )
							{
							case Equipment.EQUIPMENT_RARITY.LEGEND:
								box4.SetActive( true );
								break;
							case Equipment.EQUIPMENT_RARITY.RARE:
								box3.SetActive( true );
								break;
							case Equipment.EQUIPMENT_RARITY.UNCOMMON:
								box2.SetActive( true );
								break;
							case Equipment.EQUIPMENT_RARITY.COMMON:
								box1.SetActive( true );
								break;
							}
						}
						break;
					}
					index++;
				}
				if ( isBoxShown == false )
				{
					box1.SetActive( true );
				}
			}
			else
			{
				// The other categories pick the box by item count, adding one when a rainbow jewel
				// was dropped.
				bool hasRainbowJewel = false;
				int index = 0;
				while ( index < _battleResultReward.ItemCount )
				{
					if ( _battleResultReward._itemList[index].DropType == BattleLoot.DROP_TYPE.DT_JEWEL )
					{
						if ( Game.jewelInstanceDic.ContainsKey( _battleResultReward._itemList[index].Id ) )
						{
							TWJewelInstance jewel = Game.jewelInstanceDic[_battleResultReward._itemList[index].Id];
							if ( jewel.color == Jewel.JEWEL_COLOR.RAINBOW )
							{
								hasRainbowJewel = true;
								break;
							}
						}
					}
					index++;
				}

				// Example: two items, one of them a rainbow jewel, give boxCount 3 and so Box_03.
				// A count of 0 or above 4 shows no box.
				int boxCount = _battleResultReward.ItemCount + ( hasRainbowJewel ? 1 : 0 );
				switch ( boxCount )
				{
				case 1:
					box1.SetActive( true );
					break;
				case 2:
					box2.SetActive( true );
					break;
				case 3:
					box3.SetActive( true );
					break;
				case 4:
					box4.SetActive( true );
					break;
				}
			}

			rewardGO.transform.localPosition = Vector3.zero;
			GameObject anchor = rewardGO.transform.Find( "anchor" ).gameObject;
			anchor.transform.localPosition = Vector3.zero;

			Util.SetLocalize( _battleResultUi.transform, "08Button/01Button/Text_Button_Exit", "Common_Exit", new object[0]);
			Util.SetLocalize( _battleResultUi.transform, "08Button/02Button/Text_Button_Replay", "Common_Regame", new object[0]);

			SpriteText messageText = Util.GetChild<SpriteText>( _battleResultUi.transform, "07Touch" );
			if ( messageText != null )
			{
				messageText.Text = LocalizedText.GetText("BattleResult_TouchTreasureBox");
			}

			SpriteText labelName = _battleResultUi.transform.Find( "01Reward/Text_Name" ).GetComponent<SpriteText>();
			// The single-reward name label stays hidden in this layout.
			labelName.gameObject.SetActive( false );

			int count = 0;
			for ( int i = 0; i < _battleResultReward._itemList.Length; i++ )
			{
				if ( _battleResultReward._itemList[i] == null || _battleResultReward._itemList[i].Value == 0 )
				{
					continue;
				}

				GameObject item = _battleResultReward._itemList[i].CreateRewardItemForEquipJewel();
				_itemList.Add( item );
				item.transform.parent = anchor.transform;
				// Items are 150 wide with 20 between them, so centre x = 75 + 170 × count; for
				// example 245 for the second item.
				item.transform.localPosition = new Vector3( 75f + count * 170f, 0f, -1f );
				item.transform.localScale = Vector3.one;

				SpriteRoot[] sprites = item.GetComponentsInChildren<SpriteRoot>( true );

				GameObject buttonGO = new GameObject( "button" );
				buttonGO.layer = Game.battleUILayer;
				buttonGO.transform.parent = item.transform.Find( "Item/sprite" ).transform;
				buttonGO.transform.localPosition = new Vector3( 0f, 0f, -1f );
				buttonGO.transform.localScale = Vector3.one;

				UIButton button = buttonGO.AddComponent<UIButton>();
				if ( _battleResultReward._itemList[i].DropType == BattleLoot.DROP_TYPE.DT_EQUIPMENT || _battleResultReward._itemList[i].DropType == BattleLoot.DROP_TYPE.DT_CHARACTER )
				{
					button.width = button.height = 132f;
				}
				else
				{
					button.SetSize( 132f, 132f );
				}
				button.SetColor( Color.clear );
				button.SetInputDelegate( _minimumIconPopupNormalTable );
				button.SetMaterial( sprites[0].GetComponent<MeshRenderer>().material );
				button.Data = _battleResultReward._itemList[i];
				count++;
			}

			if ( _battleResultReward.ItemCount > 0 )
			{
				// Example with ItemCount 2: width = 150 × 2 + 20 = 320, so the anchor sits at x =
				// -160.
				float width = RewardItemConstants.ITEM_BONUS_ICON_SIZE * _battleResultReward.ItemCount + RewardItemConstants.ITEM_BONUS_ICON_PADDING * ( _battleResultReward.ItemCount - 1 );
				anchor.transform.localPosition = new Vector3( -( width / 2f ), 0f, 0f );
			}

			UIButton button_exit = _battleResultUi.transform.Find( "08Button/01Button/Button_Exit" ).gameObject.GetComponent<UIButton>();
			button_exit.scriptWithMethodToInvoke = script_with_method_to_invoke;
			button_exit.methodToInvoke = "BattleEndButton";

			UIButton button_replay = _battleResultUi.transform.Find( "08Button/02Button/Button_Replay" ).gameObject.GetComponent<UIButton>();
			button_replay.scriptWithMethodToInvoke = script_with_method_to_invoke;
			button_replay.methodToInvoke = "BattlePlayAgainButton";
		}
		else
		{
			Battle.Instance._prevInterrupter();
		}
	}

	/// <summary>
	/// Does nothing when _battleResultChild is null. Otherwise it clears that field first, so a
	/// second call returns early. For a normal or secret dungeon it then removes the reward items
	/// under ItemGroup while keeping its anchor. The category is read from CurrentDungeon.
	/// </summary>
	public void ClearResult()
	{
		if ( _battleResultChild == null )
		{
			return;
		}

		_battleResultChild = null;
		if ( Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.NORMAL )
		{
			GameObject itemGroup = _battleResultUi.transform.Find( "ItemGroup" ).gameObject;
			ClearChildren( itemGroup );
		}
		else if ( Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.SECRET )
		{
			GameObject itemGroup = _battleResultUi.transform.Find( "ItemGroup" ).gameObject;
			ClearChildren( itemGroup );
		}
	}

	private void _playNextItemAni()
	{
		PlayNextItemAnimation();
	}

	/// <summary>
	/// Static, so it reaches the result through Battle.Instance.battleResult. It runs the tutorial
	/// check first, then gives the tower reward popup the first reward slot and the next and exit
	/// callbacks.
	/// </summary>
	private static void ShowTowerReward()
	{
		TutorialManager.TutorialCheckCondition();
		TowerRewardPopupState popup = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_TOWER_REWARD_POPUP ) as TowerRewardPopupState;
		BattleResultReward.reward_item reward = Battle.Instance.battleResult._battleResultReward.FirstItem;
		popup.SetReward( reward, OnTowerRewardNext, OnTowerRewardExit );
	}

	/// <summary>
	/// Reveals the point icons that SetDestinationForPVP hid.
	/// </summary>
	void SetBattlePointPlay()
	{
		_battleResultUi.transform.Find( "02BattlePoint/Icon_BattlePoint" ).GetComponent<PackedSprite>().Hide( false );
		_battleResultUi.transform.Find( "03HonorPoint/Icon_HonorPoint" ).GetComponent<PackedSprite>().Hide( false );
	}

	/// <summary>
	/// Called by GameUI.Instance.DelayedAction 2 s after the PVP panel is filled in.
	/// </summary>
	void ToAfterAniState()
	{
		_ChangeAniState( RESULT_ANI_STATE.RESULT_TOUCH_WAIT );
	}

	private static void OnTowerRewardExit()
	{
		Battle.Instance._prevInterrupter();
	}

	/// <summary>
	/// Next moves to the following floor before starting the next stage.
	/// </summary>
	private static void OnTowerRewardNext()
	{
		Battle.Instance.CurrentTowerFloor++;
		GameUI.Instance.BattleNextStageButton();
	}

	/// <summary>
	/// Coroutine that runs before the tower reward. Depending on the player's level, it sends state
	/// requests one after another, waiting a frame at a time until each reports success. It then
	/// runs the level-up popup check and calls _func through it. A request that never succeeds
	/// keeps the coroutine waiting at that step.
	/// </summary>
	public IEnumerator MasterUnitRewardShow( System.Action _func )
	{
		// The explore state is requested at or above its start level; every other request is sent
		// only at an exact level.
		if ( UserStat.MyStat.Level >= TutorialManager.GetStartLevel( TutorialManager.TutorialType.Explore ) )
		{
			TWNetResult exploreResult = TWNetwork.RequestPacket( "TWReqExploreState" );

			while ( exploreResult.ReceivedPacketSucceeded == false )
			{
				yield return null;
			}
		}

		// Example: at level 10 the starter-package request is sent, after the explore request if
		// level 10 has reached that start level.
		if ( (UserStat.MyStat.Level == 3)
			|| (UserStat.MyStat.Level == 10)
			|| (UserStat.MyStat.Level == 15)
			|| (UserStat.MyStat.Level == 20)
			)
		{
			TWNetResult shopPackageStarterResult = TWNetwork.RequestPacket( "TWReqShopPackageStarterState" );

			while ( shopPackageStarterResult.ReceivedPacketSucceeded == false )
			{
				yield return null;
			}
		}

		if ( (UserStat.MyStat.Level == 30)
			|| (UserStat.MyStat.Level == 35)
			|| (UserStat.MyStat.Level == 40)
			|| (UserStat.MyStat.Level == 45)
			|| (UserStat.MyStat.Level == 50) 
			)
		{
			TWNetResult shopPackageExpertResult = TWNetwork.RequestPacket( "TWReqShopPackageExpertState" );

			while ( shopPackageExpertResult.ReceivedPacketSucceeded == false )
			{
				yield return null;
			}
		}

		if ( UserStat.MyStat.Level == TutorialManager.GetStartLevel( TutorialManager.TutorialType.Artifact ) )
		{
			TWNetResult artifactResult = TWNetwork.RequestPacket( "TWReqArtifactState" );

			while ( artifactResult.ReceivedPacketSucceeded == false )
			{
				yield return null;
			}
		}

		if ( UserStat.MyStat.Level == TutorialManager.GetStartLevel( TutorialManager.TutorialType.BlackMarket ) )
		{
			TWNetResult blackmarketListResult = TWNetwork.RequestPacket( "TWReqMarketBlackMarketList" );

			while ( blackmarketListResult.ReceivedPacketSucceeded == false )
			{
				yield return null;
			}
		}

		if ( UserStat.MyStat.Level == TutorialManager.GetStartLevel( TutorialManager.TutorialType.PointMarket ) )
		{
			TWNetResult pointMarketResult = TWNetwork.RequestPacket( "TWReqMarketPointMarketList" );

			while ( pointMarketResult.ReceivedPacketSucceeded == false )
			{
				yield return null;
			}
		}

		if ( UserStat.MyStat.Level == TutorialManager.GetStartLevel( TutorialManager.TutorialType.SecretDungeon ) )
		{
			// Only a flag is set here; no request is sent for the secret dungeon.
			UserStat.MyStat.NeedRefreshSecretStageList = true;
		}

		// _func runs as the callback of the level-up check, so the reward comes after the level-up
		// popup handling.
		LevelUpPopupState.CheckLevelUpAndShowLevelUpPopupState( () => { _func(); } );
                                                    
		yield break;
	}

	public class BattleResultInfo
	{
		public int _getScore = 0;
		public int _getCrystal = 0;
		public int _getPlatinum = 0;
		public int _getDragonpoint = 0;
	}

	/// <summary>
	/// Gauge data for one squad slot. In a _uiLevelInfo entry, UIValue is the level CalcLvUp
	/// returns and accumulate is the fraction it writes. In a _serverLevelInfo entry they are the
	/// level and fraction on screen, and IsLevelUpPlaying tells whether that slot is still
	/// animating.
	/// </summary>
	public class LevelUPInfo
	{
		public bool IsLevelUpPlaying;
		public int UIValue;
		public int ServerValue;
		public float accumulate;
	}

	/// <summary>
	/// Rewards of one battle: experience and currency counters, five reward slots merged by
	/// AddItem, and the level gauges for each slot animated on the result screen.
	/// </summary>
	public class BattleResultReward
	{
		public const int MAX_BONUS_REWARD_SIZE = 3;
		public const int MAX_REWARD_ITEM_SIZE = 5;
		/// <summary>
		/// Gauge fraction per second; at 1.8 an empty gauge fills in about 0.56 s.
		/// </summary>
		private const float LEVEL_UP_GAGE_SPEED = 1.8f;

		public int _expReward;
		public int _goldReward;
		public int _speicalKeyFragmentReward;
		public int _goldKeyFragmentReward;
		public int _itemReward;
		public int _rubyReward;
		public int gainCrystalMainFirstClear;
		public int gainCrystalPerfectBonus;
		public int gainActionPointMain;
        public int _battlePointReward;
        public int _honorPointReward;

        /// <summary>
        /// Star points shown by UpdateBGA; the value grows on each call and is not clamped here.
        /// </summary>
        public float _starPointValue;

		/// <summary>
		/// Number of filled slots. AddItem writes at this index, and merging only looks below it.
		/// </summary>
		private int _itemCount;

        /// <summary>
        /// Indexed by squad slot position, empty slots included, so a squad can have at most nine
        /// slots. Entries are null until SetLevelInfo runs.
        /// </summary>
        public LevelUPInfo[] _serverLevelInfo = new LevelUPInfo[9];
        public LevelUPInfo[] _uiLevelInfo = new LevelUPInfo[9];

        /// <summary>
        /// Slots are null until ResetReward creates them. AddItem fills them from index 0 with no
        /// bound check, so at most five distinct entries fit.
        /// </summary>
        public reward_item[] _itemList = new reward_item[MAX_REWARD_ITEM_SIZE];
		
		/// <summary>
		/// Creates any missing entries and leaves existing ones, so a second call changes nothing.
		/// </summary>
		public void SetLevelInfo()
		{
			for ( int y = 0; y < _uiLevelInfo.Length; y++ )
			{
				if ( _uiLevelInfo[y] == null )
				{
					_uiLevelInfo[y] = new LevelUPInfo();
				}
				if ( _serverLevelInfo[y] == null )
				{
					_serverLevelInfo[y] = new LevelUPInfo();
				}
			}
		}
		
		/// <summary>
		/// Zeroes both gauge arrays. SetLevelInfo must run first, since a null entry throws.
		/// </summary>
		public void ResetLevelUpDone()
		{
			for ( int i = 0; i < _uiLevelInfo.Length; i++ )
			{
				_uiLevelInfo[i].accumulate = 0f;
                _uiLevelInfo[i].UIValue = 0;
                _uiLevelInfo[i].IsLevelUpPlaying = false;
                _serverLevelInfo[i].accumulate = 0f;
                _serverLevelInfo[i].UIValue = 0;
                _serverLevelInfo[i].IsLevelUpPlaying = false;
			}
		}
		
		/// <summary>
		/// Prepares the gauges. Each usable, non-guest slot gets the full experience reward when
		/// found and half otherwise; integer division means 45 gives 22. The target entry takes the
		/// result of CalcLvUp, and the shown entry starts at the unit's current level and GetExpPer
		/// fraction. Only slots with no Owner are marked as playing. Units whose target level rises
		/// to unit_basic_max_lv are counted and reported in one achievement request.
		/// </summary>
		public void CheckLevelUpDone(BattleSquad squad)
		{
			int infoIndex = 0;
			int priorLevelExistUnitCount = 0;
            int Founddepth = _expReward;
            int NotFoundDepth = _expReward / 2;
            int depth = 0;
			foreach ( BattleSquadSlot slot in squad.squadSlots )
			{
				if ( slot.IsUnitDataPossible )
				{
                    if (slot.IsFound == true)
                    {
                        depth = Founddepth;
                    }
                    else
                    {
                        depth = NotFoundDepth;
                    }

					if ( slot.squadMemberType != BattleSquadSlot.MEMBER_TYPE.GUEST )
					{
                        LevelUPInfo uiInfo = _uiLevelInfo[infoIndex];
					    uiInfo.ServerValue = depth;
					    uiInfo.UIValue = slot.unitInstance.CalcLvUp( depth, ref uiInfo.accumulate );
                        LevelUPInfo serverInfo = _serverLevelInfo[infoIndex];
                        serverInfo.UIValue = slot.unitInstance.level;
                        serverInfo.ServerValue = depth;
                        serverInfo.accumulate = slot.unitInstance.GetExpPer();
						if ( slot.Owner == null )
                            serverInfo.IsLevelUpPlaying = true;
                        if ( _uiLevelInfo[infoIndex].UIValue > _serverLevelInfo[infoIndex].UIValue )
                        {
							if ( _uiLevelInfo[infoIndex].UIValue == GeneralData.GetGeneralData().unit_basic_max_lv )
							{
								++priorLevelExistUnitCount;
							}
                        }
                    }
				}

				// infoIndex advances for every slot, empty ones included, which keeps the array
				// index equal to the slot position.
				++infoIndex;
			}
			
			if ( priorLevelExistUnitCount > 0 )
			{
				AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.TEAM_UP_TO_LEVEL, priorLevelExistUnitCount );
			}
		}
		
		public void UpdateBGA(UIProgressBar bga, SpriteText text)
		{
			// Grows by 3.6 points per second; for example, starting from 0 it reaches a Star value
			// of 18 after 5 s. The bar is the value over StarLimit, and the text shows the whole
			// part, as in 12/30.
			_starPointValue += 3.6f * Game.avgFrameTime;
			bga.Value = _starPointValue / UserStat.MyStat.StarLimit;
            text.Text = string.Format("{0}/{1}", ((int)_starPointValue), UserStat.MyStat.StarLimit);
		}
		
		public bool IsBGAValueDone
		{
			get
			{
				// True once the counter reaches the player's Star total; UpdateBGA itself does not
				// stop at that point.
				return _starPointValue >= UserStat.MyStat.Star;
			}
		}
		
		/// <summary>
		/// Advances the gauge animation by one frame for every playing slot without an Owner. Once
		/// the shown level has reached the target and the gauge has reached the target fraction,
		/// the gauge snaps to that fraction and stops. While the shown level is below the target, a
		/// gauge past 1 wraps to 0 and raises the shown level, stopping at unit_max_lv. Example:
		/// level 5 at 0.5 aiming for level 6 at 0.3 fills for about 0.28 s, turns to level 6 at 0,
		/// then stops near 0.3 about 0.17 s later.
		/// </summary>
		public void UpdateLevelUp(BattleSquad squad)
		{
			int infoIndex = 0;
            bool levelUp = false;
			foreach ( BattleSquadSlot slot in squad.squadSlots )
			{
				if ( slot.IsUnitDataPossible )
				{
					if ( slot.squadMemberType != BattleSquadSlot.MEMBER_TYPE.GUEST )
					{
						if ( slot.Owner == null )
						{
							LevelUPInfo uiInfo = _uiLevelInfo[infoIndex];
							LevelUPInfo serverInfo = _serverLevelInfo[infoIndex];

							if ( serverInfo.IsLevelUpPlaying )
							{
								if ( uiInfo.UIValue <= serverInfo.UIValue )
								{
									if ( uiInfo.accumulate <= serverInfo.accumulate )
									{
										serverInfo.accumulate = uiInfo.accumulate;
										serverInfo.IsLevelUpPlaying = false;
									}
								}
								else if ( serverInfo.accumulate > 1f )
								{
									serverInfo.accumulate = 0f;
									serverInfo.UIValue++;
									slot.Leveling( serverInfo.UIValue );
									slot.RefreshLevel();
									if ( serverInfo.UIValue == slot.unitInstance.unit_max_lv )
									{
										serverInfo.IsLevelUpPlaying = false;
									}
									levelUp = true;
								}

								// Below max level, the bar is linked to the slot's experience
								// value; at max level it is shown full.
								if( slot.unitInstance.level < slot.unitInstance.unit_max_lv )
								{
									slot.ExpLink( serverInfo.ServerValue );
								}
								else
								{
									slot.ExpMax();
								}
								slot.Leveling( serverInfo.accumulate );
								// The gauge grows by 1.8 × the average frame time on every call
								// while the slot is playing.
								serverInfo.accumulate += LEVEL_UP_GAGE_SPEED * Game.avgFrameTime;
							}
						}
					}
				}

				++infoIndex;
			}

			if( levelUp == true)
            {
				// The level-up sound plays once in any frame in which at least one slot levelled
				// up.
				Game.twSound.SE_Play( "Battle_Character_LevelUp", false, 1.0f, 1.0f );
            }
		}
		
		/// <summary>
		/// True when no shown entry is still playing. All nine entries must have been created by
		/// SetLevelInfo.
		/// </summary>
		public bool IsLevelUpDone
		{
			get
			{
				bool IsDone = true;
				for ( int i = 0; i < _serverLevelInfo.Length; i++ )
				{
					if ( _serverLevelInfo[i].IsLevelUpPlaying )
					{
						IsDone = false;
						break;
					}
				}
				return IsDone;
			}
		}
		
		/// <summary>
		/// Adds the experience to each usable, non-guest unit: the full amount when found and half
		/// otherwise, the same split as CheckLevelUpDone. It then requests the unit list, whose
		/// result is not awaited here.
		/// </summary>
		public void Save(BattleSquad squad)
		{
			int infoIndex = 0;
            bool levelUp = false;
			foreach ( BattleSquadSlot slot in squad.squadSlots )
			{
				if ( slot.IsUnitDataPossible )
				{
					if ( slot.squadMemberType != BattleSquadSlot.MEMBER_TYPE.GUEST )
					{	
						int prev = slot.unitInstance.level;
						if ( slot.IsFound == true )
						{
							int expReward = slot.unitInstance.AddExp( _expReward );
						}
						else
						{
							int expReward = slot.unitInstance.AddExp( _expReward / 2 );
						}
	                    if ( prev != slot.unitInstance.level )
	                        levelUp = true;
					}
				}

				++infoIndex;
			}
			TWNetResult result = TWNetwork.RequestPacket( "TWReqUnitList" );
        }

		/// <summary>
		/// Clears the currency counters and every slot's Id, Value and Count, creating any slot
		/// that is still null. DropType is kept; it does not affect the Get...Amount totals, which
		/// skip Value 0, or merging, which only looks below _itemCount. Experience, ruby, item,
		/// battle-point and honor rewards are not reset here.
		/// </summary>
		public void ResetReward()
		{
			_goldReward = 0;
			_speicalKeyFragmentReward = 0;
			_goldKeyFragmentReward = 0;
			gainCrystalMainFirstClear = 0;
			gainCrystalPerfectBonus = 0;
			gainActionPointMain = 0;
			for ( int i = 0; i < MAX_REWARD_ITEM_SIZE; i++ )
			{
				if ( _itemList[i] == null )
				{
					_itemList[i] = new reward_item();
				}
				_itemList[i].Id = 0L;
				_itemList[i].Value = 0;
				_itemList[i].Count = 0;
			}
			_itemCount = 0;
		}

		public int ItemCount
		{
			get
			{
				return _itemCount;
			}
		}

		/// <summary>
		/// Returns the same count as ItemCount.
		/// </summary>
		public int BonusItemCount
		{
			get
			{
				return _itemCount;
			}
		}

		/// <summary>
		/// Slot 0 exists after ResetReward even when nothing dropped, so this can return an empty
		/// item with Value 0 rather than null.
		/// </summary>
		public reward_item FirstItem
		{
			get
			{
				return _itemList[0];
			}
		}

		/// <summary>
		/// Adds to the first filled gold slot. It returns false when none exists yet, so AddItem
		/// opens a new slot.
		/// </summary>
		private bool AddGold( int amount )
		{
			for ( int i = 0; i < _itemCount; i++ )
			{
				if ( _itemList[i].DropType == BattleLoot.DROP_TYPE.DT_COIN )
				{
					_itemList[i].Value += amount;
					return true;
				}
			}
			return false;
		}

		private bool AddRuby( int amount )
		{
			for ( int i = 0; i < _itemCount; i++ )
			{
				if ( _itemList[i].DropType == BattleLoot.DROP_TYPE.RUBY )
				{
					_itemList[i].Value += amount;
					return true;
				}
			}
			return false;
		}

		private bool AddSpecialKeyFragment( int amount )
		{
			for ( int i = 0; i < _itemCount; i++ )
			{
				if ( _itemList[i].DropType == BattleLoot.DROP_TYPE.SPECIAL_KEY_FRAGMENT )
				{
					_itemList[i].Value += amount;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Materials are keyed by the id kept in Value, and their quantity is Count.
		/// </summary>
		private bool AddMaterial( int materialId, int count )
		{
			for ( int i = 0; i < _itemCount; i++ )
			{
				if ( _itemList[i].DropType == BattleLoot.DROP_TYPE.MATERIAL )
				{
					if ( _itemList[i].Value == materialId )
					{
						_itemList[i].Count += count;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gold, ruby and special key fragments merge their Value into an existing slot of the same
		/// type. Materials merge their Count into a slot with the same material id. Anything else,
		/// and the first drop of each type, takes the next free slot. Example: coin 100 then coin
		/// 50 leaves one slot with Value 150; material 7 with count 3 then count 2 leaves one slot
		/// with Count 5.
		/// </summary>
		public void AddItem( long id, int value, BattleLoot.DROP_TYPE dropType, int count = 1 )
		{
			int index = 0;
			if ( dropType == BattleLoot.DROP_TYPE.DT_COIN )
			{
				if ( AddGold( value ) )
				{
					return;
				}
			}
			if ( dropType == BattleLoot.DROP_TYPE.RUBY )
			{
				if ( AddRuby( value ) )
				{
					return;
				}
			}
			if ( dropType == BattleLoot.DROP_TYPE.SPECIAL_KEY_FRAGMENT )
			{
				if ( AddSpecialKeyFragment( value ) )
				{
					return;
				}
			}
			if ( dropType == BattleLoot.DROP_TYPE.MATERIAL )
			{
				if ( AddMaterial( value, count ) )
				{
					return;
				}
			}

			// ResetReward must have created the slot, and fewer than five slots may be in use;
			// otherwise the index throws or the slot is null.
			index = _itemCount;
			_itemList[index].Id = id;
			_itemList[index].Value = value;
			_itemList[index].DropType = dropType;
			_itemList[index].Count = count;
			_itemCount++;
		}

		/// <summary>
		/// Sums all five slots, not just the filled ones, skipping null slots and Value 0. The
		/// getters below work the same way.
		/// </summary>
		public int GetGoldAmount()
		{
			int total = 0;
			for ( int i = 0; i < _itemList.Length; i++ )
			{
				if ( _itemList[i] != null && _itemList[i].Value != 0 && _itemList[i].DropType == BattleLoot.DROP_TYPE.DT_COIN )
				{
					total += _itemList[i].Value;
				}
			}
			return total;
		}

		public int GetSpecialKeyFragmentAmount()
		{
			int total = 0;
			for ( int i = 0; i < _itemList.Length; i++ )
			{
				if ( _itemList[i] != null && _itemList[i].Value != 0 && _itemList[i].DropType == BattleLoot.DROP_TYPE.SPECIAL_KEY_FRAGMENT )
				{
					total += _itemList[i].Value;
				}
			}
			return total;
		}

		public int GetGoldKeyFragmentAmount()
		{
			int total = 0;
			for ( int i = 0; i < _itemList.Length; i++ )
			{
				if ( _itemList[i] != null && _itemList[i].Value != 0 && _itemList[i].DropType == BattleLoot.DROP_TYPE.GOLD_KEY_FRAGMENT )
				{
					total += _itemList[i].Value;
				}
			}
			return total;
		}

		public int GetBattlePointAmount()
		{
			int total = 0;
			for ( int i = 0; i < _itemList.Length; i++ )
			{
				if ( _itemList[i] != null && _itemList[i].Value != 0 && _itemList[i].DropType == BattleLoot.DROP_TYPE.BATTLE_POINT )
				{
					total += _itemList[i].Value;
				}
			}
			return total;
		}

		public int GetRubyAmount()
		{
			int total = 0;
			for ( int i = 0; i < _itemList.Length; i++ )
			{
				if ( _itemList[i] != null && _itemList[i].Value != 0 && _itemList[i].DropType == BattleLoot.DROP_TYPE.RUBY )
				{
					total += _itemList[i].Value;
				}
			}
			return total;
		}

		/// <summary>
		/// Materials add their Count, not their Value, since Value is the material id.
		/// </summary>
		public int GetMaterialCount()
		{
			int total = 0;
			for ( int i = 0; i < _itemList.Length; i++ )
			{
				if ( _itemList[i] != null && _itemList[i].Value != 0 && _itemList[i].DropType == BattleLoot.DROP_TYPE.MATERIAL )
				{
					total += _itemList[i].Count;
				}
			}
			return total;
		}

		/// <summary>
		/// One reward slot. Value is the amount for gold, ruby and special key fragments, and the
		/// item id for the other types listed in SetupItem. Id names the unit, equipment or jewel
		/// instance looked up for icons and popups.
		/// </summary>
		public class reward_item
		{
			public long Id;
			public int Value;
			public BattleLoot.DROP_TYPE DropType;
			public int Count;

			/// <summary>
			/// Builds a normal reward item: the RewardItem prefab, set up at scale 0, with a
			/// 132-size icon named sprite under its Item child.
			/// </summary>
			public GameObject CreateRewardItem()
			{
				GameObject item = (GameObject)UnityEngine.Object.Instantiate( Game.contents.Load( "Prefabs/RewardItem", typeof( GameObject ) ) );
				SetupItem( item );
				GameObject icon = CreateIcon( TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM, 132f );
				AttachIcon( icon, item );
				return item;
			}

			/// <summary>
			/// Same as CreateRewardItem, but with the equip/jewel prefab and a 150-size icon.
			/// </summary>
			public GameObject CreateRewardItemForEquipJewel()
			{
				GameObject item = (GameObject)UnityEngine.Object.Instantiate( Game.contents.Load( "Prefabs/RewardItemForEquipJewel", typeof( GameObject ) ) );
				SetupItem( item );
				GameObject icon = CreateIcon( TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM, 150f );
				AttachIcon( icon, item );
				return item;
			}

			/// <summary>
			/// The sprite name is what lets the setup methods find Item/sprite. CreateIcon returns
			/// null for drop types it does not list, and a null icon throws here.
			/// </summary>
			private void AttachIcon( GameObject icon, GameObject item )
			{
				icon.name = "sprite";
				icon.transform.parent = item.transform.Find( "Item" ).transform;
				icon.transform.localPosition = Vector3.zero;
				icon.transform.localScale = Vector3.one;
			}

			/// <summary>
			/// Adds an AniEvent when the prefab has none, then fills the count text and frame by
			/// drop type. It shrinks the item to scale (0, 0, 1) so it stays invisible until its
			/// reveal animation; PlayNextItemAnimation treats an x scale below 1 as not yet shown.
			/// </summary>
			private void SetupItem( GameObject item )
			{
				if ( item.GetComponent<AniEvent>() == null )
				{
					item.AddComponent<AniEvent>();
				}

				SpriteText countText = item.transform.Find( "Text_Count" ).GetComponent<SpriteText>();
				GameObject frame = item.transform.Find( "Frame" ).gameObject;
				int amount = 0;
				int id = 0;
				switch ( DropType )
				{
				case BattleLoot.DROP_TYPE.DT_COIN:
				case BattleLoot.DROP_TYPE.SPECIAL_KEY_FRAGMENT:
				case BattleLoot.DROP_TYPE.RUBY:
					amount = Value;
					frame.SetActive( true );
					break;
				case BattleLoot.DROP_TYPE.MATERIAL:
					id = Value;
					amount = Count;
					frame.SetActive( true );
					break;
				case BattleLoot.DROP_TYPE.DT_CHARACTER:
				case BattleLoot.DROP_TYPE.DT_EQUIPMENT:
					amount = 1;
					id = Value;
					frame.SetActive( false );
					break;
				case BattleLoot.DROP_TYPE.DT_JEWEL:
				case BattleLoot.DROP_TYPE.TICKET:
				case BattleLoot.DROP_TYPE.ARTIFACT:
				case BattleLoot.DROP_TYPE.RELIC:
					amount = 1;
					id = Value;
					frame.SetActive( true );
					break;
				}

				// The count is only written for amounts above 1. For example, 250 gold gets an
				// addition-format amount, while a single piece of equipment gets empty text.
				if ( amount > 1 )
				{
					countText.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT, amount, (int)BattleLoot.ConvertLootType2TwGoodsType( DropType ), id );
				}
				else
				{
					countText.Text = string.Empty;
				}
				item.transform.localScale = new Vector3( 0f, 0f, 1f );
			}

			/// <summary>
			/// Makes the icon for this drop type and moves it and every descendant to the battle UI
			/// layer. size is used for units, equipment, jewels, tickets, artifacts and relics; the
			/// currency and material icons pass 0 for width and height. An unlisted drop type gives
			/// null. Equipment and jewel lookups use the dictionary indexer, so their Id must be
			/// present.
			/// </summary>
			public GameObject CreateIcon( TWGoodsTypeInstance.ITEM_UISIZE_TYPE sizeType, float size )
			{
				float width, height;
				width = height = size;
				GameObject icon = null;
				switch ( DropType )
				{
				case BattleLoot.DROP_TYPE.RUBY:
					icon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.RUBY, sizeType, 0, 0f, 0f, false );
					break;
				case BattleLoot.DROP_TYPE.DT_COIN:
					icon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.GOLD, sizeType, 0, 0f, 0f, false );
					break;
				case BattleLoot.DROP_TYPE.SPECIAL_KEY_FRAGMENT:
					icon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.SPECIAL_KEY_FRAGMENT, sizeType, 0, 0f, 0f, false );
					break;
				case BattleLoot.DROP_TYPE.GOLD_KEY_FRAGMENT:
					icon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.GOLD_KEY_FRAGMENT, sizeType, 0, 0f, 0f, false );
					break;
				case BattleLoot.DROP_TYPE.BATTLE_POINT:
					icon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.BATTLE_POINT, sizeType, 0, 0f, 0f, false );
					break;
				case BattleLoot.DROP_TYPE.DT_CHARACTER:
					TWUnitInstance unit = UnitManager.GetUnit( Id );
					GameObject unitGO = new GameObject( "sprite" );
					UnitIcon unitIcon = unitGO.AddComponent<UnitIcon>();
					unitIcon.SetUseObjectPool( false );
					unitIcon.SetUnit( unit );
					unitIcon.SetSize( width, height );
					unitIcon.SetLayer( Game.battleUILayer );
					icon = unitGO;
					break;
				case BattleLoot.DROP_TYPE.DT_EQUIPMENT:
					TWEquipmentInstance equipment = Game.equipmentInstanceDic[Id];
					GameObject equipmentGO = new GameObject( "sprite" );
					ItemIcon equipmentIcon = equipmentGO.AddComponent<ItemIcon>();
					equipmentIcon.SetUseObjectPool( false );
					equipmentIcon.SetItem( equipment );
					equipmentIcon.SetSize( width, height );
					equipmentIcon.SetLayer( Game.battleUILayer );
					icon = equipmentGO;
					break;
				case BattleLoot.DROP_TYPE.DT_JEWEL:
					TWJewelInstance jewel = Game.jewelInstanceDic[Id];
					GameObject jewelGO = new GameObject( "sprite" );
					ItemIcon jewelIcon = jewelGO.AddComponent<ItemIcon>();
					jewelIcon.SetUseObjectPool( false );
					jewelIcon.SetItem( jewel );
					jewelIcon.SetSize( width, height );
					jewelIcon.SetLayer( Game.battleUILayer );
					icon = jewelGO;
					break;
				case BattleLoot.DROP_TYPE.MATERIAL:
					GameObject materialIcon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.MATERIAL, sizeType, 0, 0f, 0f, false );
					materialIcon.name = "sprite";
					icon = materialIcon;
					break;
				case BattleLoot.DROP_TYPE.TICKET:
					GameObject ticketIcon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.TICKET, sizeType, Value, width, height, false );
					ticketIcon.name = "sprite";
					icon = ticketIcon;
					break;
				case BattleLoot.DROP_TYPE.ARTIFACT:
					GameObject artifactIcon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.ARTIFACT, sizeType, Value, width, height, false );
					artifactIcon.name = "sprite";
					icon = artifactIcon;
					break;
				case BattleLoot.DROP_TYPE.RELIC:
					GameObject relicIcon = TWGoodsTypeInstance.CreateGoodsIcon( TWGoodsType.Type.RELIC, sizeType, Value, width, height, false );
					relicIcon.name = "sprite";
					icon = relicIcon;
					break;
				}

				if ( icon != null )
				{
					icon.layer = Game.battleUILayer;
					// GetComponentsInChildren includes the icon's own Transform, so the root's
					// layer is set again here as well.
					Transform[] tr_all = icon.GetComponentsInChildren< Transform >();
					foreach ( Transform tr in tr_all )
					{
						tr.gameObject.layer = Game.battleUILayer;
					}
				}
				return icon;
			}
		}
    } // BattleResult.BattleResultReward

    /// <summary>
    /// Steps of the result animation: the setup methods choose the first one, and
    /// RewardExpGageUpdate moves between them.
    /// </summary>
    public enum RESULT_ANI_STATE
    {
	    START = 0,
		START_EXP = 1,
		START_NEXTLEVEL = 2,
		WAIT_EXP_START = 3,
		WAIT_START_ANI = 4,
		WAIT_BOSSSUCCESS_ANI_2ND = 5,
		WAIT_BOSSSUCCESS_ANI_3RD = 6,
		BONUS_ITEM_GET = 7,
		DROP_ITEM_GET = 8,
		MASTER_REWARD = 9,
	    MASTER_REWARD_WAIT = 10,
		RESULT_MESSAGE_WAIT = 11,
		BOSS_BONUS_BOX_OPEN_START = 12,
		BOSS_BONUS_MESSAGE_WAIT2 = 13,
		BOSS_BONUS_BOX_OPEN2 = 14,
		BOSS_BONUS_MESSAGE_WAIT3 = 15,
		RESULT_TOUCH_WAIT = 16,
		BONUSITEM_DROP_MESSAGE_WAIT = 17,
		BONUSITEM_DROP_START_WAIT = 18,
		BONUSITEM_OPEN_START = 19,
		BONUS_ITEM_GET_FINISH = 20
    }

	/// <summary>
	/// Layout sizes used to centre item rows. The step per item in the layout code is size plus
	/// padding: 132 + 10 = 142 and 150 + 20 = 170.
	/// </summary>
	private static class RewardItemConstants
	{
		public const float ITEM_ICON_PADDING = 10f;
		public const float ITEM_ICON_SIZE = 132f;
		public const float ITEM_BONUS_ICON_SIZE = 150f;
		public const float ITEM_BONUS_ICON_PADDING = 20f;
	}
	/// <summary>
	/// Moves the result animation on; the timed states count from this moment.
	/// </summary>
	private void _ChangeAniState( RESULT_ANI_STATE state )
	{
		_resultAniState = state;
		_startTime = Time.time;
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so destroyed children still count and
	/// can still be found by name until then. A child named anchor at any depth is kept and emptied
	/// the same way.
	/// </summary>
	private static void ClearChildren( GameObject parent )
	{
		// The anchor child stays, emptied: the item rows are laid out under it.
		for ( int i = parent.transform.childCount - 1; i >= 0; i-- )
		{
			Transform child = parent.transform.GetChild( i );
			if ( child.name == "anchor" )
			{
				ClearChildren( child.gameObject );
			}
			else
			{
				UnityEngine.Object.Destroy( child.gameObject );
			}
		}
	}

	/// <summary>
	/// Normal dungeon panel: the clear/fail frame and the reward row. SetDestination then starts
	/// the experience chain.
	/// </summary>
	private void SetDestinationForNormalDungeon()
	{
		_battleResultChild = Battle.Instance.m_BattleBundle.BattleObject;
		_battleResultUi = _battleResultChild.transform.Find( "BattleHUD/Normal/BattleResult" ).gameObject;
		SetStageClearState();
		SetRewardItems();
	}

	/// <summary>
	/// Secret dungeon panel: the same as the normal one, plus chat notifications for hero drops.
	/// </summary>
	private void SetDestinationForSecretDungeon()
	{
		_battleResultChild = Battle.Instance.m_BattleBundle.BattleObject;
		_battleResultUi = _battleResultChild.transform.Find( "BattleHUD/Secret/BattleResult" ).gameObject;
		SetStageClearState();
		SetRewardItemsWithNotify();
	}
} // BattleResult
