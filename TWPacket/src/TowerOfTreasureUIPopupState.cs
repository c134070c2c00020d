/*
 * Runs the tower floor select popup. PreloadScrollList builds the floor list prefab and pools it
 * under its prefab path. The popup start takes it back out by that key, copies its stages into
 * allStages_ and hooks up the close, start, reward and marker buttons; OnDestroyPopup hands the
 * list back. search_user sends a user lookup and starts UpdateSelectedStage, which waits for the
 * friend refresh flag to clear, then refreshes the slots, scrolls to the player's floor and
 * selects it. Scroll item i (1 to allStages_.Count) shows allStages_[Count − i], so floors run top
 * down; RefreshFloors, GetTowerFloorItem and CalcTowerFloor all rely on that mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

/// <summary>
/// Pairs a user id with a tower floor number.
/// </summary>
public class UserFloorPositionData
{
	public long userID;

	public int floor;
}

public partial class TowerOfTreasureUIPopupState : PopupState
{
	private Transform mainPopup;

	private UIScrollList scrollList_;

	private DungeonCategory category_;

	private List<Dungeon> dungeons_;

	private List<Stage> allStages_;

	/// <summary>
	/// The stage the start button will play. It is null when nothing is selected or after the
	/// all-cleared case, and then OnStartButton does nothing.
	/// </summary>
	public Stage selectedStage_;

	/// <summary>
	/// One-based floor of selectedStage_, with allStages_[0] as floor 1. It is 101 when the
	/// all-cleared frame is shown.
	/// </summary>
	private int selectedFloor_;

	private GameObject topUnitClear_;

	private GameObject topUnitNotclear_;

	private GameObject bottomUnitClear_;

	private GameObject bottomUnitNotclear_;

	private List<UnitIcon> party_box_;

	private static Action onSearchUser;

	public static void PreloadScrollList()
	{
		// SetList fills the stages before the object is pooled, so the popup start can read
		// m_stageList straight from the pooled copy.
		GameObject gameObject = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/TowerDungeonScrollList", typeof(GameObject))) as GameObject;
		TowerDungeonScrollList towerDungeonScrollList = gameObject.GetComponent<TowerDungeonScrollList>();
		towerDungeonScrollList.SetList();
		TWObjectPoolManager.GetInstance().CreateObject("Prefabs/TowerDungeonScrollList", gameObject);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Built once an opening: when the tower comes back to the top Game starts it again, and it
		// keeps the floor list it took (OnDestroyPopup returns it).
		if (scrollList_ != null)
		{
			return;
		}
		mainPopup = contents.transform.Find("TowerDungeonSelectUI");
		UIButton uiButton = null;
		uiButton = mainPopup.Find("Close_Button").GetComponent<UIButton>();
		uiButton.SetInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				Game.PopSubGameState();
			}
		});
		uiButton = mainPopup.Find("03DungeonInfoBox/04Start_Button").GetComponent<UIButton>();
		uiButton.SetInputDelegate(OnStartButton);
		// The start button is locked when the player's stage id equals 101. SelectTower(int) later
		// sets controlIsEnabled again.
		if (UserStat.MyStat.MineStageID == 101)
		{
			uiButton.controlIsEnabled = false;
		}
		uiButton = mainPopup.Find("Reward_Button").GetComponent<UIButton>();
		uiButton.SetInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				TowerDungeonRewardPopupState.ShowPopup(allStages_);
			}
		});
		// Takes the list pooled by PreloadScrollList under this key and mounts it under the
		// 02DungeonList node. Position and scale are reset so it fits the parent.
		GameObject gameObject = TWObjectPoolManager.GetInstance().GetObject("Prefabs/TowerDungeonScrollList");
		Transform transform = mainPopup.Find("02DungeonList");
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.name = "02DungeonList";
		scrollList_ = gameObject.GetComponent<UIScrollList>();
		topUnitClear_ = mainPopup.Find("03DungeonInfoBox/02AllClearFrame").gameObject;
		topUnitNotclear_ = mainPopup.Find("03DungeonInfoBox/01Right_Party").gameObject;
		bottomUnitClear_ = mainPopup.Find("05User_Up").gameObject;
		bottomUnitClear_.GetComponent<UIButton>().SetInputDelegate(OnScrollToMyFloor);
		bottomUnitNotclear_ = mainPopup.Find("06User_Down").gameObject;
		bottomUnitNotclear_.GetComponent<UIButton>().SetInputDelegate(OnScrollToMyFloor);
		Transform transform2 = mainPopup.Find("03DungeonInfoBox/01Right_Party/Party");
		// The nine party icons, named 1 to 9, are gathered once, and a slot lacking a UnitIcon
		// gets one added. OnDestroyPopup sets this list to null, so the next opening gathers them
		// again.
		if (party_box_ == null)
		{
			party_box_ = new List<UnitIcon>();
			for (int i = 1; i <= 9; i++)
			{
				UnitIcon unitIcon = transform2.Find(i.ToString()).GetComponent<UnitIcon>();
				if (unitIcon == null)
				{
					unitIcon = transform2.Find(i.ToString()).gameObject.AddComponent<UnitIcon>();
				}
				party_box_.Add(unitIcon);
				unitIcon.Clear();
				UIButton uIButton = unitIcon.GetComponent<UIButton>();
				// Removes any unit_info handler left on the icon's button.
				uIButton.RemoveInputDelegate(unit_info);
			}
		}
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		mainPopup.localPosition = new Vector3(0f, 0f, 0f);
		// The tower's dungeons come from category index 1 of the dungeon set. OnDestroyPopup
		// clears dungeons_, so this is read again on each opening.
		if (dungeons_ == null)
		{
			int towerIndex = 1;
			category_ = Game.dungeonSet.categoryList[towerIndex];
			dungeons_ = category_.dungeons;
		}
		// A fresh list is made on each opening and filled from the pooled floor list.
		// RefreshFloors and the scroll arithmetic read it.
		allStages_ = new List<Stage>();
		InitFloorList();
		Game.twSound.Play("4.MASTER_WONDERTACTICS_Lobby", true, 1f);
		HelpPopupState.SetHelpIcon(contents.transform, "TowerDungeonSelectUI/HelpButton", HelpPopupState.MenuIndex.TreasureTower_Info);
		PackedSprite photo = (bottomUnitNotclear_.transform.Find("Photo") as Transform).GetComponent<PackedSprite>();
		// Each player marker (06User_Down here, 05User_Up below) shows the player's picture when a
		// URL is set, loaded under the user number. Otherwise it shows the default image.
		if (photo != null)
		{
			if (PlayerInfo.current.pictureURL != string.Empty)
			{
				(bottomUnitNotclear_.transform.Find("Photo") as Transform).gameObject.SetActive(true);
				(bottomUnitNotclear_.transform.Find("PhotoDefault") as Transform).gameObject.SetActive(false);
				TextureFileManager.LoadImage(photo.transform, bottomUnitNotclear_.transform.Find("PhotoDefault"), PlayerInfo.current.pictureURL, PlayerInfo.current.UserNo.ToString(), false, null);
			}
			else
			{
				(bottomUnitNotclear_.transform.Find("Photo") as Transform).gameObject.SetActive(false);
				(bottomUnitNotclear_.transform.Find("PhotoDefault") as Transform).gameObject.SetActive(true);
			}
		}
		PackedSprite photo2 = (bottomUnitClear_.transform.Find("Photo") as Transform).GetComponent<PackedSprite>();
		if (photo2 != null)
		{
			if (PlayerInfo.current.pictureURL != string.Empty)
			{
				(bottomUnitClear_.transform.Find("Photo") as Transform).gameObject.SetActive(true);
				(bottomUnitClear_.transform.Find("PhotoDefault") as Transform).gameObject.SetActive(false);
				TextureFileManager.LoadImage(photo2.transform, bottomUnitClear_.transform.Find("PhotoDefault"), PlayerInfo.current.pictureURL, PlayerInfo.current.UserNo.ToString(), false, null);
			}
			else
			{
				(bottomUnitClear_.transform.Find("Photo") as Transform).gameObject.SetActive(false);
				(bottomUnitClear_.transform.Find("PhotoDefault") as Transform).gameObject.SetActive(true);
			}
		}
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/01Title/Title/Text", "Common_TowerOfTreasure", new object[0]);
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/01Title/Title2/Text", "Common_TowerOfTreasure", new object[0]);
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/03DungeonInfoBox/02AllClearFrame/Title", "TowerOfTreasureUIPopupState_AllClearedDungeon", new object[0]);
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/03DungeonInfoBox/04Start_Button/Text_YES", "Common_TeamSelect", new object[0]);
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/Reward_Button/Reward_Text", "Common_ConfirmReward", new object[0]);
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/04Time/Text", "TowerOfTreasureUIPopupState_TowerReset", new object[0]);
		// An empty text clears the party title.
		Util.SetLocalize(contents.transform, "TowerDungeonSelectUI/03DungeonInfoBox/01Right_Party/01Title/01Text", string.Empty);
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		// Reapplies the GUI settings the popup start uses: play-state GUI off, info UI on.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}

	public void search_user()
	{
		// Does nothing unless the nested friend list substate is on the stack.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_NESTED_FRIENDLIST_UI))
		{
			TWSocial.Instance.isRefreshFriendList = true;
			List<long> list = new List<long>();
			// Only friends whose avatar URL is empty are looked up. Their platform ids go to
			// HubManager.Users, with the guest uid and device id for guests and zeros otherwise.
			for (int i = 0; i < TWSocial.friendsCount; i++)
			{
				Friend friend = TWSocial.Instance.GetFriend(i);
				if (friend.m_kSocialInfo.m_avatarURL == string.Empty)
				{
					list.Add(friend.m_kSocialInfo.m_nPlatformUid);
				}
			}
			if (PlayerInfo.isGuest)
			{
				HubManager.Users(list.ToArray(), PlayerInfo.guestUid, DeviceInfo.didFromServer);
			}
			else
			{
				HubManager.Users(list.ToArray(), 0L, 0L);
			}
			// The remaining time shown is the tower reset time minus the estimated current server
			// time, set before the countdown starts.
			Util.SetLocalize(mainPopup, "04Time/Time", "Common_PreLeft", Util.GetTimeString(GeneralData.GetGeneralData().towerResetTime - TWNetwork.EstimatedCurrentServerTime, false));
			mainPopup.Find("04Time").GetComponent<TowerDungeonTimer>().StartTimer();
			Coroutine coroutine = Game.Instance.StartCoroutine(UpdateSelectedStage());
		}
	}

	private IEnumerator UpdateSelectedStage()
	{
		// Polls once per frame until isRefreshFriendList, set true in search_user, is cleared
		// again. Only then are the floors refreshed.
		while (TWSocial.Instance.isRefreshFriendList)
		{
			yield return new WaitForEndOfFrame();
		}
		RefreshFloors();
		// A floor above the stage count is the all-cleared case: no stage is selected, the floor
		// becomes 101, the cleared frame replaces the party box and the start button is hidden.
		// With 100 stages, MineFloor 101 takes this branch.
		if (UserStat.MyStat.MineFloor > allStages_.Count)
		{
			selectedStage_ = null;
			selectedFloor_ = 101;
			topUnitNotclear_.SetActive(false);
			topUnitClear_.SetActive(true);
			UIButton startButton = mainPopup.Find("03DungeonInfoBox/04Start_Button").GetComponent<UIButton>();
			startButton.gameObject.SetActive(false);
		}
		else
		{
			topUnitNotclear_.SetActive(true);
			topUnitClear_.SetActive(false);
			// The floor passed equals MineFloor, so SelectTower(int) enables the start button.
			SelectTower(UserStat.MyStat.MineFloor);
		}
	}

	private void RefreshFloors()
	{
		if (allStages_ == null || scrollList_ == null)
		{
			return;
		}
		// num walks allStages_ backwards while i walks scroll items forward. i = 0 is skipped, and
		// i = 1..Count reads allStages_[Count − i]. With 100 stages, item 1 holds floor 100 and
		// item 100 holds floor 1.
		int num = allStages_.Count;
		for (int i = 0; i <= allStages_.Count + 1; i++)
		{
			if (i == 0)
			{
				num--;
				continue;
			}
			if (i == allStages_.Count + 1)
			{
				break;
			}
			Stage stage = allStages_[num];
			// The slot matching the player's stage id becomes the selection, with floor num + 1.
			if (UserStat.MyStat.MineStageID == stage.stageId)
			{
				selectedStage_ = stage;
				selectedFloor_ = num + 1;
			}
			TowerFloorSlotListItemContainer towerFloorSlotListItemContainer = scrollList_.GetItem(i) as TowerFloorSlotListItemContainer;
			// Items that are missing or of another type are skipped.
			if (towerFloorSlotListItemContainer != null)
			{
				towerFloorSlotListItemContainer.updatedata();
				towerFloorSlotListItemContainer.update();
			}
			num--;
		}
		UpdateRewardEdgeUnit();
		scrollList_.UpdateCamera();
		// The target is item Count + 1 − MineFloor, the slot holding that floor. With 100 stages
		// and MineFloor 5 that is item 96, which holds allStages_[4]. Below floor 2 the target is
		// item Count − 1.
		if (UserStat.MyStat.MineFloor < 2)
		{
			scrollList_.ScrollToItem(allStages_.Count - 1);
		}
		else
		{
			scrollList_.ScrollToItem(allStages_.Count + 1 - UserStat.MyStat.MineFloor);
		}
	}

	private void OnScrollToMyFloor(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Uses the same targets as RefreshFloors, with 0.2f as ScrollToItem's second argument.
		if (UserStat.MyStat.MineFloor < 2)
		{
			scrollList_.ScrollToItem(allStages_.Count - 1, 0.2f);
		}
		else
		{
			scrollList_.ScrollToItem(allStages_.Count + 1 - UserStat.MyStat.MineFloor, 0.2f);
		}
	}

	private void unit_info(ref POINTER_INFO in_ptr)
	{
		if (in_ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Opens unit info only when the tapped button carries data, read as a TWUnitInstance.
			UIButton uIButton = in_ptr.targetObj as UIButton;
			if (uIButton.Data != null)
			{
				UnitInfoPopupState.ShowDisplay(uIButton.Data as TWUnitInstance);
			}
		}
	}

	public void SelectTower(TowerFloorSlotListItemContainer item)
	{
		// A slot is locked when the player's stage id is above 0 and the slot's stage id is
		// higher. A slot without a Stage never counts as locked.
		if (UserStat.MyStat.MineStageID > 0 && (item.itemData as Stage)?.stageId > UserStat.MyStat.MineStageID ? true : false)
		{
			GameUI.ToastPopupMessegeWithTextID("Common_LockStage");
		}
		else
		{
			// Tapping the stage that is already selected changes nothing.
			if (selectedStage_ != null && (item.itemData as Stage)?.stageId == selectedStage_.stageId)
			{
				return;
			}
			// Every slot is deselected first, so only the tapped slot stays marked.
			UnSelectTower();
			selectedStage_ = item.SetSelected(isSelected: true);
			selectedFloor_ = CalcTowerFloor(item);
			// A slot without data gives floor 101. With 100 stages that exceeds the count, so the
			// cleared frame shows and the start button is left as it was.
			if (selectedFloor_ > allStages_.Count)
			{
				topUnitNotclear_.SetActive(false);
				topUnitClear_.SetActive(true);
				return;
			}
			topUnitNotclear_.SetActive(true);
			topUnitClear_.SetActive(false);
			SelectTower(selectedFloor_);
		}
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Game.PopSubGameState();
		}
	}

	public void OnReward(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			TowerDungeonRewardPopupState.ShowPopup(allStages_);
		}
	}

	public void OnAddSubGameState()
	{
		// Updates which edge marker shows for the current list position.
		AutoCameraSetFloor();
	}

	public void OnRemoveAllSubGameState()
	{
	}

	public override void OnDestroyPopup()
	{
		// Undoes what the popup start set up: handlers, icons, timer and the pooled list, which
		// goes back under the same key for the next opening. Nulling scrollList_, party_box_ and
		// dungeons_ makes the next start rebuild them.
		bottomUnitClear_.GetComponent<UIButton>().RemoveInputDelegate(OnScrollToMyFloor);
		bottomUnitNotclear_.GetComponent<UIButton>().RemoveInputDelegate(OnScrollToMyFloor);
		foreach (UnitIcon item in party_box_)
		{
			item.Clear();
			item.ReleaseObject();
		}
		party_box_.Clear();
		party_box_ = null;
		mainPopup.Find("04Time").GetComponent<TowerDungeonTimer>().StopTimer();
		TWObjectPoolManager.GetInstance().ReturnObject("Prefabs/TowerDungeonScrollList", scrollList_.gameObject);
		scrollList_ = null;
		allStages_.Clear();
		allStages_ = null;
		topUnitClear_ = null;
		dungeons_ = null;
	}

	private TowerFloorSlotListItemContainer GetTowerFloorItem()
	{
		if (scrollList_ == null)
		{
			return null;
		}
		// Uses the same reversed mapping as RefreshFloors. Returns the scroll item whose stage id
		// equals the player's, or null when none matches.
		int num = allStages_.Count;
		for (int i = 0; i <= allStages_.Count + 1; i++)
		{
			if (i == 0)
			{
				num--;
				continue;
			}
			if (i == allStages_.Count + 1)
			{
				break;
			}
			if (UserStat.MyStat.MineStageID == allStages_[num].stageId)
			{
				TowerFloorSlotListItemContainer towerFloorSlotListItemContainer = scrollList_.GetItem(i) as TowerFloorSlotListItemContainer;
				return towerFloorSlotListItemContainer;
			}
			num--;
		}
		return null;
	}

	private void AutoCameraSetFloor()
	{
		if (scrollList_ == null)
		{
			return;
		}
		TowerFloorSlotListItemContainer towerFloorSlotListItemContainer = GetTowerFloorItem();
		// The gap stays 0 when the player's slot or its user button is missing, which hides both
		// markers.
		int num = 0;
		if (towerFloorSlotListItemContainer != null)
		{
			BoxCollider userButton = towerFloorSlotListItemContainer.GetUserButton();
			if (userButton != null)
			{
				num = Util.CalculateGap(scrollList_.GetComponent<BoxCollider>(), userButton);
			}
		}
		// CalculateGap's result picks the marker: −1 shows 06User_Down, 1 shows 05User_Up, and any
		// other value hides both. A tap on either marker scrolls back to the player's floor.
		switch (num)
		{
		case -1:
			bottomUnitNotclear_.SetActive(true);
			bottomUnitClear_.SetActive(false);
			break;
		case 1:
			bottomUnitNotclear_.SetActive(false);
			bottomUnitClear_.SetActive(true);
			break;
		default:
			bottomUnitNotclear_.SetActive(false);
			bottomUnitClear_.SetActive(false);
			break;
		}
	}

	public void UnSelectTower()
	{
		for (int i = 0; i < scrollList_.Count; i++)
		{
			if (scrollList_.GetItem(i) is TowerFloorSlotListItemContainer towerFloorSlotListItemContainer)
			{
				Stage stage = towerFloorSlotListItemContainer.SetSelected(isSelected: false);
			}
		}
	}

	public int CalcTowerFloor(TowerFloorSlotListItemContainer item)
	{
		if (item.itemData == null)
		{
			return 101;
		}
		// Searches allStages_ from the end and returns the 1-based index of the item's stage, so a
		// slot holding allStages_[4] gives 5. A stage not in the list leaves num at −1 and returns
		// 0.
		int num = allStages_.Count - 1;
		for (int i = 0; i < allStages_.Count; i++)
		{
			Stage stage = allStages_[num];
			if ((item.itemData as Stage).stageId == stage.stageId)
			{
				break;
			}
			num--;
		}
		return num + 1;
	}

	/// <summary>
	/// The tower state came from the server (on entry, after a battle, a ticket or the timer): the
	/// floors and the player's floor are shown again.
	/// </summary>
	public void ShowTowerState()
	{
		// The coroutine runs on Game.Instance, not on this state.
		Game.Instance.StartCoroutine(UpdateSelectedStage());
		mainPopup.Find("04Time").GetComponent<TowerDungeonTimer>().StartTimer();
	}

	/// <summary>
	/// Reads the floors of the preloaded floor list that the start took out of the pool.
	/// </summary>
	private void InitFloorList()
	{
		allStages_.AddRange(scrollList_.GetComponent<TowerDungeonScrollList>().m_stageList);
	}

	/// <summary>
	/// The floor's details: its start button works up to the player's own floor.
	/// </summary>
	private void SelectTower(int floor)
	{
		UIButton startButton = mainPopup.Find("03DungeonInfoBox/04Start_Button").GetComponent<UIButton>();
		startButton.gameObject.SetActive(true);
		// This also overrides the lock the popup start puts on the button when the stage id is
		// 101.
		startButton.controlIsEnabled = floor <= UserStat.MyStat.MineFloor;
	}

	// The player's marker at the list edge points up or down to the player's floor.
	private void UpdateRewardEdgeUnit()
	{
		AutoCameraSetFloor();
	}

	/// <summary>
	/// Start: the chosen floor goes to the party select popup, which starts the battle.
	/// </summary>
	private void OnStartButton(ref POINTER_INFO ptr)
	{
		// Nothing starts without a selected stage, as in the all-cleared case.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || selectedStage_ == null)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false);
		// The floor is stored on Battle before party select opens. TowerRewardPopupState later
		// reads CurrentTowerFloor for its title and button layout.
		Battle.Instance.CurrentTowerFloor = selectedFloor_;
		Battle.stTempBattleInfo.Init(selectedStage_, 0L, 0);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}

	private static void event_shop_Button()
	{
		// Opens the energy tap shop through GameUI.
		GameUI.Instance.OpenShop_EnergyTap_Button();
	}
}
