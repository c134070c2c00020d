/*
 * Fills one black market slot object either as an info slot showing familiarity or as a goods slot
 * showing name, price and an icon. SetItemInfo first clears any previous state through
 * UnsetItemInfo, looks up the slot's children by name, then fills them by slot type and goods
 * type. It creates an icon object, configures it through CreateSpriteForUI and parents it under
 * the Icon child. This component owns that icon and destroys it in UnsetItemInfo or OnDestroy.
 * Init and ChangeStateSoldOut only toggle children found by SetItemInfo.
 */
using System;
using UnityEngine;
using GarsaTo;


public sealed class BlackMarketUIItem : MonoBehaviour
{
	const float ItemIconSize = 100f;

	GameObject blackMarketItemPrefab;
	BlackMarketItem m_ItemInfo;

	Transform m_Icon;
	Transform m_Icon_Frame_Hide;
	Transform m_Icon_Gold;
	Transform m_Logo;
	
	Transform m_Text_Sub;
	Transform m_Text_Title;
	Transform m_Text_SoldOut;
	
	GameObject m_ItemSpriteObject;
	
	SpriteText m_title;
	SpriteText m_title_Sub;
	SpriteText m_soldOut;
	
	// Event
	void OnDestroy()
	{
		// The icon is detached and destroyed immediately, so it goes away together with this
		// component instead of at the end of the frame.
		if (m_ItemSpriteObject != null)
		{
			m_ItemSpriteObject.transform.parent = null;
			DestroyImmediate(m_ItemSpriteObject);
			m_ItemSpriteObject = null;
		}
	}
	
	public void Init()
	{
		if (m_Icon != null)
			m_Icon.gameObject.SetActive(true);
		
		if (m_Icon_Gold != null)
			m_Icon_Gold.gameObject.SetActive(true);
		
		if (m_Text_Title != null)
			m_Text_Title.gameObject.SetActive(true);
		
		if (m_Text_Sub != null)
			m_Text_Sub.gameObject.SetActive(true);
			
		if (m_Text_SoldOut != null)
			m_Text_SoldOut.gameObject.SetActive(false);
		
		if (m_Icon_Frame_Hide != null)
			m_Text_SoldOut.gameObject.SetActive(false);
	}
	
	public void ChangeStateSoldOut()
	{
		// Unlike Init, nothing is null-checked here, so this needs SetItemInfo to have found every
		// child first.
		m_Icon_Frame_Hide.gameObject.SetActive(false);
		m_Icon_Gold.gameObject.SetActive(false);		
		m_Text_Title.gameObject.SetActive(false);
		m_Text_Sub.gameObject.SetActive(false);
		m_Text_SoldOut.gameObject.SetActive(true);
		m_Icon.gameObject.SetActive(false);
	}


