/*
 * Fills a package popup's title area with a one-time-purchase notice and a level-limit bubble, and
 * picks each summary item's text from its StartArugment index. The level constants rise by five
 * per page, from 30 to 50, and only the highest is shown in the bubble. Each override calls the
 * base version first.
 */
using UnityEngine;
using GarsaTo;

public class PackageExpertPopupState : PackageInfoPopupState
{
#region //PUBLIC_VALUE
		/// <summary>
		/// 페이지 0번 구매 가능 레벨
		/// </summary>
		public const int LIMIT_PAGE_0 = 30;
		/// <summary>
		/// 페이지 1번 구매 제한 레벨
		/// </summary>
		public const int LIMIT_PAGE_1 = 35;
		/// <summary>
		/// 페이지 2번 구매 제한레벨
		/// </summary>
		public const int LIMIT_PAGE_2 = 40;
		/// <summary>
		/// 페이지 3번 구매 제한레벨
		/// </summary>
		public const int LIMIT_PAGE_3 = 45;
		/// <summary>
		/// 페이지 4번 구매 제한레벨
		/// </summary>
		public const int LIMIT_PAGE_4 = 50;
#endregion //PUBLIC_VALUE

#region //PRIVATE_VALUE
		private const string containerName = "PackageItem/PackageGoodsItemContainer_";
		private const string iconName = "01ItemList/Icon_Frame_";
#endregion //PRIVATE_VALUE

#region
		public PackageExpertPopupState()
		{
		}
#endregion // FrontField

#region //FrontPublicMethod
		public override void __n9d1e0e2d9459d06523ad13e2()
		{
			base.__n9d1e0e2d9459d06523ad13e2();
			if (!isActivity_)
				return;
			Util.SetLocalize(contents.transform, "01Title/Text_Info", "Common_BuyOnceGoods", new object[0]);
			// The bubble text takes LIMIT_PAGE_4 (50) as its format argument, so changing that
			// constant changes the level shown.
			Util.SetLocalize(contents.transform, "00BG/BubbleTalk/Text", "PackageStarterPackPopupState_BuyLimitLevel", LIMIT_PAGE_4);
		}
#endregion // FrontPublicMethod

#region //FrontPrivateMethod
		protected override void OnSetSimpleSummaryFrame(Transform item, ShopItem highRankData, int StartArugment)
		{
			base.OnSetSimpleSummaryFrame(item, highRankData, StartArugment);
			// Indexes 0 and 1 show only the scaled amount, 2 shows an exclusivity label, and 3 or
			// higher adds the count and purchase limit.
			if (StartArugment < 2)
				Util.SetLocalize(item, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, highRankData.scale));
			else if (StartArugment == 2)
			{
				if (null != item && null != item.parent && null != item.parent.parent)
				{
					// Only a grandparent named PackageGoodsItemContainer_0 gets the awaken label;
					// any other container, or an item without a parent or grandparent, gets the
					// transcend label.
					if (item.parent.parent.name.Equals("PackageGoodsItemContainer_0"))
						Util.SetLocalize(item, "Text", LocalizedText.GetText("Common_AwakenExclusive"));
					else
						Util.SetLocalize(item, "Text", LocalizedText.GetText("Common_TranscendExclusive"));
				}
				else
					Util.SetLocalize(item, "Text", LocalizedText.GetText("Common_TranscendExclusive"));
			}
			else
				Util.SetLocalize(item, "Text", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, highRankData.scale, highRankData.g_count, highRankData.buyLimitCount));
		}

		/// <summary>
		/// This override and the next only forward to the base class and add no behaviour.
		/// </summary>
		protected override void __nf299791cddd3d6664f667084()
		{
			base.__nf299791cddd3d6664f667084();
		}

		public override void __n4d7b3ef7300acf70c892d832()
		{
			base.__n4d7b3ef7300acf70c892d832();
		}
#endregion // FrontPrivateMethod
}
