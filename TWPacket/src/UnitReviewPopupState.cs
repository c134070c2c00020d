/*
 * A popup lists the reviews written about one hero, pages through them, and lets the player
 * recommend, write or delete a review. ShowPopup stores the hero and pushes the state, and the
 * setup override wires the controls and asks for the first page. Each list reply arrives through
 * the two-argument OnGetList, which appends item containers and advances the page offset. A
 * recommend tap remembers up to two containers that show the same writer's review, and the
 * one-argument OnGetList later refreshes their counts and marks. Tab changes, deletion and a new
 * review of the player's own each clear the list and request it again from offset 0.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class UnitReviewPopupState : PopupState
{
	/// <summary>
	/// Best is the starting tab and the one that OnClose() returns to; on it the player's own
	/// review, if any, is put at the top of the list.
	/// </summary>
	public enum ReviewTabType
	{
		Best,
		Whole,
	}

	/// <summary>
	/// The hero whose reviews are shown; its rsc_id goes into every request, so it has to be set
	/// before the state is pushed.
	/// </summary>
	TWUnitInstance m_pInstance;
	public ReviewTabType m_eTabType = ReviewTabType.Best;

	/// <summary>
	/// Counts only the normal reviews received so far, so it serves as the offset of the next page;
	/// it is zeroed whenever the list is cleared.
	/// </summary>
	int m_nReviewStartIndex = 0;
	/// <summary>
	/// The player's own review from the latest list reply; while it is not null, writing a new
	/// review is refused.
	/// </summary>
	UnitReviewListItemData m_pMyReviewData;
	UIScrollList m_pReviewScrollList;
	/// <summary>
	/// While true, recommend taps send nothing. It is cleared one second after a request, and only
	/// if this popup is still stacked; else when the popup opens again.
	/// </summary>
	bool m_bFocusChangeRecommend = false;

	UIStateToggleBtn m_pReviewTabToggle;
	UITextField m_pTextInput;
	/// <summary>
	/// Set by OnRecommendReview and used once by the one-argument OnGetList, which then sets both
	/// back to null.
	/// </summary>
	UIListItemContainer m_pFindContainer;
	UIListItemContainer m_pFindContainerOfBestReview;
	/// <summary>
	/// The button inside the More item at the end of the list, or null when there is no such item.
	/// </summary>
	UIButton m_pMoreBtn;

	GameObject m_pEmtyList;

	/// <summary>
	/// The toggle's state names: ON selects the Whole tab and OFF the Best tab.
	/// </summary>
	readonly string m_strStateNameOn = "ON";
	readonly string m_strStateNameOff = "OFF";
	
	public static void ShowPopup( TWUnitInstance i_pInstance )
	{
		// m_pInstance is set before the push, because the setup override reads it for the hero
		// icon and for the first request.
		UnitReviewPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_REVIEW) as UnitReviewPopupState;
		state.m_pInstance = i_pInstance;
		
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_COLLECTION_UI))
		{
			CollectionUIPopupState collectState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_COLLECTION_UI) as CollectionUIPopupState;
			// The tutorial key popup closed here is reopened by the teardown override through
			// OperateTutorialKeyPopup(1).
			collectState.CloseTutorialKeyPopup(1);
		}
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_REVIEW);
	}

	/// <summary>
	/// Finds and wires the popup's controls, then calls OnClose() so that the popup opens on the
	/// Best tab with an empty list and a request for its first page.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		Util.SetLocalize(contents.transform, "Text_Empty", "UnitReviewPopupState_Nothing", new object[0]);

		Util.SetLocalize(contents.transform, "Text_Arrange_1", "UnitReviewPopupState_Recently", new object[0]);
		Util.SetLocalize(contents.transform, "Text_Arrange_2", "UnitReviewPopupState_Recommend", new object[0]);

		// The hero, the close button, the arrangement toggle, the text input and the list, which
		// starts on the Best tab's first page.
		UnitIcon pIcon = contents.transform.FindChild("HeroProfile/HeroIcon").GetComponent<UnitIcon>();
		pIcon.SetUnit( m_pInstance );

		UIButton pCloseBtn = contents.transform.FindChild("00Button_Close").GetComponent<UIButton>();
		// The close button gets the OnClose(ref POINTER_INFO) overload, which pops the state; the
		// parameterless OnClose() only resets the list.
		pCloseBtn.SetInputDelegate( this.OnClose );

		m_pReviewTabToggle = contents.transform.FindChild("Toggle_Arrange").GetComponent<UIStateToggleBtn>();
		m_pReviewTabToggle.SetInputDelegate( this.OnChangeReviewTabType );

		m_pTextInput = contents.transform.FindChild("Input_Review").GetComponent<UITextField>();
		m_pTextInput.SetFocusDelegate( this.OnFocusTextInput );
		m_pTextInput.SetCommitDelegate( this.OnCommitTextInput );

		m_pReviewScrollList = contents.transform.FindChild("ReviewList").GetComponent<UIScrollList>();
		m_pEmtyList = contents.transform.FindChild("Text_Empty").gameObject;

		m_bFocusChangeRecommend = false;
		OnClose();
	}

	/// <summary>
	/// Undoes the setup: the tutorial popup is operated again, the hero icon is cleared and
	/// released, and the close, toggle and text field delegates are removed before those references
	/// are set to null.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_COLLECTION_UI))
		{
			CollectionUIPopupState collectState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_COLLECTION_UI) as CollectionUIPopupState;
			collectState.OperateTutorialKeyPopup(1);
		}
		
		UnitIcon pIcon = contents.transform.FindChild("HeroProfile/HeroIcon").GetComponent<UnitIcon>();
		pIcon.Clear();
		pIcon.ReleaseObject();

		UIButton pCloseBtn = contents.transform.FindChild("00Button_Close").GetComponent<UIButton>();
		pCloseBtn.RemoveInputDelegate( this.OnClose );	

		m_pReviewTabToggle.RemoveInputDelegate( this.OnChangeReviewTabType );
		m_pReviewTabToggle = null;
		
		m_pTextInput.RemoveFocusDelegate( this.OnFocusTextInput );
		m_pTextInput.RemoveCommitDelegate( this.OnCommitTextInput );
		m_pTextInput = null;
	}

	//.............................................................................
	//.............................................................................

	public void OnClose()
	{
		// Puts the popup back on the Best tab, empties the list and asks for its first page;
		// despite its name this overload closes nothing.
		m_pReviewTabToggle.SetToggleState( m_strStateNameOff );
		m_eTabType = ReviewTabType.Best;

		m_nReviewStartIndex = 0;
		m_pReviewScrollList.ClearList(true);
		m_pMoreBtn = null;

		TWNetResult res = TWNetwork.RequestPacket( "TWReqBoardUnitReviewList", m_pInstance.rsc_id, m_nReviewStartIndex, m_nReviewStartIndex );
	}

	public void OnGetList( UnitReviewListItemData i_pMyReviewData )
	{
		// Does nothing unless OnRecommendReview has remembered a container; both containers get
		// the same counts and marks, since both show one writer's review.
		if(m_pFindContainer == null && m_pFindContainerOfBestReview == null)
			return;

		//-----------------------
		// ▶ 추천 적용
		if(m_pFindContainer != null)
		{
			m_pFindContainer.transform.FindChild("02Button/01Good/Text_Number").GetComponent<SpriteText>().Text = i_pMyReviewData.nGoodNum.ToString();
			m_pFindContainer.transform.FindChild("02Button/02Bad/Text_Number").GetComponent<SpriteText>().Text = i_pMyReviewData.nBadNum.ToString();
			m_pFindContainer.transform.FindChild("02Button/03Fun/Text_Number").GetComponent<SpriteText>().Text = i_pMyReviewData.nFunNum.ToString();

			m_pFindContainer.transform.FindChild("02Button/01Good/Icon_Good_on").gameObject.SetActive( i_pMyReviewData.eRecommendType == UnitReviewListItemData.RecommendType.GOOD );
			m_pFindContainer.transform.FindChild("02Button/01Good/Icon_Good_off").gameObject.SetActive( i_pMyReviewData.eRecommendType != UnitReviewListItemData.RecommendType.GOOD );
				
			m_pFindContainer.transform.FindChild("02Button/02Bad/Icon_bad_on").gameObject.SetActive( i_pMyReviewData.eRecommendType == UnitReviewListItemData.RecommendType.BAD );
			m_pFindContainer.transform.FindChild("02Button/02Bad/Icon_bad_off").gameObject.SetActive( i_pMyReviewData.eRecommendType != UnitReviewListItemData.RecommendType.BAD );

			m_pFindContainer.transform.FindChild("02Button/03Fun/Icon_fun_on").gameObject.SetActive( i_pMyReviewData.bFlagFun );
			m_pFindContainer.transform.FindChild("02Button/03Fun/Icon_fun_off").gameObject.SetActive( !i_pMyReviewData.bFlagFun );
		}

		//-----------------------
		// ▶ Best comment 추천 적용
		if(m_pFindContainerOfBestReview != null)
		{
			m_pFindContainerOfBestReview.transform.FindChild("02Button/01Good/Text_Number").GetComponent<SpriteText>().Text = i_pMyReviewData.nGoodNum.ToString();
			m_pFindContainerOfBestReview.transform.FindChild("02Button/02Bad/Text_Number").GetComponent<SpriteText>().Text = i_pMyReviewData.nBadNum.ToString();
			m_pFindContainerOfBestReview.transform.FindChild("02Button/03Fun/Text_Number").GetComponent<SpriteText>().Text = i_pMyReviewData.nFunNum.ToString();

			m_pFindContainerOfBestReview.transform.FindChild("02Button/01Good/Icon_Good_on").gameObject.SetActive( i_pMyReviewData.eRecommendType == UnitReviewListItemData.RecommendType.GOOD );
			m_pFindContainerOfBestReview.transform.FindChild("02Button/01Good/Icon_Good_off").gameObject.SetActive( i_pMyReviewData.eRecommendType != UnitReviewListItemData.RecommendType.GOOD );
				
			m_pFindContainerOfBestReview.transform.FindChild("02Button/02Bad/Icon_bad_on").gameObject.SetActive( i_pMyReviewData.eRecommendType == UnitReviewListItemData.RecommendType.BAD );
			m_pFindContainerOfBestReview.transform.FindChild("02Button/02Bad/Icon_bad_off").gameObject.SetActive( i_pMyReviewData.eRecommendType != UnitReviewListItemData.RecommendType.BAD );

			m_pFindContainerOfBestReview.transform.FindChild("02Button/03Fun/Icon_fun_on").gameObject.SetActive( i_pMyReviewData.bFlagFun );
			m_pFindContainerOfBestReview.transform.FindChild("02Button/03Fun/Icon_fun_off").gameObject.SetActive( !i_pMyReviewData.bFlagFun );
		}

		// The containers are forgotten, so a second call without a new recommend tap returns at
		// the first check.
		m_pFindContainer = null;
		m_pFindContainerOfBestReview = null;
	}

	public void OnGetList( UnitReviewListItemData i_pMyReviewData, List<UnitReviewListItemData> i_pReviewList )
	{
		m_pMyReviewData = i_pMyReviewData;
		// On the Best tab the player's own review goes in front of the received ones; on the Whole
		// tab it is only stored.
		if(m_eTabType == ReviewTabType.Best)
		{
			if(m_pMyReviewData != null)
				i_pReviewList.Insert(0, m_pMyReviewData);	// 최신순으로 소팅 되어 있으니 맨 위에 나의 정보를 넣어줌
		}

		//-------------------
		// 중복 방지
		if(m_pMoreBtn != null)
		{
			// The old More item is removed before new items are added, so the list keeps at most
			// one More item, always at its end.
			UIListItemContainer pOldMoreContainer = m_pMoreBtn.transform.parent.GetComponent<UIListItemContainer>();
			m_pReviewScrollList.RemoveItem(pOldMoreContainer, true);

			m_pMoreBtn = null;
		}

		//--------------------
		// 리스트 채우기
		int nReceivedNormalCount = 0;
		// MY_REVIEW and BEST_REVIEW items are added only while the offset is 0, that is, on the
		// first page of a tab.
		foreach(UnitReviewListItemData eachData in i_pReviewList)
		{
			GameObject pContainer = null;
			switch(eachData.eReviewitemType)
			{
			case UnitReviewListItemData.ReviewType.MY_REVIEW:
				if(m_nReviewStartIndex > 0)	// 처음 들어올때빼고는 내 리뷰는 베스트 탭에 있어서 스킵
					continue;				// 이후에 내가 쓴거에 대한 리스트 추천이 올 수 있으니 여기서 처리해줌
				
				// The player's own review uses the same prefab as a best review.
				pContainer = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/ReviewBest_ListItemContainer", typeof(GameObject))) as GameObject;
				break;

			case UnitReviewListItemData.ReviewType.BEST_REVIEW:
				if(m_nReviewStartIndex > 0)
					continue;

				pContainer = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/ReviewBest_ListItemContainer", typeof(GameObject))) as GameObject;
				break;

			case UnitReviewListItemData.ReviewType.NORMAL_REVIEW:
				pContainer = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/ReviewListItemContainer", typeof(GameObject))) as GameObject;
				// Only normal reviews advance the page offset.
				nReceivedNormalCount += 1;
				break;
			}

			UIListItemContainer pDataContainer = pContainer.GetComponent<UIListItemContainer>();
			SetContainerData( pDataContainer, eachData );

			m_pReviewScrollList.AddItem( pDataContainer );
		}

		//---------------------
		// 더보기 리스트 추가
		if( ( m_nReviewStartIndex == 0 && nReceivedNormalCount == 10 )
			|| ( m_nReviewStartIndex >= 10 && nReceivedNormalCount == 10 )
		  )
		{
			// Added only when a full page of exactly 10 normal reviews arrived, at offset 0 or
			// from 10 on; for example, 10 received at offset 0 adds it and moves the offset to 10,
			// while 7 received at offset 10 adds none and moves it to 17.
			GameObject pMoreReview = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/ReviewMoreBTN_ListItemContainer", typeof(GameObject))) as GameObject;
			UIListItemContainer pMoreContainer = pMoreReview.GetComponent<UIListItemContainer>();

			m_pMoreBtn = pMoreContainer.transform.FindChild("Button").GetComponent<UIButton>();
			m_pMoreBtn.SetInputDelegate( this.OnRequestMoreReview );

			Util.SetLocalize(pMoreContainer.transform, "Text", "Common_MoreReview", new object[0]);
		
			m_pReviewScrollList.AddItem( pMoreContainer );
		}

		//---------------------
		// 갱신
		m_pReviewScrollList.UpdateCamera();

		// The More item counts too, so the empty text shows only when neither reviews nor a More
		// item were added.
		m_pEmtyList.SetActive( m_pReviewScrollList.Count == 0 );

		//---------------------
		m_nReviewStartIndex += nReceivedNormalCount;
		
		// The offset has just grown by the normal reviews received, so the next request starts
		// after them; the new items are then laid out again.
		OnFrameUpdate();
	}

	/// <summary>
	/// Fills one list item from a review and sizes it to its text; it has to run before AddItem,
	/// because the top line depends on the list still being empty.
	/// </summary>
	void SetContainerData( UIListItemContainer i_pContainer, UnitReviewListItemData i_pReview )
	{
		// The review is stored on the container, where OnRecommendReview reads it back.
		i_pContainer.Data = i_pReview;

		// 추천한 사람 정보
		Util.SetLocalize(i_pContainer.transform, "02Button/01Good/Text_Good", "UnitReviewPopupState_Good", new object[0]);
		Util.SetLocalize(i_pContainer.transform, "02Button/02Bad/Text_Bad", "UnitReviewPopupState_Bad", new object[0]);
		Util.SetLocalize(i_pContainer.transform, "02Button/03Fun/Text_Fun", "UnitReviewPopupState_Fun", new object[0]);

		if(i_pReview.eReviewitemType == UnitReviewListItemData.ReviewType.BEST_REVIEW)
		{
			i_pContainer.transform.FindChild("01UserInfo/Tag_Best").gameObject.SetActive( true );
			// The top line shows only on the first item of the list.
			i_pContainer.transform.FindChild("01UserInfo/FrameTitle_TopLine").gameObject.SetActive( m_pReviewScrollList.Count == 0 );
		}
		else if(i_pReview.eReviewitemType == UnitReviewListItemData.ReviewType.MY_REVIEW)
		{
			i_pContainer.transform.FindChild("01UserInfo/Tag_Best").gameObject.SetActive( i_pReview.bFlagBest );
			i_pContainer.transform.FindChild("01UserInfo/FrameTitle_TopLine").gameObject.SetActive( m_pReviewScrollList.Count == 0 );
		}

		i_pContainer.transform.FindChild("01UserInfo/Text_Level").GetComponent<SpriteText>().Text = "Lv." + i_pReview.nLevel;
		i_pContainer.transform.FindChild("01UserInfo/Text_ID").GetComponent<UIDynamicLabel>().Text = i_pReview.strUserID;
		
		i_pContainer.transform.FindChild("02Button/01Good/Text_Number").GetComponent<SpriteText>().Text = i_pReview.nGoodNum.ToString();
		i_pContainer.transform.FindChild("02Button/02Bad/Text_Number").GetComponent<SpriteText>().Text = i_pReview.nBadNum.ToString();
		i_pContainer.transform.FindChild("02Button/03Fun/Text_Number").GetComponent<SpriteText>().Text = i_pReview.nFunNum.ToString();

		// The three buttons share one handler, which tells them apart by the first two characters
		// of the button's name.
		i_pContainer.transform.FindChild("02Button/01Good").GetComponent<UIButton>().SetInputDelegate( this.OnRecommendReview );
		i_pContainer.transform.FindChild("02Button/02Bad").GetComponent<UIButton>().SetInputDelegate( this.OnRecommendReview );
		i_pContainer.transform.FindChild("02Button/03Fun").GetComponent<UIButton>().SetInputDelegate( this.OnRecommendReview );

		i_pContainer.transform.FindChild("02Button/01Good/Icon_Good_on").gameObject.SetActive( i_pReview.eRecommendType == UnitReviewListItemData.RecommendType.GOOD );
		i_pContainer.transform.FindChild("02Button/01Good/Icon_Good_off").gameObject.SetActive( i_pReview.eRecommendType != UnitReviewListItemData.RecommendType.GOOD );
		
		i_pContainer.transform.FindChild("02Button/02Bad/Icon_bad_on").gameObject.SetActive( i_pReview.eRecommendType == UnitReviewListItemData.RecommendType.BAD );
		i_pContainer.transform.FindChild("02Button/02Bad/Icon_bad_off").gameObject.SetActive( i_pReview.eRecommendType != UnitReviewListItemData.RecommendType.BAD );

		i_pContainer.transform.FindChild("02Button/03Fun/Icon_fun_on").gameObject.SetActive( i_pReview.bFlagFun );
		i_pContainer.transform.FindChild("02Button/03Fun/Icon_fun_off").gameObject.SetActive( !i_pReview.bFlagFun );

		UIDynamicLabel pContents = i_pContainer.transform.FindChild("03Contents/Text").GetComponent<UIDynamicLabel>();
		pContents.Text = i_pReview.strContents;

		// The number of lines the text takes decides the height of the contents frame below.
		int numLines = pContents.GetDisplayLineCount();
		
		// 내가 쓴 리뷰
		UIButton pDeleteBtn = i_pContainer.transform.FindChild("03Contents/ButtonDelete").GetComponent<UIButton>();
		// The delete button is shown, and bound, only on a review written by this player.
		pDeleteBtn.gameObject.SetActive( i_pReview.worker_Userid == UserStat.MyStat.Userid );
		if(i_pReview.worker_Userid == UserStat.MyStat.Userid)
			pDeleteBtn.SetInputDelegate( this.OnDeleteMyReview );

		// 바탕 UI 크기 조절
		PackedSprite pTitleFrame = i_pContainer.transform.FindChild("01UserInfo/FrameTitle").GetComponent<PackedSprite>();
		PackedSprite pFrameContents = i_pContainer.transform.FindChild("03Contents/FrameBox").GetComponent<PackedSprite>();

		// The frame is 30 high plus 40 for each line: 3 lines give 30 + 120 = 150.
		pFrameContents.SetSize( pFrameContents.width, ( 30 + (40 * numLines) ) );
		
		Vector3 vBeforeBtnTop = i_pContainer.transform.FindChild("03Contents/ButtonDelete").localPosition;
		// The delete button's y is minus half the frame height, so with a 150 high frame it sits
		// at -75.
		i_pContainer.transform.FindChild("03Contents/ButtonDelete").localPosition = new Vector3( vBeforeBtnTop.x, -pFrameContents.height/2.0f, vBeforeBtnTop.z );

		// The item's height adds the title frame to the contents frame, so longer reviews take
		// more room in the scroll list.
		Vector2 vItemSize = new Vector2(pFrameContents.width, (float)pTitleFrame.height + (float)pFrameContents.height);
		i_pContainer.itemSize = vItemSize;

		// Called last, after every child has been set and resized.
		i_pContainer.ScanChildren();
	}

	//.............................................................................
	//.............................................................................

	void OnClose( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

		Game.PopSubGameState();
		Game.twSound.SE_Play( "UI_Button_Click", false );
	}

	// 탭 전환 요청이 tap 중복되지 않도록 지연 처리
	void OnChangeReviewTabType( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		// The parameterless overload runs 0.05 s later and reads the toggle's state at that time.
		GameUI.Instance.DelayedAction( OnChangeReviewTabType, 0.05f );
	}

	// 더보기
	void OnRequestMoreReview( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

		// The offset is not reset, so the reply is appended below the items already shown.
		TWNetResult res = TWNetwork.RequestPacket( "TWReqBoardUnitReviewList", m_pInstance.rsc_id, m_nReviewStartIndex, m_nReviewStartIndex );
	}

	// 추천
	void OnRecommendReview( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		UIButton pButton = ptr.targetObj as UIButton;

		// 추천 리스트에서 눌렀는지 Best 리스트 에서 눌렀는지 구해서
		UIListItemContainer pContainer = pButton.transform.parent.parent.GetComponent<UIListItemContainer>();
		UnitReviewListItemData pData = pContainer.Data as UnitReviewListItemData;

		// 내 글이면 예외처리
		if(pData.worker_Userid == UserStat.MyStat.Userid)
		{
			// Reviews written by the player can't be recommended; the toast shows and nothing is
			// sent.
			GameUI.ToastPopupMessegeWithTextID("UnitReviewPopupState_CannotReviewMyPublishing");
			return;
		}

		// A best copy was tapped: the list is searched for the same writer's non-best item, so
		// that both show the new counts.
		if(pData.bFlagBest)
		{
			m_pFindContainer = null;
			m_pFindContainerOfBestReview = pContainer;

			// 스크롤 리스트를 퍼서 같은 타이틀을 찾아줌
			int nIndex = 0;
			// The search stops at the first match; if none is found, m_pFindContainer stays null
			// and only the best copy is refreshed.
			while(m_pReviewScrollList.Count > nIndex)
			{
				UIListItemContainer pContainerOfList = m_pReviewScrollList.GetItem(nIndex) as UIListItemContainer;
				UnitReviewListItemData pDataOfList = pContainerOfList.Data as UnitReviewListItemData;
				if( pDataOfList.worker_Userid == pData.worker_Userid
				    && !pDataOfList.bFlagBest )
				{
					m_pFindContainer = pContainerOfList;
					break;
				}

				nIndex += 1;
			}
		}
		else
		{
			m_pFindContainer = pContainer;
			m_pFindContainerOfBestReview = null;

			// Best items are added only on a tab's first page, after the player's own review when
			// it was inserted, so only the first two items are checked for the same writer's best
			// copy.
			UIListItemContainer pContainerOfList = m_pReviewScrollList.GetItem( 0 ) as UIListItemContainer;
			UnitReviewListItemData pDataOfList = pContainerOfList.Data as UnitReviewListItemData;
			if( pDataOfList.worker_Userid == pData.worker_Userid
			    && pDataOfList.bFlagBest )
			{
				m_pFindContainerOfBestReview = pContainerOfList;
			}

			pContainerOfList = m_pReviewScrollList.GetItem( 1 ) as UIListItemContainer;
			if(pContainerOfList != null)
			{
				pDataOfList = pContainerOfList.Data as UnitReviewListItemData;
				if(pDataOfList.worker_Userid == pData.worker_Userid
				   && pDataOfList.bFlagBest)
				{
					m_pFindContainerOfBestReview = pContainerOfList;
				}
			}
		}

		// 버튼명으로 무엇을 눌렀는지 구분함
		int nRecommendType = 0;
		// The name's first two characters give the kind: "01Good" yields 1, "02Bad" 2 and "03Fun"
		// 3; a name not starting with digits sends nothing.
		if( int.TryParse( pButton.name.Substring( 0, 2 ), out nRecommendType ) )
		{
			// Further taps are ignored until OnFinishFocusChangeRecommend clears the flag one
			// second later.
			if(m_bFocusChangeRecommend)
				return;

			m_bFocusChangeRecommend = true;
			GameUI.Instance.DelayedAction( OnFinishFocusChangeRecommend, 1.0f );

			TWNetResult res = TWNetwork.RequestPacket( "TWReqBoardUnitReviewRecommend", m_pInstance.rsc_id, pData.worker_Userid, nRecommendType );
		}
	}

	void OnDeleteMyReview( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		// The delete request goes out only from ConfirmDeleteYourReview, which is handed to the
		// two-button popup.
		GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice",
		                                           "UnitReviewPopupState_ConfirmDeleteYourReview", 
		                                           "Common_No", "Common_Yes",
		                                           ConfirmDeleteYourReview, null);
	}

	//-------------------------------------
	// 글 입력 UI
	void OnEndUITextInputCursorMove()
	{
		int nIndex = 0;
		// Empties the field, with the cursor index at 0.
		string strInputText = m_pTextInput.SetInputText( string.Empty, ref nIndex );
	}

	void OnFocusTextInput( UITextField field )
	{
		// IME composition is switched on while the field has focus and back to Auto otherwise.
		UnityEngine.Input.imeCompositionMode = field.GotFocus() ? IMECompositionMode.On : UnityEngine.IMECompositionMode.Auto;

		OnEndUITextInputCursorMove();

		// 내 리뷰 있을시 못씀 예외처리
		if(m_pMyReviewData != null)
		{
			// With a review of the player's own on record, the focus is dropped at once, so
			// nothing can be typed until that review is deleted.
			field.LostFocus();
			GameUI.ToastPopupMessegeWithTextID("UnitReviewPopupState_CannotWriteReveiwBeforeDeleteYourReview");
		}
	}

	//-------------------------------------
	// Toggle UI
	void OnChangeReviewTabType()
	{
		// Any other state name leaves the tab as it was, while the list is still reloaded from
		// offset 0.
		if(m_pReviewTabToggle.StateName == m_strStateNameOn)
			m_eTabType = ReviewTabType.Whole;
		else if(m_pReviewTabToggle.StateName == m_strStateNameOff)
			m_eTabType = ReviewTabType.Best;

		m_nReviewStartIndex = 0;
		m_pReviewScrollList.ClearList(true);
		m_pMoreBtn = null;

		TWNetResult res = TWNetwork.RequestPacket( "TWReqBoardUnitReviewList", m_pInstance.rsc_id, m_nReviewStartIndex, m_nReviewStartIndex );
	}

	void OnFinishFocusChangeRecommend()
	{
		if(Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_REVIEW ))
		{
			m_bFocusChangeRecommend = false;
			return;
		}
	}

	void ConfirmDeleteYourReview()
	{
		// The response is handled by OnDeleteConfirmed, which reloads the list.
		TWNetResult res = TWNetwork.RequestPacket( "TWReqBoardUnitReviewDelete", m_pInstance.rsc_id );
		res.callback_DealWithResp = OnDeleteConfirmed;
	}

	void OnDeleteConfirmed(TWNetResult result)
	{
		// Unlike OnClose(), this keeps the current tab and reloads only its first page.
		m_nReviewStartIndex = 0;
		m_pReviewScrollList.ClearList(true);
		m_pMoreBtn = null;
		
		TWNetResult res = TWNetwork.RequestPacket( "TWReqBoardUnitReviewList", m_pInstance.rsc_id, m_nReviewStartIndex, m_nReviewStartIndex );
	}

	//-------------------------------------
	/// <summary>
	/// After the player's own review was written: the list of the current tab is loaded again.
	/// </summary>
	public void UpdateListView()
	{
		OnChangeReviewTabType();
	}

	// The list changed: its items are laid out and drawn again.
	void OnFrameUpdate()
	{
		m_pReviewScrollList.RepositionItems();
		m_pReviewScrollList.UpdateCamera();
	}

	// The text field gives up its focus when the text is committed; the text is written as the
	// player's review, unless the player has one already (OnFocusTextInput refuses that).
	void OnCommitTextInput( IKeyFocusable control )
	{
		// IME composition goes back to Auto, as it does when the field loses its focus.
		UnityEngine.Input.imeCompositionMode = UnityEngine.IMECompositionMode.Auto;

		string strReview = m_pTextInput.Text;
		if(m_pMyReviewData != null || string.IsNullOrEmpty(strReview))
			return;

		// The field is emptied before the request, so one commit sends the text once.
		m_pTextInput.Text = string.Empty;
		TWNetwork.RequestPacket( "TWReqBoardUnitReviewWrite", m_pInstance.rsc_id, strReview );
	}
}
