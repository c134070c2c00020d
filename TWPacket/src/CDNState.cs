/// <summary>
/// ContentsManager의 CDN 확인, 다운로드, 검증 단계. CDN_sendMessage가 받습니다.
/// </summary>
public enum CDNState
{
	No_ExistInfo,
	Begin_verification,
	Verification_downloadInfo,
	CDN_check_Start,
	Check_loop,
	All_okay,
	Exist_patch,
	Download_Start,
	Download_Progress,
	Download_Done,
	Download_Error,
	FileIOError,
	Verification_fault,
	Verification_Compare_complete,
	CDNFileDelte,
	Delete_complete_performance,
}
