/*
 * Builds a purchase request carrying package, currency, index and in-app info, then handles the
 * server's reply. The reply handling applies the granted goods and the user state, asks for a
 * follow-up shop package state chosen by package_id, and shows an information popup.
 */
using System;

namespace TWPacket
{
	public class TWReqAppleReviewPass : IProtocol
	{
		public TWReqAppleReviewPass()
		{
		}

		/// <summary>
		/// Expects b[0] to b[2] as boxed ints, since unboxing another numeric type throws; b[3] is
		/// stored as a JSON object when it is one, otherwise it is cast to string.
		/// </summary>
		public JSONObject MakePacket(JSONObject a, params object[] b)
		{
			a.SetField("package_id", (int)b[0]);
			a.SetField("currency_id", (int)b[1]);
			a.SetField("index", (int)b[2]);
			if (b[3] is JSONObject)
			{
				a.SetField("inapp_info", (JSONObject)b[3]);
			}
			else
			{
				a.SetField("inapp_info", (string)b[3]);
			}
			return a;
		}

		public void DealByServerRet(JSONObject a, TWNetResult b)
		{
			System.Collections.Generic.List<TWGoodsTypeInstance> collection = new System.Collections.Generic.List<TWGoodsTypeInstance>();
			CommonPacket.ParseRewardList(collection, a.GetField("goods_take_info"));
			RefreshMessagesForGoods(collection);
			UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));
			// The reply's package_id picks the follow-up request: 100 asks for the starter state,
			// and a value matching no case sends none.
			int num = (int)a.GetField("package_id").n;
			PackageInfoPopupState.PACKAGE_UI_TYPE packageType = (PackageInfoPopupState.PACKAGE_UI_TYPE)num;
			if (packageType != (PackageInfoPopupState.PACKAGE_UI_TYPE)100)
			{
				switch (packageType)
				{
				case (PackageInfoPopupState.PACKAGE_UI_TYPE)110:
					TWNetwork.RequestPacket("TWReqShopPackageExpertState");
					break;
				case (PackageInfoPopupState.PACKAGE_UI_TYPE)210:
				case (PackageInfoPopupState.PACKAGE_UI_TYPE)220:
				case (PackageInfoPopupState.PACKAGE_UI_TYPE)230:
					TWNetwork.RequestPacket("TWReqShopPackageEventState");
					break;
				case (PackageInfoPopupState.PACKAGE_UI_TYPE)300:
					TWNetwork.RequestPacket("TWReqShopPackageThriftyState");
					break;
				case (PackageInfoPopupState.PACKAGE_UI_TYPE)400:
					TWNetwork.RequestPacket("TWReqShopPackageRetentionState");
					break;
				}
			}
			else
			{
				TWNetwork.RequestPacket("TWReqShopPackageStarterState");
			}
			GameUI.OpenMessagePopupWithTextID("Common_Information", "Common_GuidePackaageGoodsBuy", null);
		}

		/// <summary>
		/// Requests the message list once per reward of type 51 or 52, so two such rewards send it
		/// twice; other types, 31 and 33 included, do nothing.
		/// </summary>
		private void RefreshMessagesForGoods(System.Collections.Generic.List<TWGoodsTypeInstance> a)
		{
			if (a.Count == 0)
			{
				return;
			}
			int num = 0;
			while (num < a.Count)
			{
				TWGoodsTypeInstance twgoodsTypeInstance = a[num];
				switch (twgoodsTypeInstance.type)
				{
				case (GarsaTo.TWGoodsType.Type)31:
					break;
				case (GarsaTo.TWGoodsType.Type)33:
					break;
				case (GarsaTo.TWGoodsType.Type)51:
				case (GarsaTo.TWGoodsType.Type)52:
					TWNetwork.RequestPacket("TWReqMessageList");
					break;
				}
				num++;
			}
		}
	}
}
