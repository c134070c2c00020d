using System;
using System.Collections.Generic;

using GarsaTo;
using Type = GarsaTo.TWGoodsType.Type;

namespace TWPacket
{
	public class TWReqShopPackageThriftyBuy : IProtocol
	{
		public TWReqShopPackageThriftyBuy()
		{
		}

		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			parameter.Middle("package_id", (int)param[0]);
			parameter.Middle("currency_id", (int)param[1]);
			parameter.Middle("index", (int)param[2]);
			if (param[3] is JSONObject)
				parameter.Middle("inapp_info", (JSONObject)param[3]);
			else
				parameter.Middle("inapp_info", (string)param[3]);
			return parameter;
		}

		public void Response(JSONObject result, TWNetResult wr)
		{
			List<TWGoodsTypeInstance> goodsTakeInfo = new List<TWGoodsTypeInstance>();
			CommonPacket.GetGoodsTakeInfo(goodsTakeInfo, result.Get("goods_take_info"));
			ActiveTimer(goodsTakeInfo);

			UserStat.MyStat.SetStatByJSON(result.Get("user_goods_state"));

			TWNetwork.RequestPacket(typeof(TWReqShopPackageThriftyState).Name).Ext_Command =
				delegate(TWNetResult wr2)
				{
					if (wr2.bResult == true)
					{
						if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.PACKAGE_INFO_POPUP) == true)
						{
							PackageInfoPopupState.ShowNextPackageOf((int)result.Get("package_id").n);
							GameUI.OpenMessagePopupWithTextID("Common_Information", "Common_GuidePackaageGoodsBuy");
						}
						else
						{
							if(UserStat.MyStat.packageDic.Count > 0)
							{
								PackageInstance[] packs = PackageInstance.GetPackageWithType(GarsaTo.Package.PackageType.THRIFTY);
								foreach(PackageInstance inst in packs)
								{
									if(inst.IsBuyDoneThriftyPackage() == true)
										VillageNotificationMarkCenter.Instance.AddMarkOnMenu(VillageNotificationMarkCenter.NotificationType.GUIDEPACK, inst.rscID);
									else
										VillageNotificationMarkCenter.Instance.AddMarkOnMenu(VillageNotificationMarkCenter.NotificationType.GUIDEPACK, -inst.rscID);
								}
							}
							if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.MENU_VILLAGE) == true)
								GameUI.OpenMessagePopupWithTextID("Common_Information", "Common_GuidePackaageGoodsBuy");
							else
								GameUI.ToastPopupMessegeWithTextID("InAppManager_RestoredItem");
						}
					}
				};
		}

		void ActiveTimer(List<TWGoodsTypeInstance> lstItems)
		{
			if (lstItems.Count == 0
				|| null == GameUI.uiCommonUI)
				return;

			for (int i=0;i<lstItems.Count;++i)
			{
				TWGoodsTypeInstance ins = lstItems[i];
				switch(ins.type)
				{
				case Type.UNIT_MEDAL:
				case Type.ITEMBOX:
					break;
				case Type.VOUCHER_FREE_SUMMON_TICKET_UNIT:
				case Type.VOUCHER_PREMIUM_SUMMON_TICKET_UNIT:
					TWNetResult res = TWNetwork.RequestPacket(typeof(TWReqMessageList).Name);
					break;
				}
			}
		}
	}

}
