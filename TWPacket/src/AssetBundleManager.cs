/*
 * Keeps one loaded bundle per bundle path, which LoadObject reads from until UnloadAssetBundle
 * drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 콘텐츠 폴더의 에셋 번들을 번들 경로 단위로 읽고 내립니다. 번들 파일 이름은 경로의 '/'를 '~'로 바꾼 것입니다
/// ("Prefabs/HeroGroup/0/"은 "Prefabs~HeroGroup~0~.unity3d"). 번들이 없는 경로의 오브젝트는 Resources에서 읽습니다.
/// </summary>
public static class AssetBundleManager
{
	private const string BUNDLE_EXTENSION = ".unity3d";

	/// <summary>
	/// An entry may hold null if loading the file failed, which is why readers check the bundle
	/// before use.
	/// </summary>
	private static Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

	private static string GetBundleFilePath(string bundlePath)
	{
		return ContentsManager.CONTENTS_CACHE_FILE_PATH + "/" + bundlePath.Replace('/', '~') + BUNDLE_EXTENSION;
	}

	public static void LoadAssetBundle(string bundlePath)
	{
		// A path already loaded is skipped, so repeated calls never load a bundle twice.
		if (m_bundles.ContainsKey(bundlePath))
		{
			return;
		}
		string filePath = GetBundleFilePath(bundlePath);
		// With no file, no entry is added and LoadObject falls back to Game.contents.
		if (!FileUtil.ExistsFile(filePath))
		{
			return;
		}
		m_bundles.Add(bundlePath, AssetBundle.CreateFromFile(filePath));
	}

	public static void UnloadAssetBundle(string bundlePath, bool unloadAllLoadedObjects)
	{
		AssetBundle bundle;
		if (!m_bundles.TryGetValue(bundlePath, out bundle))
		{
			return;
		}
		m_bundles.Remove(bundlePath);
		if (bundle != null)
		{
			bundle.Unload(unloadAllLoadedObjects);
		}
	}

	public static UnityEngine.Object LoadObject(string bundlePath, string objectPath, Type type)
	{
		AssetBundle bundle;
		if (m_bundles.TryGetValue(bundlePath, out bundle) && bundle != null)
		{
			return bundle.Load(objectPath, type);
		}
		// The two paths are joined directly, so bundlePath needs its trailing '/':
		// "Prefabs/HeroGroup/0/" plus "Hero" gives "Prefabs/HeroGroup/0/Hero".
		return Game.contents.Load(bundlePath + objectPath, type);
	}
}
