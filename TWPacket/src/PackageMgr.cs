using System;
using System.Collections.Generic;

/// <summary>
/// Access to the account's shop packages by package id.
/// </summary>
public class PackageMgr
{
	private static PackageMgr ms_inst;

	public static PackageMgr Inst()
	{
		if (ms_inst == null)
			ms_inst = new PackageMgr();
		return ms_inst;
	}

	/// <summary>
	/// The package with this id whatever its state (valid or not), or null when the account has
	/// none.
	/// </summary>
	public PackageInstance GetPackageForce(int packageID)
	{
		PackageInstance instance;
		if (UserStat.MyStat.packageDic.TryGetValue(packageID, out instance))
			return instance;
		return null;
	}
}
