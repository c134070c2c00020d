using UnityEngine;

public class PackageStarterPackPopupState : PackageInfoPopupState
{
    public const int PackageStarterPackPopupState_ITEM_GOLD = 3;
    public const int PackageStarterPackPopupState_ITEM_CRYSTAL = 10;
    public const int PackageStarterPackPopupState_ITEM_ENERGY = 15;
    public const int PackageStarterPackPopupState_ITEM_ACTION_PO = 20;

	const string PackageStarterPackPopupState_ITEM_ID = "PackageItem/PackageGoodsItemContainer_";
    const string PackageStarterPackPopupState_ITEM_FRAME_ID = "01ItemList/Icon_Frame_";

    public PackageStarterPackPopupState()
	{
	} // constructor
	
	public override void StateUpdate()
	{
		base.StateUpdate();

		// The texts below are set only while active; the base update still runs either way.
		if( isActivity_ == false )
        {
			return;
		}

		Util.SetLocalize( m_goPopup.transform, "01Title/Text_Info", "Common_BuyOnceGoods", new object[] { } );
		// The level in the bubble text is the constant 20, passed as the format argument.
		Util.SetLocalize( m_goPopup.transform, "00BG/BubbleTalk/Text", "PackageStarterPackPopupState_BuyLimitLevel", new object[] { PackageStarterPackPopupState_ITEM_ACTION_PO } );
	}

	protected override void AddItem(Transform goShopItem, GarsaTo.ShopItem shopItem, int iIndex )
    {
		base.AddItem(goShopItem,  shopItem,  iIndex);

        // The constant 3 is an index threshold here: indexes 0 to 2 show a plain integer amount,
        // and from index 3 on the amount is formatted with a limit from type and id.
        if(iIndex < PackageStarterPackPopupState_ITEM_GOLD)
        {
			Util.SetLocalize( goShopItem, "Text", TWGoodsTypeInstance.GetShopItemTypeShowText( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.INTEGER, shopItem.count, 0, 0 ) );
        }
        else
        {
            Util.SetLocalize(goShopItem, "Text", TWGoodsTypeInstance.GetShopItemTypeShowText( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.INTEGER_WITH_LIMIT, shopItem.count, shopItem.type, shopItem.id ));
        }
	}
    protected override void UpdateCommon()
    {
        base.UpdateCommon();

    }

	public override void StateExit()
	{
		base.StateExit();
	}

} // class PackageStarterPackPopupState
