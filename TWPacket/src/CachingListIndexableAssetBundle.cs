/*
 * Keeps numbered asset bundles loaded through AssetBundleManager and tracks, for each index, how
 * many holders use it and when it was first loaded. cachedIndices records load order and refCounts
 * records holder counts. Both always hold the same indices, because they are added together and
 * removed together.
 */
using System.Collections.Generic;

/// <summary>
/// 번호로 나뉜 번들("Prefabs/HeroGroup/12/")을 최대 cachingAmount개까지 읽어 둡니다. AddIfNull이 참조를 늘리고
/// Release가 줄이며, 넘치면 참조가 없는 가장 오래된 번들부터 내립니다.
/// </summary>
public class CachingListIndexableAssetBundle
{
	public enum ASSET_TYPE
	{
		UNIT,
		MAP
	}

	private string bundleRootPath;

	private int cachingAmount;

	private ASSET_TYPE assetType;

	private List<int> cachedIndices = new List<int>();

	private Dictionary<int, int> refCounts = new Dictionary<int, int>();

	public CachingListIndexableAssetBundle(string bundleRootPath, int cachingAmount, ASSET_TYPE assetType)
	{
		this.bundleRootPath = bundleRootPath;
		this.cachingAmount = cachingAmount;
		this.assetType = assetType;
	}

	private string GetBundlePath(int index)
	{
		return bundleRootPath + index.ToString() + "/";
	}

	public void AddIfNull(int index)
	{
		if (!refCounts.ContainsKey(index))
		{
			AssetBundleManager.LoadAssetBundle(GetBundlePath(index));
			cachedIndices.Add(index);
			refCounts.Add(index, 0);
		}
		refCounts[index]++;

		// Eviction runs only while the list is longer than cachingAmount, and it scans from the
		// oldest entry. Bundles that still have holders are skipped, so the list can stay over the
		// limit. Example: with a limit of 2 and a list of [3 (0 refs), 5 (1 ref)], AddIfNull(7)
		// removes 3 and stops at [5, 7].
		for (int i = 0; i < cachedIndices.Count && cachedIndices.Count > cachingAmount; )
		{
			int oldIndex = cachedIndices[i];
			if (refCounts[oldIndex] > 0)
			{
				i++;
				continue;
			}
			cachedIndices.RemoveAt(i);
			refCounts.Remove(oldIndex);
			AssetBundleManager.UnloadAssetBundle(GetBundlePath(oldIndex), true);
		}
	}

	public void Release(int index)
	{
		int count;
		// A count that drops to zero unloads nothing here. That bundle can only be evicted by a
		// later AddIfNull.
		if (refCounts.TryGetValue(index, out count) && count > 0)
		{
			refCounts[index] = count - 1;
		}
	}
}
