/*
 * Customises a timed package popup derived from PackageInfoTimePopupState. When isActivity_ is
 * set, it replaces two title labels with fixed localization keys. It also rewrites each summary
 * row's amount text, choosing the format by the row index.
 */
using UnityEngine;
using GarsaTo;
using JsonFx.Json;

public class PackageNewYearPopupState : PackageInfoTimePopupState
{
    public PackageNewYearPopupState(){}

	/// <summary>
	/// Returns right after the base call when isActivity_ is false, so the title labels keep
	/// whatever the base left there. Both keys are passed empty argument arrays.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		base.__n4bf5122f344554c53bde2ebb();
		if(!isActivity_)return ;
		Util.SetLocalize(contents.transform, "01Title/Text_Info_Bot", "Common_BuyOnceGoods", new object[0]);
		Util.SetLocalize(contents.transform, "01Title/Text_Info_Top", "PackageNewYearPopupState_TitleChanceText", new object[0]);
	}
    protected override void OnSetSimpleSummaryFrame(Transform itemNode, ShopItem item, int index)
    {
        base.OnSetSimpleSummaryFrame(itemNode,item,index);

        // The split is the reverse of the limit popups. Indices 0, 1 and 2 (and any negative
        // index) show a plain NUMBER, while index 3 and above use the three-field chapter-jewel
        // format.
        if(index < 3)
        {
            Util.SetLocalize(itemNode, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER,item.__ne52d9c508c502347344d8c07));
        }
        else
        {
            Util.SetLocalize(itemNode, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT,item.__ne52d9c508c502347344d8c07, item.__n084fed08b978af4d7d196a74 ,item.__ne77b9a9ae9e30b0dbdb6f510));
        }
    }
}
