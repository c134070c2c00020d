/*
 * Shows one summon ticket with no marks. SetItem clears the icon, stores the item and builds only
 * the picture, then sets layers and size. RefreshSprite draws unit, equipment and jewel tickets at
 * 0.75 of iconSize and adds a glow chosen from the ticket type. SetManagerIcon moves the item
 * sprite into or out of a SpriteManager with the summon material.
 */
using UnityEngine;

public class SummonIcon : ItemIcon
{
	public SummonIcon ()
	{
	}

	void Awake()
	{
	}

	public override void SetItem(TWElementSO item)
	{
		Clear();
		
		m_item = item;
		// A null item leaves the icon cleared with nothing drawn.
		if(m_item == null)
			return;
		
		RefreshSprite();
        	
        Util.SetSpriteLayer(this.gameObject, Game.modelessLayer);
        this.gameObject.layer = Game.modelessUILayer;
		SetLayer(this.gameObject.layer);
		this.SetSize( iconSize.x, iconSize.y );
	}
	
	public override void SetManagerIcon(SpriteManager sm)
	{
        // With no item sprite there is nothing to attach or detach; testing the field keeps
        // ItemSpriteObj from creating one.
        if (m_itemSprite == null)
            return;
   			
		SpriteRoot spriteItem = ItemSpriteObj.GetComponent<SpriteRoot>();	
		if(sm != null)
		{

			// The sprite is already in this manager, so nothing changes.
			if(spriteItem.Managed == true)
			{
				if(spriteItem.manager == sm)
					return;
			}

            MeshRenderer mr = spriteItem.gameObject.GetComponent<MeshRenderer>();
            MeshFilter mf = spriteItem.gameObject.GetComponent<MeshFilter>();
			spriteItem.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.SUMMON));
			spriteItem.manager = sm;
			spriteItem.Managed = true;
			
			SpriteMesh_Managed spm = sm.AddSprite(ItemSpriteObj);
            // After the sprite is registered with sm, the object's own MeshRenderer and MeshFilter
            // are removed.
            if (mr)
                DestroyImmediate(mr);
            if (mf)
                DestroyImmediate(mf);
		}
		else
		{
			if(spriteItem.Managed == false)
			{
				if(spriteItem.manager == null)
					return;
			}
			
			spriteItem.Managed = false;
			spriteItem.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.SUMMON));
		}
	}

	public override void RefreshSprite()
	{
        // Reading SpriteObj creates the item sprite when it is missing, so this returns only if
        // that object has no Sprite component.
        if (SpriteObj == null)
            return;
		SpriteObj.Hide(true);
		SpriteObj.gameObject.SetActive(false);
		if(m_item != null)
		{
			SpriteObj.gameObject.SetActive(true);
			SpriteObj.Hide(false);
			// Any other item type leaves the sprite active with nothing built into it by this
			// method.
			if(m_item as TWUnitTicketInstance)
			{
				bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.SUMMON, ItemSpriteObj.transform, ((int)((m_item as TWUnitTicketInstance).type)).ToString(), iconSize.x * ticketScale, iconSize.y * ticketScale);
                // The type modulo 5 picks the glow kind, e.g. type 12 gives kind 2.
                int nTicketKind = (int)((m_item as TWGoodsInstance).type) % 5;
                TPOIconCreater.miniCreateEffectGlowSprite((TPOIconCreater.GLOW_TYPE)nTicketKind, ItemSpriteObj.transform);
			}
			else if(m_item as TWEquipmentTicketInstance)
			{
				bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.SUMMON, ItemSpriteObj.transform, ((int)((m_item as TWEquipmentTicketInstance).type)).ToString(), iconSize.x * ticketScale, iconSize.y * ticketScale);
                int nTicketKind = (int)((m_item as TWGoodsInstance).type) % 5;
                TPOIconCreater.miniCreateEffectGlowSprite((TPOIconCreater.GLOW_TYPE)nTicketKind, ItemSpriteObj.transform);
			}
			else if(m_item as TWJewelTicketInstance)
			{
				bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.SUMMON, ItemSpriteObj.transform, ((int)((m_item as TWJewelTicketInstance).type)).ToString(), iconSize.x * ticketScale, iconSize.y * ticketScale);
                int nTicketKind = (int)((m_item as TWGoodsInstance).type) % 5;
                TPOIconCreater.miniCreateEffectGlowSprite((TPOIconCreater.GLOW_TYPE)nTicketKind, ItemSpriteObj.transform);
			}
		}
	}
}
