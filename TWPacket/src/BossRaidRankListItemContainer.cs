/*
 * Shows one user's entry in the boss raid ranking: nickname, level, score, a medal or rank number,
 * and a button that visits that user's village. Init stores the BossRaidUserInfo and calls
 * UpdateUI, which looks up every child part on each call and then fills them from that info.
 */
using UnityEngine;
using System;

using GarsaTo;


public class BossRaidRankListItemContainer : UIListItemContainer 
{
	private BossRaidUserInfo targetInfo;
	
	private GameObject no1Object;
	private GameObject no2Object;
	private GameObject no3Object;
	private GameObject flagObject;
	
	private UIDynamicLabel txtID;
	private SpriteText txtLevel;
	private SpriteText txtPoint;
	
	private SpriteText txtRank;
	private GameObject rankObject;
	
	private PackedSprite photoSprite;

	private UIButton goVillageBtn;
	
	public BossRaidRankListItemContainer() : base()
	{
	}
	
	override public void Start()
	{
		base.Start();
		// Only the visit label is localized here; every other part is found and filled in
		// UpdateUI.
		Util.SetLocalize(transform, "04Button/Text", "Common_Visit", new object[0]);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(BossRaidUserInfo info)
	{
		targetInfo = info;
		
		UpdateUI();
	}

	public void UpdateUI()
	{
		if(targetInfo == null) return;
		
		no1Object = transform.Find("02Top3/NO1").gameObject;
		no2Object = transform.Find("02Top3/NO2").gameObject;
		no3Object = transform.Find("02Top3/NO3").gameObject;
		flagObject  = transform.Find("02Top3/Flag").gameObject;
		
		txtID = transform.Find("01UserInfo/Text_ID").GetComponent<UIDynamicLabel>();
		txtLevel = transform.Find ("01UserInfo/Text_Level").GetComponent<SpriteText>();
		txtPoint = transform.Find("01UserInfo/Text_BossRaidPoint_Number").GetComponent<SpriteText>();
		
		txtRank = transform.Find("03Rank/Text_Rank").GetComponent<SpriteText>();
		rankObject = transform.Find("03Rank").gameObject;
		
		photoSprite = transform.Find("01UserInfo/Photo").GetComponent<PackedSprite>();
		
		goVillageBtn = transform.Find("04Button").GetComponent<UIButton>();
		
		// The info is also stored on the button as its Data.
		goVillageBtn.Data = targetInfo;
		goVillageBtn.SetInputDelegate(OnGoVillageButton);
		
		txtID.Text = targetInfo.userNick;
		txtPoint.Text = LocalizedText.GetText("Common_ScoreFormat", targetInfo.score);
		
		// All medals and the rank text are hidden first, so only the branch below decides what
		// shows.
		no1Object.SetActive(false);
		no2Object.SetActive(false);
		no3Object.SetActive(false);
		
		rankObject.SetActive(false);
		
		flagObject.SetActive(true);
		
		// The user's own row has its visit button disabled, and OnGoVillageButton also returns for
		// it.
		if( targetInfo.userIdx == UserStat.MyStat.Userid)
		{
			// 비활성화
			goVillageBtn.controlIsEnabled = false;
		}
		
		// Ranks above 3 show the localized rank text with no flag; ranks 1 to 3 show their medal
		// with the flag; any other rank shows only the flag.
		if(targetInfo.rank > 3)
		{
			rankObject.SetActive(true);
			flagObject.SetActive(false);
			
			txtRank.Text = LocalizedText.GetText("Common_PreRanking", targetInfo.rank);
		}
		else if(targetInfo.rank == 1)
		{
			no1Object.SetActive(true);
		}
		else if(targetInfo.rank == 2)
		{
			no2Object.SetActive(true);
		}
		else if(targetInfo.rank == 3)
		{
			no3Object.SetActive(true);
		}
		
		txtLevel.Text = "LV." + targetInfo.level;
	}
	
	#region UI Delegate
	public void OnGoVillageButton(ref POINTER_INFO info)
	{
		if(info.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		if( targetInfo.userIdx == UserStat.MyStat.Userid)
		{
			return; // No possible
		}
		
		// Asks the server for a friend visit to the user by userIdx, on release only.
		TWNetResult r = TWNetwork.RequestPacket("TWReqFriendVisit",
			targetInfo.userIdx);
	}
	#endregion
}
