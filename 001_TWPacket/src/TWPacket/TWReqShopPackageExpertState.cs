using Emoticon;

using GarsaTo;
using TWPacket;
using TWModel;
using TWModelData;

namespace TWPacket
{
	public class TWReqShopPackageExpertState : IProtocol
	{
		public TWReqShopPackageExpertState ()
		{
		}

		public JSONObject __n4bf5122f344554c53bde2ebb (JSONObject jsonRequestObject, params object[] args)
		{
			return jsonRequestObject;
		}

		public void __ndbc1b4c900ffe48d575b5da5 (JSONObject jsonRequestObj, TWNetResult netResult)
		{
			CreatePackageState (jsonRequestObj, netResult);
		}

		/// <summary>
		/// Applies each returned expert bundle state; entries that are null or whose type is zero
		/// are skipped.
		/// </summary>
		public static void CreatePackageState (JSONObject jsonRequestObject, TWNetResult netResult)
		{
			JSONObject jsonShopPackageExpertInfoState = jsonRequestObject.GetField ("shop_package_expert_info_state");
			// Assumes the response always includes the state field; if it is absent, reading Count
			// fails.
			for (int i = 0; i < jsonShopPackageExpertInfoState.Count; i++) {
				if (jsonShopPackageExpertInfoState [i] != null) {
					if ((int)jsonShopPackageExpertInfoState [i].type != 0) {
						CommonPacket.CreatePackageState (jsonShopPackageExpertInfoState [i]);
					}
				}
			}
		}
	}
}
