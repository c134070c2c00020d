using System.Collections.Generic;
using UnityEngine;

// Stand-in for EZ GUI's UIScrollList: a list of items (IUIListObject) that scrolls. It keeps its items
// in order, adds, removes and clears them and counts them; scrolling moves at once to its end.
// Selecting an item (a tap on it) invokes methodToInvokeOnSelect on scriptWithMethodToInvoke. A list
// made on a placeholder (a prefab that isn't written) shows the screen's size, and an item created from
// a placeholder prefab that holds none is made blank of the class the caller casts it to.
public class UIScrollList : MonoBehaviour, IUIObject
{
	public enum ORIENTATION
	{
		HORIZONTAL,
		VERTICAL
	}

	public enum DIRECTION
	{
		TtoB_LtoR,
		BtoT_RtoL
	}

	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;

	public DIRECTION direction = DIRECTION.TtoB_LtoR;

	// Size of the visible window, in world units.
	public Vector2 viewableArea;

	public float itemSpacing;

	public bool clipContents = true;

	public bool clipWhenMoving;

	public bool touchScroll = true;

	public bool repositionOnEnable = true;

	public bool blockInputWhileEasing;

	public float dragThreshold = 0.5f;

	public float scrollDecelCoef = 0.04f;

	public Vector2 knobSize;

	// The client's slider settings (UISlider_Custom).
	public float CustomSliderSize;

	public Vector2 sliderOffeset;

	// The list this list lies in, if any (a page of a paged list).
	public UIScrollList parentScroll;

	public MonoBehaviour scriptWithMethodToInvoke;

	public string methodToInvokeOnSelect = string.Empty;

	protected List<IUIListObject> items = new List<IUIListObject>();

	protected float m_scrollPos;

	protected bool m_controlIsEnabled = true;

	protected object m_data;

	protected IUIListObject selectedItem;

	protected EZInputDelegate inputDelegate;

	protected EZValueChangedDelegate dragScrollDelegate;

	protected EZValueChangedDelegate sliderDragDelegate;

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public object Data
	{
		get { return m_data; }
		set { m_data = value; }
	}

	protected void Awake()
	{
		if (gameObject.m_placeholder && viewableArea == Vector2.zero)
		{
			viewableArea = new Vector2(Screen.width, Screen.height);
		}
	}

	public int Count
	{
		get { return items.Count; }
	}

	// 0 shows the first items, 1 the last.
	public float ScrollPosition
	{
		get { return m_scrollPos; }
		set { m_scrollPos = value; }
	}

	// How far the items reach beyond the visible window, in world units.
	public float UnviewableArea
	{
		get
		{
			float view = orientation == ORIENTATION.HORIZONTAL ? viewableArea.x : viewableArea.y;
			return Mathf.Max(0f, ContentExtent() - view);
		}
	}

	protected float ContentExtent()
	{
		float extent = 0f;
		for (int i = 0; i < items.Count; ++i)
		{
			Vector2 size = ItemSize(items[i]);
			extent += orientation == ORIENTATION.HORIZONTAL ? size.x : size.y;
			if (i > 0)
			{
				extent += itemSpacing;
			}
		}
		return extent;
	}

	protected static Vector2 ItemSize(IUIListObject item)
	{
		UIListItemContainer container = item as UIListItemContainer;
		if (container != null)
		{
			return container.itemSize;
		}
		SpriteRoot sprite = item as SpriteRoot;
		if (sprite != null)
		{
			return new Vector2(sprite.width, sprite.height);
		}
		return Vector2.zero;
	}

	// Whether the items do not fit into the visible window.
	public bool IsListScroll()
	{
		return UnviewableArea > 0f;
	}

	// Adds the list item on the given object at the end of the list.
	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = FindListObject(itemGO);
		if (item != null)
		{
			AddItem(item);
		}
	}

	public void AddItem(IUIListObject item)
	{
		if (item == null)
		{
			return;
		}
		items.Add(item);
		Adopt(item);
		RenumberItems();
	}

	// Makes a copy of the prefab and adds it at the end of the list; returns the new item.
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public IUIListObject CreateItem(GameObject prefab)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject go = Instantiate(prefab);
		System.Type cast = CallSite.CastTarget(typeof(UIScrollList).Assembly, typeof(Component));
		IUIListObject item = (cast != null && typeof(IUIListObject).IsAssignableFrom(cast) ? go.GetComponent(cast) as IUIListObject : null) ?? FindListObject(go);
		AddItem(item);
		return item;
	}

	protected static IUIListObject FindListObject(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			IUIListObject item = c as IUIListObject;
			if (item != null)
			{
				return item;
			}
		}
		return go.GetComponent<UIListItemContainer>();
	}

	protected void Adopt(IUIListObject item)
	{
		UIListItemContainer container = item as UIListItemContainer;
		if (container != null)
		{
			container.list = this;
		}
		UIListButton button = item as UIListButton;
		if (button != null)
		{
			button.list = this;
		}
		if (item.gameObject != null)
		{
			item.gameObject.transform.parent = transform;
		}
	}

	protected void RenumberItems()
	{
		for (int i = 0; i < items.Count; ++i)
		{
			items[i].Index = i;
		}
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return null;
		}
		return items[index];
	}

	// Removes the item at index; destroyItem also destroys its object.
	public void RemoveItem(int index, bool destroyItem)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (selectedItem == item)
		{
			selectedItem = null;
		}
		RenumberItems();
		if (destroyItem && item.gameObject != null)
		{
			Destroy(item.gameObject);
		}
	}

	public void RemoveItem(IUIListObject item, bool destroy)
	{
		RemoveItem(items.IndexOf(item), destroy);
	}

	// Empties the list; destroy also destroys the items' objects.
	public void ClearList(bool destroy)
	{
		while (items.Count > 0)
		{
			RemoveItem(items.Count - 1, destroy);
		}
		m_scrollPos = 0f;
	}

	// Lays the items out again after a change of their sizes.
	public void RepositionItems()
	{
		RenumberItems();
	}

	public void UpdateCamera()
	{
	}

	// Does the setup the list does on its first frame.
	public void ForcedStart()
	{
		RenumberItems();
	}

	public void ScrollListTo(float pos)
	{
		m_scrollPos = pos;
	}

	public void ScrollListTo(float pos, float scrollTime, EZAnimation.EASING_TYPE easing)
	{
		m_scrollPos = pos;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		if (items.Count <= 1)
		{
			m_scrollPos = 0f;
			return;
		}
		m_scrollPos = Mathf.Clamp01(index / (float)(items.Count - 1));
	}

	public void ScrollToItem(int index)
	{
		ScrollToItem(index, 0f);
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		ScrollToItem(items.IndexOf(item), scrollTime);
	}

	// Called by an item of this list when it is tapped.
	public void DidSelect(IUIListObject item)
	{
		UIListItem previous = selectedItem as UIListItem;
		if (previous != null)
		{
			previous.selected = false;
		}
		selectedItem = item;
		UIListItem current = item as UIListItem;
		if (current != null)
		{
			current.selected = true;
		}
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvokeOnSelect))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0f);
		}
	}

	// The client's hooks: called while the list is dragged, and while its slider is dragged.
	public void SetInputDrageScroll(EZValueChangedDelegate del)
	{
		dragScrollDelegate = del;
	}

	public void SetInputDragSliderDrag(EZValueChangedDelegate del)
	{
		sliderDragDelegate = del;
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void OnInput(ref POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled)
		{
			return;
		}
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && dragScrollDelegate != null)
		{
			dragScrollDelegate(this);
		}
	}
}
