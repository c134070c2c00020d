/*
 * Shows the tower dungeon's stage rewards as a scrolling list. ShowPopup stores the reward list on
 * the registered state object before pushing it, because the setup method reads RECEIVE_REWARD at
 * once through SetInfo. Each row is a fresh prefab instance, and SetListItemInfo fills it with a
 * stage label, a goods icon and an amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public class TowerDungeonRewardPopupState : PopupState
{
	/// <summary>
	/// Indexed by stage minus one. SetInfo reads up to index 99, so the list must hold at least 100
	/// stages.
	/// </summary>
	public List<Stage> RECEIVE_REWARD;

	private UIScrollList m_listReward;

	private GameObject m_objItemInfo;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		m_bPopUp = true;

		UIButton btnBack = contents.transform.Find("Close_Button").GetComponent<UIButton>();
		btnBack.SetInputDelegate(POPUP_TouchInputControl);

		m_listReward = contents.transform.Find("RewardList").GetComponent<UIScrollList>();
		SetInfo();
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "01Title/Text_Title", "TowerDungeonRewardPopupState_TowerReward", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	#region User Custom Method
	/// <summary>
	/// Builds twelve rows: stage 1 from index 0, stage 5 from index 4, then stages 10, 20 and so on
	/// up to 100 from index i*10-1. For example, i = 3 reads index 29 for stage 30.
	/// </summary>
	public void SetInfo()
	{
		if (m_listReward == null)
			return;

		m_listReward.ClearList(true);

		int start = 0;
		GameObject goOne = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeon_RewardListItemContainer", typeof(GameObject))) as GameObject;
		UIListItemContainer itemLICOne = goOne.GetComponent<UIListItemContainer>();
		SetListItemInfo(itemLICOne, RECEIVE_REWARD[0], 1);

		m_listReward.AddItem(itemLICOne);

		start = 4;
		GameObject goTwo = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeon_RewardListItemContainer", typeof(GameObject))) as GameObject;
		UIListItemContainer itemLICTwo = goTwo.GetComponent<UIListItemContainer>();

		SetListItemInfo(itemLICTwo, RECEIVE_REWARD[start], (start + 1));
		m_listReward.AddItem(itemLICTwo);

		for (int i = 1; i <= 10; i++)
		{
			GameObject goThree = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeon_RewardListItemContainer", typeof(GameObject))) as GameObject;
			UIListItemContainer itemLICThree = goThree.GetComponent<UIListItemContainer>();
			SetListItemInfo(itemLICThree, RECEIVE_REWARD[(i * 10) - 1], i * 10);

			m_listReward.AddItem(itemLICThree);
		}

		m_listReward.UpdateCamera();
	}

	private void SetListItemInfo(UIListItemContainer itemLIC, Stage rewardInfo, int stage)
	{
		SpriteText textReward = itemLIC.transform.Find("Text_Reward").GetComponent<SpriteText>();
		SpriteText textStage = itemLIC.transform.Find("Text_Stage").GetComponent<SpriteText>();

		// Stages 1 and 5 use the TowerReward2 text and every other stage uses TowerReward3, each
		// formatted with the stage number.
		if (stage == 1 || stage == 5)
			textStage.Text = LocalizedText.GetText("TowerDungeonRewardPopupState_TowerReward2", stage);
		else
			textStage.Text = LocalizedText.GetText("TowerDungeonRewardPopupState_TowerReward3", stage);

		GameObject goParent = itemLIC.transform.Find("IconFrame/Icon").gameObject;
		m_objItemInfo = TWGoodsTypeInstance.CreateGoodsIcon((TWGoodsType.Type)rewardInfo.rewardType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE, rewardInfo.rewardID, 0, 0, true);

		textReward.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT, rewardInfo.rewardAmount, rewardInfo.rewardType, rewardInfo.rewardID);

		// The icon is parented and the container rescanned only when an icon was created.
		// Otherwise the row keeps just its texts.
		if (m_objItemInfo)
		{
			m_objItemInfo.transform.parent = goParent.transform;
			m_objItemInfo.transform.localPosition = new Vector3(0f, 0f, -5f);

			itemLIC.ScanChildren();
		}
	}
	#endregion

	public static void ShowPopup(List<Stage> receive)
	{
		TowerDungeonRewardPopupState popup = (TowerDungeonRewardPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_DUNGEON_REWARD_POPUP);
		popup.RECEIVE_REWARD = receive;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_DUNGEON_REWARD_POPUP);
	}

	public void POPUP_TouchInputControl(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.PopSubGameState(false);
	}
}
