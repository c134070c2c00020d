
/*
 * Sends an empty state request, and on reply passes each non-null entry of
 * shop_package_expert_info_state whose JSON type is nonzero to CommonPacket.SetPackageInfo.
 */
using GarsaTo;
using TWPacket;

namespace TWPacket
{
	public class TWReqShopPackageExpertState : IProtocol
	{
		public TWReqShopPackageExpertState ()
		{
		}

		public JSONObject MakePacket (JSONObject jsonRequestObject, params object[] args)
		{
			return jsonRequestObject;
		}

		public void DealByServerRet (JSONObject jsonRequestObj, TWNetResult netResult)
		{
			CreatePackageState (jsonRequestObj, netResult);
		}

		/// <summary>
		/// Static so the state can be applied without an instance; entries whose type casts to 0
		/// are skipped.
		/// </summary>
		public static void CreatePackageState (JSONObject jsonRequestObject, TWNetResult netResult)
		{
			JSONObject jsonShopPackageExpertInfoState = jsonRequestObject.GetField ("shop_package_expert_info_state");
			for (int i = 0; i < jsonShopPackageExpertInfoState.Count; i++) {
				if (jsonShopPackageExpertInfoState [i] != null) {
					if ((int)jsonShopPackageExpertInfoState [i].type != 0) {
						CommonPacket.SetPackageInfo (jsonShopPackageExpertInfoState [i]);
					}
				}
			}
		}
	}
}
