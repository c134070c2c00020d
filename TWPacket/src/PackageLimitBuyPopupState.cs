/*
 * Popup state built on PackageInfoTimePopupState that retitles the popup when isActivity_ is set
 * and writes an amount label into each item summary frame.
 */
using UnityEngine;
using GarsaTo;

public class PackageLimitBuyPopupState : PackageInfoTimePopupState
{
	public PackageLimitBuyPopupState()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
	{
		base.__n4bf5122f344554c53bde2ebb();
		// The title is replaced only after the base step runs and only when isActivity_ is true.
		if (!this.isActivity_)
		{
			return;
		}
		Util.SetLocalize(this.contents.transform, "01Title/Text_Info", "PackageLimitBuyPopupState_LimitBuyOnce", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		base.__ndbc1b4c900ffe48d575b5da5();
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		base.__ne52d9c508c502347344d8c07();
	}

	protected override void OnSetSimpleSummaryFrame(Transform ItemFrame, ShopItem shopItem, int index)
	{
		base.OnSetSimpleSummaryFrame(ItemFrame, shopItem, index);
		// Frames at index 0 and 1 pass the item's GoodsID and MajorVersion to the amount
		// formatter; later frames pass 0 for both.
		if (index < 2)
		{
			Util.SetLocalize(ItemFrame, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.Amount, shopItem.GoodsID, shopItem.MajorVersion));
			return;
		}
		Util.SetLocalize(ItemFrame, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, shopItem.Amount, 0, 0));
	}
}
