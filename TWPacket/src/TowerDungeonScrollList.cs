/*
 * Rebuilds a Unity scroll list showing the tower dungeon's floors. SetList first returns pooled
 * row objects and empties the list, then SetStage gathers the tower stages and CreateList builds
 * the rows: a top header, one row per stage in reverse order, and a closing row at the bottom.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TowerDungeonScrollList : MonoBehaviour {

public UIScrollList m_floorScrollList;
public List<GarsaTo.Stage> m_stageList;

public void SetList()
{
    m_floorScrollList = gameObject.GetComponent<UIScrollList>();

    // Each existing row hands back its pooled objects before ClearList removes the rows; rows that
    // are not TowerFloorSlotListItemContainer are skipped.
    for (int i = (int)(m_floorScrollList.Count - 1); i >= 0; i--)
    {
        TowerFloorSlotListItemContainer item = m_floorScrollList.GetItem(i) as TowerFloorSlotListItemContainer;

        if (item != null)
            item.ReleasePoolingObj();
    }
    m_floorScrollList.ClearList(true);

    // A fresh list on each call keeps stages from piling up when SetList runs again.
    m_stageList = new List<GarsaTo.Stage>();

    // 층 정보를 저장한다.
    SetStage();

    CreateList();
}

private void CreateList()
{
    if (m_stageList == null)
        return;

    // Starts one past the end and is decremented after the header, so the first floor row reads
    // the last stage. With 3 stages the rows are header, stages[2], [1], [0], then the closing
    // row.
    int indexStage = m_stageList.Count;

    // The inclusive bound Count+1 gives Count+2 rows in all; the closing row ends the loop with
    // break.
    for (int count = 0; count <= m_stageList.Count + 1; count++)
    {
        if (count == 0)
        {
            GameObject OpenTopListItemContainer = GameObject.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeonTopListItemContainer", typeof(GameObject))) as GameObject;
            TowerFloorSlotListItemContainer OpenTopListTowerFloorSlotListItem = OpenTopListItemContainer.GetComponent<TowerFloorSlotListItemContainer>();

            // The header row gets position 0 and no stage.
            OpenTopListTowerFloorSlotListItem.InitData(count, null);
            m_floorScrollList.AddItem(OpenTopListItemContainer);
        }
        else if (count == m_stageList.Count + 1)
        {
            GameObject OpenListOpenItemContainer = GameObject.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeon01ListItemContainer", typeof(GameObject))) as GameObject;
            m_floorScrollList.AddItem(OpenListOpenItemContainer);
            break;
        }
        else
        {
            GarsaTo.Stage stage = m_stageList[indexStage];

            GameObject itemContainer = GameObject.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeonListItemContainer", typeof(GameObject))) as GameObject;
            TowerFloorSlotListItemContainer floorSlotListItem = itemContainer.GetComponent<TowerFloorSlotListItemContainer>();

            floorSlotListItem.InitData(count, stage);
            m_floorScrollList.AddItem(itemContainer);
        }
        indexStage--;
    }
}

/// <summary>
/// The tower's floors: the stages of every tower-category dungeon, lowest floor first, as
/// CreateList expects (it walks the list from the end so the top floor is the first row).
/// </summary>
private void SetStage()
{
    // The category is picked by the TOWER enum value used as an index.
    DungeonCategory category = Game.dungeonSet.categoryList[(int)GarsaTo.Dungeon.DUNGEON_CATEGORY.TOWER];
    foreach (GarsaTo.Dungeon dungeon in category.dungeons)
    {
        if (dungeon.stages == null)
            continue;

        m_stageList.AddRange(dungeon.stages);
    }
}
}
