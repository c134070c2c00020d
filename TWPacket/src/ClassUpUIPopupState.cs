/*
 * Plays the class-up display animation for a unit, then hands the unit to the village unit info
 * state. SetPopupInfo pushes the sub game state and stores the unit, category and shop. It then
 * turns on the title and rotation objects that the category and the unit's rarity call for, after
 * entry has hidden them all. The per-frame method pops the state when the animation ends, or on a
 * press followed by a release. On exit it opens the unit info, queues the character animations,
 * continues a shop purchase for categories other than 3, 4 and 5, and may ask for an app store
 * review.
 */
using UnityEngine;
using GarsaTo;


public class ClassUpUIPopupState : PopupState
{
	/// <summary>
	/// The legacy Animation on ClassUpDisplay: played once at entry, and checked each frame to
	/// detect its end.
	/// </summary>
	private Animation					_anim;

	public TWUnitInstance				_unit;
		/// <summary>
		/// Set once the mouse button goes down. From then on the popup waits for the release
		/// instead of the animation end.
		/// </summary>
		bool							_potential_swing;
		int								_partsCategory;
		Shop							_shopInfo;

	// behaviour
	//--------------------------------------------------
	public ClassUpUIPopupState()
		: base()
	{

	}

	//--------------------------------------------------
	public static	void	SetPopupInfo(TWUnitInstance unit, int partsCategory, Shop shopInfo=null)
	{
		// Everything below runs after the push. Moved before it, the titles set here would be
		// hidden again by initialize_display_region at entry.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_CLASS_UP_UI);
		
		ClassUpUIPopupState			popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_CLASS_UP_UI) as ClassUpUIPopupState;
		popup._unit = unit;
		popup._partsCategory = partsCategory;
		popup._shopInfo = shopInfo;
		Transform					tf = popup.UiPopup.transform;
		Transform					titleT = tf.Find("ClassUpDisplay");
		Transform					titleEvolution = titleT.Find("01Title/Title_Evolution");
		Transform					titleMagic = titleT.Find("01Title/Title_Magic");
		Transform					titleFriendship = titleT.Find("01Title/Title_Friendship");
		Transform					titleClassUp = titleT.Find("01Title/Title_ClassUp");
		Transform					unitRotation = titleT.Find("05UnitRotation");
		
		// Categories 3 and 4 show the class-up title, 1 and 5 the friendship title, and 2 the
		// magic title. For example, category 0, from a unit sold directly, leaves every title
		// hidden while 01Title itself is turned on.
		if (partsCategory == 3 || partsCategory == 4) titleClassUp.gameObject.SetActive(true);
		else titleClassUp.gameObject.SetActive(false);

		titleEvolution.gameObject.SetActive(false);
		titleFriendship.gameObject.SetActive(partsCategory == 1);
		titleMagic.gameObject.SetActive(partsCategory == 2);

		if (partsCategory == 1)
		{
			Util.SetLocalize(titleFriendship.transform, "Text", "ClassUpUIPopupState_SummonTicketUnitTitle", new object[0]);
		}
		// Category 5 gets the same friendship title and text as 1, after the line above turned it
		// off.
		if (partsCategory == 5)
		{
			titleFriendship.gameObject.SetActive(true);
			Util.SetLocalize(titleFriendship.transform, "Text", "ClassUpUIPopupState_SummonTicketUnitTitle", new object[0]);
		}
		else if(partsCategory == 3)
		{
			Util.SetLocalize(titleClassUp.transform, "Text", "Common_RandomEvolution", new object[0]);
		}
		else if(partsCategory == 4)
		{
			Util.SetLocalize(titleClassUp.transform, "Text", "Common_FixedEvolution", new object[0]);
		}
		
		titleT.Find("01Title").gameObject.SetActive(true);
		titleT.gameObject.SetActive(true);

		// The rotation object shows only for rarity classType 4 and above; the same threshold
		// gates the review prompt on exit.
		if(unit.GetRarity().classType >= 4)
		{
			unitRotation.gameObject.SetActive(true);
		}
		else
		{
			unitRotation.gameObject.SetActive(false);
		}
		
