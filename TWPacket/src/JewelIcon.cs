/*
 * Shows one jewel item. SetItem clears the icon and keeps the jewel cast and the base item. It
 * turns on the jewel-level mark, then builds the picture and the "Lv." text before setting layers
 * and size. SetManagerIcon moves the item sprite into or out of a SpriteManager with the jewel
 * material. SetJewelSprite lets other code draw a jewel picture onto any given object.
 */
using UnityEngine;

public class JewelIcon : ItemIcon
{
    private TWJewelInstance m_jewel = null;
    public JewelIcon()
    {
    }
    void Awake()
    {
    }
    public override void SetItem(TWElementSO item)
    {
        Clear();
        m_jewel = item as TWJewelInstance;
        // Set even for a non-jewel item; after the early return that item leaves the icon empty.
        m_item = item;
        if (m_jewel == null)
            return;

        MarkJewelLv(true);
        RefreshSprite();
        RefreshSpec();

        Util.SetSpriteLayer(this.gameObject, Game.modelessLayer);
        this.gameObject.layer = Game.modelessUILayer;
        SetLayer(this.gameObject.layer);
        this.SetSize(iconSize.x, iconSize.y);
    }
    public override void SetManagerIcon(SpriteManager sm)
    {
        if (m_itemSprite == null)
            return;

        SpriteRoot spriteItem = ItemSpriteObj.GetComponent<SpriteRoot>();
        // With a manager, nothing changes if sm already manages the sprite. Otherwise the material
        // is set, the sprite is registered with sm, and its own MeshRenderer and MeshFilter are
        // destroyed.
        if (sm != null)
        {
            if (spriteItem.Managed == true)
            {
                if (spriteItem.manager == sm)
                    return;
            }

            MeshRenderer mr = spriteItem.gameObject.GetComponent<MeshRenderer>();
            MeshFilter mf = spriteItem.gameObject.GetComponent<MeshFilter>();
            spriteItem.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.JEWEL));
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
            // Without a manager, there is nothing to undo when the sprite is unmanaged and has no
            // manager; otherwise it is marked unmanaged and its material is reset.
            if (spriteItem.Managed == false)
            {
                if (spriteItem.manager == null)
                    return;
            }

            spriteItem.Managed = false;
            spriteItem.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.JEWEL));
        }
    }
    public override void RefreshSprite()
    {
        if (SpriteObj == null)
            return;
        SpriteObj.Hide(true);
        SpriteObj.gameObject.SetActive(false);
        if (m_jewel != null)
        {
            SpriteObj.gameObject.SetActive(true);
            SpriteObj.Hide(false);
            // Drawn at 0.75 of iconSize, e.g. 99x99 for the default 132.
            bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.JEWEL, SpriteObj.transform, ((m_jewel.rsc_id)).ToString(), iconSize.x * JewelScale, iconSize.y * JewelScale);
        }
    }

    public static void SetJewelSprite(GameObject sprite, TWJewelInstance jewel, float width, float height)
    {
        // A null jewel hides the given object instead of drawing on it.
        if (jewel == null)
        {
            sprite.gameObject.SetActive(false);
            return;
        }

        sprite.gameObject.SetActive(true);
        bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.JEWEL, sprite.transform, (jewel.rsc_id).ToString(), width, height);
    }
}
