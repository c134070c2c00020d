using System;

/// <summary>
/// CDN 파일 하나의 정보. 키는 콘텐츠 폴더 기준 경로("/a.unity3d")입니다.
/// 크기와 MD5가 모두 같으면 같은 파일로 봅니다.
/// </summary>
public class ContentsInfo : IComparable
{
	public string name;

	public string hash;

	public long length;

	public ContentsInfo(string name, string hash, long length)
	{
		this.name = name;
		this.hash = hash;
		this.length = length;
	}

	public int CompareTo(object obj)
	{
		ContentsInfo other = obj as ContentsInfo;
		if (other == null)
		{
			return -1;
		}
		if (length == other.length && string.Equals(hash, other.hash, StringComparison.OrdinalIgnoreCase))
		{
			return 0;
		}
		return -1;
	}
}
