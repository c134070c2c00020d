/*
 * Builds an expert package purchase request from positional arguments and handles the server's
 * reply. The reply handler parses the granted goods, requests a message list for each package
 * among them, and applies the returned user goods state. It then requests the expert package
 * state; only when that second reply succeeds does it show UI feedback and update shop
 * notification marks, depending on which sub game state is stacked.
 */
using System;
using System.Collections.Generic;
using GarsaTo;
using TWPacket;

namespace TWPacket
{
	public class TWReqShopPackageExpertBuy : IProtocol
	{
		public TWReqShopPackageExpertBuy ()
		{
		}

		/// <summary>
		/// args must hold package id, currency id and index as boxed ints at positions 0 to 2.
		/// Position 3 is either a JSONObject or a string; any other non-null type makes the string
		/// cast throw.
		/// </summary>
		public JSONObject MakePacket (JSONObject jsonRequestObject, params object[] args)
		{
			jsonRequestObject.SetField ("package_id", (int)args [0]);
			jsonRequestObject.SetField ("currency_id", (int)args [1]);
			jsonRequestObject.SetField ("index", (int)args [2]);
			if (args [3] is JSONObject) {
				jsonRequestObject.SetField ("inapp_info", (JSONObject)args [3]);
			} else {
				jsonRequestObject.SetField ("inapp_info", (string)args [3]);
			}
			return jsonRequestObject;
		}

		public void DealByServerRet (JSONObject jsonRequestObj, TWNetResult netResult)
		{
			List<TWGoodsTypeInstance> list;
			list = new List<TWGoodsTypeInstance>();
			CommonPacket.ParseRewardList(list, jsonRequestObj.GetField("goods_take_info"));
			DataCheck(list);
			UserStat.MyStat.SetStatByJSON(jsonRequestObj.GetField("user_goods_state"));
			// Chains a state request; the follow-up UI below runs only when that reply succeeds.
			TWNetResult result = TWNetwork.RequestPacket("TWReqShopPackageExpertState");
			result.callback_DealWithResp = delegate(TWNetResult res){
				if(res.ReceivedPacketSucceeded) {
					if (Game.IsStackedSubGameState (Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI)) {
						// Inside the shop UI, the bought package's detail popup opens, using
						// package_id read back from the captured reply as a number.
						PackageInfoPopupState.CreateState((int)jsonRequestObj.GetField ("package_id").n);
						GameUI.OpenMessagePopupWithTextID ("Common_Information", "Common_GuidePackaageGoodsBuy");
					} else {
						if(UserStat.MyStat.packageDic.Count > 0)
						{
							PackageInstance[] aobj = PackageInstance.GetPackageList(Package.PackageType.Expert);
							foreach(PackageInstance i in aobj)
							{
								if(i.IsBuyPossible())
								{
									// Buyable packages get a positive rsc_id mark and others the
									// negated rsc_id, so the sign records whether each package can
									// still be bought.
									VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Shop, i.rsc_id);
								}
								else
								{
									VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Shop, -i.rsc_id);
								}
							}
						}
						
						// Outside the shop, a full popup appears only when no sub state is
						// stacked; otherwise a toast is shown.
						if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NONE))
						{
							GameUI.OpenMessagePopupWithTextID ("Common_Information", "Common_GuidePackaageGoodsBuy");	
						} else {
							GameUI.ToastPopupMessegeWithTextID("InAppManager_RestoredItem");
						}
					}
				}
			};
		}

		
		/// <summary>
		/// Hero and Item entries do nothing. Each Package or Package_Sale entry sends its own
		/// message-list request, so two package rewards send two requests.
		/// </summary>
		void DataCheck(List<TWGoodsTypeInstance> goodsInstanceList)
		{
			if(goodsInstanceList.Count == 0)
				return;
			
			for(int i = 0 ; i < goodsInstanceList.Count; i++)
			{
				TWGoodsTypeInstance goodsInstance = goodsInstanceList[i];
				
				switch(goodsInstance.type)
				{
				case TWGoodsType.Type.Hero:
					break;
				case TWGoodsType.Type.Item:
					break;
				case TWGoodsType.Type.Package:
				case TWGoodsType.Type.Package_Sale:
						TWNetResult netResult = TWNetwork.RequestPacket ("TWReqMessageList");
					break;
				}
			}
		}
	}
}
