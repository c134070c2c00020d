/*
 * Runs the party-selection popup shown before a battle. Building it reads the current dungeon's
 * category once to choose the layout: arena, tower and world boss get a five-column unit list with
 * the arena panel, and every other category gets a three-column list beside a friend helper list.
 * The same category sets the energy kind and the cost shown on the start button. Taps on unit
 * icons and helper rows add or remove members through PartyDeck, and each change then redraws the
 * icon marks through a filter delegate. The start button checks the party and entry limits, plays
 * a cost effect, then runs a coroutine that sends the party, prepares the battle state and loads
 * the scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GarsaTo;
using UnityEngine;
using DUNGEON_CATEGORY = GarsaTo.Dungeon.DUNGEON_CATEGORY;
using PurposeType = GarsaTo.Unit.PurposeType;

public partial class PartySelectUIPopupState : PopupState
{
	/// <summary>
	/// Root of the popup's layout; the build and the start-button count updates look up their paths
	/// from here.
	/// </summary>
	private Transform partySelectRoot;

	/// <summary>
	/// Deck title label; only the string overload of iqp writes it.
	/// </summary>
	private SpriteText partyTitleText;

	/// <summary>
	/// Chosen from the dungeon category during the build; OnYesClick uses it to pick which limit to
	/// check and which cost effect to show.
	/// </summary>
	private CostEnergy.ENERGY_TYPE energyType;

	/// <summary>
	/// Index into Game.partySet.partyList for every membership check; only iqp(PartySet.PartyType)
	/// sets it.
	/// </summary>
	private PartySet.PartyType partyType;

	/// <summary>
	/// Deck that holds the party being edited; teardown sets it to null, which is why iqw checks it
	/// first.
	/// </summary>
	private PartyDeck partyDeck;

	/// <summary>
	/// Created once per opening; a non-null value marks the popup as already built, and teardown
	/// destroys its GameObject and sets it to null.
	/// </summary>
	private UnitScrollList unitScrollList;

	/// <summary>
	/// Helper rows; filled only outside arena, tower and world boss.
	/// </summary>
	private UIScrollList friendScrollList;

	/// <summary>
	/// Holder whose children GetHelperListItem reuses before it takes rows from the global pool.
	/// </summary>
	private Transform helperItemPool;

	/// <summary>
	/// Last unit added by a tap; drives the selection mark on icons and helper rows, and is cleared
	/// whenever a member is removed.
	/// </summary>
	private TWUnitInstance selectedUnit;

	private GameObject normalPanel;

	private GameObject arenaPanel;

	/// <summary>
	/// Start button; stays disabled until iqp() enables it, and OnYesClick disables it again while
	/// the cost effect and battle start run.
	/// </summary>
	public UIButton YesButton;

	/// <summary>
	/// While this button is disabled, OnClosePopupState ignores close requests.
	/// </summary>
	private UIButton closeButton;

	/// <summary>
	/// Flipped on each sort tap: the first tap opens the menu, and the next applies the tapped
	/// sort.
	/// </summary>
	private bool isSortMenuOpen;

	/// <summary>
	/// The 02Sort container; sort taps are ignored while its Animation is playing.
	/// </summary>
	private Transform sortMenu;

	private GameObject emptyFriendText;

	/// <summary>
	/// List position used when the friend list is shown beside it.
	/// </summary>
	private Vector3 listPositionWithFriends = new Vector3(-160f, -55f, -1f);

	/// <summary>
	/// List position used for arena, tower and world boss, where no friend list is shown.
	/// </summary>
	private Vector3 listPositionFullWidth = new Vector3(-355f, -55f, -1f);

	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Built once an opening: back on top (a popup over it closed) Game starts it again, and its list, deck and
		// party backup stay as they are (its end lets the list go).
		if (this.unitScrollList != null)
			return;
		GameUI.SetVisibleFPUI(true);
		GameUI.SetVisibleHonorPointUI(false);
		this.partySelectRoot = this.contents.transform.Find("PartySelectUI");
		this.partyDeck = this.partySelectRoot.Find("02Right_Party/PartyDeck").GetComponent<PartyDeck>();
		// Taken before any member is changed, so the backup holds the parties as they were when
		// the popup opened.
		Game.partySet.backupInitialParty();
		this.normalPanel = this.partySelectRoot.Find("03Left/01Left_Normal").gameObject;
		this.arenaPanel = this.partySelectRoot.Find("03Left/02Left_Arena").gameObject;
		this.helperItemPool = this.normalPanel.transform.Find("HelperItemPool");
		// Arena, tower and world boss share the wide layout; every other category gets the friend
		// helper column.
		DUNGEON_CATEGORY dungeonCategory = Battle.Instance.CurrentDungeon.category;
		this.unitScrollList = UnitScrollList.Create(null, null);
		UnitScrollList scrollList = this.unitScrollList;
		int columnCount;
		// Example: NORMAL gives 3 columns at listPositionWithFriends; TOWER gives 5 columns at
		// listPositionFullWidth.
		if (dungeonCategory != DUNGEON_CATEGORY.ARENA && dungeonCategory != DUNGEON_CATEGORY.TOWER && dungeonCategory != DUNGEON_CATEGORY.WORLD_BOSS)
		{
			columnCount = 3;
		}
		else
		{
			columnCount = 5;
		}
		scrollList.ColumnCount = columnCount;
		this.unitScrollList.SetViewableAreaVertical(530f);
		this.unitScrollList.transform.parent = this.partySelectRoot.Find("03Left/04UnitList");
		// Puts the list on the same UI layer as the rest of the popup.
		this.unitScrollList.gameObject.layer = LayerMask.NameToLayer(WTLayerMaskDef.UI.Default);
		Transform transform = this.unitScrollList.transform;
		Vector3 localPosition;
		if (dungeonCategory != DUNGEON_CATEGORY.ARENA && dungeonCategory != DUNGEON_CATEGORY.TOWER && dungeonCategory != DUNGEON_CATEGORY.WORLD_BOSS)
		{
			localPosition = this.listPositionWithFriends;
		}
		else
		{
			localPosition = this.listPositionFullWidth;
		}
		transform.localPosition = localPosition;
		this.unitScrollList.EnabledLongPress = true;
		this.friendScrollList = this.normalPanel.transform.Find("05FriendList").GetComponent<UIScrollList>();
		this.emptyFriendText = this.normalPanel.transform.Find("TextBlankFriend").gameObject;
		// The two conditions are complements, so exactly one of the two panels is active.
		this.arenaPanel.SetActive(dungeonCategory == DUNGEON_CATEGORY.ARENA || dungeonCategory == DUNGEON_CATEGORY.TOWER || dungeonCategory == DUNGEON_CATEGORY.WORLD_BOSS);
		this.normalPanel.SetActive(dungeonCategory != DUNGEON_CATEGORY.ARENA && dungeonCategory != DUNGEON_CATEGORY.TOWER && dungeonCategory != DUNGEON_CATEGORY.WORLD_BOSS);
		// The sort menu starts closed, so the first sort tap opens it.
		this.isSortMenuOpen = false;
		UIButton component = this.arenaPanel.transform.Find("01Slot_Number/Frame").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnExpandSlotButton));
		// Sort buttons are named 01 to 07; OnSortButton parses that name as the sort type.
		for (int i = 1; i <= 7; i++)
		{
			component = this.arenaPanel.transform.Find("02Sort/0" + i.ToString()).GetComponent<UIButton>();
			component.SetInputDelegate(new EZInputDelegate(this.OnSortButton));
		}
		this.sortMenu = this.arenaPanel.transform.Find("02Sort");
		this.YesButton = this.partySelectRoot.Find("Start_Button").GetComponent<UIButton>();
		this.YesButton.SetInputDelegate(new EZInputDelegate(this.OnYesClick));
		// Stays disabled until iqp() at the end of this method loads the party.
		this.YesButton.controlIsEnabled = false;
		this.closeButton = this.partySelectRoot.Find("Close_Button").GetComponent<UIButton>();
		this.closeButton.SetInputDelegate(new EZInputDelegate(this.OnCloseButton));
		this.partyTitleText = this.partySelectRoot.Find("02Right_Party/PartyDeck/01Title/01Text").GetComponent<SpriteText>();
		SpriteText component2 = this.partySelectRoot.Find("Start_Button/Text_Count").GetComponent<SpriteText>();
		SpriteText component3 = this.partySelectRoot.Find("Start_Button/Text_BossCount").GetComponent<SpriteText>();
		GameObject gameObject = this.partySelectRoot.Find("Start_Button/BattlePoint").gameObject;
		GameObject gameObject2 = this.partySelectRoot.Find("Start_Button/Energy").gameObject;
		GameObject gameObject3 = this.partySelectRoot.Find("Start_Button/Icon_EFpoint").gameObject;
		GameObject gameObject4 = this.partySelectRoot.Find("Start_Button/Icon_JFpoint").gameObject;
		// Every cost widget starts hidden; the switch below turns on only those that belong to
		// this category.
		component2.gameObject.SetActive(false);
		component3.gameObject.SetActive(false);
		gameObject.gameObject.SetActive(false);
		gameObject2.gameObject.SetActive(false);
		gameObject3.gameObject.SetActive(false);
		gameObject4.gameObject.SetActive(false);
		GeneralData generalData = GeneralData.GetGeneralData();
		switch (dungeonCategory)
		{
		// The cost is the stage's adventure_point shown as a number, next to the battle point
		// icon.
		case DUNGEON_CATEGORY.ARENA:
			this.energyType = CostEnergy.ENERGY_TYPE.BATTLE_POINT;
			Util.SetLocalizeText(component2, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, Battle.Instance.CurrentStage.adventure_point, 0, 0));
			component2.gameObject.SetActive(true);
			gameObject.SetActive(true);
			break;
		// Shows tries left over the maximum, for example 2/3; no icon is turned on for this case.
		case DUNGEON_CATEGORY.WORLD_BOSS:
			this.energyType = CostEnergy.ENERGY_TYPE.WORLD_BOSS_COUNT;
			Util.SetLocalizeText(component3, string.Format("{0}/{1}", generalData.worldbossInfo.tryRemaining, generalData.world_boss_max_try_count));
			component3.gameObject.SetActive(true);
			break;
		// Shows the count over a fixed 5, so an EFarmingP of 3 reads 3/5; the jewel case below
		// works the same way with JFarmingP.
		case DUNGEON_CATEGORY.EQUIP_DUNGEON:
			this.energyType = CostEnergy.ENERGY_TYPE.EF_POINT;
			Util.SetLocalizeText(component2, string.Format("{0}/{1}", UserStat.MyStat.EFarmingP, 5));
			component2.gameObject.SetActive(true);
			gameObject3.gameObject.SetActive(true);
			break;
		case DUNGEON_CATEGORY.JEWEL_DUNGEON:
			this.energyType = CostEnergy.ENERGY_TYPE.JF_POINT;
			Util.SetLocalizeText(component2, string.Format("{0}/{1}", UserStat.MyStat.JFarmingP, 5));
			component2.gameObject.SetActive(true);
			gameObject4.gameObject.SetActive(true);
			break;
		// NORMAL, EVENT, TOWER and any other category pay energy.
		default:
			this.energyType = CostEnergy.ENERGY_TYPE.ENERGY;
			// A tower floor below MineFloor costs nothing and shows 0, matching the cost-0 branch
			// in OnYesClick.
			if (dungeonCategory == DUNGEON_CATEGORY.TOWER && Battle.Instance.CurrentTowerFloor < UserStat.MyStat.MineFloor)
			{
				Util.SetLocalizeText(component2, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, 0f, 0, 0));
			}
			else
			{
				// NORMAL, EVENT and TOWER each apply their own discount event to adventure_point,
				// and other categories show it unchanged. OnYesClick repeats this rule, so the two
				// places must change together.
				int num = Battle.Instance.CurrentStage.adventure_point;
				if (dungeonCategory == DUNGEON_CATEGORY.NORMAL)
				{
					num = EventInstance.CostAfterEvent(EventInstance.EventType.NORMAL_ENERGY_DISCOUNT, num);
				}
				else if (dungeonCategory == DUNGEON_CATEGORY.EVENT)
				{
					num = EventInstance.CostAfterEvent(EventInstance.EventType.EVENT_ENERGY_DISCOUNT, num);
				}
				else if (dungeonCategory == DUNGEON_CATEGORY.TOWER)
				{
					num = EventInstance.CostAfterEvent(EventInstance.EventType.TOWER_ENERGY_DISCOUNT, num);
				}
				Util.SetLocalizeText(component2, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, num, 0, 0));
			}
			component2.gameObject.SetActive(true);
			gameObject2.SetActive(true);
			break;
		}
		GameUI.SetVisibleInfoUI(true, true);
		Game.twSound.Play("4.MASTER_WONDERTACTICS_Lobby", true, 1f);
		HelpPopupState.SetHelpIcon(this.contents.transform, "PartySelectUI/02Right_Party/HelpButton", HelpPopupState.MenuIndex.BattleRule_AttackGauge, null);
		// The party of the dungeon's kind fills the deck and the lists, and the start button comes on.
		this.iqp(dungeonCategory);
	}

	/// <summary>
	/// Writes the localized text of every fixed label; the paths start at contents, so they include
	/// the PartySelectUI root.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(this.contents.transform, "PartySelectUI/01Top/01Title/Title/Text", "PartySelectUIPopupState_FormParty", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/04InfoHero/Info_TEXT", "PartySelectUIPopupState_Guide5Party", new object[0]);
		// Sort buttons 01 to 07 are labelled quality, attack, defence, health, acquire, level and
		// using; OnSortButton stores that index as the sort type.
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/01/Text", "Common_Quality", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/02/Text", "Common_AttackPoint", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/03/Text", "Common_DefencePoint", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/04/Text", "Common_HelathPoint", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/05/Text", "Common_AcquireBy", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/06/Text", "Common_Level", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/02Sort/07/Text", "Common_Using", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/01Left_Normal/01Slot/Text", "PartySelectUIPopupState_FriendList", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/01Left_Normal/02Slot/Text", "PartySelectUIPopupState_MyHeroList", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/01Left_Normal/TextBlankFriend", "Common_EmptyList", new object[0]);
		Util.SetLocalize(this.contents.transform, "PartySelectUI/Start_Button/Text_YES", "Common_Start", new object[0]);
	}

	/// <summary>
	/// Repeats the GameUI visibility that the build sets, and also turns the play-state GUI off.
	/// </summary>
	public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		GameUI.SetVisibleFPUI(true);
		GameUI.SetVisibleHonorPointUI(false);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	/// <summary>
	/// Undoes the build: the deck and unit list are released and set to null, helper rows go back
	/// to the pool, and every input delegate is removed, so the next opening builds everything
	/// again.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		GameUI.SetVisibleFPUI(false);
		// OnYesClick disables the deck, so it is enabled again before it is cleared and released.
		this.partyDeck.ControlIsEnabled(true);
		this.partyDeck.Clear();
		this.partyDeck.ReleasePoolObject();
		this.partyDeck = null;
		// The list is enabled again for the same reason before End is called.
		this.unitScrollList.enabled = true;
		this.unitScrollList.End();
		UnityEngine.Object.DestroyImmediate(this.unitScrollList.gameObject);
		this.unitScrollList = null;
		// Each helper row first releases its own pooled parts; ClearHelperList then returns the
		// rows themselves to the pool.
		for (int i = 0; i < this.friendScrollList.Count; i++)
		{
			HelperListItemContainer helperListItemContainer = this.friendScrollList.GetItem(i) as HelperListItemContainer;
			helperListItemContainer.ReleasePoolObject();
		}
		this.ClearHelperList();
		this.friendScrollList.ClearList(true);
		this.friendScrollList = null;
		this.partyTitleText = null;
		this.emptyFriendText = null;
		// Removes the same delegates the build added, creating new delegates for the same target
		// methods.
		UIButton component = this.arenaPanel.transform.Find("01Slot_Number/Frame").GetComponent<UIButton>();
		component.RemoveInputDelegate(new EZInputDelegate(this.OnExpandSlotButton));
		for (int i = 1; i <= 7; i++)
		{
			component = this.arenaPanel.transform.Find("02Sort/0" + i.ToString()).GetComponent<UIButton>();
			component.RemoveInputDelegate(new EZInputDelegate(this.OnSortButton));
		}
		this.YesButton.controlIsEnabled = false;
		this.YesButton.RemoveInputDelegate(new EZInputDelegate(this.OnYesClick));
		this.YesButton = null;
		this.closeButton.controlIsEnabled = true;
		this.closeButton.RemoveInputDelegate(new EZInputDelegate(this.OnCloseButton));
		this.closeButton = null;
	}

	/// <summary>
	/// Helper list order: higher level first, and among equal levels the friend logged in last.
	/// </summary>
	private static int CompareHelper(Friend a, Friend b)
	{
		// Example: levels 10 and 8 put the level-10 friend first; two friends at level 10 put the
		// one with the larger m_lLastLogin first.
		if (a.m_nLevel != b.m_nLevel)
		{
			return b.m_nLevel.CompareTo(a.m_nLevel);
		}
		return b.m_lLastLogin.CompareTo(a.m_lLastLogin);
	}

	public void iqp(string text)
	{
		this.partyTitleText.Text = text;
	}

	/// <summary>
	/// Maps each dungeon category to the party type of the same name. A category that is not listed
	/// leaves partyType and the deck unchanged, and the start button stays disabled.
	/// </summary>
	public void iqp(DUNGEON_CATEGORY dungeonCategory)
	{
		switch (dungeonCategory)
		{
		case DUNGEON_CATEGORY.NORMAL:
			this.iqp(PartySet.PartyType.NORMAL);
			break;
		case DUNGEON_CATEGORY.TOWER:
			this.iqp(PartySet.PartyType.TOWER);
			break;
		case DUNGEON_CATEGORY.ARENA:
			this.iqp(PartySet.PartyType.ARENA);
			break;
		case DUNGEON_CATEGORY.EVENT:
			this.iqp(PartySet.PartyType.EVENT);
			break;
		case DUNGEON_CATEGORY.WORLD_BOSS:
			this.iqp(PartySet.PartyType.WORLD_BOSS);
			break;
		case DUNGEON_CATEGORY.EQUIP_DUNGEON:
			this.iqp(PartySet.PartyType.EQUIP_DUNGEON);
			break;
		case DUNGEON_CATEGORY.JEWEL_DUNGEON:
			this.iqp(PartySet.PartyType.JEWEL_DUNGEON);
			break;
		}
	}

	/// <summary>
	/// partyType is set before SetParty and the refresh, because every membership check indexes
	/// partyList with it.
	/// </summary>
	public void iqp(PartySet.PartyType type)
	{
		this.partyType = type;
		this.partyDeck.SetParty(this.partyType, null);
		this.iqp();
	}

	/// <summary>
	/// Reloads the unit list, the helper list and the deck, and enables the start button.
	/// </summary>
	public void iqp()
	{
		Game.partySet.ResetTempSortedPartyList();
		this.YesButton.controlIsEnabled = true;
		this.RefreshUnitList();
		this.RefreshParty();
		// isa runs only when this popup is the top sub-state and no message popup is in front of
		// it.
		if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI && !(Game.SubGameStateOBJECT is MessagePopupState))
		{
			this.isa();
		}
	}

	/// <summary>
	/// Redraws the selection marks: every icon's selection is cleared first, then the tap handler
	/// is set, and then iqq(UnitIcon) is set as the icon filter through ResetIconFilterDelegate.
	/// </summary>
	public void iqq()
	{
		this.unitScrollList.CallIconFilterDelegate(new Action<UnitIcon>(PartySelectUIPopupState.ClearIconSelection));
		this.unitScrollList.SetIconTapDelegate(new Action<UnitIcon>(this.OnUnitIconTap));
		this.unitScrollList.ResetIconFilterDelegate(new Action<UnitIcon>(this.iqq));
		for (int i = 0; i < this.friendScrollList.Count; i++)
		{
			HelperListItemContainer helperListItemContainer = this.friendScrollList.GetItem(i) as HelperListItemContainer;
			helperListItemContainer.MarkSelect(this.selectedUnit == (helperListItemContainer.Data as Friend).GetBossUnit());
		}
	}

	/// <summary>
	/// After the unit slots grew: the list and the party are shown again with the new count.
	/// </summary>
	public void SetPartyList()
	{
		this.RefreshUnitList();
		this.RefreshParty();
	}

	/// <summary>
	/// Rebuilds the unit list from all owned units except TRANSCEND and SKILL_POWERUP material
	/// units. Outside arena, tower and world boss it also rebuilds the helper list from every
	/// friend.
	/// </summary>
	private void RefreshUnitList()
	{
		this.unitScrollList.Clear(false);
		List<TWUnitInstance> list = new List<TWUnitInstance>();
		foreach (TWUnitInstance twunitInstance in Game.unitInstanceDic.Values)
		{
			if (twunitInstance.purposeType == PurposeType.TRANSCEND)
			{
				continue;
			}
			if (twunitInstance.purposeType == PurposeType.SKILL_POWERUP)
			{
				continue;
			}
			list.Add(twunitInstance);
		}
		// The holding-count label takes UnitManager.CountTotal and PaidSlotCount as its two
		// arguments.
		Util.SetLocalize(this.contents.transform, "PartySelectUI/03Left/02Left_Arena/01Slot_Number/Text", "Common_HoldingHeroCount2", new object[]
		{
			UnitManager.CountTotal,
			UserStat.MyStat.PaidSlotCount
		});
		list.Capacity = list.Count;
		this.unitScrollList.EnabledAddSlot = false;
		UnitScrollList.SortUnitListByExporing(list);
		this.unitScrollList.SetUnitList(list);
		DUNGEON_CATEGORY dungeonCategory = Battle.Instance.CurrentDungeon.category;
		if (dungeonCategory != DUNGEON_CATEGORY.ARENA && dungeonCategory != DUNGEON_CATEGORY.TOWER && dungeonCategory != DUNGEON_CATEGORY.WORLD_BOSS)
		{
			// Old rows go back to the pool before new ones are taken, so repeated refreshes reuse
			// the same rows.
			this.ClearHelperList();
			List<Friend> list2 = new List<Friend>();
			for (int i = 0; i < TWSocial.friendsCount; i++)
			{
				Friend item = TWSocial.Instance.GetFriend(i);
				list2.Add(item);
			}
			// Friends are sorted by CompareHelper before the rows are built, so the row order
			// follows that sort.
			list2.Sort(new Comparison<Friend>(PartySelectUIPopupState.CompareHelper));
			foreach (Friend friend in list2)
			{
				GameObject gameObject = this.GetHelperListItem();
				this.friendScrollList.AddItem(gameObject);
				HelperListItemContainer component = gameObject.GetComponent<HelperListItemContainer>();
				// Each row's button calls OnHelperSelected with that row's friend.
				component.SetButtonCallback(new Action<Friend>(this.OnHelperSelected));
				component.UpdateData(friend);
			}
			this.friendScrollList.UpdateCamera();
			// The empty-list text shows only when friendsCount is 0.
			if (TWSocial.friendsCount > 0)
			{
				this.emptyFriendText.SetActive(false);
			}
			else
			{
				this.emptyFriendText.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Every add and remove path ends here: the deck is redrawn, the slot-removal callback is
	/// registered again, and the icon marks are applied again.
	/// </summary>
	private void RefreshParty()
	{
		this.partyDeck.UpdateParty();
		this.partyDeck.SetDelSelectPosition(new Action<PartySlot, long>(this.OnPartySlotDeselected));
		this.iqq();
	}

	private void ClearHelperList()
	{
		// Walks from the last row down, so removing row i never shifts a row that has not been
		// visited yet.
		for (int i = this.friendScrollList.Count - 1; i >= 0; i--)
		{
			HelperListItemContainer helperListItemContainer = this.friendScrollList.GetItem(i) as HelperListItemContainer;
			this.friendScrollList.RemoveItem(i, false);
			// Rows go back under the same prefab key that GetHelperListItem takes them from.
			TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/ListItems/HelperListContainer", helperListItemContainer.gameObject, false);
		}
	}

	private GameObject GetHelperListItem()
	{
		GameObject gameObject;
		// Takes a row from the global pool only when helperItemPool has no children; otherwise it
		// reuses the first child and activates it.
		if (this.helperItemPool.childCount == 0)
		{
			gameObject = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/ListItems/HelperListContainer");
		}
		else
		{
			gameObject = this.helperItemPool.GetChild(0).gameObject;
			gameObject.SetActive(true);
		}
		// The row is a helper row (the list takes it as one).
		gameObject.GetComponent<HelperListItemContainer>();
		return gameObject;
	}

	private void OnUnitIconTap(UnitIcon icon)
	{
		// Taps are ignored while PlayerInfo.qmy is true.
		if (PlayerInfo.qmy)
		{
			return;
		}
		if (icon == null)
		{
			return;
		}
		TWUnitInstance unit = icon.GetUnit();
		// Tapping a unit that is already in the party removes it and clears the selection; none of
		// the checks below run for a removal.
		if (Game.partySet.partyList[(int)this.partyType].isHave(unit.id))
		{
			this.partyDeck.ExcludeMember(unit);
			this.selectedUnit = null;
			this.RefreshParty();
			return;
		}
		// All 9 slots are scanned. When both the slot's unit and the tapped unit pass
		// UnitManager.HasValue, a different unit with the same rsc_id is rejected.
		for (int i = 0; i < 9; i++)
		{
			PartySlot partySlotByIndex = this.partyDeck.GetPartySlotByIndex(i);
			TWUnitInstance twunitInstance = partySlotByIndex.getTWUnitInstanceObject();
			if (!(twunitInstance == null))
			{
				if (UnitManager.HasValue(twunitInstance))
				{
					if (UnitManager.HasValue(unit))
					{
						if (twunitInstance.rsc_id == unit.rsc_id)
						{
							if (twunitInstance.id != unit.id)
							{
								GameUI.ToastPopupMessegeWithTextID("Common_GuideHeroOverlap", 0);
								return;
							}
						}
					}
				}
			}
		}
		// Rejections come in this order: duplicate resource, exploring, TRANSCEND, SKILL_POWERUP.
		// Each shows its own toast and leaves the party unchanged.
		if (unit.IsExploring())
		{
			GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero", 0);
			return;
		}
		if (unit.purposeType == PurposeType.TRANSCEND)
		{
			GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType", 0);
			return;
		}
		if (unit.purposeType == PurposeType.SKILL_POWERUP)
		{
			GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType", 0);
			return;
		}
		// A unit for which lbo() is true is handed to exploreSet.RemoveUserBattleTeamState. It still joins the party at
		// once, and the party is refreshed again when the callback fires.
		if (unit.IsExploring())
		{
			Game.exploreSet.RemoveUserBattleTeamState(unit.id, new Action(this.OnExploreUnitReleased));
		}
		// Only a unit that passes every check plays the click, becomes selected and is added; the
		// deck is then redrawn.
		Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
		this.selectedUnit = unit;
		this.partyDeck.IncludeMember(unit);
		this.RefreshParty();
	}

	/// <summary>
	/// Filter applied to each icon: the icon is dimmed when its unit is in the party, exploring or
	/// a material unit, and it is marked as in use, selected or leader to match.
	/// </summary>
	public void iqq(UnitIcon icon)
	{
		if (icon.GetUnit() == null)
		{
			return;
		}
		TWUnitInstance unit = icon.GetUnit();
		// Example: a party member that is not exploring is marked as in use and dimmed, while a
		// SKILL_POWERUP unit outside the party is dimmed but not marked as in use.
		bool isInParty = Game.partySet.partyList[(int)this.partyType].isHave(unit.id);
		bool flag = unit.IsExploring();
		bool flag2 = unit.IsExploring();
		bool flag3 = unit.IsArenaDefenceUnit();
		bool isMaterial = unit.purposeType == PurposeType.TRANSCEND || unit.purposeType == PurposeType.SKILL_POWERUP;
		bool isBlind = isInParty || flag2 || isMaterial;
		icon.MarkUsing(isInParty, flag, flag3);
		icon.SetBlind(isBlind);
		icon.MarkSelect(this.selectedUnit == unit);
		icon.MarkRepresent(UnitManager.IsLeaderUnit(icon.GetUnit().id));
	}

	/// <summary>
	/// Helper add path: a friend without a boss unit is refused with a toast, and a boss unit
	/// already in the party is removed instead. Unlike OnUnitIconTap, no duplicate, exploring or
	/// material checks run here.
	/// </summary>
	private void OnHelperSelected(Friend friend)
	{
		TWUnitInstance twunitInstance = friend.GetBossUnit();
		if (twunitInstance == null)
		{
			GameUI.ToastPopupMessegeWithTextID("PartySelectUIPopupState_CannotWidthUserNoneLeader", 0);
			return;
		}
		if (Game.partySet.partyList[(int)this.partyType].isHave(twunitInstance.id))
		{
			this.partyDeck.ExcludeMember(twunitInstance);
			this.selectedUnit = null;
			this.RefreshParty();
			return;
		}
		this.selectedUnit = twunitInstance;
		this.partyDeck.IncludeMember(twunitInstance);
		this.RefreshParty();
	}

	public void OnYesClick(ref POINTER_INFO ptr)
	{
		// Only a TAP acts; other pointer events on the button are ignored. The close, expand and
		// sort handlers follow the same rule.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// The sound plays before validation, so an invalid party still plays it.
		Game.twSound.SE_Play("UI_Button_Final", false, 1f, 1f);
		// When CheckVaildParty returns false, this method stops with no message of its own.
		if (!this.partyDeck.CheckVaildParty())
		{
			return;
		}
		// Arena needs IsArenaOpen to be true; world boss needs Game.bossRaid.cqq() to be true and
		// a raid that has neither timed out nor ended.
		if (this.partyType == PartySet.PartyType.ARENA)
		{
			if (!RankData.Instance.IsArenaOpen())
			{
				GameUI.ToastPopupMessegeWithTextID("Common_BlockGame", 0);
				return;
			}
		}
		else if (this.partyType == PartySet.PartyType.WORLD_BOSS)
		{
			if (!Game.bossRaid.cqq())
			{
				GameUI.ToastPopupMessegeWithTextID("Common_BlockGame", 0);
				return;
			}
			BossRaidItem.PlayableState playableState = Battle.Instance.CurrentBossRaidItem.GetState();
			if (playableState == BossRaidItem.PlayableState.TIME_OVER)
			{
				GameUI.ToastPopupMessegeWithTextID("Bossraid_NoticeBossraidEndTime", 0);
				return;
			}
			if (playableState == BossRaidItem.PlayableState.ENDED)
			{
				GameUI.ToastPopupMessegeWithTextID("Bossraid_NoticeBossraidEnd", 0);
				return;
			}
		}
		// cost starts at 1, and the three count-based kinds keep it. A cleared tower floor sets 0.
		// Arena and energy pay adventure_point, with the NORMAL, EVENT or TOWER discount where it
		// applies.
		int cost = 1;
		if (this.energyType == CostEnergy.ENERGY_TYPE.WORLD_BOSS_COUNT)
		{
			GeneralData generalData = GeneralData.GetGeneralData();
			if (generalData.worldbossInfo.tryRemaining <= 0)
			{
				GameUI.OpenMessagePopupWithTextID("Common_Notice", "PartySelectUIPopupState_BossCannotPlay", null);
				return;
			}
			// Only the label drops by one before the battle, so 3 tries left of 5 reads 2/5; this
			// method does not change the stored count.
			Util.SetLocalize(this.partySelectRoot, "Start_Button/Text_BossCount", string.Format("{0}/{1}", generalData.worldbossInfo.tryRemaining - 1, generalData.world_boss_max_try_count));
		}
		else if (this.energyType == CostEnergy.ENERGY_TYPE.EF_POINT)
		{
			if (UserStat.MyStat.EFarmingP <= 0)
			{
				GameUI.OpenMessagePopupWithTextID("Common_Notice", "PartySelectUIPopupState_BossCannotPlay", null);
				return;
			}
			Util.SetLocalize(this.partySelectRoot, "Start_Button/Text_Count", string.Format("{0}/{1}", UserStat.MyStat.EFarmingP - 1, 5));
		}
		else if (this.energyType == CostEnergy.ENERGY_TYPE.JF_POINT)
		{
			if (UserStat.MyStat.JFarmingP <= 0)
			{
				GameUI.OpenMessagePopupWithTextID("Common_Notice", "PartySelectUIPopupState_BossCannotPlay", null);
				return;
			}
			Util.SetLocalize(this.partySelectRoot, "Start_Button/Text_Count", string.Format("{0}/{1}", UserStat.MyStat.JFarmingP - 1, 5));
		}
		else if (Battle.Instance.CurrentDungeon.category == DUNGEON_CATEGORY.TOWER && Battle.Instance.CurrentTowerFloor < UserStat.MyStat.MineFloor)
		{
			cost = 0;
		}
		else
		{
			cost = Battle.Instance.CurrentStage.adventure_point;
			if (Battle.Instance.CurrentDungeon.category == DUNGEON_CATEGORY.NORMAL)
			{
				cost = EventInstance.CostAfterEvent(EventInstance.EventType.NORMAL_ENERGY_DISCOUNT, cost);
			}
			else if (Battle.Instance.CurrentDungeon.category == DUNGEON_CATEGORY.EVENT)
			{
				cost = EventInstance.CostAfterEvent(EventInstance.EventType.EVENT_ENERGY_DISCOUNT, cost);
			}
			else if (Battle.Instance.CurrentDungeon.category == DUNGEON_CATEGORY.TOWER)
			{
				cost = EventInstance.CostAfterEvent(EventInstance.EventType.TOWER_ENERGY_DISCOUNT, cost);
			}
		}
		// An arena party with fewer than 5 members asks for confirmation first. The callback
		// passed after the two button texts disables only the two buttons and then starts the cost
		// effect.
		if (this.partyType == PartySet.PartyType.ARENA)
		{
			if (this.partyDeck.EditPartyMemberCount < 5)
			{
				GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Notice", new object[0]), LocalizedText.GetText("PartySelectUIPopupState_ConfiremBattleStartWithoutFullParty", new object[]
				{
					this.partyDeck.EditPartyMemberCount
				}), LocalizedText.GetText("Common_No", new object[0]), LocalizedText.GetText("Common_Yes", new object[0]), new Action(() =>
				{
					this.YesButton.controlIsEnabled = false;
					this.closeButton.controlIsEnabled = false;
					GameUI.ShowCostEnergyEffect(this.YesButton, this.energyType, -cost, new Action(this.StartBattle));
				}), null);
				return;
			}
		}
		// The buttons, deck and list are disabled so that no edit or second tap happens during the
		// cost effect; iqw turns them back on.
		this.YesButton.controlIsEnabled = false;
		this.closeButton.controlIsEnabled = false;
		this.partyDeck.ControlIsEnabled(false);
		this.unitScrollList.enabled = false;
		// The cost is passed negated, so 8 energy becomes -8, and StartBattle is the effect's
		// callback.
		GameUI.ShowCostEnergyEffect(this.YesButton, this.energyType, -cost, new Action(this.StartBattle));
	}

	/// <summary>
	/// The coroutine is started on Game.Instance, not on this state.
	/// </summary>
	private void StartBattle()
	{
		Coroutine coroutine = Game.Instance.StartCoroutine(this.StartBattleCoroutine());
	}

	private IEnumerator StartBattleCoroutine()
	{
		// The party-setting coroutine finishes before the battle state is chosen and prepared.
		yield return Game.Instance.StartCoroutine(this.partyDeck.SendPartySettingCoroutine());
		if (this.partyType == PartySet.PartyType.ARENA)
		{
			ArenaUIPopupState.gvy = true;
		}
		// Each party type maps to its own battle-start state; a type that is not listed falls back
		// to GAMESTATE_BATTLE_START.
		Game.GAME_STATE gameState = Game.GAME_STATE.GAMESTATE_BATTLE_START;
		switch (this.partyType)
		{
		case PartySet.PartyType.NORMAL:
			gameState = Game.GAME_STATE.GAMESTATE_BATTLE_START;
			break;
		case PartySet.PartyType.EVENT:
			gameState = Game.GAME_STATE.GAMESTATE_SECRET_BATTLE_START;
			break;
		case PartySet.PartyType.TOWER:
			gameState = Game.GAME_STATE.GAMESTATE_TOWER_BATTLE_START;
			break;
		case PartySet.PartyType.ARENA:
			gameState = Game.GAME_STATE.GAMESTATE_PVP_BATTLE_START;
			break;
		case PartySet.PartyType.WORLD_BOSS:
			gameState = Game.GAME_STATE.GAMESTATE_WORLDBOSS_BATTLE_START;
			break;
		case PartySet.PartyType.EQUIP_DUNGEON:
			gameState = Game.GAME_STATE.GAMESTATE_EQUIPMENT_DUNGEON_BATTLE_START;
			break;
		case PartySet.PartyType.JEWEL_DUNGEON:
			gameState = Game.GAME_STATE.GAMESTATE_JEWEL_DUNGEON_BATTLE_START;
			break;
		}
		BattlePrepareState battlePrepareState = Game.GetGSO(gameState) as BattlePrepareState;
		// The chosen state's preparation is awaited before the sub-states are cleared.
		yield return Game.Instance.StartCoroutine(battlePrepareState.__n67586e98fad27da0b9968bc0());
		// The village shown again under the cleared popups runs no tutorial step: the battle's own start runs the next.
		TutorialManager.stepPopupClosing = true;
		Game.ClearSubGameState(false);
		TutorialManager.stepPopupClosing = false;
		// The scene load state then moves on to the chosen battle state.
		SceneLoadState sceneLoadState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
		sceneLoadState.TryMoveNextState(gameState, 0.3f);
	}

	private void OnCloseButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// Stage, dungeon, category and the matching floor are restored from the Prev values only
		// during GAMESTATE_PLAY, and only when PrevStage exists and differs from CurrentStage. For
		// example, a tower PrevDungeon gets CurrentTowerFloor back from PrevTowerFloor.
		if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
		{
			if (Battle.Instance.PrevStage != null)
			{
				if (Battle.Instance.CurrentStage.stageId != Battle.Instance.PrevStage.stageId)
				{
					Battle.Instance.CurrentStage = Battle.Instance.PrevStage;
					Battle.Instance.CurrentDungeon = Battle.Instance.PrevDungeon;
					Battle.Instance.CurrentCategory = Battle.Instance.PrevCategory;
					switch (Battle.Instance.PrevDungeon.category)
					{
					case DUNGEON_CATEGORY.EQUIP_DUNGEON:
						Battle.Instance.CurrentEquipFloor = Battle.Instance.PrevEquipFloor;
						break;
					case DUNGEON_CATEGORY.JEWEL_DUNGEON:
						Battle.Instance.CurrentJewelFloor = Battle.Instance.PrevJewelFloor;
						break;
					case DUNGEON_CATEGORY.TOWER:
						Battle.Instance.CurrentTowerFloor = Battle.Instance.PrevTowerFloor;
						break;
					}
				}
			}
		}
		// The party setting is sent on close as well, and the popup then pops itself.
		Game.partySet.ResetTempSortedPartyList();
		this.partyDeck.SendPartySetting(null);
		Game.PopSubGameState(false);
	}

	private void OnExpandSlotButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// The expand popup opens only while PaidSlotCount is below max_hero_total_slot; at or
		// above it, a toast shows instead.
		if (UserStat.MyStat.PaidSlotCount >= GeneralData.GetGeneralData().max_hero_total_slot)
		{
			GameUI.ToastPopupMessegeWithTextID("Common_SlotIsMax", 0);
			return;
		}
		SlotExpandPopupState.OpenState(SlotExpandPopupState.ExpandType.UNIT, null);
	}

	private void OnSortButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Taps that arrive while the menu animation is playing are ignored.
		Animation component = this.sortMenu.GetComponent<Animation>();
		if (component.isPlaying)
		{
			return;
		}
		component.clip.wrapMode = WrapMode.Once;
		// The button names 01 to 07 parse to 1 to 7; int.Parse would throw for any other name.
		int num = int.Parse((ptr.targetObj as UIButton).name);
		// The first tap plays the opening animation. The next tap stores the tapped number as the
		// sort type, sorts and rebuilds the list, so tapping 06 while the menu is open stores 6,
		// the level sort.
		this.isSortMenuOpen = !this.isSortMenuOpen;
		if (this.isSortMenuOpen)
		{
			component.Play("SortButtonAni_On");
		}
		else
		{
			UserDataManager.GetCurrentUserData.SortTypeOnSummonsUnitList = num;
			this.unitScrollList.SortUnit();
			this.RefreshUnitList();
		}
	}

	/// <summary>
	/// A back request acts like a close tap, but only while the close button is enabled, so it does
	/// nothing once OnYesClick has disabled that button.
	/// </summary>
	public override void OnClosePopupState()
	{
		if (this.closeButton.controlIsEnabled)
		{
			POINTER_INFO ptr = default(POINTER_INFO);
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			this.OnCloseButton(ref ptr);
		}
	}

	/// <summary>
	/// Turns every control back on. Each field is checked for null because teardown sets them to
	/// null.
	/// </summary>
	public void iqw()
	{
		if (this.YesButton != null)
		{
			this.YesButton.controlIsEnabled = true;
		}
		if (this.closeButton != null)
		{
			this.closeButton.controlIsEnabled = true;
		}
		if (this.partyDeck != null)
		{
			this.partyDeck.ControlIsEnabled(true);
		}
		if (this.unitScrollList != null)
		{
			this.unitScrollList.enabled = true;
		}
	}

	/// <summary>
	/// Used in iqq() to clear every icon's mark before the filter draws the marks again.
	/// </summary>
	private static void ClearIconSelection(UnitIcon icon)
	{
		icon.MarkSelect(false);
	}

	/// <summary>
	/// The slot and unit id are not used; any removal from a deck slot simply redraws the party.
	/// </summary>
	private void OnPartySlotDeselected(PartySlot slot, long unitId)
	{
		this.RefreshParty();
	}

	/// <summary>
	/// Callback from RemoveUserBattleTeamState; redraws the party once the release is done.
	/// </summary>
	private void OnExploreUnitReleased()
	{
		this.RefreshParty();
	}
}