		AniEvent aniEvent = null;
		aniEvent = titleT.GetComponent<AniEvent>();//기존 종료됐던 효과 초기화 후 재생
		// Unity's implicit bool check skips this when ClassUpDisplay has no AniEvent.
		if (aniEvent) aniEvent.StartColorChange();
	}
	
	/// <summary>
	/// Opens the popup for a unit got from a shop: a unit sold directly (IconType.Unit) shows no
	/// summon title, a gacha (any other icon) shows the summon title of category 2.
	/// </summary>
	public static	void	OpenClassUpPopupUI(TWUnitInstance unit, IconType iconType, Shop shopInfo)
	{
		SetPopupInfo(unit, iconType == IconType.Unit ? 0 : 2, shopInfo);
	}

	/// <summary>
	/// Hides the titles and the rotation object at entry. SetPopupInfo, which runs after the push,
	/// turns on the ones its category asks for.
	/// </summary>
	void	initialize_display_region()
	{
		Transform		titleT	= contents.transform.Find("ClassUpDisplay");
		titleT.Find("01Title/Title_Evolution").gameObject.SetActive(false);
		titleT.Find("01Title/Title_Magic").gameObject.SetActive(false);
		titleT.Find("01Title/Title_Friendship").gameObject.SetActive(false);
		titleT.Find("01Title/Title_ClassUp").gameObject.SetActive(false);
		titleT.Find("05UnitRotation").gameObject.SetActive(false);
	}

	//--------------------------------------------------
	public override void	__n4bf5122f344554c53bde2ebb()
	{
		_potential_swing = false;
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);

		Transform		popup	= contents.transform;
		Transform		titleT	= popup.Find("ClassUpDisplay");

		// Stopping first restarts the clip from the beginning each time. With WrapMode.Once the
		// clip stops at its end, so isPlaying turns false.
		_anim = titleT.gameObject.animation;
		_anim.Stop();
		_anim.wrapMode = WrapMode.Once;
		_anim.Play("ClassUpDisplay");

		Game.twSound.SE_Play("Summons01", false);
		
		initialize_display_region();
	}
	public override void	__n9d1e0e2d9459d06523ad13e2()
	{
		// The magic title uses the summon-ticket text, the same key that categories 1 and 5 use
		// for the friendship title.
		Util.SetLocalize(contents.transform, "ClassUpDisplay/01Title/Title_Magic/Text", LocalizedText.GetText("ClassUpUIPopupState_SummonTicketUnitTitle"));
	}
	public override void	__nbeead77994cf573341ec17b5()
	{
		// Repeats the GUI setup done at entry.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);
	}
	public override void	__ndbc1b4c900ffe48d575b5da5()
	{
		// end popup after animation
		if (!_potential_swing)
		{
			// Before any press, the popup closes as soon as the animation stops playing.
			if (_anim != null && _anim.isPlaying == false) Game.PopSubGameState();
		}

		// A press only arms the flag in its frame. The release is checked from the next frame on,
		// so press-then-release skips the animation.
		if (Input.GetMouseButtonDown(0)) _potential_swing = true;
		else if (_potential_swing)
		{
			if (Input.GetMouseButtonUp(0)) Game.PopSubGameState();
		}
	}
	// Update is called once per frame
	public override void	__n084fed08b978af4d7d196a74()
	{
	}
	
	//--------------------------------------------------
	public override void	__ne52d9c508c502347344d8c07()
	{
		// Stops every sound effect, including the Summons01 started at entry.
		Game.twSound.SE_AllStop();
		if (_anim != null)
		{
			_anim.Stop();
			_anim = null;
		}

		// The unit info state is fetched, not pushed. Every branch passes the unit to InitState
		// with the same 3f argument.
		UnitdetailinfoState uiState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;

		// Categories 5, 4 and 3 open the unit info without a follow-up callback or a shop packet.
		if (_partsCategory == 5)
		{
			uiState.InitState(_unit, true, null, 3f);
		}
		else if (_partsCategory == 4 || _partsCategory == 3)
		{
			uiState.InitState(_unit, true, null, 3f);
		}
		else
		{
			// The callback picks the next shop step. A single item with a gift, or a series that
			// forceResetCondItemCheck accepts, goes to the continual gacha result; otherwise
			// DequeueAndBill runs.
			uiState.InitState(_unit, true, null, 3f, ()=>
			{
				if(Game.shopManager.InitItemCount == 1)
				{
					if(Game.shopManager.IsContainGift())
					{
						ContinualGachaResultPopupState.SetContinualResult(Game.shopManager.m_ItemDisplayList);
						return;
					}
					Game.shopManager.DequeueAndBill();
				}
				// A series shows its heroes one by one, then all of them together.
				else if (Game.shopManager.forceResetCondItemCheck())
				{
					ContinualGachaResultPopupState.SetContinualResult(Game.shopManager.m_ItemDisplayList);
				}
				else
				{
					Game.shopManager.DequeueAndBill();
				}
			});
			// A single item passes _shopInfo, and more than one passes the shop instance with the
			// item count. A count of 0 or less sends nothing.
			if (Game.shopManager.InitItemCount == 1)
			{
				uiState.OnPopUpPacket(_shopInfo);
			}
			if (Game.shopManager.InitItemCount > 1) uiState.OnPopUpPacket(Game.shopManager.m_ShopInstance, Game.shopManager.InitItemCount);
		}
		// RADDY plays now and stops the others; READY and then IDLE_ORIGIN are queued behind it,
		// so IDLE_ORIGIN plays last.
		uiState.PlayAni(
				TPOCharAnimation.CHAR_ANI_STATE.RADDY,
		QueueMode.PlayNow,
		PlayMode.StopAll).wrapMode = WrapMode.Once;
		AnimationState tmpState = uiState.PlayAni(
				TPOCharAnimation.CHAR_ANI_STATE.READY,
		QueueMode.CompleteOthers,
		PlayMode.StopAll);

		AnimationState idleState = uiState.PlayAni(
			TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN,
		QueueMode.CompleteOthers,
		PlayMode.StopAll);

		Game.twSound.SE_Play("Summons02", false);

		// The review prompt needs classType 4 or above, AppStoreReView of 0, a ReviewTimeStamp
		// already passed and a level under 15. Showing it moves ReviewTimeStamp one day ahead, so
		// it appears at most once a day.
		if (_unit.GetRarity().classType >= 4)
		{
			if (UserStat.MyStat.AppStoreReView == 0)
			{
				if (UserDataManager.GetCurrentUserData.ReviewTimeStamp < TWNetwork.EstimatedCurrentServerTime)
				{
					if(UserStat.MyStat.Level < 15)
					{
						UserDataManager.GetCurrentUserData.ReviewTimeStamp = TWNetwork.EstimatedCurrentServerTime + DEF.SECONDS_PER_DAY;
						GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_AppstoreReview", "Common_No", "Common_Yes", appReviewOKCallback, null);
					}
				}
			}
		}
		_potential_swing = false;
	}
		
		static	void	appReviewOKCallback()
		{
			// Opens the review URL, then reports the review with a TWReqWriteAppstoreReview
			// request.
			Application.OpenURL(TWNetwork.AppStoreReviewURL);
			
			TWNetResult	result = TWNetwork.RequestPacket("TWReqWriteAppstoreReview");
		}
}
