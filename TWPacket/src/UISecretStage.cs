/*
 * Drives one row of the secret stage list. From a SecretStageInfo it shows whose secret stage this
 * is, its level label, the clear mark, the boss icon and the time left. Init lays out the row
 * according to the entry's state. A released tap routes again by state: it opens the secret
 * dungeon popup, shows a guide or a toast, or calls Select. Select runs the energy and inventory
 * checks, then fills in battle info with the owner and level and pushes party select.
 * UpdateRemainTimer is called by the list for every row. When time runs out, it changes the
 * entry's state itself and reports this so the list can reload from the server.
 */
using System;
using System.Linq;
using UnityEngine;
using GarsaTo;

public sealed partial class UISecretStage : UIStage
{
	/// <summary>
	/// Init overwrites this with the 02/Text_RemainTime child, whatever was serialized.
	/// </summary>
	[SerializeField]
	private SpriteText m_remainTimeText;

	/// <summary>
	/// If Init receives null, it returns after the common child lookups without setting the name,
	/// labels or timer.
	/// </summary>
	public SecretStageInfo m_ssi;

	/// <summary>
	/// Init hides this highlight, and UISecretStageList.SetSelectedMarkForSecretStage toggles it.
	/// </summary>
	public GameObject selectedObj;

	public override void Init(Stage stage, SecretStageInfo secretInfo = null)
	{
		this.stage = stage;
		this.m_ssi = secretInfo;
		UIDynamicLabel component = base.transform.Find("Text_DungeonName").GetComponent<UIDynamicLabel>();
		UIListItem component2 = base.transform.Find("DungeonList").GetComponent<UIListItem>();
		component2.SetInputDelegate(new EZInputDelegate(this.OnStageButton));
		SpriteText component3 = base.transform.Find("Text_DungeonLevel").GetComponent<SpriteText>();
		GameObject gameObject = base.transform.Find("Icon_Clear").gameObject;
		GameObject gameObject2 = base.transform.Find("Icon_User").gameObject;
		this.selectedObj = base.transform.Find("Select").gameObject;
		this.selectedObj.SetActive(false);
		this.boss_icon = base.transform.Find("Icon_Hero").GetComponent<UnitIcon>();
		this.boss_icon.Clear();
		// The 02 container holds the time-left text and is hidden only for NOT_ENOUGH_STAR.
		GameObject gameObject3 = base.transform.Find("02").gameObject;
		this.m_remainTimeText = base.transform.Find("02/Text_RemainTime").GetComponent<SpriteText>();
		if (this.m_ssi == null)
		{
			return;
		}
		// The player's own entry shows their nickname and the user mark. A friend's entry shows
		// the friend's nickname, and if TWSocial has no such friend the label keeps its previous
		// text.
		if (this.m_ssi.userID == UserStat.MyStat.Userid)
		{
			component.Text = PlayerInfo.nickname;
			gameObject2.SetActive(true);
		}
		else
		{
			Friend friend = TWSocial.Instance.GetFriend(this.m_ssi.userID);
			if (friend != null)
			{
				component.Text = friend.nickname;
			}
			gameObject2.SetActive(false);
		}
		switch (this.m_ssi.state)
		{
		case SecretStageInfo.SecretDungeonState.NOT_ENOUGH_STAR:
			gameObject3.SetActive(false);
			gameObject.SetActive(false);
			Util.SetLocalize(component3, "Common_NotEnoughStar", new object[0]);
			break;
		// Through SetRemainTimer(true), OPENABLE resets closeTime from general data before
		// checking the time left.
		case SecretStageInfo.SecretDungeonState.OPENABLE:
			gameObject3.SetActive(true);
			gameObject.SetActive(false);
			Util.SetLocalize(component3, "Common_CanOpenState", new object[0]);
			this.SetRemainTimer(true);
			break;
		case SecretStageInfo.SecretDungeonState.AVAILABLE:
			gameObject3.SetActive(true);
			gameObject.SetActive(false);
			// Open level 1 is labelled beginner, 2 intermediate, and any other value advanced,
			// including 0.
			if (this.m_ssi.openLevel == 1)
			{
				Util.SetLocalize(component3, "Common_Beginner", new object[0]);
			}
			else if (this.m_ssi.openLevel == 2)
			{
				Util.SetLocalize(component3, "Common_Intermediate", new object[0]);
			}
			else
			{
				Util.SetLocalize(component3, "Common_Advanced", new object[0]);
			}
			// An available entry shows no boss, whereas fought or expired entries show the stage's
			// boss.
			this.boss_icon.Clear();
			this.SetRemainTimer(false);
			break;
		case SecretStageInfo.SecretDungeonState.ALREADY_FOUGHT:
		case SecretStageInfo.SecretDungeonState.EXPIRED:
			gameObject3.SetActive(true);
			// The clear mark appears only for fought or expired entries whose isClear is set.
			gameObject.SetActive(this.m_ssi.isClear);
			if (this.m_ssi.openLevel == 1)
			{
				Util.SetLocalize(component3, "Common_Beginner", new object[0]);
			}
			else if (this.m_ssi.openLevel == 2)
			{
				Util.SetLocalize(component3, "Common_Intermediate", new object[0]);
			}
			else
			{
				Util.SetLocalize(component3, "Common_Advanced", new object[0]);
			}
			base.SetDungeonBossUnitIcon(this.stage.boss_icon_rsc);
			this.SetRemainTimer(false);
			break;
		}
	}

