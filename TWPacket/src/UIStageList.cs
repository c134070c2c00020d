/*
 * Base scroll list of stage rows for one dungeon. Init stores the dungeon and rebuilds the rows
 * through the virtual SetDungeon, which subclasses replace. ScrollClear tears the rows down before
 * each rebuild. SelectStageAt calls Select on a row directly, skipping OnStageButton's release and
 * lock checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GarsaTo;

public partial class UIStageList : MonoBehaviour
{
	protected Dungeon dungeon;

	protected UIScrollList scrollList;

	private void Awake()
	{
		this.dungeon = null;
		// Needs a UIScrollList on the same GameObject.
		this.scrollList = base.GetComponent<UIScrollList>();
	}

	public void Init(Dungeon dungeon)
	{
		this.dungeon = dungeon;
		this.SetDungeon();
	}

	public void Clear()
	{
		this.ScrollClear();
	}

	public Dungeon Dungeon
	{
		get
		{
			return this.dungeon;
		}
	}

	public UIScrollList ScrollList
	{
		get
		{
			return this.scrollList;
		}
	}

	public void SelectStageAt(int index)
	{
		UIListItemContainer uilistItemContainer = this.scrollList.GetItem(index) as UIListItemContainer;
		if (uilistItemContainer == null)
		{
			return;
		}
		UIStage component = uilistItemContainer.GetComponent<UIStage>();
		if (component == null)
		{
			return;
		}
		component.Select();
	}

	protected void ScrollClear()
	{
		// Count is read before the null check below, so Awake must already have set scrollList.
		if (this.scrollList.Count <= 0)
		{
			return;
		}
		if (this.scrollList != null)
		{
			UIListItemContainer uilistItemContainer = null;
			// The first pass releases the boss icon of every container row and destroys its
			// UIStage component, leaving the row objects in place.
			for (int i = 0; i < this.scrollList.Count; i++)
			{
				uilistItemContainer = (this.scrollList.GetItem(i) as UIListItemContainer);
				if (uilistItemContainer != null)
				{
					UIStage component = uilistItemContainer.gameObject.GetComponent<UIStage>();
					component.Clear();
					UnityEngine.Object.Destroy(component);
				}
			}
			// The second pass walks backwards so that removing by index does not shift rows still
			// to be visited. Only NormalStageListItemContainer rows are removed and returned to
			// the pool under the normal row path.
			for (int j = this.scrollList.Count - 1; j >= 0; j--)
			{
				NormalStageListItemContainer normalStageListItemContainer = this.scrollList.GetItem(j) as NormalStageListItemContainer;
				if (normalStageListItemContainer != null)
				{
					this.scrollList.RemoveItem(j, false);
					TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/Dungeon List Items/01Dungeon Normal List", normalStageListItemContainer.gameObject, false);
				}
			}
			// Clears whatever remains in the list after the two passes.
			this.scrollList.ClearList(true);
		}
	}

	/// <summary>
	/// Rebuilds the list with one pooled normal row per stage of the dungeon.
	/// </summary>
	protected virtual void SetDungeon()
	{
		this.ScrollClear();
		if (this.dungeon == null || this.dungeon.stages == null)
		{
			return;
		}
		for (int i = 0; i < this.dungeon.stages.Count; i++)
		{
			// A null from the pool skips that stage, so the list can end up with fewer rows than
			// the dungeon has stages.
			GameObject row = TWObjectPoolManager.GetInstance().GetPoolObject(Strings.PreFabPath.ItemDungeonNormalList);
			if (row == null)
			{
				continue;
			}
			UINormalStage uiStage = row.AddComponent<UINormalStage>();
			uiStage.Init(this.dungeon.stages[i], null);
			this.scrollList.AddItem(row);
		}
	}
}
