/*
 * Feeds the combined shop package reply to eight package state handlers, one per sub-object, and
 * sends the request body unchanged.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    public class TWReqCombineShopPackage : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }
        /// <summary>
        /// Unlike the other combined replies, this method checks no key with HasField and records
        /// no AddTrigger. All eight handlers are called in order with whatever GetField returns for
        /// their key, and they all share the same result object.
        /// </summary>
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            JSONObject limitedState = json.GetField("req_shop_package_limited_state");
            TWReqShopPackageLimitedState.SetShopPackageLimitedInfo(limitedState, result);
            JSONObject thriftyState = json.GetField("req_shop_package_thrifty_state");
            TWReqShopPackageThriftyState.SetState(thriftyState, result);
            JSONObject cooltimeFreeState = json.GetField("req_shop_package_cooltime_free_state");
            TWReqShopPackageCooltimeFreeState.ParseFreeState(cooltimeFreeState, result);
            JSONObject cooltimePaidState = json.GetField("req_shop_package_cooltime_paid_state");
            TWReqShopPackageCooltimePaidState.ParsePaidState(cooltimePaidState, result);
            JSONObject diamondState = json.GetField("req_shop_package_diamond_state");
            TWReqShopPackageDiamondState.SetShopPackageDiamondInfo(diamondState, result);
            JSONObject starterState = json.GetField("req_shop_package_starter_state");
            TWReqShopPackageStarterState.SetShopPackageStarterInfo(starterState, result);
            JSONObject expertState = json.GetField("req_shop_package_expert_state");
            TWReqShopPackageExpertState.CreatePackageState(expertState, result);
            JSONObject retentionState = json.GetField("req_shop_package_retention_state");
            // The retention state is handled last. Reordering these pairs changes the order in
            // which the package states are set.
            TWReqShopPackageRetentionState.SetShopPackageRetentionInfo(retentionState, result);
        }
    }
}
