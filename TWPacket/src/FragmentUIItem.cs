using UnityEngine;

/// <summary>
/// A unit-fragment tile of FragmentUIItemList: shows the unit the fragments make and what they
/// cost. Its child objects are looked up by name each time SetItemInfo runs.
/// </summary>
public sealed class FragmentUIItem : MonoBehaviour
{
	GameObject fragmentItemPrefab = null;
	StoreHouseItem m_ItemInfo = null;

	public void SetItemInfo(GameObject obj, ref StoreHouseItem itemInfo)
	{
		fragmentItemPrefab = obj;
		m_ItemInfo = itemInfo;
		if (m_ItemInfo == null)
			return;

		Transform title = fragmentItemPrefab.transform.Find("Text_Title");
		if (title != null && m_ItemInfo.unitinfo != null)
			title.gameObject.GetComponent<SpriteText>().Text = m_ItemInfo.unitinfo.name;

		Transform sub = fragmentItemPrefab.transform.Find("Text_Sub");
		if (sub != null)
			sub.gameObject.GetComponent<SpriteText>().Text = m_ItemInfo.cost.ToString();
	}

	/// <summary>
	/// Destroys the tile's object; FragmentUIItemList calls it when it empties its list.
	/// </summary>
	public void Destroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
