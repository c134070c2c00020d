using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined shop-package reply. Unlike the guarded combine handlers, none of these
    /// parts is checked with rwl and none records progress.
    /// </summary>
    public class TWReqCombineShopPackage : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            // Every key is read and passed to its handler in the fixed order below, whether or not
            // the server sent it. Each handler must cope with whatever mpl returns for an absent
            // key.
            JSONObject limitedState = json.mpl("req_shop_package_limited_state");
            TWReqShopPackageLimitedState.evh(limitedState, result);
            JSONObject thriftyState = json.mpl("req_shop_package_thrifty_state");
            TWReqShopPackageThriftyState.evn(thriftyState, result);
            JSONObject cooltimeFreeState = json.mpl("req_shop_package_cooltime_free_state");
            TWReqShopPackageCooltimeFreeState.euu(cooltimeFreeState, result);
            JSONObject cooltimePaidState = json.mpl("req_shop_package_cooltime_paid_state");
            TWReqShopPackageCooltimePaidState.eux(cooltimePaidState, result);
            JSONObject diamondState = json.mpl("req_shop_package_diamond_state");
            TWReqShopPackageDiamondState.eva(diamondState, result);
            JSONObject starterState = json.mpl("req_shop_package_starter_state");
            TWReqShopPackageStarterState.evl(starterState, result);
            JSONObject expertState = json.mpl("req_shop_package_expert_state");
            TWReqShopPackageExpertState.eve(expertState, result);
            JSONObject retentionState = json.mpl("req_shop_package_retention_state");
            TWReqShopPackageRetentionState.evj(retentionState, result);
        }
    }
}
