using UnityEngine;
using GarsaTo;

public class PackageLimitBuyPopupState : PackageInfoTimePopupState
{
	public PackageLimitBuyPopupState()
    {
    }

    public override void Init()
	{
		base.Init();
		// Non-shop items keep the title set by base.Init.
		if (!this.isShopItem)
		{
			return;
		}
		Util.SetLocalize(this.popupTransform.transform, "01Title/Text_Info", "PackageLimitBuyPopupState_LimitBuyOnce", new object[0]);
	}

	public override void Update()
	{
		base.Update();
	}

	protected override void Hide()
	{
		base.Hide();
	}

	protected override void SetHeadText(Transform ItemFrame, ShopItem shopItem, int index)
	{
		base.SetHeadText(ItemFrame, shopItem, index);
		// Rows 0 and 1 show an item count; every later row formats Amount as a date instead.
		if (index < 2)
		{
			Util.SetLocalize(ItemFrame, "Text", TWGoodsTypeInstance.GetString(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.COUNT_ONLY, (float)shopItem.Amount, shopItem.GoodsID, shopItem.MajorVersion));
			return;
		}
		// Goods ID and version are passed as zero, so only Amount reaches this call.
		Util.SetLocalize(ItemFrame, "Text", TWGoodsTypeInstance.GetString(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.DATE, (float)shopItem.Amount, 0, 0));
	}
}
