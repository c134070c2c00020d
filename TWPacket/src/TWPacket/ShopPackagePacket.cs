/*
 * Client request and reply handlers for shop package purchases and for reloading package state, in
 * a Buy and State pair for each package kind (diamond, event, limited, retention, starter). Each
 * Buy class writes package id, currency id, index and an in-app info value into the outgoing JSON.
 * Its reply handler parses the reward list, applies the user goods state, then requests the
 * matching State packet; that packet's callback refreshes an open popup, updates village
 * notification marks, or shows a popup or toast. Each State class sends an empty body and passes
 * every non-null entry of its state array to CommonPacket.SetPackageInfo. Some State classes also
 * set notification marks, clear show-on-today slots or register a refresh timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
	public class TWReqShopPackageDiamondBuy : IProtocol
	{
		/// <summary>
		/// Needs at least four parameters: three boxed ints, then a JSONObject or a string. A boxed
		/// value of another numeric type, such as a long, throws InvalidCastException on the
		/// unboxing cast, and a missing slot throws IndexOutOfRangeException.
		/// </summary>
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			//package_id
			json.AddField("package_id", (int)parameters[0]);
			//currency_id
			json.AddField("currency_id", (int)parameters[1]);
			//index
			json.AddField("index", (int)parameters[2]);
			// The type test chooses the AddField overload. A null fourth parameter fails the test
			// and reaches the string cast as a null string.
			if (parameters[3] is JSONObject)
				json.AddField("inapp_info", (JSONObject)parameters[3]);
			else
				json.AddField("inapp_info", (string)parameters[3]);

			return json;
		}

		/// <summary>
		/// Handles the diamond purchase reply. Rewards are parsed first, then a message-list
		/// request is sent and user goods are applied. The diamond state is re-requested last, and
		/// its callback refreshes the shop only if the shop UI is still stacked.
		/// </summary>
		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			List<TWGoodsTypeInstance> lstGoods = new List<TWGoodsTypeInstance>();

			//goods_take_info
			CommonPacket.ParseRewardList(lstGoods, packetJson["goods_take_info"]);

			// This handler sends the message-list request on every purchase reply. The other Buy
			// handlers send it only for goods types 51 and 52. No callback is attached to it.
			TWNetResult ret = TWNetwork.RequestPacket("TWReqMessageList");

			//user_goods_state
			UserStat.MyStat.SetStatByJSON(packetJson["user_goods_state"]);

			TWNetResult stateRet = TWNetwork.RequestPacket("TWReqShopPackageDiamondState");
			// Runs when the state reply arrives. On a failed reply it returns before any refresh
			// or popup.
			stateRet.callback_DealWithResp = delegate( TWNetResult r ){
				if( !r.ReceivedPacketSucceeded )  {
					return;
				}

				// If the player has left the shop UI, the new state is stored but no item refresh
				// or confirmation popup happens.
				if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == false)
					return;
				ShopUIPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
				state.RefreshShopItems();

				GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
			};
		}
	}
	
	/// <summary>
	/// The request has no fields; the server identifies what to return from the packet name alone.
	/// </summary>
	public class TWReqShopPackageDiamondState : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{

			return json;
		}
		
		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			TWReqShopPackageDiamondState.SetShopPackageDiamondInfo( packetJson, result );
		}
		
		/// <summary>
		/// Static so other code can store diamond package state from a packet that carries this
		/// field. Entries are processed in array order, one SetPackageInfo call each.
		/// </summary>
		public static void SetShopPackageDiamondInfo( JSONObject packetJson, TWNetResult result )
		{
			//shop_package_diamond_info_state
			JSONObject jsonData = packetJson["shop_package_diamond_info_state"];
			for( int i = 0; i < jsonData.list.Count; ++i ) {
				// Skips both a missing element and an element that holds a JSON null, so gaps in
				// the array do not stop the loop.
				if( jsonData[i] == null )
					continue;
				if( jsonData[i].type == JSONObject.Type.NULL )
					continue;
				int key = CommonPacket.SetPackageInfo( jsonData[i] );
			}
		}
	}
	
	/// <summary>
	/// Buy flow for event-shop packages. Its reply handling picks which island popup to refresh
	/// from the package id.
	/// </summary>
	public class TWReqShopPackageEventBuy : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			//package_id
			json.AddField("package_id", (int)parameters[0]);
			//currency_id
			json.AddField("currency_id", (int)parameters[1]);
			//index
			json.AddField("index", (int)parameters[2]);
			if (parameters[3] is JSONObject)
				json.AddField("inapp_info", (JSONObject)parameters[3]);
			else
				json.AddField("inapp_info", (string)parameters[3]);

			return json;
		}
		
		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			List<TWGoodsTypeInstance> lstGoods = new List<TWGoodsTypeInstance>();
			
			//goods_take_info
			CommonPacket.ParseRewardList(lstGoods, packetJson["goods_take_info"]);
			
			// A message-list request is sent only when a parsed reward has goods type 51 or 52.
			CheckGoodsTypeInstance(lstGoods);
			
			//user_goods_state
			UserStat.MyStat.SetStatByJSON(packetJson["user_goods_state"]);
			
			// Read before the callback is built, so the delegate uses this int copy. The cast
			// truncates the numeric field toward zero.
			int packageId = (int)packetJson[ "package_id" ].n;

			TWNetResult ret = TWNetwork.RequestPacket("TWReqShopPackageEventState");
			ret.callback_DealWithResp = delegate( TWNetResult r ) {
				if( r.ReceivedPacketSucceeded ) {
					// The package id is reused as a PACKAGE_UI_TYPE value. An id that matches none
					// of the five named cases goes to default.
					switch((PackageInfoPopupState.PACKAGE_UI_TYPE)packageId)
					{
					case PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopMileageIsland:
						{
							// Each island case acts only when its own substate is stacked.
							// Otherwise this return leaves the delegate without a popup.
							if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PackageShopEventIsland) == false)
								return;
							PackageInfoPopupState.RefreshState(packageId);
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
									break;
					case PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopDiarymondIsland:
						{
							if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EventShopDiamondIsland) == false)
								return;
							PackageInfoPopupState.RefreshState(packageId);
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
									break;
					case PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopMileageCostumeIsland:
						{
							if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EventShopMileageCostumeIsland) == false)
								return;
							PackageInfoPopupState.RefreshState(packageId);
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
									break;
					// Hauling and working diamond islands follow the same refresh-then-popup
					// pattern, each gated on its own substate.
					case PackageInfoPopupState.PACKAGE_UI_TYPE.PackageShopHaulingDiarymondIsland:
						{
							if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PackageShopHaulingDiamondIsland) == false)
								return;
							PackageInfoPopupState.RefreshState(packageId);
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
						break;
					case PackageInfoPopupState.PACKAGE_UI_TYPE.PackageShopWorkingDiamondIsland:
						{
							if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PackageShopWorkingDiamondIsland) == false)
								return;
							PackageInfoPopupState.RefreshState(packageId);
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
						break;
					// For any other id: if the shop UI is stacked, the confirmation popup is
					// shown; otherwise only a toast is shown.
					default:
						if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == true)
						{
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
						else
						{
							GameUI.ToastPopupMessegeWithTextID( "InAppManager_RestoredItem", 0 );
						}
						break;
					}
				}
			};
		}

		/// <summary>
		/// Sends one message-list request per matching reward, so two rewards of type 51 send two
		/// requests. An empty list sends none.
		/// </summary>
		void CheckGoodsTypeInstance(List<TWGoodsTypeInstance> lstGoods)
		{
			if (lstGoods.Count == 0)
				return;
			for (int i = 0; i < lstGoods.Count; ++i)
			{
				TWGoodsTypeInstance goods = lstGoods[i];
				switch ((int)goods.type)
				{
				case 51:
				case 52:
					TWNetResult ret = TWNetwork.RequestPacket("TWReqMessageList");
					break;
				}
			}
		}
		
	}
	
	public class TWReqShopPackageEventState : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			
			return json;
		}
		
		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			TWReqShopPackageEventState.SetShopPackageEventInfo( packetJson, result );
		}
		
		/// <summary>
		/// After storing the event packages, it starts from the three event island types and drops
		/// each one that currently has a package inside its buy window. For each type left over, it
		/// sets the show-on-today slot to 0: slot 5 for mileage, 6 for diamond, 7 for mileage
		/// costume.
		/// </summary>
		public static void SetShopPackageEventInfo( JSONObject packetJson, TWNetResult result )
		{
			//shop_package_event_info_state
			JSONObject jsonData = packetJson[ "shop_package_event_info_state" ];
			for( int i = 0; i < jsonData.list.Count; ++i ) {
				if( jsonData[i] == null ) continue;
				if( jsonData[i].type == JSONObject.Type.NULL ) continue;
				int key = CommonPacket.SetPackageInfo( jsonData[i] );
			}

			List<int> packageType = new List<int>();
			packageType.Add ((int)PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopDiarymondIsland);
			packageType.Add ((int)PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopMileageIsland);
			packageType.Add ((int)PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopMileageCostumeIsland);
			// When no packages are stored, the scan is skipped, and all three slots (5, 6 and 7)
			// are set to 0.
			if (UserStat.MyStat.packageDic.Count > 0) {
				PackageInstance[] packageInstances = PackageInstance.GetPackageList(Package.PackageType.PACKAGE_TYPE_EVENT);
				if(packageInstances.Length > 0)
				{
					foreach(PackageInstance PI in packageInstances)
					{
						// Only a positive mark is set here. Event packages that cannot be bought
						// get no negative mark, unlike in the limited, retention and starter
						// handlers.
						if(PI.IsBuyPossible() == true)
							VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, PI.rsc_id);
						bool isExistTimeLimit = PI.IsExistTimeLimit();
						//exist show package
						if(PI.buy_start_time <= TWNetwork.EstimatedCurrentServerTime && PI.buy_end_time > TWNetwork.EstimatedCurrentServerTime)
						{
							// The window includes the start time and excludes the end time.
							// Example: start 1000, end 2000, estimated server time 1999 removes
							// the type; at 2000 it stays, and its slot is cleared. The rsc_id is
							// compared against the PACKAGE_UI_TYPE values, and Remove deletes only
							// the first match.
							bool remove = packageType.Remove(PI.rsc_id);
						}
					}
				}
			}
			// Only types whose package was not found on sale reach this switch. Any other value
			// matches no case and changes nothing.
			foreach(int index in packageType)
			{
				switch((PackageInfoPopupState.PACKAGE_UI_TYPE)index)
				{
				case PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopMileageIsland:
					UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(5, 0);
					break;
				case PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopDiarymondIsland:
					UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(6, 0);
					break;
				case PackageInfoPopupState.PACKAGE_UI_TYPE.EventShopMileageCostumeIsland:
					UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(7, 0);
					break;
				}
			}
			packageType.Clear();
		}
	}

	/// <summary>
	/// Buy flow for limited packages. After the state refresh, it updates the marks for every
	/// limited package before showing feedback.
	/// </summary>
	public class TWReqShopPackageLimitedBuy : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			//package_id
			json.AddField("package_id", (int)parameters[0]);
			//currency_id
			json.AddField("currency_id", (int)parameters[1]);
			//index
			json.AddField("index", (int)parameters[2]);
			if (parameters[3] is JSONObject)
				json.AddField("inapp_info", (JSONObject)parameters[3]);
			else
				json.AddField("inapp_info", (string)parameters[3]);

			return json;
		}

		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			List<TWGoodsTypeInstance> lstGoods = new List<TWGoodsTypeInstance>();

			//goods_take_info
			CommonPacket.ParseRewardList(lstGoods, packetJson["goods_take_info"]);
			
			CheckGoodsTypeInstance(lstGoods);
			
			//user_goods_state
			UserStat.MyStat.SetStatByJSON(packetJson["user_goods_state"]);

			TWNetResult ret = TWNetwork.RequestPacket("TWReqShopPackageLimitedState");
			// The sign of the mark argument carries the state. Package 301 gives SetMark(301) when
			// it can be bought and SetMark(-301) when it cannot.
			ret.callback_DealWithResp = delegate(TWNetResult r) {
				if( r.ReceivedPacketSucceeded )  {
					if (UserStat.MyStat.packageDic.Count > 0) {
						PackageInstance[] packageInstances = PackageInstance.GetPackageList(Package.PackageType.PACKAGE_TYPE_LIMITED);
						foreach(PackageInstance PI in packageInstances)
						{
							if (PI.IsBuyPossible()) {
								VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, PI.rsc_id);
							} else {
								VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, -PI.rsc_id);
							}
						}
					}
					// The popup is shown when the shop UI is stacked; otherwise the purchase is
					// acknowledged with a toast.
					if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == true)
					{
						GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
					}
					else
					{
						GameUI.ToastPopupMessegeWithTextID( "InAppManager_RestoredItem", 0 );
					}
				}
			};
		}

		void CheckGoodsTypeInstance(List<TWGoodsTypeInstance> lstGoods)
		{
			if (lstGoods.Count == 0)
				return;
			for (int i = 0; i < lstGoods.Count; ++i)
			{
				TWGoodsTypeInstance goods = lstGoods[i];
				switch ((int)goods.type)
				{
				case 51:
				case 52:
					TWNetResult ret = TWNetwork.RequestPacket("TWReqMessageList");
					break;
				}
			}
		}
	}

	public class TWReqShopPackageLimitedState : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{

			return json;
		}

		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			TWReqShopPackageLimitedState.SetShopPackageLimitedInfo( packetJson, result );
		}

		/// <summary>
		/// Unlike the diamond and event variants, this sets a mark for each stored entry as it is
		/// read. It uses the key that SetPackageInfo returns to fetch the package.
		/// </summary>
		public static void SetShopPackageLimitedInfo( JSONObject packetJson, TWNetResult result )
		{
			//shop_package_limited_info_state
			JSONObject jsonData = packetJson[ "shop_package_limited_info_state" ];
			for( int i = 0; i < jsonData.list.Count; ++i ) {
				if( jsonData[i] == null ) continue;
				if( jsonData[i].type == JSONObject.Type.NULL ) continue;
				int key = CommonPacket.SetPackageInfo( jsonData[i] );
				// The package's side icon shows while it can be bought.
				PackageInstance package = PackageMgr.Inst().GetPackageForce(key);
				// A positive key is set when the package can be bought and the negated key when it
				// cannot, using the same sign rule as the purchase callback.
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, package.IsBuyPossible() ? key : -key);
			}
		}
	}

	/// <summary>
	/// Buy flow for retention packages. Its callback refreshes the general package popup when that
	/// popup is open, and otherwise updates marks and shows feedback.
	/// </summary>
	public class TWReqShopPackageRetentionBuy : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			//package_id
			json.AddField("package_id", (int)parameters[0]);
			//currency_id
			json.AddField("currency_id", (int)parameters[1]);
			//index
			json.AddField("index", (int)parameters[2]);
			if (parameters[3] is JSONObject)
				json.AddField("inapp_info", (JSONObject)parameters[3]);
			else
				json.AddField("inapp_info", (string)parameters[3]);

			return json;
		}

		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			List<TWGoodsTypeInstance> lstGoods = new List<TWGoodsTypeInstance>();

			//goods_take_info
			CommonPacket.ParseRewardList(lstGoods, packetJson["goods_take_info"]);
			
			CheckGoodsTypeInstance(lstGoods);
			
			//user_goods_state
			UserStat.MyStat.SetStatByJSON(packetJson["user_goods_state"]);

			TWNetResult ret = TWNetwork.RequestPacket("TWReqShopPackageRetentionState");
			ret.callback_DealWithResp = delegate( TWNetResult r ){
				if( r.ReceivedPacketSucceeded )  {
					// The package id comes from the outer purchase reply captured by the closure,
					// not from the state reply r. In this branch no marks are updated.
					if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_GENERAL) == true)
					{
						PackageInfoPopupState.RefreshState((int)packetJson["package_id"].n);
						GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
					}
					else
					{
						if (UserStat.MyStat.packageDic.Count > 0) {
							PackageInstance[] packageInstances = PackageInstance.GetPackageList(Package.PackageType.PACKAGE_TYPE_RETENTION);
							foreach(PackageInstance PI in packageInstances)
							{
								if (PI.IsBuyPossible()) {
									VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, PI.rsc_id);
								} else {
									VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, -PI.rsc_id);
								}
							}
						}
					
						if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == true)
						{
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
						else
						{
							GameUI.ToastPopupMessegeWithTextID( "InAppManager_RestoredItem", 0 );
						}
					}
				}
			};
		}

		void CheckGoodsTypeInstance(List<TWGoodsTypeInstance> lstGoods)
		{
			if (lstGoods.Count == 0)
				return;
			for (int i = 0; i < lstGoods.Count; ++i)
			{
				TWGoodsTypeInstance goods = lstGoods[i];
				switch ((int)goods.type)
				{
				case 51:
				case 52:
					TWNetResult ret = TWNetwork.RequestPacket("TWReqMessageList");
					break;
				}
			}
		}

	}

	public class TWReqShopPackageRetentionState : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{

			return json;
		}

		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			TWReqShopPackageRetentionState.SetShopPackageRetentionInfo( packetJson, result );
		}

		/// <summary>
		/// For each stored retention package, sub is the number of seconds until its buy end time.
		/// If that is longer than the value Util.GetCurrentDayRemainSec returns for the
		/// time-zone-adjusted server time, a timer is registered to fire after that many seconds.
		/// Example: buy end 90000 s away and a returned value of 3600 gives a timer at now + 3600;
		/// a buy end only 1800 s away registers no timer.
		/// </summary>
		public static void SetShopPackageRetentionInfo( JSONObject packetJson, TWNetResult result )
		{
			//shop_package_retention_info_state
			JSONObject jsonData = packetJson[ "shop_package_retention_info_state" ];
			for( int i = 0; i < jsonData.list.Count; ++i ) {
				if( jsonData[i] == null ) continue;
				if( jsonData[i].type == JSONObject.Type.NULL ) continue;
				int key = CommonPacket.SetPackageInfo( jsonData[i] );
				PackageInstance package = null;
				// A key that SetPackageInfo did not leave in packageDic is skipped without a
				// timer.
				if(UserStat.MyStat.packageDic.TryGetValue(key, out package))
				{
					long sub = package.buy_end_time - TWNetwork.EstimatedCurrentServerTime;
					int localTimeZone = Util.GetCurrentDayRemainSec(TWNetwork.LocalServerTimeWithTimeZone);
					if(sub > localTimeZone)
					{
						long timerEndTime = TWNetwork.EstimatedCurrentServerTime + localTimeZone;
						// The timer is keyed by package id and uses server unix time. Its callback
						// is the one-parameter overload below, which fetches the retention state
						// again.
						RefreshInstanceManager.AddRefreshInstance(key, timerEndTime, SetShopPackageRetentionInfo, RefreshInstanceManager.RefreshType.TIMER_SECIENT, 
						                                   RefreshInstanceManager.RefreshTimeZone.SERVER_UNIXTIME);
					}
				}
			}
		}

		//refresh callback
		public static void SetShopPackageRetentionInfo( RefreshInstanceManager.RefreshInstance instance )
		{
			// Timer callback. On a successful reply the timer instance is destroyed; on failure it
			// is restarted at once, so the request is retried.
			TWNetResult ret = TWNetwork.RequestPacket("TWReqShopPackageRetentionState");
			ret.callback_DealWithResp = delegate( TWNetResult r ) {
				if( r.ReceivedPacketSucceeded ) {
					instance.Destory();
				} else {
					instance.restartImmediatelyBecauseFailedToCommunicateWithServer();
				}
			};			
		}
	}


	/// <summary>
	/// Buy flow for starter packages. It matches the retention flow, but the refresh is gated on
	/// the beginner island package popup.
	/// </summary>
	public class TWReqShopPackageStarterBuy : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			//package_id
			json.AddField("package_id", (int)parameters[0]);
			//currency_id
			json.AddField("currency_id", (int)parameters[1]);
			//index
			json.AddField("index", (int)parameters[2]);
			if (parameters[3] is JSONObject)
				json.AddField("inapp_info", (JSONObject)parameters[3]);
			else
				json.AddField("inapp_info", (string)parameters[3]);
			
			return json;
		}
		
		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			List<TWGoodsTypeInstance> lstGoods = new List<TWGoodsTypeInstance>();
			
			//goods_take_info
			CommonPacket.ParseRewardList(lstGoods, packetJson["goods_take_info"]);
			
			CheckGoodsTypeInstance(lstGoods);
			
			//user_goods_state
			UserStat.MyStat.SetStatByJSON(packetJson["user_goods_state"]);
			
			TWNetResult ret = TWNetwork.RequestPacket("TWReqShopPackageStarterState");
			ret.callback_DealWithResp = delegate( TWNetResult r ) {
				if( r.ReceivedPacketSucceeded )  {
					// The package id refreshed here is read from the outer purchase reply. Marks
					// are only updated in the else branch.
					if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PackageShopBeginnerIsland) == true)
					{
						PackageInfoPopupState.RefreshState((int)packetJson["package_id"].n);
						GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
					}
					else
					{
						if (UserStat.MyStat.packageDic.Count > 0) {
							PackageInstance[] packageInstances = PackageInstance.GetPackageList(Package.PackageType.PACKAGE_TYPE_STARTER);
							foreach(PackageInstance PI in packageInstances)
							{
								if (PI.IsBuyPossible()) {
									VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, PI.rsc_id);
								} else {
									VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, -PI.rsc_id);
								}
							}
						}
						if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == true)
						{
							GameUI.OpenMessagePopupWithTextID( "Common_Information", "Common_GuidePackaageGoodsBuy", null );
						}
						else
						{
							GameUI.ToastPopupMessegeWithTextID( "InAppManager_RestoredItem", 0 );
						}
					}
				}
			};
		}

		/// <summary>
		/// Same rule as the other Buy classes: one message-list request for each reward of goods
		/// type 51 or 52.
		/// </summary>
		void CheckGoodsTypeInstance(List<TWGoodsTypeInstance> lstGoods)
		{
			if (lstGoods.Count == 0)
				return;
			for (int i = 0; i < lstGoods.Count; ++i)
			{
				TWGoodsTypeInstance goods = lstGoods[i];
				switch ((int)goods.type)
				{
				case 51:
				case 52:
					TWNetResult ret = TWNetwork.RequestPacket("TWReqMessageList");
					break;
				}
			}
		}
		
	}
	
	public class TWReqShopPackageStarterState : IProtocol
	{
		public JSONObject MakePacket(JSONObject json, params System.Object[] parameters)
		{
			
			return json;
		}
		
		public void DealByServerRet(JSONObject packetJson, TWNetResult result)
		{
			TWReqShopPackageStarterState.SetShopPackageStarterInfo( packetJson, result );
		}
		
		/// <summary>
		/// Stores each starter package entry, then marks it with the positive key when it can be
		/// bought, or with the negated key when it cannot.
		/// </summary>
		public static void SetShopPackageStarterInfo( JSONObject packetJson, TWNetResult result )
		{
			//shop_package_starter_info_state
			JSONObject jsonData = packetJson[ "shop_package_starter_info_state" ];
			for( int i = 0; i < jsonData.list.Count; ++i ) {
				if( jsonData[i] == null ) continue;
				if( jsonData[i].type == JSONObject.Type.NULL ) continue;
				int key = CommonPacket.SetPackageInfo( jsonData[i] );
				// The package's side icon shows while it can be bought.
				PackageInstance package = PackageMgr.Inst().GetPackageForce(key);
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, package.IsBuyPossible() ? key : -key);
			}
		}
	}
}
