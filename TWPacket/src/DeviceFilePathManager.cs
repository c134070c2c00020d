/*
 * Picks a storage root from the device's internal and external memory paths, which
 * NativeBridgeInterface supplies and the two static fields cache on first use. The checks compare
 * a requested length with the length GetFileLength reports for a root. PersistentDataPath prefers
 * a root that already has a "/contents" entry, internal first, and otherwise takes the root that
 * reports the larger length.
 */
using System;
using UnityEngine;

public class DeviceFilePathManager
{
	private static string extraninternalPath = string.Empty;

	private static string extraexternalPath = string.Empty;

	public static string extraInternalPath
	{
		get
		{
			// An empty string means the path has not been fetched yet, so a path that comes back
			// empty is asked for again on every access.
			if (DeviceFilePathManager.extraninternalPath.Equals(string.Empty))
			{
				DeviceFilePathManager.extraninternalPath = NativeBridgeInterface.GetInstance().GetInternalMemoryPath();
			}
			return DeviceFilePathManager.extraninternalPath;
		}
	}

	public static string extraExternalPath
	{
		get
		{
			if (DeviceFilePathManager.extraexternalPath.Equals(string.Empty))
			{
				DeviceFilePathManager.extraexternalPath = NativeBridgeInterface.GetInstance().GetExternalMemoryPath();
			}
			return DeviceFilePathManager.extraexternalPath;
		}
	}

	public static bool FilePathContentsDirectoryExist(string filePath)
	{
		// This is a plain string comparison against the two roots and does not touch the file
		// system.
		if (filePath.Equals(DeviceFilePathManager.extraInternalPath))
		{
			return true;
		}
		if (filePath.Equals(DeviceFilePathManager.extraExternalPath))
		{
			return true;
		}
		return false;
	}

	public static bool FilePathContentsDirectoryExist(string filePath, long fileLength)
	{
		if (string.IsNullOrEmpty(filePath))
		{
			return false;
		}
		if (!DeviceFilePathManager.FilePathContentsDirectoryExist(filePath))
		{
			return false;
		}
		// For example, a root reporting 500 meets a request of 400, and a request of exactly 500
		// also passes.
		return NativeBridgeInterface.GetInstance().GetFileLength(filePath) >= fileLength;
	}

	public static string FindAssignedFilePathContentsDirectory(long fileLength)
	{
		// Internal memory wins whenever both roots qualify, and an empty string means neither root
		// has enough.
		if (DeviceFilePathManager.FilePathContentsDirectoryExist(DeviceFilePathManager.extraInternalPath, fileLength))
		{
			return DeviceFilePathManager.extraInternalPath;
		}
		if (DeviceFilePathManager.FilePathContentsDirectoryExist(DeviceFilePathManager.extraExternalPath, fileLength))
		{
			return DeviceFilePathManager.extraExternalPath;
		}
		return string.Empty;
	}

	public static string PersistentDataPath()
	{
		string persistentDataPath = Application.persistentDataPath;
		if (NativeBridgeInterface.GetInstance().FileExist(Util.Concat(new object[]
		{
			DeviceFilePathManager.extraInternalPath,
			"/contents"
		})))
		{
			persistentDataPath = DeviceFilePathManager.extraInternalPath;
		}
		else if (NativeBridgeInterface.GetInstance().FileExist(Util.Concat(new object[]
		{
			DeviceFilePathManager.extraExternalPath,
			"/contents"
		})))
		{
			persistentDataPath = DeviceFilePathManager.extraExternalPath;
		}
		else
		{
			long fileLength = NativeBridgeInterface.GetInstance().GetFileLength(DeviceFilePathManager.extraInternalPath);
			persistentDataPath = DeviceFilePathManager.extraInternalPath;
			if (!string.IsNullOrEmpty(DeviceFilePathManager.extraExternalPath))
			{
				long fileLength2 = NativeBridgeInterface.GetInstance().GetFileLength(DeviceFilePathManager.extraExternalPath);
				// Because the test is >=, ties go to external memory: if both report 0, the
				// external path is used.
				if (fileLength2 >= fileLength)
				{
					fileLength = fileLength2;
					persistentDataPath = DeviceFilePathManager.extraExternalPath;
				}
			}
		}
		return persistentDataPath;
	}
}
