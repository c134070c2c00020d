/*
 * Builds and maintains the scroll list of secret stage rows. SetDungeon collects the player's own
 * entry and the friends' entries from Game.dungeonSet, sorts them, and adds one pooled
 * UISecretStage row for each. UpdateTimerForSecretStage refreshes every row's timer and, if any
 * has expired, requests the friend list and then the secret stage list.
 * SetSelectedMarkForSecretStage highlights the row of the friend clicked in the secret dungeon
 * popup.
 */
using System;
using UnityEngine;
using GarsaTo;

public sealed partial class UISecretStageList : UIStageList
{
	/// <summary>
	/// This hides the base Init but has the same body, and the overridden SetDungeon runs either
	/// way because it is virtual.
	/// </summary>
	public void Init(Dungeon dungeon)
	{
		this.dungeon = dungeon;
		this.SetDungeon();
	}

	public void UpdateTimerForSecretStage()
	{
		bool flag = false;
		for (int i = 0; i < this.scrollList.Count; i++)
		{
			UIListItemContainer uilistItemContainer = this.scrollList.GetItem(i) as UIListItemContainer;
			UISecretStage component = uilistItemContainer.GetComponent<UISecretStage>();
			// Every row is updated even after one expires, so all timers refresh in a single pass.
			if (component.UpdateRemainTimer())
			{
				flag = true;
			}
		}
		if (flag)
		{
			GeneralData.GetGeneralData().isSecretDungeonShortCut = true;
			// The secret stage list is requested only after the friend list response arrives,
			// whatever its result.
			TWNetwork.RequestPacket("TWReqFriendList").callback_DealWithResp = delegate(TWNetResult result)
			{
				TWNetResult pkt = TWNetwork.RequestPacket("TWReqSecretStageList");
			};
		}
	}

	public void SetSelectedMarkForSecretStage()
	{
		if (this.dungeon.category != Dungeon.DUNGEON_CATEGORY.SECRET)
		{
			return;
		}
		for (int i = 0; i < this.scrollList.Count; i++)
		{
			UIListItemContainer uilistItemContainer = this.scrollList.GetItem(i) as UIListItemContainer;
			UISecretStage component = uilistItemContainer.GetComponent<UISecretStage>();
			// A row is marked only while the popup area is clicked and the row's owner matches the
			// clicked friend id; the mark on every other row is cleared.
			component.selectedObj.SetActive(SecretDungeonUIPopupState.m_bSecretDungeonAreaClicked && component.m_ssi.userID == SecretDungeonUIPopupState.GetClickedFriendID());
		}
	}

	private static int CompareSecretStage(SecretStageInfo left, SecretStageInfo right)
	{
		int result = 0;
		// Uncleared entries sort first, then by ascending closeTime. For example, a cleared entry
		// closing at 50 against an uncleared one closing at 90 has differing isClear, and the
		// cleared left side gives 1, so the uncleared entry sorts first.
		if (left.isClear != right.isClear)
		{
			result = (left.isClear ? 1 : -1);
		}
		if (result == 0)
		{
			result = left.closeTime.CompareTo(right.closeTime);
		}
		return result;
	}

	/// <summary>
	/// One row for the player's own entry and one per friend entry, in CompareSecretStage order.
	/// An entry whose stage is not known yet (the player's unopened one) shows the dungeon's first
	/// stage.
	/// </summary>
	protected override void SetDungeon()
	{
		base.ScrollClear();
		if (this.dungeon == null)
		{
			return;
		}
		System.Collections.Generic.List<SecretStageInfo> infos = new System.Collections.Generic.List<SecretStageInfo>();
		// The player's own entry is always added, even when friendList is empty.
		infos.Add(Game.dungeonSet.localInfo);
		infos.AddRange(Game.dungeonSet.friendList);
		infos.Sort(UISecretStageList.CompareSecretStage);
		for (int i = 0; i < infos.Count; i++)
		{
			Stage stage = infos[i].GetStageType();
			if (stage == null && this.dungeon.stages != null && this.dungeon.stages.Count > 0)
			{
				stage = this.dungeon.stages[0];
			}
			GameObject row = TWObjectPoolManager.GetInstance().GetPoolObject(Strings.PreFabPath.ItemDungeonSecretList);
			if (row == null || stage == null)
			{
				// If no stage can be found for an entry, that entry gets no row.
				continue;
			}
			UISecretStage uiStage = row.AddComponent<UISecretStage>();
			uiStage.Init(stage, infos[i]);
			this.scrollList.AddItem(row);
		}
	}
}
