/*
 * Sets the amount label on each summary row of a package popup, after PackageInfoPopupState does
 * its own row setup. The row at index 0 shows its amount in the CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT
 * format, built from three item fields. Every other index shows a plain NUMBER from
 * item.__ne52d9c508c502347344d8c07.
 */
using UnityEngine;
using GarsaTo;
using JsonFx.Json;

public class PackageLimitGoldPopupState : PackageInfoPopupState
{
    private UIStateToggleBtn m_toggleBtnDontShowAgain = null;
    private bool m_isDontShowAgain = false;

    public PackageLimitGoldPopupState(){}

    protected override void OnSetSimpleSummaryFrame(Transform itemNode, ShopItem item, int index)
    {
        // The base setup runs first, so the text written below is the last write to this row's
        // "Text" label.
        base.OnSetSimpleSummaryFrame(itemNode,item,index);
        // Only index 0 takes the three-field format. Index 1, 2 or any other value, negatives
        // included, falls to default.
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
