/*
 * Shows one equipment item as an icon. SetItem clears the icon and keeps the item both as an
 * equipment instance and as the base m_item. It turns on the power-up, socket and condition marks,
 * then rebuilds the sockets, the sprite and the spec text before setting layers and size.
 * SetManagerIcon moves the item sprite into or out of a SpriteManager with the equipment material.
 * RefreshSprite builds the picture from the equipment type number.
 */
using UnityEngine;

public class EquipmentIcon : ItemIcon
{
    TWEquipmentInstance m_equip = null;

    public EquipmentIcon()
    {
    }

    void Awake()
    {
    }

    public override void SetItem(TWElementSO item)
    {
        Clear();
        // m_item is set even for a non-equipment item, so GetItem still returns it, but the early
        // return leaves the icon empty.
        m_equip = item as TWEquipmentInstance;
        m_item = item;
        if (m_equip == null)
            return;

        MarkPowerupLv(true);
        MarkSocket(true);
        MarkCondition(true);
        RefreshSocket();
        RefreshSprite();
        RefreshSpec();

        Util.SetSpriteLayer(this.gameObject, Game.modelessLayer);
        this.gameObject.layer = Game.modelessUILayer;
        SetLayer(this.gameObject.layer);
        this.SetSize(iconSize.x, iconSize.y);
    }

    public override void SetManagerIcon(SpriteManager sm)
    {
        // With no item sprite there is nothing to move; testing the field keeps ItemSpriteObj from
        // creating one.
        if (m_itemSprite == null)
            return;
        SpriteRoot spriteItem = ItemSpriteObj.GetComponent<SpriteRoot>();
        if (sm != null)
        {

            // With a manager, nothing changes if sm already manages the sprite. Otherwise the
            // material is set, the sprite is registered with sm, and its own MeshRenderer and
            // MeshFilter are destroyed immediately.
            if (spriteItem.Managed == true)
            {
                if (spriteItem.manager == sm)
                    return;
            }
            MeshRenderer mr = spriteItem.gameObject.GetComponent<MeshRenderer>();
            MeshFilter mf = spriteItem.gameObject.GetComponent<MeshFilter>();
            spriteItem.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.EQUIP_ITEM));
            spriteItem.manager = sm;
            spriteItem.Managed = true;

            SpriteMesh_Managed spm = sm.AddSprite(ItemSpriteObj);
            if (mr)
                DestroyImmediate(mr);
            if (mf)
                DestroyImmediate(mf);
        }
        else
        {
            // Without a manager, it returns when the sprite is already unmanaged and has no
            // manager; otherwise it clears Managed and resets the material.
            if (spriteItem.Managed == false)
            {
                if (spriteItem.manager == null)
                    return;
            }

            spriteItem.Managed = false;
            spriteItem.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.EQUIP_ITEM));
        }
    }

    public override void RefreshSprite()
    {
        if (SpriteObj == null)
            return;
        SpriteObj.Hide(true);
        SpriteObj.gameObject.SetActive(false);
        if (m_equip != null)
        {
            SpriteObj.gameObject.SetActive(true);
            SpriteObj.Hide(false);
            // Drawn at full iconSize, e.g. 132x132, unlike the 0.75 scale that jewels use.
            bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.EQUIP_ITEM, SpriteObj.transform, ((int)(m_equip.rsc_info.type)).ToString(), iconSize.x, iconSize.y);
        }
    }
}