	public override void Select()
	{
		// This branch covers a secret stage that can be opened while dungeonSet's beginnerToHard
		// is 0 and adventure_point is -1. It replays a release on the button, which goes through
		// the state switch instead of entering battle.
		// Only an OPENABLE entry is replayed: the switch hands an available or fought one back to
		// Select, which would replay it again.
		if (this.stage.category == Dungeon.DUNGEON_CATEGORY.SECRET && GeneralData.GetGeneralData().IsOpenableSecretDungeon && Game.dungeonSet.localInfo.openLevel == 0 && this.stage.adventure_point == -1 && this.m_ssi.state == SecretStageInfo.SecretDungeonState.OPENABLE)
		{
			POINTER_INFO pointer_INFO = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.RELEASE, null);
			this.OnStageButton(ref pointer_INFO);
		}
		else
		{
			// The checks match a normal stage, but the energy cost is looked up for
			// SPECIAL_BATTLE.
			UserStat myStat = UserStat.MyStat;
			long num = EventInstance.NeedEnery(EventInstance.EventType.SPECIAL_BATTLE, this.stage.stage_idx);
			if (num > myStat.Energy)
			{
				string title = "Common_Notice";
				string contents = "Common_GuideNeedEnergy";
				string bottom_left = "Common_No";
				string bottom_right = "Common_Yes";
				GameUI.OpenMessageTwoButtonPopupWithTextID(title, contents, bottom_left, bottom_right, new Action(UISecretStage.OpenShopEnergytap), null);
			}
			else if (UnitManager.IsInventoryFull())
			{
				string title2 = "Common_Notice";
				string title3 = "Common_InvenIsFullGotoPartyTab";
				string bottom_left2 = "Common_No";
				string bottom_right2 = "Common_Yes";
				GameUI.OpenMessageTwoButtonPopupWithTextID(title2, title3, bottom_left2, bottom_right2, new Action(UISecretStage.GotoPartyPopupStateUnitTab), null);
			}
			else if (EquipmentSys.IsInventoryFull())
			{
				Action action = delegate()
				{
					HeroPubUIPopupState.defaultTabIdx = (int)HeroPubUIPopupState.TAB_PANEL_TYPE.HERO_MANAGE;
					HeroPubUIPopupState.selectedTabNum = 3;
					Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
				};
				GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_EquipementIsFull", "Common_No", "Common_Yes", action, null);
			}
			else
			{
				// Unlike a normal stage, the owner's user id and open level are passed into the
				// battle info.
				Battle.stTempBattleInfo.Init(this.stage, this.m_ssi.userID, this.m_ssi.openLevel);
				// The secret stage fought: the start names it and the finish marks it.
				Battle.Instance.secretStageId = this.m_ssi.id;
				this.GotoSelectFriend();
			}
		}
	}

	// The party, with a friend's helper, is chosen next; the party select popup starts the battle.
	protected override void GotoSelectFriend()
	{
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}

	protected override void OnStageButton(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// Routes by the entry's current state, which UpdateRemainTimer may have changed since
		// Init.
		switch (this.m_ssi.state)
		{
		case SecretStageInfo.SecretDungeonState.NOT_ENOUGH_STAR:
			GameUI.OpenMessagePopupWithTextID("Common_SecretDungeonEnterGuideTitle", "Common_SecretDungeonEnterGuideDetail", null);
			break;
		case SecretStageInfo.SecretDungeonState.OPENABLE:
			SecretDungeonUIPopupState.Create(this, this.m_ssi);
			// After the popup is created, the scroll list that owns this row's container refreshes
			// the highlight on every row.
			UIListItemContainer component = base.GetComponent<UIListItemContainer>();
			UISecretStageList component2 = component.GetScrollList().GetComponent<UISecretStageList>();
			component2.SetSelectedMarkForSecretStage();
			break;
		case SecretStageInfo.SecretDungeonState.EXPIRED:
			// Time has run out when closeTime minus the estimated server time is below zero. For
			// example, closeTime 1000 and server time 1005 give -5, so the expired toast appears.
			if (this.m_ssi.closeTime - TWNetwork.EstimatedCurrentServerTime < 0L)
			{
				GameUI.ToastPopupMessegeWithTextID("Common_ExpiredSecretDungeon", 0);
			}
			else if (this.m_ssi.isClear)
			{
				GameUI.ToastPopupMessegeWithTextID("Common_CleardSecretDungeon", 0);
			}
			break;
		// Any state not handled above goes on to Select while time remains.
		default:
			if (this.m_ssi.closeTime - TWNetwork.EstimatedCurrentServerTime < 0L)
			{
				GameUI.ToastPopupMessegeWithTextID("Common_ExpiredSecretDungeon", 0);
			}
			else
			{
				this.Select();
			}
			break;
		}
	}

	private void SetRemainTimer(bool isOpenable = false)
	{
		// This method only shows or hides the timer text; UpdateRemainTimer writes the text
		// itself.
		long num;
		if (isOpenable)
		{
			// An openable entry counts down to the close time held in general data rather than its
			// own value.
			this.m_ssi.closeTime = GeneralData.GetGeneralData().secret_stage_close_time;
		}
		num = this.m_ssi.closeTime - TWNetwork.EstimatedCurrentServerTime;
		// Zero time left counts as run out here, while UpdateRemainTimer still formats zero.
		if (num <= 0L)
		{
			this.m_remainTimeText.Text = string.Empty;
			this.m_remainTimeText.gameObject.SetActive(false);
		}
		else
		{
			this.m_remainTimeText.gameObject.SetActive(true);
		}
	}

	public bool UpdateRemainTimer()
	{
		if (this.m_remainTimeText == null)
		{
			return false;
		}
		if (this.m_ssi == null)
		{
			return false;
		}
		// An entry with no close time and open level 0 has no timer, so nothing is updated.
		if (this.m_ssi.closeTime == 0L && this.m_ssi.openLevel == 0)
		{
			return false;
		}
		// The seconds left are cast to int. Below 600 the other colour tag is used, while exactly
		// 600 keeps the first.
		int num = (int)(this.m_ssi.closeTime - TWNetwork.EstimatedCurrentServerTime);
		if (num >= 0)
		{
			int num2 = TimeDealer.HMSToH(num);
			int num3 = TimeDealer.HMSToM(num);
			int num4 = TimeDealer.HMSToS(num);
			this.m_remainTimeText.Text = string.Format("{0}{1:00}:{2:00}:{3:00}", new object[]
			{
				(num >= 600) ? "[#5a3737]" : "[#f00000]",
				num2,
				num3,
				num4
			});
			// Returns false while time remains, so the list sends no request.
			return false;
		}
		// Once the time is negative, the text is hidden and the state changes locally: the
		// player's own entry goes back to NOT_ENOUGH_STAR and a friend's becomes EXPIRED.
		// Returning true makes the list request fresh data.
		this.m_remainTimeText.Text = string.Empty;
		this.m_remainTimeText.gameObject.SetActive(false);
		SpriteText component = base.transform.Find("Text_DungeonLevel").GetComponent<SpriteText>();
		if (this.m_ssi.userID == UserStat.MyStat.Userid)
		{
			Util.SetLocalize(component, "Common_NotEnoughStar", new object[0]);
			this.m_ssi.state = SecretStageInfo.SecretDungeonState.NOT_ENOUGH_STAR;
		}
		else
		{
			component.Text = string.Empty;
			this.m_ssi.state = SecretStageInfo.SecretDungeonState.EXPIRED;
		}
		return true;
	}

	private static void OpenShopEnergytap()
	{
		GameUI.Instance.OpenShop_EnergyTap_Button();
	}

	private static void GotoPartyPopupStateUnitTab()
	{
		HeroPubUIPopupState.defaultTabIdx = (int)HeroPubUIPopupState.TAB_PANEL_TYPE.HERO_MANAGE;
		HeroPubUIPopupState.selectedTabNum = 1;
		// Opens tab 1 of the hero manage panel when the unit inventory is full.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}

	private static void GotoHeroPubPopupState()
	{
		HeroPubUIPopupState.defaultTabIdx = (int)HeroPubUIPopupState.TAB_PANEL_TYPE.HERO_MANAGE;
		HeroPubUIPopupState.selectedTabNum = 3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}
}
