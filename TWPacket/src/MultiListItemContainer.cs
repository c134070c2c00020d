/*
 * Groups several AbstractListItemContainer children into one row of a scroll list. init gives each
 * child an overall index of row times child count plus its position, so row 2 with 3 children
 * gives 6, 7 and 8. It also links each child to the list and to this row. update hands out the
 * data in order and passes null to children beyond the array's end. OnDestroy calls each child's
 * destroy before its own teardown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiListItemContainer : UIListItemContainer {
	
	private List<AbstractListItemContainer> itemList;
	
	public void init(UIScrollList parent, int row)
	{
		itemList = new List<AbstractListItemContainer>();
		
		for ( int i = 0; i < transform.childCount; ++i )
		{
			AbstractListItemContainer listItem = transform.GetChild(i).GetComponent<AbstractListItemContainer>();
			listItem.init( row * transform.childCount + i );
            listItem.ParentList = parent;
			listItem.ParentContainer = this;
			itemList.Add(listItem);
		}
	}
	
	public override void OnDestroy(){
		foreach ( AbstractListItemContainer item in itemList )
		{
			item.destroy();
		}
		itemList.Clear();
		itemList = null;
		base.OnDestroy();
	}
	
	public void update(IListData[] datas)
	{
		for ( int i = 0; i < itemList.Count; ++i )
		{
			AbstractListItemContainer item = itemList[i];
			if ( i < datas.Length )
				item.update( datas[i] );
			else
				item.update( null );

			ScanChildren();
		}
	}

}
