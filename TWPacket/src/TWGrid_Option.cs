/*
 * Lays option items out on a grid centred on this transform. Init sets the column width from the
 * total width and the column count. AddItem then parents each item and places it by its column and
 * row.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class TWGrid_Option : MonoBehaviour
{
    private int itemWidth;
    public int itemWidthSize;
    public int itemHeightSize;

    public List<Option_ToggleListItemNormal> itemList = new List<Option_ToggleListItemNormal>();

	public void Init(int widthCnt)
    {
        itemList.Clear();
        itemWidth = itemWidthSize / widthCnt;
    }

	public void AddItem(Option_ToggleListItemNormal item, int x_index, int y_index, int totalCnt_x, int totalCnt_y)
    {
        item.transform.parent = transform;
        item.transform.localPosition = new Vector3(0,0,-5);
        // Integer math: with a width of 100 and 3 columns, x starts at 50 - 150 = -100, giving
        // -100, 0 and 100. y counts down from the top row in the same way.
        float x_startPos = itemWidth / 2 - (itemWidth * totalCnt_x)  /2;
        float y_startPos = itemHeightSize / 2 + (itemHeightSize * totalCnt_y) / 2;
        item.transform.localPosition = new Vector3(x_startPos + (itemWidth * x_index), y_startPos - (itemHeightSize * y_index), item.transform.localPosition.z);

        itemList.Add(item);
    }

    public void Destory()
    {
        for(int i=0; i<itemList.Count; i++)
        {
            itemList[i].Destroy();
            Destroy(itemList[i]);
        }
    }

    public Option_ToggleListItemNormal GetItem(int index)
    {
        if (itemList != null)
            if (index >= 0)
                if (index < itemList.Count)
                    return itemList[index];

        return null;
    }

}
