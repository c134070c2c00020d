/*
 * Request and reply handlers for exploration, jewels, in-app purchase registration, push settings
 * and cooldown shop packages, each built as an IProtocol pair. MakePacket copies positional
 * arguments from _p into named JSON fields of the outgoing request. DealByServerRet applies the
 * server's reply to shared client state such as UserStat.MyStat, Game.exploreSet,
 * Game.jewelInstanceDic and Game.equipmentInstanceDic, and may refresh open popups or re-register
 * local pushes. Some shop replies send a follow-up state request through TWNetwork.RequestPacket
 * and attach callback_DealWithResp, so the shop view is refreshed from that second reply. The
 * state parsers are public static and can be called without an instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GarsaTo;



namespace TWPacket {
    /// <summary>
    /// Sends one explore_rsc_id and, on reply, applies the returned goods, unit list and
    /// exploration state in that order.
    /// </summary>
    public class TWReqExploreReward : IProtocol {
        public TWReqExploreReward() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p) {
            // _p[0] must be a boxed int, because unboxing a boxed long or any other type with
            // (int) throws InvalidCastException.
            _param.SetField("explore_rsc_id", (int)_p[0]);
            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            // The reward comes in as goods and as the heroes' exp; the exploration is idle again.
            UserStat.MyStat.SetStatByJSON(_result.GetField("user_goods_state"));
            CommonPacket.ParseUnitList(_result.GetField("unit_list"));
            // The explore_state object goes through the same CommonPacket.est call that the start,
            // stop and full-state handlers use for their state objects.
            CommonPacket.est(_result.GetField("explore_state"));
        }
    }
	/// <summary>
	/// Sends a prebuilt list of deck settings, then marks each deck the reply names as saved.
	/// </summary>
	public class TWReqExploreSetting : IProtocol {
		public TWReqExploreSetting() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            // _p[0] is the explore_setting_list the sender built: one entry per deck, named by
            // explore_rsc_id, as the reply lists them back.
            _param.SetField("explore_setting_list", (JSONObject)_p[0]);
            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
		{
            JSONObject _explorerSettingArr = _result.GetField("explore_setting_list");

            // MarkSaved is called on every deck named in the reply; decks not listed are left as they
            // are.
            for(int i=0; i < _explorerSettingArr.Count; ++i)
            {
                JSONObject _elem =_explorerSettingArr[i];

                // explore_rsc_id is cast from the JSON number to int and used directly as the
                // ExploreDeckLists index, with no existence check before the lookup.
                int _expRscId = (int)_elem.GetField("explore_rsc_id").n;
                ExploreDeck _deck = Game.exploreSet.ExploreDeckLists[_expRscId];
                _deck.MarkSaved();
            }                
        }
    }

	/// <summary>
	/// Starts one exploration by explore_rsc_id, then applies the returned goods and the
	/// explore_state_start object.
	/// </summary>
	public class TWReqExploreStart : IProtocol {
		public TWReqExploreStart() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            _param.SetField("explore_rsc_id", (int)_p[0]);
            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            // 탐색 시작 정보
            JSONObject _exploreStateStartData = _result.GetField("explore_state_start");
            UserStat.MyStat.SetStatByJSON(_result.GetField("user_goods_state"));

            CommonPacket.est(_exploreStateStartData);
        
            // The end-of-exploration push is handled only when the user has EXPLORE_END_PUSH
            // enabled, and any pending EXPLORE_END push is unregistered before a new one is
            // registered.
            if(UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.EXPLORE_END_PUSH))
            {
                PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.EXPLORE_END);
	            PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.EXPLORE_END, (int)0);
            }
        }
    }

	/// <summary>
	/// Requests the full exploration snapshot, adding no request fields, so _param goes out
	/// unchanged.
	/// </summary>
	public class TWReqExploreState : IProtocol {
		public TWReqExploreState() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p) {return _param;}
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            ParseExploreState(_result, _original);
        }

        /// <summary>
        /// Rebuilds the explore set from a snapshot: each explore_state_list entry is passed to
        /// CommonPacket.est, then each explore_unit_list entry places one unit id into a deck slot.
        /// </summary>
        static public void ParseExploreState(JSONObject _result, TWNetResult _original)
        {
            // A missing or JSON-null reply leaves the explore set untouched, so BeginRead is not called.
            if(_result == null)		return;
            if(_result.type == JSONObject.Type.NULL)	return;

            // All state and unit parsing sits between BeginRead and EndRead. New per-entry parsing has to go
            // inside this pair.
            Game.exploreSet.BeginRead();

            JSONObject _exploreStateArr = _result.GetField("explore_state_list");
            for(int i=0; i < _exploreStateArr.Count; ++i)
            {
                CommonPacket.est(_exploreStateArr[i]);
            }

            JSONObject _exploreUnitArr = _result.GetField("explore_unit_list");
            for(int i=0; i < _exploreUnitArr.Count; ++i)
            {
                ParseExploreUnit(_exploreUnitArr[i]);
            }

            Game.exploreSet.EndRead();
        }

        /// <summary>
        /// Places one unit into a deck slot, and entries that are not JSON objects, such as a JSON
        /// null inside the array, are ignored.
        /// </summary>
        static public void ParseExploreUnit(JSONObject _param)
        {
            if(_param == null)      return;
            
            if(_param.type == JSONObject.Type.OBJECT)
            {
                int _expRscId = (int)_param.GetField("explore_rsc_id").n;
                int _index = (int)_param.GetField("unit_index").n;
                // Only the rsc id and index are cast to int, while unit_id keeps the full n value;
                // for {explore_rsc_id: 2, unit_index: 1, unit_id: 5001}, deck 2 gets
                // SetExploreUnitId(1, 5001).
                long _unitId = _param.GetField("unit_id").n;

                ExploreDeck _deck = Game.exploreSet.ExploreDeckLists[_expRscId];
                _deck.SetExploreUnitId(_index, _unitId);
            }
        }
    }

    public class TWReqExploreStop : IProtocol {
		public TWReqExploreStop() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            // _p[0] must be a boxed int. The reply gives the exploration's state, idle again.
            _param.SetField("explore_rsc_id", (int)_p[0]);
            return _param;
        }
        /// <summary>
        /// Unlike the reward handler, this reply applies no goods or unit list; only explore_state
        /// is parsed.
        /// </summary>
        public void DealByServerRet(JSONObject _result, TWNetResult _original){ CommonPacket.est(_result.GetField("explore_state")); }
    }

	/// <summary>
	/// Registers an in-app purchase: _p[0] is the currency id as a boxed int and _p[1] a prebuilt
	/// JSONObject of purchase info, and the reply is not processed.
	/// </summary>
	public class TWReqInAppAppleRegist : IProtocol {
		public TWReqInAppAppleRegist() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            _param.SetField("currency_id", (int)_p[0]);
            _param.SetField("inapp_info", (JSONObject)_p[1]);
            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original){}
    }

	/// <summary>
	/// Builds the same currency_id and inapp_info request as TWReqInAppAppleRegist and likewise
	/// leaves the reply unprocessed.
	/// </summary>
	public class TWReqInAppGoogleRegist : IProtocol {
		public TWReqInAppGoogleRegist() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            _param.SetField("currency_id", (int)_p[0]);
            _param.SetField("inapp_info", (JSONObject)_p[1]);
            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original){}
    }

	/// <summary>
	/// Same request shape and the same empty reply handling as the other two register packets.
	/// </summary>
	public class TWReqInAppLebiRegist : IProtocol {
		public TWReqInAppLebiRegist() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            _param.SetField("currency_id", (int)_p[0]);
            _param.SetField("inapp_info", (JSONObject)_p[1]);
            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original){}
    }

    /// <summary>
    /// Requests the whole jewel list, with no request fields.
    /// </summary>
    public class TWReqJewelList : IProtocol {
        public TWReqJewelList() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p) {return _param;}
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            ParseJewelList(_result, _original);
        }

        /// <summary>
        /// Hands jewel_list to CommonPacket.ParseJewelList together with Game.jewelInstanceDic as
        /// the target dictionary.
        /// </summary>
        static public void ParseJewelList(JSONObject _result, TWNetResult _original)
        {
            JSONObject _jewelListData = _result.GetField("jewel_list");
            CommonPacket.ParseJewelList(_jewelListData, Game.jewelInstanceDic);
        }
    }

	/// <summary>
	/// Mounts a jewel into one equipment socket, then updates the unit log and the hero pub popup.
	/// </summary>
	public class TWReqJewelMount : IProtocol {
		public TWReqJewelMount() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
			// Argument order differs from field order: _p[0] is the equipment id (boxed long),
			// _p[1] the socket index (boxed int) and _p[2] the jewel id (boxed long), and each
			// must be boxed as exactly that type.
			_param.SetField("equipment_id", (long)_p[0]);
            _param.SetField("jewel_id", (long)_p[2]);
            _param.SetField("socket_index", (int)_p[1]);

            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            // Both ids are taken from the reply, not from the request, and an id missing from its
            // dictionary leaves the matching local null.
            TWJewelInstance _jewelData = null;
            long _jewelId = _result.GetField("jewel_id").n;
            if(Game.jewelInstanceDic.ContainsKey(_jewelId))             _jewelData = Game.jewelInstanceDic[_jewelId];

			TWEquipmentInstance _equipData = null;
			long _equipId = _result.GetField("equipment_id").n;
			if(Game.equipmentInstanceDic.ContainsKey(_equipId))		    _equipData = Game.equipmentInstanceDic[_equipId];

            // After mounting, the unit holding the equipment is looked up, and its armed info is
            // added to the unit log only when the returned unit tests true.
            _equipData.MountJewelInstance(_jewelData);
            TWUnitInstance _unitInst = UnitManager.GetUnit(_equipData);
            if(_unitInst) UnitManager.AddUnitArmedInfoForUnitLog(_unitInst);

            // Only when the hero pub sub-state is stacked is its returnHandler called once with
            // null and then set to null, which makes the handler single-use.
            if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
            {
                HeroPubUIPopupState _data = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
                if(_data != null)
                {
                    _data.returnHandler(null);
                    _data.returnHandler = null;
                }
            }
        }
    }

	/// <summary>
	/// Sends a base jewel and its material jewels; the reply removes the materials locally, plays
	/// the power-up effect and queues achievements.
	/// </summary>
	public class TWReqJewelPowerup : IProtocol {
		public TWReqJewelPowerup() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            // _p[0] is the base jewel id as a boxed long and _p[1] a List<long> of material ids,
            // copied in order into an array from JSONObjectPool.Get; an empty list sends an empty
            // array.
            List<long> _jewelIds = (List<long>)_p[1];
			_param.SetField("jewel_id_base", (long)_p[0]);
            
			JSONObject _jewelIdMaterialArr = JSONObjectPool.Get(JSONObject.Type.ARRAY);
            foreach(var jewelId in _jewelIds)
			{
				_jewelIdMaterialArr.Add(jewelId);
			}
            _param.SetField("jewel_id_material", _jewelIdMaterialArr);

            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            UserStat.MyStat.SetStatByJSON(_result.GetField("user_goods_state"));

            // The first material is read before the removal loop, so its entry must still be in
            // Game.jewelInstanceDic, and the reply's array needs at least one entry.
            JSONObject _jewelMaterialDelDataArr = _result.GetField("jewel_id_material");
            int _baseRscId = Game.jewelInstanceDic[_jewelMaterialDelDataArr[0].n].rsc_id;

            // Every material id in the reply is removed, and Dictionary.Remove returns false
            // without throwing for an id already absent, so a duplicate id is harmless.
            for(int i=0; i<_jewelMaterialDelDataArr.Count; ++i)
            {
                bool z = Game.jewelInstanceDic.Remove(_jewelMaterialDelDataArr[i].n);
            }

			JewelManagementPopupState _jewelData = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_MANAGEMENT_UI) as JewelManagementPopupState;
			_jewelData.OnPlayPowerUpEffect((int)_result.GetField("jewel_powerup_level").n, (int)_result.GetField("jewel_powerup_skill").n);

            // The base jewel is looked up by the reply's jewel_id_base, and its color and
            // powerupLevel choose the achievements below.
            long _newJewelId = _result.GetField("jewel_id_base").n;            
			TWJewelInstance _jewelInst = Game.jewelInstanceDic[_newJewelId];

			// Every power-up queues _achLevel with a 3f delay, and a black, red or yellow jewel at
			// powerupLevel 3 or 7 also queues its color's achievement with the same delay. For
			// example, a red jewel at level 7 queues _achLevel and _achColor_CriticalSleepDown,
			// while at level 5, or with another color, only _achLevel runs.
			GameUI.Instance.DelayedAction(_achLevel, 3f);
			switch(_jewelInst.color){
			case GarsaTo.Jewel.JEWEL_COLOR.JEWEL_COLOR_BLACK:
                if(_jewelInst.powerupLevel == 3)
                {
					GameUI.Instance.DelayedAction(_achColor_Fire, 3f);
				} else if(_jewelInst.powerupLevel == 7) {
					GameUI.Instance.DelayedAction(_achColor_FireSleepDown, 3f);
				}
				break;
			case GarsaTo.Jewel.JEWEL_COLOR.JEWEL_COLOR_RED:
                if(_jewelInst.powerupLevel == 3)
                {
					GameUI.Instance.DelayedAction(_achColor_Critical, 3f);
				} else if(_jewelInst.powerupLevel == 7) {
					GameUI.Instance.DelayedAction(_achColor_CriticalSleepDown, 3f);
				}
				break;
			case GarsaTo.Jewel.JEWEL_COLOR.JEWEL_COLOR_YELLOW:
                if(_jewelInst.powerupLevel == 3)
                {
					GameUI.Instance.DelayedAction(_achColor_BandHit, 3f);
				} else if(_jewelInst.powerupLevel == 7) {
					GameUI.Instance.DelayedAction(_achColor_BandHitSleepDown, 3f);
				}
				break;
			}
        }

        /// <summary>
        /// Each helper sends one achievement request of amount 1 for its PURPOSE_TYPE and is passed
        /// as a delegate to DelayedAction.
        /// </summary>
        private static void _achLevel()			{AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_POWERUP, 1);}
        private static void _achColor_Fire()			{AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_FIRE, 1);}
        private static void _achColor_FireSleepDown()	{AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_FIRESLEEPDOWN, 1);}
        private static void _achColor_Critical()		{AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_CRITICAL, 1);}
        private static void _achColor_CriticalSleepDown(){AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_CRITICALSLEEPDOWN, 1);}
        private static void _achColor_BandHit()			{AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_BANDHIT, 1);}
        private static void _achColor_BandHitSleepDown()	{AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_BANDHITSLEEPDOWN, 1);}
	}

	/// <summary>
	/// Unmounts the jewel in one equipment socket, then updates the unit log, goods and the hero
	/// pub popup.
	/// </summary>
	public class TWReqJewelUNMount : IProtocol {
		public TWReqJewelUNMount() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            // _p[0] is the equipment id (boxed long) and _p[1] the socket index (boxed int); the
            // jewel id is not sent and arrives in the reply instead.
            _param.SetField("equipment_id", (long)_p[0]);
            _param.SetField("socket_index", (int)_p[1]);

            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            TWJewelInstance _jewelData = null;
            long _jewelId = _result.GetField("jewel_id").n;
            if(Game.jewelInstanceDic.ContainsKey(_jewelId))				_jewelData = Game.jewelInstanceDic[_jewelId];

			TWEquipmentInstance _equipData = null;
			long _equipId = _result.GetField("equipment_id").n;
			if(Game.equipmentInstanceDic.ContainsKey(_equipId))		    _equipData = Game.equipmentInstanceDic[_equipId];

            // Unmounting works by jewel instance, resolved from the reply's jewel_id rather than
            // from the socket index.
            _equipData.UnMountJewelByInstance(_jewelData);            
            TWUnitInstance _unitInst = UnitManager.GetUnit(_equipData);
            if(_unitInst) UnitManager.AddUnitArmedInfoForUnitLog(_unitInst);

            // Unlike mounting, this reply also carries user_goods_state, which is applied after
            // the equipment change.
            UserStat.MyStat.SetStatByJSON(_result.GetField("user_goods_state"));

            // The popup is fetched without the stacked-state check used on mount, and a null or
            // differently typed result from GetSubGSO skips the callback.
            HeroPubUIPopupState _data = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
            if(_data != null)
            {
                _data.returnHandler(null);
                _data.returnHandler = null;
            }
        }
    }

	/// <summary>
	/// The request body comes entirely from GetPushSettingRequestTWPacket applied to _param, and _p
	/// is ignored.
	/// </summary>
	public class TWReqPushSetting : IProtocol {
		public TWReqPushSetting() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            return UserDataManager.GetCurrentUserData.GetPushSettingRequestTWPacket(_param);
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            // The settings were the client's own; the reply applies nothing locally.
        }
    }

	/// <summary>
	/// Buys a cooldown package at a given index, handles mail rewards, applies goods and then
	/// requests the free state to refresh the shop.
	/// </summary>
	public class TWReqShopPackageCooltimeFreeBuy : IProtocol {
		public TWReqShopPackageCooltimeFreeBuy() { }

        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            // _p[0], _p[1] and _p[2] are boxed ints for the package id, currency id and index.
            _param.SetField("package_id", (int)_p[0]);
            _param.SetField("currency_id", (int)_p[1]);
            _param.SetField("index", (int)_p[2]);

			return _param;
		}

        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            // The reward list is local to this call and is used only by _checkTakenGoods to decide
            // on follow-up requests.
            List<TWGoodsTypeInstance> _list = new List<TWGoodsTypeInstance>();
            CommonPacket.ParseRewardList(_list, _result.GetField("goods_take_info"));
            _checkTakenGoods(_list);

            UserStat.MyStat.SetStatByJSON(_result.GetField("user_goods_state"));

            // The shop is refreshed once the free state has come back.
            TWNetResult _stateResult = TWNetwork.RequestPacket("TWReqShopPackageCooltimeFreeState");
            // _refreshShopState receives the TWNetResult of the state request, not that of this
            // buy request.
            _stateResult.callback_DealWithResp = _refreshShopState;
        }

        /// <summary>
        /// Sends one TWReqMessageList request per MESSAGE or LOGISTICSMESSAGE reward, so two mail
        /// rewards send two requests, while items, equipment and other types trigger nothing.
        /// </summary>
        private void	_checkTakenGoods(List<TWGoodsTypeInstance>	_list)
        {
            if(_list.Count == 0)	return;

            for(int a = 0; a < _list.Count; ++a)
            {
                TWGoodsTypeInstance _item = _list[a];
                switch(_item.type)
                {
                    case TWGoodsType.Type.GOODS_TYPE_ITEM:
                        break;
                    case TWGoodsType.Type.GOODS_TYPE_EQUIPMENT:
                        // 2. 장비 관련은 아무것도 하지 않기.
                        break;
                    case TWGoodsType.Type.GOODS_TYPE_MESSAGE:
                    case TWGoodsType.Type.GOODS_TYPE_LOGISTICSMESSAGE:
                        // 3. 우편물이 뜬 게 있다면 우편물 목록 다시 서버에 요청하기
                        TWNetResult _result = TWNetwork.RequestPacket("TWReqMessageList");
                        break;
                    default:
                        // 4. 아무것도 하지 말기
                        break;
                }
            }
        }

        /// <summary>
        /// Works only on a successful state reply while the shop popup is stacked: it refreshes
        /// shop items and, when packageDic is non-empty, recounts available SHOP_TIME_PAY entries
        /// for the village shop mark.
        /// </summary>
        private static void	_refreshShopState(TWNetResult _original)
        {
            if(_original.ReceivedPacketSucceeded == false)	return;

            if(!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI))	return;

            ShopUIPopupState	_shopState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
            _shopState.RefreshShopItems();
        
            // 마을 쿨타임무료 구매 가능 현황 아이콘 갯수 셋팅
            // 파키지 상품 갯수 세팅
            if(UserStat.MyStat.packageDic.Count > 0)
            {
                PackageInstance[] _arr = PackageInstance.GetPackageList(Package.PackageType.SHOP_TIME_PAY);
                // The count is per package item, not per package. With two packages of three items
                // each, where four items' sub-packages have a start_time already past, the mark is
                // set to 4.
                int _packageAvailableCount = 0;

                int _length = _arr.Length;
                for(int i=0; i<_length; ++i)
                {
                    PackageInstance _item = _arr[i];
                    int _len = _item.packageItemList.Count;  // 4.3. 파키지 아이템 리스트 담아오기
                    for(int j=0; j<_len; ++j)
                    {
                        PackageItem _elem = _item.packageItemList[j];
                        // The sub-package is looked up by the item's __n084fed08b978af4d7d196a74
                        // value.
                        PackageInstance.SubPackageInfo _packageSub = _item.getSubpackage(_elem.__n084fed08b978af4d7d196a74);
                        
                        // Server time is read again for each item, and a start_time equal to it
                        // does not count because the test is strict.
                        long _serverTime = TWNetwork.EstimatedCurrentServerTime;
                        if(_packageSub.start_time < _serverTime)
                        {
                            _packageAvailableCount++;
                        }
                    }
                }

                // A count of 0 is still passed to SetMark, but when packageDic is empty SetMark is
                // not called at all and the earlier mark stays.
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Shop, _packageAvailableCount);
            }
        }
	}

    /// <summary>
    /// Requests the free-package cooldown state, with no request fields.
    /// </summary>
    public class TWReqShopPackageCooltimeFreeState : IProtocol {
		public TWReqShopPackageCooltimeFreeState() { }

        public JSONObject MakePacket(JSONObject _param, params object[] _p) { return _param; }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            ParseFreeState(_result, _original);
        }

        /// <summary>
        /// Passes each entry of shop_package_cooltime_free_info_state to
        /// CommonPacket.SetPackageInfo, skipping both C# nulls and JSON nulls.
        /// </summary>
        static public void ParseFreeState(JSONObject _result, TWNetResult _original)
        {
            JSONObject _d = _result.GetField("shop_package_cooltime_free_info_state");
            for(int i = 0; i < _d.Count; ++i)
            {
                if(_d[i] == null)       continue;
                if(_d[i].type == JSONObject.Type.NULL)       continue;

                CommonPacket.SetPackageInfo(_d[i]);
            }
            
            // After the package info is applied, the SUMMON_HERO push is unregistered and
            // registered again, but only if that push type is enabled.
            if(UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.SUMMON_HERO_PUSH))
            {
                PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.SUMMON_HERO);
                PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.SUMMON_HERO, (int)0);
            }
        }
    }

	/// <summary>
	/// Paid variant with the same three int fields plus inapp_info, which is a string here rather
	/// than the JSONObject used by the register packets.
	/// </summary>
	public class TWReqShopPackageCooltimePaidBuy : IProtocol {
		public TWReqShopPackageCooltimePaidBuy() { }
        public JSONObject MakePacket(JSONObject _param, params object[] _p)
        {
            _param.SetField("package_id", (int)_p[0]);
            _param.SetField("currency_id", (int)_p[1]);
            _param.SetField("index", (int)_p[2]);
            _param.SetField("inapp_info", (string)_p[3]);

            return _param;
        }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            //서버에서 내려오는 결과 가공
            List<TWGoodsTypeInstance> _list = new List<TWGoodsTypeInstance>();
            CommonPacket.ParseRewardList(_list, _result.GetField("goods_take_info"));

            // 4.2. 우편함 목록 다시 요청하기
            TWNetResult _result2 = TWNetwork.RequestPacket("TWReqMessageList");

            int currency_id = (int)_result.GetField("currency_id").n;

            UserStat.MyStat.SetStatByJSON(_result.GetField("user_goods_state"));

            // The paid state is requested only after goods are applied, and _achieve handles that
            // later reply.
            TWNetResult _result3 = TWNetwork.RequestPacket("TWReqShopPackageCooltimePaidState");
            _result3.callback_DealWithResp = _achieve;
        }

        /// <summary>
        /// A static delegate shared by all instances: on a successful paid-state reply with the
        /// shop popup stacked, it refreshes shop items and opens the purchase notice, while a
        /// failed reply or a closed shop shows nothing.
        /// </summary>
        static private TWNetResult.SuccessCallbackMethod _achieve = (TWNetResult _original) => {
            if(_original.ReceivedPacketSucceeded == false)  {return;}
            
            if(!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) )  {return;}
             
            ShopUIPopupState _shopState  = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
            _shopState.RefreshShopItems();

            // 구매했다고 알려줌.
            GameUI.OpenMessagePopupWithTextID("Common_Information", "Common_GuidePackaageGoodsBuy", (System.Action)null);
        };
    }

    /// <summary>
    /// Requests the paid-package cooldown state, with no request fields.
    /// </summary>
    public class TWReqShopPackageCooltimePaidState : IProtocol
    {
        public TWReqShopPackageCooltimePaidState() {}
        public JSONObject MakePacket(JSONObject _param, params object[] _p){ return _param; }
        public void DealByServerRet(JSONObject _result, TWNetResult _original)
        {
            ParsePaidState(_result, _original);
        }

        /// <summary>
        /// Runs the same null-skipping loop as ParseFreeState over
        /// shop_package_cooltime_paid_info_state, without re-registering any push.
        /// </summary>
        static public void ParsePaidState(JSONObject _result, TWNetResult _original)
        {
            JSONObject _d = _result.GetField("shop_package_cooltime_paid_info_state");
            for(int i = 0; i < _d.Count; ++i)
            {
                if(_d[i] == null)       continue;
                if(_d[i].type == JSONObject.Type.NULL)       continue;

                CommonPacket.SetPackageInfo(_d[i]);
            }
        }
    }
}
