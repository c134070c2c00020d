/*
 * Applies the server's thrifty package states to the package manager and sets each package's
 * badge. SetState is static so that other replies can reuse it.
 */
using GarsaTo;

namespace TWPacket
{
	public class TWReqShopPackageThriftyState : IProtocol
	{
		public TWReqShopPackageThriftyState()
		{
		}

		//
		// send
		//

		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			SetState(result, wr);
		}

		public static void SetState(JSONObject result, TWNetResult wr)
		{
			JSONObject packageInfos = result.GetField("shop_package_thrifty_info_state");
			// packageInfos must be present, because Count is read without a null check.
			for (int i = 0; i < packageInfos.Count; ++i)
			{
				if (packageInfos[i] == null)
					continue;
				// Entries whose JSON type value is 0 are skipped.
				if ((int)packageInfos[i].type == 0)
					continue;

				// SetPackageInfo stores the entry and returns its package id, which
				// GetPackageForce then uses to fetch the instance.
				int iPackageID = CommonPacket.SetPackageInfo(packageInfos[i]);
				PackageInstance instance = PackageMgr.Inst().GetPackageForce(iPackageID);
				if (instance == null)
					continue;

				// Cost is recalculated before the buy-done check.
				instance.CalculateCost();
				// A positive rsc_id marks a package whose purchases are done, and a negative
				// rsc_id marks one that is not; for package 30 that means 30 or -30.
				if (instance.IsBuyDoneThriftyPackage() == true)
					VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, instance.rsc_id);
				else
					VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Package, -instance.rsc_id);
			}
		}
	}
}
