/*
 * Overrides the summary-row text of a package popup built on PackageInfoPopupState. Once the base
 * has set up a row, its "Text" label is rewritten. Index 0 uses the
 * CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT format over three item fields, and every other index uses the
 * plain NUMBER format of item.__ne52d9c508c502347344d8c07.
 */
using UnityEngine;
using GarsaTo;
using JsonFx.Json;

public class PackageLimitLightDarkPopupState : PackageInfoPopupState
{
    private UIStateToggleBtn m_toggleBtnDontShowAgain = null;
    private bool m_isDontShowAgain = false;


    public PackageLimitLightDarkPopupState(){}

    protected override void OnSetSimpleSummaryFrame(Transform itemNode, ShopItem item, int index)
    {
        // Calling the base first means this row's "Text" label ends up with the amount chosen
        // below.
        base.OnSetSimpleSummaryFrame(itemNode,item,index);

        // A row at index 0 passes three fields to GetTextItemAmount. Indices 1 and up, or below 0,
        // pass only one.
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
