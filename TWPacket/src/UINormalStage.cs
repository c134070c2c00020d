/*
 * Drives one row of the normal stage list. Init connects the row's tap to OnStageButton and sets
 * the boss icon. A released tap on an opened stage calls Select, which checks energy, then unit
 * inventory, then equipment inventory. If all checks pass, it records the stage as the pending
 * battle and pushes party selection. Each failed check opens a two-button popup whose Yes action
 * leads to the energy shop or to a hero pub tab.
 */
using System;
using UnityEngine;

public sealed partial class UINormalStage : UIStage
{
	public override void Select()
	{
		UserStat myStat = UserStat.MyStat;
		// The cost is compared with a strict greater-than, so energy exactly equal to the cost is
		// enough to go on.
		long num = EventInstance.NeedEnery(EventInstance.EventType.BATTLE, this.stage.stage_idx);
		if (num > myStat.Energy)
		{
			string title = "Common_Notice";
			string contents = "Common_GuideNeedEnergy";
			string bottom_left = "Common_No";
			string bottom_right = "Common_Yes";
			GameUI.OpenMessageTwoButtonPopupWithTextID(title, contents, bottom_left, bottom_right, new Action(UINormalStage.OpenShopEnergytap), null);
		}
		else if (UnitManager.IsInventoryFull())
		{
			string title2 = "Common_Notice";
			string title3 = "Common_InvenIsFullGotoPartyTab";
			string bottom_left2 = "Common_No";
			string bottom_right2 = "Common_Yes";
			// A full unit inventory opens tab 1 of the hero manage panel, while the equipment case
			// below opens tab 3.
			GameUI.OpenMessageTwoButtonPopupWithTextID(title2, title3, bottom_left2, bottom_right2, new Action(UINormalStage.GotoPartyPopupStateUnitTab), null);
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
			// Battle info is filled in before party select is pushed. For a normal stage the
			// second and third arguments are zero, whereas the secret stage passes its owner id
			// and open level.
			Battle.stTempBattleInfo.Init(this.stage, 0L, 0);
			this.GotoSelectFriend();
		}
	}

	/// <summary>
	/// Binds the stage row: taps go to OnStageButton, and the boss icon shows the stage's boss.
	/// </summary>
	public override void Init(GarsaTo.Stage stage, SecretStageInfo secretInfo = null)
	{
		this.stage = stage;
		// Find and GetComponent results are not null-checked, so the row prefab must have
		// DungeonList and Icon_Hero children.
		UIListItem listItem = base.transform.Find("DungeonList").GetComponent<UIListItem>();
		listItem.SetInputDelegate(new EZInputDelegate(this.OnStageButton));
		this.boss_icon = base.transform.Find("Icon_Hero").GetComponent<UnitIcon>();
		// The icon is cleared before SetDungeonBossUnitIcon fills it again.
		this.boss_icon.Clear();
		this.SetDungeonBossUnitIcon(stage.boss_icon_rsc);
	}

	// The party, with a friend's helper, is chosen next; the party select popup starts the battle.
	protected override void GotoSelectFriend()
	{
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}

	protected override void OnStageButton(ref POINTER_INFO info)
	{
		// Only the release of a press acts; every other pointer event returns early.
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		if (!this.stage.Opened)
		{
			// The choose sound plays even for a locked stage, which shows a toast instead of being
			// selected.
			GameUI.ToastPopupMessegeWithTextID("Common_LockStage", 0);
		}
		else
		{
			this.Select();
		}
	}

	private static void OpenShopEnergytap()
	{
		GameUI.Instance.OpenShop_EnergyTap_Button();
	}

	private static void GotoPartyPopupStateUnitTab()
	{
		HeroPubUIPopupState.defaultTabIdx = (int)HeroPubUIPopupState.TAB_PANEL_TYPE.HERO_MANAGE;
		HeroPubUIPopupState.selectedTabNum = 1;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}

	private static void GotoHeroPubPopupState()
	{
		HeroPubUIPopupState.defaultTabIdx = (int)HeroPubUIPopupState.TAB_PANEL_TYPE.HERO_MANAGE;
		HeroPubUIPopupState.selectedTabNum = 3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}
}
