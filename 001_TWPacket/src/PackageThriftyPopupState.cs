using UnityEngine;

public class PackageThriftyPopupState : PackageInfoTimePopupState
{
    const int PackageThriftyPopupState_OVER_CRYSTAL = 2;


	public PackageThriftyPopupState()
	{
	} // constructor
	
	public override void StateUpdate()
	{
		base.StateUpdate();

		if( isActivity_ == false )
        {
			return;
		}
		
		UpdateWeefek();
	}

	protected override void AddItem(Transform goShopItem, GarsaTo.ShopItem shopItem, int iIndex )
    {
		base.AddItem(goShopItem,  shopItem,  iIndex);

		SpriteText text_Limit = Util.GetChild<SpriteText>( goShopItem, "Text" );

		// Wrapping is only adjusted when a SpriteText named "Text" exists; the amount text below
		// is set either way.
		if ( text_Limit != null )
		{
			// && binds tighter than ||, so wrapping is on only for JPN at index 3 or FRA at index
			// 2, and off otherwise.
			if( LocalizedText.GetLanguage().Equals("JPN") == true && iIndex == 3 || LocalizedText.GetLanguage().Equals("FRA") == true && iIndex == 2 )
			{
				text_Limit.multiline = true;
			} // if
			else
			{
				text_Limit.multiline = false;

			}
		} // if
        // Indexes 0 and 1 show a simple amount; from index 2 on, the amount is formatted with a
        // limit.
        if(iIndex < PackageThriftyPopupState_OVER_CRYSTAL)
        {
			Util.SetLocalize(goShopItem, "Text", TWGoodsTypeInstance.GetShopItemTypeShowText( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.SIMPLE, shopItem.count, 0, 0 ));
        }
        else
        {
            Util.SetLocalize(goShopItem, "Text", TWGoodsTypeInstance.GetShopItemTypeShowText(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.INTEGER_WITH_LIMIT, shopItem.count, shopItem.type, shopItem.id ));
        }
	}

    protected override void UpdateCommon()
    {
        UpdateWeefek();

		base.UpdateCommon();
    }

} // class PackageThriftyPopupState
