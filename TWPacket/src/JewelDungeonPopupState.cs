/*
 * Drives the jewel dungeon popup: a scroll list of jewel stages laid out two per row, a start
 * button that opens party selection for the chosen stage, and the JF energy display. The setup
 * override switches the layout to its jewel variant and builds the nine party icons; Open and
 * PartyListSelected rebuild the list through ResetUI and refresh energy through UpDateUI.
 * SelectDungeon records the chosen stage in m_CurrentStage and m_nDungeonType, and
 * OnClickTeamSelect hands them to Battle before pushing the party select state. OnDestroyPopup
 * releases the icons and scroll items and forgets the stage.
 */
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public partial class JewelDungeonPopupState : PopupState
{
	/// <summary>
	/// Stage cells per scroll row; ResetUI derives its row count and ranges from it.
	/// </summary>
	private readonly int m_ListTypeLineCount = 2;

	private Transform m_TRootUI;

	private UIScrollList m_StageScroll;

	private Stage m_CurrentStage;

	/// <summary>
	/// The selected stage's Data.idx, written to Battle's current jewel floor on team select.
	/// </summary>
	private int m_nDungeonType;

	private List<UnitIcon> m_lstPartyIcons;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		m_TRootUI = contents.transform.Find("SpecialDungeonUI");
		m_StageScroll = m_TRootUI.Find("03Middle_SubPanel/02DungeonList").GetComponent<UIScrollList>();
		// Hides the equipment background and shows the jewel one; the null checks let the layout
		// lack either.
		Transform transform = Util.GetChild<Transform>(m_TRootUI, "09Background/Background_Equipment");
		if (transform != null)
		{
			transform.gameObject.SetActive(false);
		}
		Transform transform2 = Util.GetChild<Transform>(m_TRootUI, "09Background/Background_Jewel");
		if (transform2 != null)
		{
			transform2.gameObject.SetActive(true);
		}
		m_TRootUI.Find("02Top_TapMenu/EnergyGroup/Icon_EFpoint").gameObject.SetActive(false);
		m_TRootUI.Find("02Top_TapMenu/EnergyGroup/Icon_JFpoint").gameObject.SetActive(true);
		UserStat.MyStat.UpdateJFarmingPUI();
		UIButton uIButton = null;
		uIButton = m_TRootUI.Find("Close_Button").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnClickClose);
		uIButton = m_TRootUI.Find("03Middle_SubPanel/01DungeonInfoPanel/04Start_Button").GetComponent<UIButton>();
		// SetInputDelegate binds the POINTER_INFO overload of OnClickTeamSelect, the one that
		// checks for a stage and pushes party select.
		uIButton.SetInputDelegate(OnClickTeamSelect);
		Transform parent = m_TRootUI.Find("03Middle_SubPanel/01DungeonInfoPanel/01Right_Party/Party");
		// The icons are built only while the list is null; OnDestroyPopup sets it back to null, so
		// every reopening rebuilds them from the children named 1 to 9, adding a UnitIcon where
		// one is missing.
		if (m_lstPartyIcons == null)
		{
			m_lstPartyIcons = new List<UnitIcon>();
			for (int i = 1; i <= 9; i++)
			{
				UnitIcon unitIcon = parent.Find(i.ToString()).GetComponent<UnitIcon>();
				if (unitIcon == null)
				{
					unitIcon = parent.Find(i.ToString()).gameObject.AddComponent<UnitIcon>();
				}
				m_lstPartyIcons.Add(unitIcon);
				unitIcon.Clear();
				uIButton = unitIcon.GetComponent<UIButton>();
				uIButton.RemoveInputDelegate(OnClickDungeonListItem);
			}
		}
		Game.twSound.Play("4.MASTER_WONDERTACTICS_Lobby", true, 1f);
		HelpPopupState.SetHelpIcon(contents.transform, "SpecialDungeonUI/03Middle_SubPanel/HelpButton", HelpPopupState.MenuIndex.JewelDungeon_Info, null);
		GameObject gameObject = m_TRootUI.Find("02Top_TapMenu/EnergyGroup/Time").gameObject;
		gameObject.SetActive(true);
		Util.SetLocalize(gameObject.transform, "Time_Text", string.Empty);
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		Util.SetLocalize(contents.transform, "SpecialDungeonUI/01Title/Text", "Common_JewelDungeon", new object[0]);
		Util.SetLocalize(contents.transform, "SpecialDungeonUI/03Middle_SubPanel/02InfoBox/Info_Title", "Common_DungeonInfo", new object[0]);
		Util.SetLocalize(contents.transform, "SpecialDungeonUI/03Middle_SubPanel/01DungeonInfoPanel/04Start_Button/Text_YES", "Common_TeamSelect", new object[0]);
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}

	public void PartyListSelected()
	{
		// Acts only while the party select state is on the stack, then rebuilds the list and
		// energy the same way Open does.
		if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI))
		{
			return;
		}
		OnClickOK();
	}

	private void OnClickOK()
	{
		ResetUI();
		UpDateUI();
	}

	private void OnClickTeamSelect()
	{
	}

	private void ResetUI()
	{
		m_StageScroll.ClearList(true);
		GameObject itemPrefab = (GameObject)Game.contents.Load("Prefabs/ListItems/SpecialDungeonListItemContainer", typeof(GameObject));
		GeneralData generalData = GeneralData.GetGeneralData();
		// Row count is the ceiling of stages over m_ListTypeLineCount: with 5 stages, (5 + 2 - 1)
		// / 2 = 3 rows.
		for (int i = 0; i < (generalData.jewelStageDataList.Count + m_ListTypeLineCount - 1) / m_ListTypeLineCount; i++)
		{
			MultiListItemContainer multiListItemContainer = (MultiListItemContainer)m_StageScroll.CreateItem(itemPrefab);
			// A row holds m_ListTypeLineCount stage cells, the prefab's children; a blank row's are made blank.
			for (int k = multiListItemContainer.transform.childCount; k < m_ListTypeLineCount; k++)
			{
				multiListItemContainer.transform.Find("Stage" + (k + 1)).gameObject.AddComponent<SpecialDungeonListItemContainer>();
			}
			multiListItemContainer.init(m_StageScroll, i);
			// Only the last row of an odd-sized list gets a short range: with 5 stages row 2 takes
			// GetRange(4, 1) while rows 0 and 1 take two each; with 4 stages both rows take two.
			if (i == (generalData.jewelStageDataList.Count + m_ListTypeLineCount - 1) / m_ListTypeLineCount - 1
				&& generalData.jewelStageDataList.Count % m_ListTypeLineCount != 0)
			{
				multiListItemContainer.update(generalData.jewelStageDataList.GetRange(i * m_ListTypeLineCount, generalData.jewelStageDataList.Count % m_ListTypeLineCount).ToArray());
			}
			else
			{
				multiListItemContainer.update(generalData.jewelStageDataList.GetRange(i * m_ListTypeLineCount, m_ListTypeLineCount).ToArray());
			}
		}
		// The true argument includes inactive cells, so the search covers every created row.
		SpecialDungeonListItemContainer[] componentsInChildren = m_StageScroll.GetComponentsInChildren<SpecialDungeonListItemContainer>(true);
		bool flag = true;
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			SpecialDungeonListItemContainer specialDungeonListItemContainer = componentsInChildren[j];
			// Auto-selects the first uncleared stage in list order by marking it ready and sending
			// it a synthetic tap, then stops.
			if (!specialDungeonListItemContainer.IsStageCleared)
			{
				flag = false;
				specialDungeonListItemContainer.SetReadyState(true);
				POINTER_INFO point = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);
				specialDungeonListItemContainer.OnClickButton(ref point);
				break;
			}
		}
		// With every stage cleared, the cell whose Data.idx is 6 gets the tap instead; if none has
		// that idx, nothing is tapped.
		if (flag)
		{
			for (int k = 0; k < componentsInChildren.Length; k++)
			{
				SpecialDungeonListItemContainer specialDungeonListItemContainer2 = componentsInChildren[k];
				if (specialDungeonListItemContainer2.Data.idx == 6)
				{
					POINTER_INFO point2 = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);
					specialDungeonListItemContainer2.OnClickButton(ref point2);
					break;
				}
			}
		}
		m_StageScroll.UpdateCamera();
		// Runs last so the start button's enabled state reflects m_CurrentStage after the
		// synthetic taps.
		BottomRightNBoard();
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	public override void OnDestroyPopup()
	{
		// Moves the root far off screen at x 10000 instead of deactivating it.
		m_TRootUI.localPosition = new Vector3(10000f, 0f, 0f);
		foreach (UnitIcon lstPartyIcon in m_lstPartyIcons)
		{
			lstPartyIcon.Clear();
			lstPartyIcon.ReleaseObject();
		}
		m_lstPartyIcons.Clear();
		m_lstPartyIcons = null;
		m_StageScroll.ClearList(true);
		m_StageScroll = null;
		OnClickTeamSelect();
		m_CurrentStage = null;
	}

	public void SelectDungeon(SpecialDungeonListData Data)
	{
		m_CurrentStage = Data.stage;
		// Kept for OnClickTeamSelect, which copies it into Battle.Instance.CurrentJewelFloor.
		m_nDungeonType = Data.idx;
		UpDateUI();
	}

	private void OnClickDungeonListItem(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIButton uIButton = ptr.targetObj as UIButton;
		// Opens the unit info popup only for buttons carrying data, cast to TWUnitInstance.
		if (uIButton.Data != null)
		{
			UnitInfoPopupState.ShowDisplay(uIButton.Data as TWUnitInstance, PopupState.PopupPosition.Center, false, null);
		}
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.PopSubGameState(false);
	}

	private string GetRequireValue(int itemtype, int value)
	{
		// Appends the localized currency name for item types 3, 2 and 1; any other type returns
		// the bare number, e.g. (2, 500) gives "500" followed by the Common_Gold text.
		string text = value.ToString();
		switch (itemtype)
		{
		case 3:
			text += LocalizedText.GetText("Common_Energy");
			break;
		case 2:
			text += LocalizedText.GetText("Common_Gold");
			break;
		case 1:
			text += LocalizedText.GetText("Common_Crystal");
			break;
		}
		return text;
	}

	private static void BtnUpgradeSkill()
	{
		// Pops the current sub state first, then sets the HeroPub tab fields before pushing;
		// BtnUnitLevelUp below does the same without the pop.
		Game.PopSubGameState();
		HeroPubUIPopupState.defaultTabIdx = 3;
		HeroPubUIPopupState.selectedTabNum = 1;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI);
	}

	private static void BtnUnitLevelUp()
	{
		HeroPubUIPopupState.defaultTabIdx = 2;
		HeroPubUIPopupState.selectedTabNum = 3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI);
	}

	/// <summary>
	/// Fills the stage list and the energy once the farming state has arrived from the server.
	/// </summary>
	public void Open()
	{
		ResetUI();
		UpDateUI();
	}

	// The JF energy and the time to its next point.
	private void UpDateUI()
	{
		UserStat.MyStat.UpdateJFarmingPUI();
	}

	// The team select button works once a stage is chosen.
	private void BottomRightNBoard()
	{
		m_TRootUI.Find("03Middle_SubPanel/01DungeonInfoPanel/04Start_Button").GetComponent<UIButton>().controlIsEnabled = m_CurrentStage != null;
	}

	/// <summary>
	/// Team select: the chosen stage goes to the party select popup, which starts the battle.
	/// </summary>
	private void OnClickTeamSelect(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (m_CurrentStage == null)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Battle.stTempBattleInfo.Init(m_CurrentStage, 0L, 0);
		// The previous floor must be saved before the overwrite on the next line, or both would
		// hold m_nDungeonType.
		Battle.Instance.PrevJewelFloor = Battle.Instance.CurrentJewelFloor;
		Battle.Instance.CurrentJewelFloor = m_nDungeonType;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}
}
