/*
 * Fills in each goods slot of a package popup after the base class has prepared it. Every slot's
 * Text gets the plain count, slots 0 and 1 also get fixed title keys, and only slots below 2 get
 * an image summary. The other two overrides only call the base.
 */
using UnityEngine;

public class PackageRetentionThirtyDaysCrystalPopupState : PackageInfoPopupState 
{

    public PackageRetentionThirtyDaysCrystalPopupState()
	{
	} // constructor


	protected override void OnSetSimpleSummaryFrame(Transform goShopItem, GarsaTo.ShopItem shopItem, int iIndex )
    {
        base.OnSetSimpleSummaryFrame(goShopItem, shopItem, iIndex);

		// Type and id are passed as 0 here for every slot, so the text is built from the count
		// alone.
		Util.SetLocalize( goShopItem, "Text", TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.count, 0, 0 ) );

		if( iIndex == 0 )
		{
			Util.SetLocalize( goShopItem, "Text_Title", "Common_Immediately", new object[] { } );
		}		
		else if( iIndex == 1 )
		{
			Util.SetLocalize( goShopItem, "Text_Title", "Common_ThirtyDaysCrystal", new object[] { } );
		}

		// Slots 0 and 1 get the image from the item's type, cast to GarsaTo.TWGoodsType.Type, and
		// its id. From slot 2 on, the image is left as the base call set it.
		if( iIndex < 2 )
		{
			GameUI.Instance.ItemSimpleSummaryByImg( Util.GetChild<Transform>( goShopItem, "Image" ), (GarsaTo.TWGoodsType.Type)shopItem.type, shopItem.id );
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

} // class PackageRetentionThirtyDaysCrystalPopupState
