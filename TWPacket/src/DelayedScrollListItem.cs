/*
 * Wraps a list entry whose content is built late. Awake adds a UIListItemContainer with a fixed
 * item size. Start then, if a builder delegate was given, calls it, places the returned object at
 * this object's origin, rescans the container and refreshes the scroll list's camera. Use Create,
 * or call SetItemSize after Awake, because the container only exists once Awake has run.
 */
using System;
using UnityEngine;

public sealed class DelayedScrollListItem : MonoBehaviour
{
    private UIListItemContainer m_container = null;
    private Func<GameObject> m_itemGetDel  = null;

    /// <summary>
    /// 미리 로드하지 않고 부를때만 Load하는 아이템
    /// </summary>
    void Awake()
    {
        m_container = this.gameObject.AddComponent<UIListItemContainer>();
        m_container.staticItemSize = true;
    }

    void Start()
    {
        if (m_itemGetDel != null)
        {
            GameObject item = m_itemGetDel();

            item.transform.parent = this.transform;
            item.transform.localPosition = Vector3.zero;
            m_container.ScanChildren();
            m_container.GetScrollList().UpdateCamera();
        }
    }


    public static DelayedScrollListItem Create(string name, float width, float height)
    {
        return Create(name, width, height, null);
    }


    public static DelayedScrollListItem Create(string name, float width, float height, Func<GameObject> del)
    {
        GameObject go = new GameObject(name);
        // AddComponent runs Awake at once, so the container already exists when SetItemSize is
        // called on the next line.
        DelayedScrollListItem item = go.AddComponent<DelayedScrollListItem>();
        item.SetItemSize(width, height);
        item.SetItemGetDelegate(del);

        return item;
    }


    public void SetItemSize(float width, float height)
    {
        m_container.itemSize = new Vector2(width, height);
    }


    public void SetItemGetDelegate(Func<GameObject> del)
    {
        m_itemGetDel = del;
    }

    public UIListItemContainer GetItemContainer()
    {
        return m_container;
    }


    public void ReloadItem()
    {
        m_container.ScanChildren();
        m_container.GetScrollList().UpdateCamera();
    }
}
