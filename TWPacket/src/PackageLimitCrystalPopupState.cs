/*
 * Fills amount labels in a package popup's summary frames after the base setup: the first goods
 * entry writes to the main text, later ones to icon frames; the other overrides defer to the base
 * class.
 */
using UnityEngine;


public class PackageLimitCrystalPopupState : PackageInfoPopupState
{
	private UIStateToggleBtn m_ToggleBtn;
	private bool m_bToggled = false;

	protected override void OnSetSimpleSummaryFrame(Transform trans, GarsaTo.ShopItem goodsinfo, int iIndex)
	{
		base.OnSetSimpleSummaryFrame(trans, goodsinfo, iIndex);

		// Index 0 passes two extra goods values and others pass zeros, while index 3, for example,
		// maps to Icon_Frame_2.
		if (iIndex == 0)
		{
			Util.SetLocalize(contents.transform, "02PackageItem/PackageGoodsItemContainer_0/02MainText/Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, goodsinfo.__ne52d9c508c502347344d8c07, goodsinfo.__n084fed08b978af4d7d196a74, goodsinfo.__ne77b9a9ae9e30b0dbdb6f510));
		}
		else
		{
			Util.SetLocalize(contents.transform, string.Format("02PackageItem/PackageGoodsItemContainer_0/01ItemList/Icon_Frame_{0}/Text", iIndex - 1), TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, goodsinfo.__ne52d9c508c502347344d8c07, 0, 0));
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
}
