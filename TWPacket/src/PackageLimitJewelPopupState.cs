/*
 * Sets the amount label on each summary row of this package popup, on top of
 * PackageInfoPopupState's row setup. The row at index 0 formats its amount with
 * CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT from three item fields. All other indices show
 * item.__ne52d9c508c502347344d8c07 as a plain NUMBER.
 */
using UnityEngine;
using GarsaTo;
using JsonFx.Json;

public class PackageLimitJewelPopupState : PackageInfoPopupState
{
    private UIStateToggleBtn m_toggleBtnDontShowAgain = null;
    private bool m_isDontShowAgain = false;

    public PackageLimitJewelPopupState(){}

    protected override void OnSetSimpleSummaryFrame(Transform itemNode, ShopItem item, int index)
    {
        // The base runs before the switch, so the amount set here is the last text written to this
        // row's "Text" label.
        base.OnSetSimpleSummaryFrame(itemNode,item,index);

        // For example, index 0 gets the chapter-jewel form. Index 2, or any non-zero index, gets
        // the number-only form.
        switch(index)
        {
            case 0:
                Util.SetLocalize(itemNode, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT,item.__ne52d9c508c502347344d8c07,item.__n084fed08b978af4d7d196a74,item.__ne77b9a9ae9e30b0dbdb6f510));
                break;
            default:
                Util.SetLocalize(itemNode, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER,item.__ne52d9c508c502347344d8c07));
                break;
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
