using UnityEngine;

public class UnitReviewListItemData : IListData
{
	public enum ReviewType
	{
		MY_REVIEW,
		BEST_REVIEW,
		NORMAL_REVIEW,
	};
	
	/// <summary>
	/// GOOD=1 and BAD=2 match the "01"/"02" button-name prefixes sent as the recommend type. Fun is
	/// kept in bFlagFun.
	/// </summary>
	public enum RecommendType
	{
		EMPTY,
		GOOD,
		BAD,
		MAX
	};

	public ReviewType eReviewitemType;	// 리뷰리스트 아이템 타입
	public int nIndex;
	public int nLevel;			// 레벨
	public long worker_Userid;			// 작성자의 유저아이디	
	public string strUserID;			// 유저 아이디
	public string strContents;			// 본문
	public int nGoodNum;		// 굿
	public int nBadNum;		// 배드
	public int nFunNum;		// 펀
	public long dt;
	public bool bFlagBest;		// 베스트 본문여부
	public RecommendType eRecommendType;		// 추천결과치. 0:추천없음 1:good, 2:bad
	public bool bFlagFun;		// 재미있는 글 체크 여부
	public int unitRscID;		// 리뷰 대상 영웅 리소스 아이디
	
}
