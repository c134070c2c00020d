/*
 * Builds an item icon from a frame prefab and a goods sprite, both parented under one GameObject.
 * Create makes the object and adds the component, whose Awake loads and attaches the frame; the
 * goods sprite appears only on SetItem or RefreshSprite. SetItem clears the icon, rebuilds the
 * sprite through TWGoodsTypeInstance, moves everything onto the modeless UI layers and reapplies
 * the stored size. Sizes are given against a 132×132 base, so SetSize scales both children by the
 * requested size divided by 132.
 */
using UnityEngine;
using System;
using GarsaTo;

/// <summary>
/// ScriptlessName: AssetIcon
/// Completed!!!
/// </summary>
/// <remarks>
/// this is the item icon used in Item inventory, item info, puting on equipment, etc.
/// Usage
/// AssetIcon icon = AssetIcon.Create(type, qty);
/// You can freely use SetSize(float x, float y) for setting size.
/// </remarks>
public sealed class AssetIcon : MonoBehaviour
{
	GameObject m_itemSprite;
	GameObject m_itemFrame;

	/// <summary>
	/// Base size; SetSize(66, 66) scales both children by 0.5.
	/// </summary>
	Vector2 iconSize = new Vector2(132.0f, 132.0f);
	
	TWGoodsType.Type type;
	int qty;

	public static AssetIcon Create(TWGoodsType.Type _type, int _qty)
	{
		GameObject GO = new GameObject("Asset Icon");
		// AddComponent runs Awake immediately, so the frame already exists when type and qty are
		// assigned.
		AssetIcon instance = GO.AddComponent<AssetIcon>();
		instance.type = _type;
		instance.qty = _qty;
		
		return instance;
	}

	// Use this for initialization
	void Awake()
	{
		GameObject GO =
			(GameObject)Game.contents.Load("Prefabs/AssetIconFrame", typeof(GameObject));
		
		GameObject newGo = GameObject.Instantiate(GO) as GameObject;
		m_itemFrame = newGo;

		newGo.name = "Frame";
		newGo.transform.parent = this.transform;
		newGo.transform.localPosition = Vector3.zero;
	}

	// set size with width and height
	public void SetSize(float x, float y)
	{
		// Stored even if the children do not exist yet, so SetItem can reapply it.
		iconSize = new Vector2(x, y);
		if (m_itemSprite != null) {
			m_itemSprite.transform.localScale = new Vector3( x / 132.0f, y / 132.0f, 1 );
		}
		if (m_itemFrame != null) {
			m_itemFrame.transform.localScale = new Vector3 (x / 132.0f, y / 132.0f, 1);
		}
	}

	public void SetItem(TWGoodsType.Type _type, int _qty)
	{
		// Clear resets iconSize to 132×132, so a SetSize made before SetItem is lost; call SetSize
		// after SetItem.
		Clear ();

		type = _type;
		qty = _qty;
		RefreshSprite();

		// Sprites get the modeless sprite layer, and then the object and all of its children,
		// inactive ones included, get the modeless UI layer.
		Util.SetSpriteLayer(this.gameObject, Game.modelessLayer);
		this.gameObject.layer = Game.modelessUILayer;
		SetLayer( this.gameObject.layer );

		SetSize (iconSize.x, iconSize.y);
	}

	public void RefreshSprite()
	{
		if (m_itemSprite != null) {
			GameObject.DestroyImmediate(m_itemSprite);
		}
		m_itemSprite = null;

		m_itemSprite = TWGoodsTypeInstance.CreateGoodsIcon (type, 
		                                                TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM,
		                                                0, 0f, 0f, false);

		m_itemSprite.transform.parent = this.transform;
		// Sits at z = -2 relative to the frame, which is at 0.
		m_itemSprite.transform.localPosition = new Vector3(0, 0, -2f);
	}

	public void Clear()
	{
		if (m_itemSprite != null) {
			GameObject.DestroyImmediate(m_itemSprite);
		}

		// The frame is kept; only the sprite and the stored values are reset.
		iconSize = new Vector2 (132.0f, 132.0f);
		type = default(TWGoodsType.Type);
		qty = 0;
	}

	public void SetLayer( int layer )
	{
		var layerRelatedObj = gameObject;
		layerRelatedObj.layer = layer;

		// The result includes this object's own Transform, so the root is assigned twice.
		var children = gameObject.GetComponentsInChildren<Transform>( true );
		foreach( var child in children  )
		{
			child.gameObject.layer = layer;
		}
	}

	public void SetLayer( string layerName )
	{
		var layerRelatedObj = gameObject;
		layerRelatedObj.layer = LayerMask.NameToLayer( layerName );
		
		var children = gameObject.GetComponentsInChildren<Transform>( true );
		foreach( var child in children  )
		{
			child.gameObject.layer = LayerMask.NameToLayer( layerName );
		}
	}

	public void SetHidden( bool bHide )
	{
		// Inactive children are included, so a hidden state also applies to objects that are
		// activated later.
		SpriteRoot[] sprite = gameObject.GetComponentsInChildren<SpriteRoot> (true);
		foreach (SpriteRoot s in sprite) {
			s.Hide (bHide);
		}


		SpriteText[] text = gameObject.GetComponentsInChildren<SpriteText> (true);
		foreach( SpriteText t in text )
		{
			t.Hide (bHide);
		}
	}
}
