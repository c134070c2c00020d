/*
 * Buys a thrifty package and then refreshes package state. The reply's rewards may trigger a mail
 * list refresh, and the user's goods are updated from the reply. A follow-up thrifty-state request
 * runs next, and its callback decides between showing the next package and updating package badges
 * before telling the user.
 */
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

		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			parameter.AddField("package_id", (int)param[0]);
			parameter.AddField("currency_id", (int)param[1]);
			parameter.AddField("index", (int)param[2]);
			// inapp_info may be passed either as a JSONObject or as a string; any other type makes
			// the string cast throw.
			if (param[3] is JSONObject)
				parameter.AddField("inapp_info", (JSONObject)param[3]);
			else
				parameter.AddField("inapp_info", (string)param[3]);
			return parameter;
		}

		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			List<TWGoodsTypeInstance> goodsTakeInfo = new List<TWGoodsTypeInstance>();
			CommonPacket.ParseRewardList(goodsTakeInfo, result.GetField("goods_take_info"));
			// ActiveTimer runs before the stats update, and it only looks at the rewards.
			ActiveTimer(goodsTakeInfo);

			UserStat.MyStat.SetStatByJSON(result.GetField("user_goods_state"));

			// The callback captures result so that package_id can still be read when the state
			// reply arrives.
			TWNetwork.RequestPacket(typeof(TWReqShopPackageThriftyState).Name).callback_DealWithResp =
				delegate(TWNetResult wr2)
				{
					// Nothing is shown unless the state request succeeded.
					if (wr2.ReceivedPacketSucceeded == true)
					{
						if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_GENERAL) == true)
						{
							// While the package popup is stacked, that popup moves on to the next
							// package after the one bought.
							PackageInfoPopupState.ShowNextPackageOf((int)result.GetField("package_id").n);
							GameUI.OpenMessagePopupWithTextID("Common_Information", "Common_GuidePackaageGoodsBuy");
						}
						else
						{
							if(UserStat.MyStat.packageDic.Count > 0)
							{
								// A finished package is marked with its positive rsc_id and an
								// unfinished one with its negative id; for package 30 that means
								// 30 or -30.
								PackageInstance[] packs = PackageInstance.GetPackageList(GarsaTo.Package.PackageType.THRIFTY);
								foreach(PackageInstance inst in packs)
								{
									if(inst.IsBuyDoneThriftyPackage() == true)
										VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, inst.rsc_id);
									else
										VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, -inst.rsc_id);
								}
							}
							// A popup is shown when SUBSTATE_NONE is stacked; otherwise only a
							// toast is shown.
							if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NONE) == true)
								GameUI.OpenMessagePopupWithTextID("Common_Information", "Common_GuidePackaageGoodsBuy");
							else
								GameUI.ToastPopupMessegeWithTextID("InAppManager_RestoredItem");
						}
					}
				};
		}

		/// <summary>
		/// Does nothing when there are no rewards or no common UI.
		/// </summary>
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
				// Each unit summon ticket in the rewards sends its own mail list request, so two
				// tickets send two requests.
				case Type.VOUCHER_FREE_SUMMON_TICKET_UNIT:
				case Type.VOUCHER_PREMIUM_SUMMON_TICKET_UNIT:
					TWNetResult res = TWNetwork.RequestPacket(typeof(TWReqMessageList).Name);
					break;
				}
			}
		}
	}

}
