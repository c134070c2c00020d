/*
 * Shrinks this object as it moves sideways, so list items get smaller the farther they sit from
 * world x = 0. The scale is recomputed only on frames when the local position has changed since
 * the last check.
 */
using System;
using UnityEngine;

public sealed class UIListItemContainerScale : MonoBehaviour
{
	private Vector3 prevPosition;

	public int itemsInView;

	public UIListItemContainerScale()
	{
	}

	private void Start()
	{
		this.prevPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
	}

	private void Update()
	{
		if (!this.prevPosition.Equals(base.transform.localPosition))
		{
			UIListItemContainer component = base.GetComponent<UIListItemContainer>();
			this.prevPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
			// X and y share one factor, 1 − |world x| / (item width × itemsInView), and z stays 1.
			// For example, width 100, itemsInView 3 and x = ±150 give 1 − 150/300 = 0.5.
			base.transform.localScale = new Vector3(1f - Mathf.Abs(base.transform.position.x) / (component.itemSize.x * (float)this.itemsInView), 1f - Mathf.Abs(base.transform.position.x) / (component.itemSize.x * (float)this.itemsInView), 1f);
		}
	}
}
