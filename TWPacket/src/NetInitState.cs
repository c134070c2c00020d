/// <summary>
/// NetInitHelper.DoInitRoutine이 진행 알림(OnUpdateProgress)과 다음 단계(OnNext)에 넘기는 상태.
/// </summary>
public enum NetInitState
{
	READY,
	GET_RSC_VERSION,
	GET_RSC,
	GET_USER_DATA,
	DOWNLOAD_ASSETBUNDLE,
	DONE,
	ERROR_CDN_DOWNLOAD,
	ERROR_CDN_FILEACCESS,
}