	public void SetItemInfo(GameObject obj, BlackMarketUIItemList.ITEM_LIST_TYPE type, ref BlackMarketItem itemInfo)
	{	
		blackMarketItemPrefab = obj;
		
		// Destroys the previous icon and hides the previous children, so reusing this component
		// for another slot object leaves nothing behind.
		UnsetItemInfo();

		m_ItemInfo = itemInfo;

		// A name that does not match a child gives null; Text_Sell, Text_Title, Text_Sub, Logo,
		// IconFrameHide and Icon_Gold are used below without checks.
		m_Icon = blackMarketItemPrefab.transform.Find("Icon");
		m_Icon_Gold = blackMarketItemPrefab.transform.Find("Icon_Gold");
		m_Text_Sub = blackMarketItemPrefab.transform.Find("Text_Sub");
		m_Text_Title = blackMarketItemPrefab.transform.Find("Text_Title");
		m_Logo = blackMarketItemPrefab.transform.Find("Logo");
		m_Icon_Frame_Hide = blackMarketItemPrefab.transform.Find("IconFrameHide");
		
		m_Text_SoldOut = blackMarketItemPrefab.transform.Find("Text_Sell");
		m_soldOut = m_Text_SoldOut.gameObject.GetComponent<SpriteText>();
		Util.SetLocalize(m_soldOut, "Common_SoldOut", new object[0]);
		m_Text_SoldOut.gameObject.SetActive(false);
		
		m_title = m_Text_Title.gameObject.GetComponent<SpriteText>();
		m_title_Sub = m_Text_Sub.gameObject.GetComponent<SpriteText>();
		
		// The info slot creates no icon and ignores itemInfo.
		if (type == BlackMarketUIItemList.ITEM_LIST_TYPE.INFOR_SLOT)
		{
			m_Logo.gameObject.SetActive(true);
			m_Icon_Gold.gameObject.SetActive(false);
			m_Icon_Frame_Hide.gameObject.SetActive(true);

            Util.SetLocalize(m_title, "BlackMarketUIItem_Familiarity", new object[] { Game.balckMarketInfoList.familiarity });
		}
		else
		{
			// A missing item, or missing data for its goods type, ends the method with no title,
			// price or icon set.
			if (m_ItemInfo == null)
				return;

			String name = String.Empty;
			int rsc_id = 0;

			// A goods type not listed keeps an empty name and rsc_id 0 but still gets an icon
			// created below.
			switch (m_ItemInfo.goodsType)
			{
			case TWGoodsType.Type.UNIT:
				if (m_ItemInfo.unit != null)
				{
					name = m_ItemInfo.unit.rsc_master.name;
					rsc_id = m_ItemInfo.unit.rsc_id;
				}
				else
					return;
				break;
			case TWGoodsType.Type.ITEM_POWERUP:
				if (m_ItemInfo.powerupItem != null)
				{
					name = m_ItemInfo.powerupItem.displayName;
					rsc_id = m_ItemInfo.powerupItem.rsc_id;
				}
				else
					return;
				break;
			case TWGoodsType.Type.RAID_TOOL:
				if (m_ItemInfo.raidTool != null)
				{
					name = m_ItemInfo.raidTool.displayName;
					rsc_id = m_ItemInfo.raidTool.rsc_id;
				}
				else
					return;
				break;
			case TWGoodsType.Type.ITEM_WEAPON:
				if (m_ItemInfo.weapon != null)
				{
					name = m_ItemInfo.weapon.displayName;
					rsc_id = m_ItemInfo.weapon.rsc_id;
				}
				else
					return;
				break;
			case TWGoodsType.Type.ITEM_ACC:
				if (m_ItemInfo.accessory != null)
				{
					name = m_ItemInfo.accessory.displayName;
					rsc_id = m_ItemInfo.accessory.rsc_id;
				}
				else
					return;
				break;
			case TWGoodsType.Type.RSC_VIEW:
				if (m_ItemInfo.rscView != null)
				{
					name = m_ItemInfo.rscView.displayName;
					rsc_id = m_ItemInfo.rscView.rsc_id;
				}
				else
					return;
				break;
			}
			
			m_Logo.gameObject.SetActive(false);
			m_Icon_Gold.gameObject.SetActive(true);
			m_Icon_Frame_Hide.gameObject.SetActive(false);

            m_title.Text = name;
            m_title_Sub.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, m_ItemInfo.displayGold, 0, 0);

			// CreateSpriteForUI only configures UNIT, ITEM_POWERUP and RAID_TOOL; other goods
			// types keep the icon as CreateGoodsIcon made it.
			m_ItemSpriteObject = TWGoodsTypeInstance.CreateGoodsIcon(m_ItemInfo.goodsType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM, rsc_id, 0f, 0f, false);
			GameObject sprite_for_ui = CreateSpriteForUI(m_ItemInfo.goodsType,m_ItemSpriteObject);
			m_ItemSpriteObject.transform.parent = m_Icon;
			m_ItemSpriteObject.transform.localPosition = new Vector3(0, 0, -1);

		}	
		
		
	}
	
	/// <summary>
	/// Uses the deferred Destroy, unlike OnDestroy. Clearing the references afterwards makes a
	/// later Init do nothing until SetItemInfo runs again.
	/// </summary>
	public void UnsetItemInfo()
	{
		if (m_ItemSpriteObject != null)
		{
			m_ItemSpriteObject.transform.parent = null;
			GameObject.Destroy(m_ItemSpriteObject);
			m_ItemSpriteObject = null;
		}

		if (m_Icon != null)
			m_Icon.gameObject.SetActive(false);

		if (m_Icon_Gold != null)
			m_Icon_Gold.gameObject.SetActive(false);		

		if (m_Text_Title != null)
			m_Text_Title.gameObject.SetActive(false);
		
		if (m_Text_Sub != null)
			m_Text_Sub.gameObject.SetActive(false);

		if (m_Text_SoldOut != null)
			m_Text_SoldOut.gameObject.SetActive(false);

		if (m_Icon_Frame_Hide != null)
			m_Icon_Frame_Hide.gameObject.SetActive(false);

		m_Icon = null;
		m_Icon_Gold = null;
		m_Text_Title = null;
		m_Text_Sub = null;
		m_Text_SoldOut = null;
		m_Icon_Frame_Hide = null;
	}
	
	/// <summary>
	/// Sizes the icon to an ItemIconSize square (100 by 100), turns off its object pooling and puts
	/// it on Game.modelessLayer. It returns the same object it was given.
	/// </summary>
	GameObject CreateSpriteForUI(TWGoodsType.Type type,GameObject itemSpriteObject)
	{
		float width;
		float height;
		
		width = height = ItemIconSize;

		switch (type)
		{
		
		case TWGoodsType.Type.UNIT:
			UnitIcon baseSprite3 = itemSpriteObject.GetComponent<UnitIcon>();
			baseSprite3.SetUseObjectPool(false);
			baseSprite3.SetUnit(this.m_ItemInfo.unit);
			baseSprite3.SetSize(width,height);
			baseSprite3.SetLayer(Game.modelessLayer);
			// Unit icons also hide their powerup level and unit level marks.
			baseSprite3.MarkPowerupLv(false);
			baseSprite3.MarkUnitLv(false);
			break;
			
			
		// ITEM_POWERUP and RAID_TOOL use the same ItemIcon setup and differ only in which item is
		// passed to SetItem.
		case TWGoodsType.Type.ITEM_POWERUP:
			ItemIcon baseSprite5 = itemSpriteObject.GetComponent<ItemIcon>();
			baseSprite5.SetUseObjectPool(false);
			baseSprite5.SetItem(this.m_ItemInfo.powerupItem);
			baseSprite5.SetSize(width,height);
			baseSprite5.SetLayer(Game.modelessLayer);
			baseSprite5.SetHidden(false);
			break;
			
		case TWGoodsType.Type.RAID_TOOL:
			ItemIcon baseSprite7 = itemSpriteObject.GetComponent<ItemIcon>();
			baseSprite7.SetUseObjectPool(false);
			baseSprite7.SetItem(this.m_ItemInfo.raidTool);
			baseSprite7.SetSize(width,height);
			baseSprite7.SetLayer(Game.modelessLayer);
			baseSprite7.SetHidden(false);
			break;
		}
		
		return itemSpriteObject;
	}
} // class BlackMarketUIItem
