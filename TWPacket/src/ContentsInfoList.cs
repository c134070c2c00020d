using System.Collections.Generic;

/// <summary>
/// 경로를 키로 하는 CDN 파일 정보 목록. 서버의 filesinfo.dat는 [{"name","md5","length"}, ...] 배열입니다.
/// </summary>
public class ContentsInfoList
{
	private const string KEY_NAME = "name";

	private const string KEY_MD5 = "md5";

	private const string KEY_LENGTH = "length";

	public Dictionary<string, ContentsInfo> infos = new Dictionary<string, ContentsInfo>();

	public ContentsInfoList()
	{
	}

	public ContentsInfoList(JSONObject list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			JSONObject item = list[i];
			string name = item[KEY_NAME].str;
			infos[name] = new ContentsInfo(name, item[KEY_MD5].str, item[KEY_LENGTH].n);
		}
	}
}
