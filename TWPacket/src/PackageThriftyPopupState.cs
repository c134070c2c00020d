/*
 * Drives a weekly package popup built on PackageInfoTimePopupState. __ndbc1b4c900ffe48d575b5da5
 * resets the title through UpdateWeefek after its base call, and only while isActivity_ is true.
 * __nf299791cddd3d6664f667084 does the same before its base call, with no activity check.
 * OnSetSimpleSummaryFrame picks multi- or single-line text per language and slot, then writes the
 * count, adding type and id from slot 2 onward.
 */
using UnityEngine;

public class PackageThriftyPopupState : PackageInfoTimePopupState
{
    /// <summary>
    /// Slots 0 and 1 show the bare number, and slot 2 onward include the item's type and id.
    /// </summary>
    const int PackageThriftyPopupState_OVER_CRYSTAL = 2;


	public PackageThriftyPopupState()
	{
	} // constructor
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		base.__ndbc1b4c900ffe48d575b5da5();

		if( isActivity_ == false )
        {
			return;
		}
		
		UpdateWeefek();
	}

	protected override void OnSetSimpleSummaryFrame(Transform goShopItem, GarsaTo.ShopItem shopItem, int iIndex )
    {
		base.OnSetSimpleSummaryFrame(goShopItem,  shopItem,  iIndex);

		SpriteText text_Limit = Util.GetChild<SpriteText>( goShopItem, "Text" );

		// The multiline step is skipped when the slot has no SpriteText child named Text.
		if ( text_Limit != null )
		{
			// Because && binds tighter than ||, this reads as (JPN and slot 3) or (FRA and slot
			// 2). For example, FRA with slot 3 goes single-line.
			if( LocalizedText.GetLanguage().Equals("JPN") == true && iIndex == 3 || LocalizedText.GetLanguage().Equals("FRA") == true && iIndex == 2 )
			{
				text_Limit.multiline = true;
			} // if
			else
			{
				// Every other language and slot pair is set to single-line explicitly rather than
				// left unchanged.
				text_Limit.multiline = false;

			}
		} // if
        if(iIndex < PackageThriftyPopupState_OVER_CRYSTAL)
        {
			Util.SetLocalize(goShopItem, "Text", TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.count, 0, 0 ));
        }
        else
        {
            Util.SetLocalize(goShopItem, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.count, shopItem.type, shopItem.id ));
        }
	}

    protected override void __nf299791cddd3d6664f667084()
    {
        // Unlike the entry above, this runs without the isActivity_ check and before the base
        // call.
        UpdateWeefek();

		base.__nf299791cddd3d6664f667084();
    }

	/// <summary>
	/// Title of the weekly package: like the other one-time packages, each week's goods are sold once.
	/// </summary>
	void UpdateWeefek()
	{
		Util.SetLocalize( contents.transform, "01Title/Text_Info", "Common_BuyOnceGoods", new object[] { } );
	}

} // class PackageThriftyPopupState
