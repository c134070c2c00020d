/*
 * Shows one stage row in a special dungeon list and routes its selection. init caches the row's
 * marks and wires the button, and update binds a SpecialDungeonListData and sets the clear,
 * ready/lock and selection marks. A tap clears the selection mark on every sibling row before
 * marking this one. The chosen data then goes to whichever of the equipment or jewel dungeon popup
 * states is stacked, checked in that order.
 */
using UnityEngine;
using GarsaTo;

public class SpecialDungeonListData : IListData
{
    public Stage stage;
    public int idx; 
}

public class SpecialDungeonListItemContainer : AbstractListItemContainer
{
    public SpecialDungeonListData Data
    {
        get { return m_data; }
    }

    SpecialDungeonListData m_data = null;


    SpriteText dungeonName = null;
    GameObject readyObj = null;
    GameObject lockObj = null;
    GameObject clearObj = null;
    GameObject selectObj = null;
    Transform bossIconTrans = null;

    public override void init(int id)
    {
        base.init(id);
        // The divider line is hidden only on the first row (id 0).
        transform.Find("Line").gameObject.SetActive(id == 0 ? false : true);

        dungeonName = transform.Find("Text").GetComponent<SpriteText>();
        readyObj = transform.Find("Ready").gameObject;
        lockObj = transform.Find("locked").gameObject;
        clearObj = transform.Find("Cleared").gameObject;
        selectObj = transform.Find("Select").gameObject;
        bossIconTrans = transform.Find("BossIcon");

        UIButton button = transform.Find("Button").GetComponent<UIButton>();
        button.SetInputDelegate(OnClickButton);

        // The cheat button in the prefab is always hidden.
        transform.Find("CheatBtn").gameObject.SetActive(false);
    }

    /// <summary>
    /// Binds the row to a stage; null data hides it. An opened stage shows ready, any other the
    /// lock, and a cleared one its clear mark. The selection starts cleared.
    /// </summary>
    public override void update(IListData data = null)
    {
        m_data = data as SpecialDungeonListData;
        if (m_data == null || m_data.stage == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        clearObj.SetActive(m_data.stage.ClearStage);
        SetReadyState(m_data.stage.Opened);
        selectObj.SetActive(false);
    }

    // 스택팝업들 사라질때 호출
    public void ClearSelectedButton()
    {
        selectObj.SetActive(false);
    }

    public bool IsSelected
    {
        get { return selectObj.activeSelf; }
    }

	public bool IsStageCleared
	{ 
		// A row with no data bound counts as cleared.
		get { if (m_data != null) return m_data.stage.ClearStage; else return true; }
	}
	
	/// <summary>
	/// Keeps lock and ready mutually exclusive: true shows ready, false shows the lock.
	/// </summary>
	public void SetReadyState(bool bOn){
		lockObj.SetActive(!bOn);
		readyObj.SetActive(bOn);
	}

    public void OnClickButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
            return;

		// An uncleared stage is refused unless it shows ready; a cleared stage can be selected
		// whatever its ready mark shows.
		if (m_data.stage.ClearStage == false) {
			if (readyObj.activeSelf == false) {
				GameUI.ToastPopupMessegeWithTextID("Common_LockStage");
				return;
			}
		}
		
        // Passing true includes inactive rows, so rows hidden by a shorter list also lose their
        // mark.
        foreach (SpecialDungeonListItemContainer item in ParentList.GetComponentsInChildren<SpecialDungeonListItemContainer>(true))
        {
            item.ClearSelectedButton();
        }
        selectObj.SetActive(true);

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI))
        {
            EquipmentDungeonPopupState state = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI) as EquipmentDungeonPopupState);
            state.SelectDungeon(m_data);
        }
        else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI))
        {
            JewelDungeonPopupState state = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI) as JewelDungeonPopupState);
            state.SelectDungeon(m_data);
        }
    }

	/// <summary>
	/// Toggles only the ready mark and leaves the lock and clear marks as they are; since
	/// OnClickButton reads the ready mark, this also decides whether an uncleared stage can be
	/// selected.
	/// </summary>
	public void SetClear(bool bOn)
	{
		readyObj.SetActive(bOn);
	}

    private void OnUnlockButton(ref POINTER_INFO info)
    {
    }

}
