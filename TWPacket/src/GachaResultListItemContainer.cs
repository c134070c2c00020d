/*
 * Holds up to five reward slots of a gacha result row, filled one at a time by Add into children
 * named "0" to "4". Each Add attaches a unit or item icon to the next child, lays an invisible
 * tappable button over it with the element as Data, and advances the count. init sets the count
 * back to zero. A tap opens the info popup only for unit rewards.
 */
using UnityEngine;

public class GachaResultListItemContainer : UIListItemContainer
{
    /// <summary>
    /// Number of filled slots, which is also the name of the next child to use.
    /// </summary>
    int insertCount = 0;
	
	public void init()
	{
        insertCount = 0;
	}

    public int ItemCount
    {
        get { return insertCount; }
    }

    /// <summary>
    /// Calls after the fifth slot are ignored; after three adds, for example, the next element goes
    /// into child "3".
    /// </summary>
    public void Add(TWElementSO elim)
    {
        if (ItemCount >= 5)
            return;

        GameObject item = transform.Find(ItemCount.ToString()).gameObject;

        if (elim is TWUnitInstance)
        {
            TWUnitInstance instance = elim as TWUnitInstance;

            UnitIcon icon = item.AddComponent<UnitIcon>();
            icon.SetUseObjectPool( false );
            icon.SetUnit(instance);
            icon.SetSize(126, 126);
            icon.MarkUnitQuality(true);
            icon.MarkUnitLv(true);
            icon.MarkPowerupLv(true);

			// Tier 4 and above gets the higher-reward effect. Each of its particle systems that is
			// already playing is stopped and cleared, and the rest are started.
			if ( instance.rsc_master.tier >= 4 )
            {
                GameObject effect = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/UIEffect/Higher_Item_Reward", typeof(GameObject)));
                effect.transform.parent = icon.transform;
                effect.transform.localPosition = new Vector3(0, 0, 0);
                ParticleSystem[] effects = effect.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem fx in effects)
                {
                    if (fx.isPlaying)
                    {
                        fx.Stop();
                        fx.Clear();
                    }
                    else
                        fx.Play();
                }
            }
        }
        else if ( elim is TWEquipmentInstance )
        {
            TWEquipmentInstance instance = elim as TWEquipmentInstance;

            ItemIcon icon = item.AddComponent<ItemIcon>();
            icon.SetUseObjectPool( false );
            icon.SetItem(instance);
            icon.SetSize(126, 126);
            icon.MarkPowerupLv(true);
            icon.MarkSocket(true);
        }
		else if ( elim is TWJewelInstance )
		{
			TWJewelInstance instance = elim as TWJewelInstance;
			
			ItemIcon icon = item.AddComponent<ItemIcon>();
			icon.SetUseObjectPool( false );
			icon.SetItem(instance);
			icon.SetSize(126, 126);
			icon.MarkJewelLv(true);
		}

        // The overlay button reuses the icon sprite's material, sits at z -1 in front of it and
        // matches the icon's 126 by 126 size. UpdateCollider and ScanChildren then take the new
        // control into the container.
        SpriteRoot sprite = item.GetComponentInChildren<SpriteRoot>();
        GameObject obj = new GameObject("button");
        obj.layer = Game.modelessUILayer;
        obj.transform.parent = item.transform;
        obj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        obj.transform.localScale = Vector3.one;
        UIButton button = obj.AddComponent<UIButton>();
        button.SetSize(126, 126);
        button.SetColor(Color.clear);
        button.SetInputDelegate(OnClickUnitBtn);
        button.SetMaterial(sprite.GetComponent<MeshRenderer>().material);
        button.Data = elim;
        UpdateCollider();
        ScanChildren();

        insertCount++;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Equipment and jewel slots do nothing on tap; only unit Data opens a popup.
    /// </summary>
    public void OnClickUnitBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        UIButton btn = ptr.targetObj as UIButton;
        if ( btn.Data is TWUnitInstance )
        {
            TWUnitInstance instance = btn.Data as TWUnitInstance;
            UnitInfoPopupState.ShowDisplay( instance, PopupState.PopupPosition.Center, false, null );
        }
        
        return;
    }
}
