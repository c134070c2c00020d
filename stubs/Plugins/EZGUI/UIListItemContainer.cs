using UnityEngine;

// Stand-in for EZ GUI's UIListItemContainer: a list item made of child controls and texts. It finds
// its children by name, keeps its data and caption, and tells its list when it is tapped. On a
// placeholder (a prefab that isn't written) an element is made blank of the class the caller casts
// it to (`as UIButton`), else as a plain sprite.
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	// Size of the item in the list; with staticItemSize it is not recomputed from the children.
	public Vector2 itemSize;

	public bool staticItemSize;

	// The list the item is in (set by UIScrollList when it is added).
	public UIScrollList list;

	protected int m_index;

	protected bool m_controlIsEnabled = true;

	protected object m_data;

	protected string m_text = string.Empty;

	protected EZInputDelegate inputDelegate;

	protected EZValueChangedDelegate changeDelegate;

	public int Index
	{
		get { return m_index; }
		set { m_index = value; }
	}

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

	public string Text
	{
		get { return m_text; }
		set { m_text = value ?? string.Empty; }
	}

	public virtual void Start()
	{
		ScanChildren();
	}

	public virtual void OnDestroy()
	{
		if (list != null)
		{
			list.RemoveItem(this, false);
			list = null;
		}
	}

	// Takes note of the child controls; the lookups below search the children each time.
	public void ScanChildren()
	{
	}

	public void UpdateCamera()
	{
	}

	// Fits the item's collider to its children; nothing collides here.
	public void UpdateCollider()
	{
	}

	public UIScrollList GetScrollList()
	{
		return list;
	}

	// The sprite or control on the child of this name.
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public SpriteRoot GetElement(string elementName)
	{
		Transform t = FindChild(transform, elementName);
		if (t == null)
		{
			return null;
		}
		System.Type cast = CallSite.CastTarget(typeof(UIListItemContainer).Assembly, typeof(SpriteRoot));
		SpriteRoot element = cast == null ? null : t.GetComponent(cast) as SpriteRoot;
		return element != null ? element : t.GetComponent<SpriteRoot>();
	}

	// The text on the child of this name.
	public SpriteText GetTextElement(string elementName)
	{
		Transform t = FindChild(transform, elementName);
		return t == null ? null : t.GetComponent<SpriteText>();
	}

	protected static Transform FindChild(Transform root, string childName)
	{
		Transform found = FindDescendant(root, childName);
		return found != null ? found : root.Find(childName);
	}

	protected static Transform FindDescendant(Transform root, string childName)
	{
		for (int i = 0; i < root.childCount; ++i)
		{
			Transform child = root.GetChild(i);
			if (child.name == childName)
			{
				return child;
			}
			Transform found = FindDescendant(child, childName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// The client's hook: stops the emoticon animations of the dynamic labels in this item (their StopAni).
	public void StopEmoticonAniFromDynamicLabel()
	{
		gameObject.BroadcastMessage("StopAni", null, SendMessageOptions.DontRequireReceiver);
	}

	// Puts an object under this item, as one of its children.
	public void MakeChild(GameObject go)
	{
		if (go != null)
		{
			go.transform.parent = transform;
		}
	}

	// Takes an object out of this item.
	public void RemoveChild(GameObject go)
	{
		if (go != null && go.transform.parent == transform)
		{
			go.transform.parent = null;
		}
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	// Presses the item as a finger does (PRESS, RELEASE, TAP); false when it is disabled or inactive.
	public bool Tap()
	{
		if (!m_controlIsEnabled || !gameObject.activeInHierarchy)
		{
			return false;
		}
		POINTER_INFO.INPUT_EVENT[] events = { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.RELEASE, POINTER_INFO.INPUT_EVENT.TAP };
		foreach (POINTER_INFO.INPUT_EVENT evt in events)
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = evt;
			ptr.targetObj = this;
			OnInput(ref ptr);
		}
		return true;
	}

	// The input delegate first; a tap then selects the item in its list and calls the value-changed delegate.
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled)
		{
			return;
		}
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (list != null)
			{
				list.DidSelect(this);
			}
			if (changeDelegate != null)
			{
				changeDelegate(this);
			}
		}
	}
}
