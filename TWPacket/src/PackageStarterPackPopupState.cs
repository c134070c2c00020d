/*
 * Drives a starter-pack popup built on PackageInfoPopupState. __ndbc1b4c900ffe48d575b5da5 runs the
 * base first and continues only while isActivity_ is true. It then sets the title to the buy-once
 * text and the bubble text, which gets 20 as its format argument. OnSetSimpleSummaryFrame writes
 * each slot's count and passes the item's type and id only from slot 3 onward. The remaining
 * overrides only call the base.
 */
using UnityEngine;

public class PackageStarterPackPopupState : PackageInfoPopupState
{
    /// <summary>
    /// Index boundary in OnSetSimpleSummaryFrame: slots 0 to 2 show a bare number, and slot 3
    /// onward include type and id.
    /// </summary>
    public const int PackageStarterPackPopupState_ITEM_GOLD = 3;
    public const int PackageStarterPackPopupState_ITEM_CRYSTAL = 10;
    public const int PackageStarterPackPopupState_ITEM_ENERGY = 15;
    /// <summary>
    /// Passed as the single format argument of the bubble text's localized string.
    /// </summary>
    public const int PackageStarterPackPopupState_ITEM_ACTION_PO = 20;

	const string PackageStarterPackPopupState_ITEM_ID = "PackageItem/PackageGoodsItemContainer_";
    const string PackageStarterPackPopupState_ITEM_FRAME_ID = "01ItemList/Icon_Frame_";

    public PackageStarterPackPopupState()
	{
	} // constructor
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		base.__ndbc1b4c900ffe48d575b5da5();

		// When inactive, the title and bubble keep whatever the base call left.
		if( isActivity_ == false )
        {
			return;
		}

		Util.SetLocalize( contents.transform, "01Title/Text_Info", "Common_BuyOnceGoods", new object[] { } );
		Util.SetLocalize( contents.transform, "00BG/BubbleTalk/Text", "PackageStarterPackPopupState_BuyLimitLevel", new object[] { PackageStarterPackPopupState_ITEM_ACTION_PO } );
	}

	protected override void OnSetSimpleSummaryFrame(Transform goShopItem, GarsaTo.ShopItem shopItem, int iIndex )
    {
		base.OnSetSimpleSummaryFrame(goShopItem,  shopItem,  iIndex);

        // Example: with iIndex 2 the first branch formats with type and id as 0, and with iIndex 3
        // the second branch uses shopItem.type and shopItem.id.
        if(iIndex < PackageStarterPackPopupState_ITEM_GOLD)
        {
			Util.SetLocalize( goShopItem, "Text", TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.count, 0, 0 ) );
        }
        else
        {
            Util.SetLocalize(goShopItem, "Text", TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.count, shopItem.type, shopItem.id ));
        }
	}
    protected override void __nf299791cddd3d6664f667084()
    {
        base.__nf299791cddd3d6664f667084();

    }

	public override void __ne52d9c508c502347344d8c07()
	{
		base.__ne52d9c508c502347344d8c07();
	}

} // class PackageStarterPackPopupState
