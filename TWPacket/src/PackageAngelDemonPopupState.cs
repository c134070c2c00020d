/*
 * Fills the title labels of a timed package popup with fixed localization keys, and picks the
 * amount text and grade label of each summary item. Both overrides run the base class logic first,
 * then overwrite only the text elements named here.
 */
using System;
using UnityEngine;

using GarsaTo;

public class PackageAngelDemonPopupState : PackageInfoTimePopupState
{
#region
		public PackageAngelDemonPopupState()
		{}
#endregion // FrontField

#region //FrontPublicMethod
public override void __n9d1e0e2d9459d06523ad13e2()
		{
			base.__n9d1e0e2d9459d06523ad13e2();
			// Title labels are written only when isActivity_ is true; otherwise only the base
			// setup applies.
			if (!isActivity_)
				return;
			Util.SetLocalize(contents.transform, "01Title/Text_Info1", "PackageAngelDemonPopupState_EnergySperate", new object[0]);
			Util.SetLocalize(contents.transform, "01Title/Text_Info2", "Common_BuyOnceGoods", new object[0]);
			Util.SetLocalize(contents.transform, "01Title/Text_Info_Top", "PackageAngelDemonPopupState_TitleSummaryText", new object[0]);
		}
#endregion // FrontPublicMethod

#region //FrontPrivateMethod
protected override void OnSetSimpleSummaryFrame(Transform item, ShopItem highRankData, int StartArugment)
		{
			base.OnSetSimpleSummaryFrame(item, highRankData, StartArugment);
			// StartArugment selects the format: 0 and 1 show the amount with count and purchase
			// limit, and any other value shows only the scaled amount.
			if (StartArugment == 0)
				Util.SetLocalize(item, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, highRankData.scale, highRankData.g_count, highRankData.buyLimitCount));
			else if (StartArugment == 1)
			{
				Util.SetLocalize(item, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, highRankData.scale, highRankData.g_count, highRankData.buyLimitCount));
				if (null != item && null != item.parent && null != item.parent.parent)
				{
					// The grade label is picked from the grandparent transform's name; a container
					// other than _0, _1 or _2, or a missing parent, leaves Grade untouched.
					if (item.parent.parent.name.Equals("PackageGoodsItemContainer_0"))
						Util.SetLocalize(item, "Grade", LocalizedText.GetText("Common_UseEvolution"));
					else if (item.parent.parent.name.Equals("PackageGoodsItemContainer_1"))
						Util.SetLocalize(item, "Grade", LocalizedText.GetText("Common_AwakenExclusive"));
					else if (item.parent.parent.name.Equals("PackageGoodsItemContainer_2"))
						Util.SetLocalize(item, "Grade", "Common_TranscendExclusive", new object[0]);
				}
			}
			else
				Util.SetLocalize(item, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, highRankData.scale));
		}
#endregion // FrontPrivateMethod
}
