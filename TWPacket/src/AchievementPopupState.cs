/*
 * Drives the achievement popup: when it opens, it finds the tab flags and the scroll list under
 * contents, lights a flag for each category that has a finished but unclaimed achievement, picks
 * the starting tab from those flags, and fills the list from Game.achievementInstanceDic. List
 * rows are UIListItemContainer objects taken from a pool object under GameUI.uiCommonUI. Each row
 * is filled in two steps, static text and icons first and then progress and button state, and rows
 * go back to the pool when the list is cleared. The myListType setter keeps the time-left label
 * and point boxes in step with the chosen tab. Tapping a row's button sends a reward request for
 * the rsc_id that the row carries as its GameObject name.
 */
using UnityEngine;
using GarsaTo;

public class AchievementPopupState : PopupState
{
    //-----------------------------------------------------------------------------
    // 내부 변수.
    //-----------------------------------------------------------------------------
    public enum ACHIEVEMENT_TAB
    {
        /// <summary>
        /// Explicit values 0 to 3. These tab values are separate from Achievement.CATEGORY and are
        /// matched to it by name in the switch statements, not by number.
        /// </summary>
        DAY = 0,
        WEEK = 1,
        NORMAL = 2,
        /// <summary>
        /// COMPLETE has no notice flag. In updateAchievementList it only takes part in the last
        /// pass, where it shows rewarded NORMAL-category achievements.
        /// </summary>
        COMPLETE = 3
    }

	/// <summary>
	/// Resource path prefix handed to TPOIconCreater together with each achievement's icon_id.
	/// </summary>
	private const string ICON_RESOURCE_NAME = "IconAchievement/Icon";
	/// <summary>
	/// Flag_GET renderers on the Day, Week and Normal tab buttons. InitAchievementNoticeFlag
	/// enables them, and SettingAchievementTab reads their enabled state, so they must be found
	/// before either runs.
	/// </summary>
	private MeshRenderer m_flageDay;
	private MeshRenderer m_flageWeek;
	private MeshRenderer m_flageNormal;
    /// <summary>
    /// Set again from contents on open and nulled by the clearing override, so it is only usable
    /// between those two calls.
    /// </summary>
    public UIScrollList m_achievementList;
    /// <summary>
    /// Parent object that holds unused row containers. InitAchievementListItemPool must assign it
    /// before any pool access, or the pool methods dereference null.
    /// </summary>
    public GameObject m_achievementContainerController;
	/// <summary>
	/// Width and height passed to TPOIconCreater for the achievement icon on each row.
	/// </summary>
	private Vector2 m_iconSize = new Vector2(118.56f,106.4f);
    private ACHIEVEMENT_TAB m_myListType;

    //-----------------------------------------------------------------------------
    // 생성자.
    //-----------------------------------------------------------------------------
    public AchievementPopupState()
    {
    }

    //-----------------------------------------------------------------------------
    public ACHIEVEMENT_TAB myListType
    {
        get
        {
            return m_myListType; 
        }
        
        // Each assignment, even of the same value, refreshes the time-left label and the visible
        // point box. It does not rebuild the list; updateAchievementList or
        // updateAchievementTabState does that.
        set
        {
            m_myListType = value;
            UpdateAchievementLeftTime();
            UpdateAchievementCategoryText();
        }
    }


    public override void __n4bf5122f344554c53bde2ebb()
	{
		// Flags are looked up first because InitAchievementNoticeFlag and SettingAchievementTab
		// below dereference them.
		m_flageDay = contents.transform.Find("AchievementUI/02TopMenu/01Button__Day/Flag_GET").GetComponent<MeshRenderer>();
		m_flageWeek= contents.transform.Find("AchievementUI/02TopMenu/02Button_Week/Flag_GET").GetComponent<MeshRenderer>();
		m_flageNormal = contents.transform.Find("AchievementUI/02TopMenu/03Button_Normal/Flag_GET").GetComponent<MeshRenderer>();
		m_achievementList = contents.transform.Find("AchievementUI/Achievement Scroll List").gameObject.GetComponent<UIScrollList>();

        // Order matters: the flags must be set before SettingAchievementTab reads them, and
        // myListType must be set before updateAchievementList filters rows by tab.
        InitAchievementNoticeFlag();
		myListType = SettingAchievementTab();


        updateAchievementList();
        // Returns at once unless the game is in play state and the achievement popup sub-state is
        // on the stack.
        updateAchievementScore();

        // The same two calls are made in the override that runs when the popup is popped.
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true);

        // Binds each control to a handler given as a name string, not to a delegate.
        IUIObject closeButton = contents.transform.Find("AchievementUI/Close Button").gameObject.GetComponent<UIButton>();
        GameUI.SetMethodUIControls(closeButton, "AchievementUICloseButton");

        IUIObject achievementList = contents.transform.Find("AchievementUI/Achievement Scroll List").gameObject.GetComponent<UIScrollList>();
        GameUI.SetMethodUIControls(achievementList, "AchievementListSelect");

        IUIObject dayTabBtn = contents.transform.Find("AchievementUI/02TopMenu/01Button__Day").gameObject.GetComponent<UIRadioBtn>();
        GameUI.SetMethodUIControls(dayTabBtn, "AchievementDailyTab");

        IUIObject weekTapBtn = contents.transform.Find("AchievementUI/02TopMenu/02Button_Week").gameObject.GetComponent<UIRadioBtn>();
        GameUI.SetMethodUIControls(weekTapBtn, "AchievementWeeklyTab");

        IUIObject eventTapBtn = contents.transform.Find("AchievementUI/02TopMenu/03Button_Normal").gameObject.GetComponent<UIRadioBtn>();
        GameUI.SetMethodUIControls(eventTapBtn, "AchievementNormalTab");

        IUIObject completedTapBtn = contents.transform.Find("AchievementUI/02TopMenu/04Button_All").gameObject.GetComponent<UIRadioBtn>();
        GameUI.SetMethodUIControls(completedTapBtn, "AchievementCompletedTab");

        // Sets the village achievement notification mark to 0 once the popup opens.
        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Achievement, 0);

        // Repeats the refresh the setter already did. Both methods only read myListType and
        // contents, so calling them again is harmless.
        UpdateAchievementLeftTime();
        UpdateAchievementCategoryText();
    }

    /// <summary>
    /// Sets the localized text of the title, the four tab labels, both point-box titles and the
    /// refresh guide. The same score title key goes into both point boxes because only one of them
    /// is shown per tab.
    /// </summary>
    public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "AchievementUI/01Title/01Title/01Title/Text", "AchievementPopupState_Achievement", new object[0]);
		Util.SetLocalize(contents.transform, "AchievementUI/02TopMenu/01Button__Day/Text", "AchievementPopupState_Daily", new object[0]);
		Util.SetLocalize(contents.transform, "AchievementUI/02TopMenu/02Button_Week/Text", "AchievementPopupState_Weekly", new object[0]);
		Util.SetLocalize(contents.transform, "AchievementUI/02TopMenu/03Button_Normal/Text", "AchievementPopupState_Normal", new object[0]);
        Util.SetLocalize(contents.transform, "AchievementUI/02TopMenu/04Button_All/Text",   "AchievementPopupState_Complete", new object[0]);

		Util.SetLocalize(contents.transform, "AchievementUI/03TitleBox/00PointBox/01Text_Title", "AchievementPopupState_AchievementScore", new object[0]);
		Util.SetLocalize(contents.transform, "AchievementUI/03TitleBox/01PointBox/01Text_Title", "AchievementPopupState_AchievementScore", new object[0]);
        Util.SetLocalize(contents.transform, "AchievementUI/05InfoBox/01All/02InfoTEXT", "AchievementPopupState_GuideAchievementRefresh", new object[0]);
	}

    private void UpdateAchievementLeftTime()
    { 
        // The time-left label sits in 01PointBox, which UpdateAchievementCategoryText shows only
        // for the DAY and WEEK tabs. For NORMAL and COMPLETE the label is left unchanged.
        SpriteText label = Util.GetChild<SpriteText>(contents.transform, "AchievementUI/03TitleBox/01PointBox/06TimeLeft");

        if (label == null)
        {
            return;
        }

        if (myListType == ACHIEVEMENT_TAB.DAY)
        {
            // Seconds left until the end of the current day, measured in server time with the time
            // zone applied.
            long second = Util.GetCurrentDayRemainSec(TWNetwork.LocalServerTimeWithTimeZone);
            Util.SetLocalize(label, "Common_PreLeft", Util.GetTimeString(second, false));
        }
        else if (myListType == ACHIEVEMENT_TAB.WEEK)
        {
            // The week ends at the end of Sunday. Each weekday adds the whole days left after
            // today, and Sunday adds nothing. For example, a Wednesday with 3600 s left in the day
            // gives 3600 + 4 × 86400 = 349200 s.
            long second = Util.GetCurrentDayRemainSec(TWNetwork.LocalServerTimeWithTimeZone);
            System.DateTime now = TWNetwork.LocalServerDateTimeWithTimeZone;
            if (now.DayOfWeek.Equals(System.DayOfWeek.Monday))
            {
                second += (24 * 60 * 60) * 6;
            }
            else if (now.DayOfWeek.Equals(System.DayOfWeek.Tuesday))
            {
                second += (24 * 60 * 60) * 5;
            }
            else if (now.DayOfWeek.Equals(System.DayOfWeek.Wednesday))
            {
                second += (24 * 60 * 60) * 4;
            }
            else if (now.DayOfWeek.Equals(System.DayOfWeek.Thursday))
            {
                second += (24 * 60 * 60) * 3;
            }
            else if (now.DayOfWeek.Equals(System.DayOfWeek.Friday))
            {
                second += (24 * 60 * 60) * 2;
            }
            else if (now.DayOfWeek.Equals(System.DayOfWeek.Saturday))
            {
                second += (24 * 60 * 60) * 1;
            }

            // Only the later days were added to the same-day remainder, so the count does not
            // include today twice.
            Util.SetLocalize(label, "Common_PreLeft", Util.GetTimeString(second, false));
        }
    }

	private void UpdateAchievementCategoryText()
	{
		// 00PointBox is shown for NORMAL and COMPLETE, and 01PointBox (the one with the time-left
		// label) for DAY and WEEK. Either box may be missing, so each is null-checked.
		Transform trInfoPointBox = Util.GetChild<Transform>(contents.transform, "AchievementUI/03TitleBox/00PointBox");
		Transform trInfoPointBox2 = Util.GetChild<Transform>(contents.transform, "AchievementUI/03TitleBox/01PointBox");
		
		if (trInfoPointBox != null)
		{
			// Both boxes are hidden first, so exactly one of them ends up visible whenever both
			// exist.
			trInfoPointBox.gameObject.SetActive(false);
		}
		
		if (trInfoPointBox2 != null)
		{
			trInfoPointBox2.gameObject.SetActive(false);
		}
		
		if (myListType == ACHIEVEMENT_TAB.DAY)
		{
			if (trInfoPointBox2 != null)
				trInfoPointBox2.gameObject.SetActive(true);
		}
		else if (myListType == ACHIEVEMENT_TAB.WEEK)
		{
			if (trInfoPointBox2 != null)
				trInfoPointBox2.gameObject.SetActive(true);
		}
		else
		{
			if (trInfoPointBox != null)
				trInfoPointBox.gameObject.SetActive(true);
		}
	}

    // PopupState가 Pop 될 때 불린다.
    public override void __n4d7b3ef7300acf70c892d832()
    {
        // Restores the same GUI state as on open: play-state GUI off and info UI visible.
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true);
    }

	public override void __ndbc1b4c900ffe48d575b5da5()
    {
		
    }

    /// <summary>
    /// Refreshes only the time-left countdown. The list and the score are not rebuilt here.
    /// </summary>
    public override void __n084fed08b978af4d7d196a74()
    {
        UpdateAchievementLeftTime();
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        // Rows go back to the pool before m_achievementList is nulled. Once this has run, nothing
        // that touches the list or the flags may be called until the open override finds them
        // again.
        RemoveAllAchievementListItem();

		m_flageDay = null;
		m_flageWeek = null;
		m_flageNormal = null;
		m_achievementList = null;
    }


    //-----------------------------------------------------------------------------
    // 내부함수.
    //-----------------------------------------------------------------------------
    //-----------------------------------------------------------------------------
    public void InitAchievementListItemPool(int size)
    {
        // Pool parent found under GameUI.uiCommonUI, so pooled rows outlive the popup's own
        // contents.
        m_achievementContainerController = GameUI.uiCommonUI.transform.Find("AchievementItemConPool").gameObject;
       
        for (int i = 0; i < size; ++i)
        {
            CreateAchievementItemPool();
        }
    }

    //-----------------------------------------------------------------------------
    private void CreateAchievementItemPool()
    {
        // The prefab is loaded on every call. Each copy is parented to the pool object and moved
        // to y = 200 in the pool's local space.
        GameObject tempPrefab = Game.contents.Load("Prefabs/ListItems/Achievement Item Container", typeof(GameObject)) as GameObject;

        GameObject itemPool = Object.Instantiate(tempPrefab) as GameObject;
        itemPool.transform.parent = m_achievementContainerController.transform;
        itemPool.transform.localPosition = new Vector3(0.0f, 200.0f, 0.0f);
    }

    //-----------------------------------------------------------------------------
    private UIListItemContainer GetAchievemntListItemPoolItem()
    {
        // An empty pool grows by one container on demand, so the list is never short of rows.
        if (m_achievementContainerController.transform.childCount == 0)
        {
            CreateAchievementItemPool();
        }

        // Returns the first pooled child without detaching it. A container that is not added to
        // the list stays at index 0 and is handed out again by the next call.
        UIListItemContainer listData = m_achievementContainerController.transform.GetChild(0).GetComponent<UIListItemContainer>();

        return listData;
    }

    //-----------------------------------------------------------------------------
    private void RemoveAllAchievementListItem()
    {
        // 업적 리스트에서 뺀다.

        for (int i = m_achievementList.Count - 1; i >= 0; --i)
        {
            UIListItemContainer ic = m_achievementList.GetItem(i) as UIListItemContainer;
           
            UIButton button = ic.transform.Find("Button").GetComponent<UIButton>();
            // Detaches the listener that setAchievementStaticData attaches, before the container
            // is reused for another achievement.
            button.RemoveInputDelegate(AchievementListener);

            m_achievementList.RemoveItem(ic, false);
            // Reparenting under the pool object is what makes the container available to
            // GetAchievemntListItemPoolItem again.
            ic.transform.parent = m_achievementContainerController.transform;
        }
    }


    //-----------------------------------------------------------------------------
    // 업적 알림.
    //-----------------------------------------------------------------------------
    //-----------------------------------------------------------------------------
    public void InitAchievementNoticeFlag()
    {
        MeshRenderer tf;
        MeshRenderer tf2;
        MeshRenderer tf3;
        tf = m_flageDay;
        tf2 = m_flageWeek;
        tf3 = m_flageNormal;
        // All three flags are cleared first, so a flag stays lit only while some achievement of
        // its category qualifies on this pass.
        tf.enabled = false;
        tf2.enabled = false;
        tf3.enabled = false;

        foreach(var it in Game.achievementInstanceDic.Values)
        {
            AchievementInstance instance = it as AchievementInstance;
            // A flag is lit only for rewardState 0 with IsFinished true, meaning finished but not
            // yet rewarded. Stage and level are not checked here, unlike in updateAchievementList.
            if(instance.rewardState == 0)
            {
                if(instance.IsFinished == true)
                {
                    switch ((int)instance.Achievement.Category)
                    {
                        case (int)Achievement.CATEGORY.DAY :
                            m_flageDay.enabled = true;
                            break;

                        case (int)Achievement.CATEGORY.WEEK :
                            m_flageWeek.enabled = true;
                            break;

                        case (int)Achievement.CATEGORY.NORMAL:
                            m_flageNormal.enabled = true;
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }

    
	private ACHIEVEMENT_TAB SettingAchievementTab()
	{
		// Priority is Day, then Week, then Normal, with Day as the fallback when no flag is lit.
		// For example, if only the Week and Normal flags are on, the Week radio button is selected
		// and WEEK is returned.
		if (m_flageDay.enabled == false)
		{
			if (m_flageWeek.enabled == false)
			{
				if (m_flageNormal.enabled == false)
				{
					contents.transform.Find("AchievementUI/02TopMenu/01Button__Day").GetComponent<UIRadioBtn>().Value = true;
					return ACHIEVEMENT_TAB.DAY;
					//no notice daily tap move
				}
				else
				{
					//no notice week tap	normal move
					contents.transform.Find("AchievementUI/02TopMenu/03Button_Normal").GetComponent<UIRadioBtn>().Value = true;
					return ACHIEVEMENT_TAB.NORMAL;
				}
			}
			else
			{
				//no notice daily tap	week    move
				contents.transform.Find("AchievementUI/02TopMenu/02Button_Week").GetComponent<UIRadioBtn>().Value = true;
				return ACHIEVEMENT_TAB.WEEK;
			}
		}
		else
		{
			//notice daily tap
			contents.transform.Find("AchievementUI/02TopMenu/01Button__Day").GetComponent<UIRadioBtn>().Value = true;
			return ACHIEVEMENT_TAB.DAY;
		}
	}

    
    //-----------------------------------------------------------------------------
    // 업적 리스트.
    //-----------------------------------------------------------------------------
    //-----------------------------------------------------------------------------
    public void updateAchievementList()
    {
        // The list is emptied into the pool first, so rebuilding after a tab change does not stack
        // rows.
        RemoveAllAchievementListItem();

        // First pass: finished but unrewarded achievements. This places claimable rows at the top,
        // unfinished rows after them, and rewarded rows last.
        foreach(var it in Game.achievementInstanceDic.Values)
        {
            AchievementInstance instance = it as AchievementInstance;
            //도전과제는 목록에서 뺍니다.
            if(instance.stage > 1)
            {
                continue;
            }

            // Achievements whose grade_lv is above the player's level are hidden until the player
            // reaches it.
            if(instance.Achievement.grade_lv > UserStat.MyStat.Level)
            {
                continue;
            }

            if (instance.rewardState == 0)
            {
                if (instance.IsFinished == true)
                {
                    // A container is taken for every qualifying achievement, but it joins the list
                    // only when its category matches the current tab. A container that does not
                    // match stays in the pool.
                    UIListItemContainer listData = GetAchievemntListItemPoolItem();

                    switch(myListType)
                    {
                        case ACHIEVEMENT_TAB.DAY:
                            if(instance.Achievement.Category == Achievement.CATEGORY.DAY)
                            {
                                setAchievementStaticData(instance, listData);
                                m_achievementList.AddItem(listData);
                            }
                            break;
                        case ACHIEVEMENT_TAB.WEEK:
                            if (instance.Achievement.Category == Achievement.CATEGORY.WEEK)
                            {
                                setAchievementStaticData(instance, listData);
                                m_achievementList.AddItem(listData);
                            }
                            break;
                        case ACHIEVEMENT_TAB.NORMAL:
                            if (instance.Achievement.Category == Achievement.CATEGORY.NORMAL)
                            {
                                setAchievementStaticData(instance, listData);
                                m_achievementList.AddItem(listData);
                            }
                            break;
                    }


                    // Runs whether or not the row was added. It returns early outside
                    // GAMESTATE_PLAY.
                    setAchievementDynamicData(instance, listData);
                }
            }
        }

        // Second pass: unfinished, unrewarded achievements, with the same stage and level filters
        // as the first pass.
        foreach (var it in Game.achievementInstanceDic.Values)
        {
            AchievementInstance instance = it as AchievementInstance;

            if(instance.stage > 1)
            {
                continue;
            }

            if(instance.Achievement.grade_lv > UserStat.MyStat.Level)
            {
                continue;
            }
            
            if(instance.rewardState == 0)
            {
                if(instance.IsFinished == false)
                {
                    //미완료 첫단계만 뜨게 해달래
                    if(instance.Achievement.Category == Achievement.CATEGORY.DAY && AchievementManager.bActiveDaily == true && instance.Achievement.grade_lv > 0)
                    {
                        continue;
                    }
                    if(instance.Achievement.Category == Achievement.CATEGORY.WEEK && AchievementManager.bActiveWeek == true && instance.Achievement.grade_lv > 0)
                    {
                        continue;
                    }
                    UIListItemContainer listData = GetAchievemntListItemPoolItem();
                    switch (myListType)
                    {
                        case ACHIEVEMENT_TAB.DAY:
                            if (instance.Achievement.Category == Achievement.CATEGORY.DAY)
                            {
                                setAchievementStaticData(instance, listData);
                                m_achievementList.AddItem(listData);
                            }
                            break;
                        case ACHIEVEMENT_TAB.WEEK:
                            if (instance.Achievement.Category == Achievement.CATEGORY.WEEK)
                            {
                                setAchievementStaticData(instance, listData);
                                m_achievementList.AddItem(listData);
                            }
                            break;
                        case ACHIEVEMENT_TAB.NORMAL:
                            if (instance.Achievement.Category == Achievement.CATEGORY.NORMAL)
                            {
                                setAchievementStaticData(instance, listData);
                                m_achievementList.AddItem(listData);
                            }
                            break;
                    }

                    setAchievementDynamicData(instance, listData);
                }
            }
        }

        //업적 완료 리스트
        foreach (var it in Game.achievementInstanceDic.Values)
        {
            AchievementInstance instance = it as AchievementInstance;

            if(instance.rewardState == 1)
            {
                UIListItemContainer listData = GetAchievemntListItemPoolItem();

                switch (myListType)
                {
                    case ACHIEVEMENT_TAB.DAY:
                        if (instance.Achievement.Category == Achievement.CATEGORY.DAY)
                        {
                            setAchievementStaticData(instance, listData);
                            m_achievementList.AddItem(listData);
                        }
                        break;
                    case ACHIEVEMENT_TAB.WEEK:
                        if (instance.Achievement.Category == Achievement.CATEGORY.WEEK)
                        {
                            setAchievementStaticData(instance, listData);
                            m_achievementList.AddItem(listData);
                        }
                        break;
                    case ACHIEVEMENT_TAB.COMPLETE:
                        if (instance.Achievement.Category == Achievement.CATEGORY.NORMAL)
                        {
                            setAchievementStaticData(instance, listData);
                            m_achievementList.AddItem(listData);
                        }
                        break;
                }

                setAchievementDynamicData(instance, listData);
            }
        }

        // Called once, after all three passes have added their rows.
        m_achievementList.UpdateCamera();

        // The shared dark layer is turned on only when this popup is the top sub-state.
        if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP)
        {
            ShowDarkLayer();
        }
    }

    //-----------------------------------------------------------------------------
    // 업적 리스트에 들어가는 각종 데이터.
    //-----------------------------------------------------------------------------
    //-----------------------------------------------------------------------------
    private void setAchievementStaticData(AchievementInstance instance, UIListItemContainer listData)
    {
        Util.SetLocalizeText(listData.GetTextElement("Text_Title"), instance.Achievement.name);
        Util.SetLocalizeText(listData.GetTextElement("Text_Info"), instance.Achievement.description);

		// The first reward text is the gem count, which goes with icon1, the gem icon created
		// below.
		Util.SetLocalizeText(listData.GetTextElement("Text_RewardQuantity1"), instance.Achievement.gems.ToString());
		// BELT, GAUNLET and HEAD rewards always show an amount of 1. Every other bonus type shows
		// bonus_amount.
		if (instance.Achievement.bonus_type == (int)TWGoodsType.Type.BELT)
		{
			Util.SetLocalizeText(listData.GetTextElement("Text_RewardQuantity2"), TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT, 1));
		}
		else if (instance.Achievement.bonus_type == (int)TWGoodsType.Type.GAUNLET)
		{
			Util.SetLocalizeText(listData.GetTextElement("Text_RewardQuantity2"), TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT, 1));
		}
		else if (instance.Achievement.bonus_type == (int)TWGoodsType.Type.HEAD)
		{
			Util.SetLocalizeText(listData.GetTextElement("Text_RewardQuantity2"), TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT, 1));
		}
		else
			Util.SetLocalizeText(listData.GetTextElement("Text_RewardQuantity2"), TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT, instance.Achievement.bonus_amount));

		// Sets the second reward text to z = -1.1 in its local space, keeping only its x and y.
		if (listData.GetTextElement("Text_RewardQuantity2") != null)
		{
			Vector3 pos = listData.GetTextElement("Text_RewardQuantity2").transform.localPosition;
			pos.z = -1.1f;
			listData.GetTextElement("Text_RewardQuantity2").transform.localPosition = pos;
		}

        UIButton rewardButton = listData.GetElement("Button") as UIButton;
        // The same listener handles every row, and it finds its achievement through the row name
        // set further down.
        rewardButton.SetInputDelegate(AchievementListener);

		GameObject cheatBtn = listData.transform.Find("CheatBtn").gameObject;
		cheatBtn.SetActive(false);

		// Pooled containers keep the icons from their last use. Old icons are removed and
		// destroyed immediately so that the new ones can use the same names and Find does not
		// return the stale ones.
		Transform iconTrans = listData.transform.Find("icon1");
		if(iconTrans != null)
		{
			listData.RemoveChild(iconTrans.gameObject);
			Object.DestroyImmediate(iconTrans.gameObject);
		}
		iconTrans = listData.transform.Find("icon2");
		if(iconTrans != null)
		{
			listData.RemoveChild(iconTrans.gameObject);
			Object.DestroyImmediate(iconTrans.gameObject);
		}

		// The gem icon is created with zero amounts and false as its last argument. The bonus icon
		// gets bonus_amount and true.
		GameObject icon1 = TWGoodsTypeInstance.CreateGoodsIcon(TWGoodsType.Type.GEM, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE, 0, 0, 0, false);
		GameObject icon2 = TWGoodsTypeInstance.CreateGoodsIcon((TWGoodsType.Type)instance.Achievement.bonus_type, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE, instance.Achievement.bonus_amount, 0, 0, true);
		icon1.name = "icon1";
		icon2.name = "icon2";
		listData.MakeChild(icon1);
		listData.MakeChild(icon2);
		// Icons sit at x = 250 and x = 406 at z = -0.3 in the container's local space.
		icon1.transform.localPosition = new Vector3(250.0f, 0.0f, -0.3f);
		icon2.transform.localPosition = new Vector3(406.0f, 0.0f, -0.3f);
		bool loadPossible = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.ACHIEVEMENT, listData.transform, ICON_RESOURCE_NAME, instance.Achievement.icon_id.ToString(), m_iconSize.x,m_iconSize.y);

		// The row's name becomes rsc_id as a decimal string, which GetAchievementInstance parses
		// back to find the achievement on tap.
		listData.name = instance.rsc_id.ToString();

		// Runs after the icons are added and removed, so the container rescans its children.
		listData.ScanChildren();
	}

    //-----------------------------------------------------------------------------
    public void setAchievementDynamicData(AchievementInstance instance, UIListItemContainer listData)
    {
		// Outside the play state no progress, lock, completion or button state is applied, and the
		// row keeps whatever its last use left.
		if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
		{
			return;
		}

		// Order matters: SetComplete runs after SetDisable and sets Frame_BlackBox's z again. For
		// example, a rewarded stage-1 row gets 0.1 from SetDisable and then -1.0 from SetComplete.
		SetVictoryPoint(instance, listData);
		SetDisable(instance, listData);
		SetComplete(instance, listData);
		SetButtonState(instance, listData);
    }

	private void SetVictoryPoint(AchievementInstance instance, UIListItemContainer listData)
	{
		if(listData != null)
		{
			// Shows progress as current/target, for example "3/10" when currentAmount is 3 and
			// AmountToFinish is 10.
			Util.SetLocalizeText(listData.GetTextElement("Text_ProgressNumber"),
				string.Format("{0}/{1}", instance.currentAmount, instance.Achievement.AmountToFinish));
		}
	}

	private void SetComplete(AchievementInstance instance, UIListItemContainer listData)
	{
		if (listData != null)
		{
			SpriteRoot blackBox = listData.GetElement("Frame_BlackBox");
			SpriteRoot complete = listData.GetElement("Complete");
			// Rewarded rows get the black box at z = -1.0 and the Complete mark at z = -1.1. Other
			// rows keep the black box at -1.0 only when stage is above 1, and the mark goes to
			// 0.1.
			if (instance.rewardState == 1)
			{
				blackBox.gameObject.transform.localPosition = new Vector3(blackBox.gameObject.transform.localPosition.x, blackBox.gameObject.transform.localPosition.y, -1.0f);
				complete.gameObject.transform.localPosition = new Vector3(complete.gameObject.transform.localPosition.x, complete.gameObject.transform.localPosition.y, -1.1f);
			}
			else
			{
				if(instance.stage > 1)
				{
					blackBox.gameObject.transform.localPosition = new Vector3(blackBox.gameObject.transform.localPosition.x, blackBox.gameObject.transform.localPosition.y, -1.0f);
				}
				else
				{
					blackBox.gameObject.transform.localPosition = new Vector3(blackBox.gameObject.transform.localPosition.x, blackBox.gameObject.transform.localPosition.y, 0.1f);
				}
				complete.gameObject.transform.localPosition = new Vector3(complete.gameObject.transform.localPosition.x, complete.gameObject.transform.localPosition.y, 0.1f);
			}
		}
	}

	private void SetDisable(AchievementInstance instance, UIListItemContainer listData)
	{
		if (listData != null)
		{
			SpriteRoot blackBox = listData.GetElement("Frame_BlackBox");
			SpriteRoot disable = listData.GetElement("Locked");
			SpriteText detailText = listData.GetTextElement("Text_Info");
			// Rows with stage above 1 get the black box at -1.0, the Locked mark at -0.9, and an
			// empty description. All others put both elements at 0.1 and restore the description.
			if (instance.stage > 1)
			{
				blackBox.gameObject.transform.localPosition = new Vector3(blackBox.gameObject.transform.localPosition.x, blackBox.gameObject.transform.localPosition.y, -1.0f);
				disable.gameObject.transform.localPosition = new Vector3(disable.gameObject.transform.localPosition.x, disable.gameObject.transform.localPosition.y, -0.9f);
				Util.SetLocalizeText(detailText, string.Empty);
			}
			else
			{
				blackBox.gameObject.transform.localPosition = new Vector3(blackBox.gameObject.transform.localPosition.x, blackBox.gameObject.transform.localPosition.y, 0.1f);
				disable.gameObject.transform.localPosition = new Vector3(disable.gameObject.transform.localPosition.x, disable.gameObject.transform.localPosition.y, 0.1f);
				Util.SetLocalizeText(detailText, instance.Achievement.description);
			}
		}
	}
	
	private void SetButtonState(AchievementInstance instance, UIListItemContainer listData)
	{
		 if (listData != null)
        {
            SpriteRoot button = listData.GetElement("Button");

            UIButton achievementButton = button as UIButton;

			// Rewarded rows get a disabled button with the reward-complete label.
			if (instance.rewardState == 1)
			{
				achievementButton.controlIsEnabled = false;
				Util.SetLocalize(achievementButton.transform, "Text", "AchievementPopupState_RewardComplete", new object[0]);
			}
			else
			{
				// Otherwise the button is enabled only when stage is at most 1 and the achievement
				// is finished. That is the one state in which a reward request can be sent.
				if(instance.stage > 1)
				{
					achievementButton.controlIsEnabled = false;
				}
				else if (instance.IsFinished == true)
				{	
					achievementButton.controlIsEnabled = true;
					achievementButton.transform.localScale = Vector3.one;
				}
				else
				{
					achievementButton.controlIsEnabled = false;
				}

                string displayStr;
				// The label follows the enabled state just set: reward text when enabled,
				// in-progress text otherwise.
				if (achievementButton.controlIsEnabled == true)
					displayStr = "Common_GetReward";
				else
					displayStr = "Common_OnGoing";

				Util.SetLocalize(achievementButton.transform, "Text",displayStr);
			}
        }
	}

    public void updateAchievementScore()
    {
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
        {
            return; // no work
        }

        // The score is written only while the achievement popup is on the sub-state stack.
        if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP))
        {
            return;
        }
        // 현재 점수 갱신. 1회 갱신.
        UserStat MyAchievementInfo = UserStat.MyStat;

        // The same point value is written to both point boxes, since the tab decides which one is
        // visible.
        Util.SetLocalize(contents.transform, "AchievementUI/03TitleBox/00PointBox/03Text_PointNumber", MyAchievementInfo.AchievementPoint.ToString());
        Util.SetLocalize(contents.transform, "AchievementUI/03TitleBox/01PointBox/03Text_PointNumber", MyAchievementInfo.AchievementPoint.ToString());

        // The current achievement points are also reported to the leaderboard on every successful
        // refresh.
        GameCenterManager.ReportScoreToLeaderBoard(MyAchievementInfo.AchievementPoint);
    }

    /// <summary>
    /// Linear search over all instances. Returns null when no rsc_id matches, and int.Parse throws
    /// if the row name is not an integer.
    /// </summary>
    private AchievementInstance GetAchievementInstance(UIListItemContainer Item)
    {
        AchievementInstance achievementInstance = null;
        
        foreach(var it in Game.achievementInstanceDic.Values)
        {
            AchievementInstance instance = it as AchievementInstance;
            if(instance.rsc_id == int.Parse(Item.transform.name))
            {
                achievementInstance = instance;
                break;
            }
        }
        return achievementInstance;
    }

    private void AchievementListener(ref POINTER_INFO ptr)
    {
        // Only taps act; every other pointer event is ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        Game.twSound.SE_Play("UI_Button_Choose", false);

        UIButton button = ptr.targetObj as UIButton;
        // The button is a direct child of its row container, so the container is found through the
        // button's parent.
        UIListItemContainer Item = button.transform.parent.GetComponent<UIListItemContainer>();

        AchievementInstance achievement = GetAchievementInstance(Item);
        // Sends a reward request for this achievement's rsc_id, and OnAchievementResult is set to
        // handle the reply.
        TWNetResult result = TWNetwork.RequestPacket("TWReqAchievementReward", achievement.rsc_id);
        result.callback_DealWithResp = OnAchievementResult;
        // Disabled right away so that a second tap cannot send a duplicate request before the list
        // is refreshed.
        button.controlIsEnabled = false;

        // Pairs an input unlock with a condition that checks for the reward popup being the top
        // sub-state, the counterpart of the LockInput done when the reply is handled.
        GameUI.Instance.ConditionDelayedAction(() => { GameUI.Instance.UnlockInput(); }, () => { return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ACHIEVE_REWARD_POPUP; });
    }

    static void OnAchievementResult(TWNetResult res)
    {
        // Locks UI input when the reward reply is handled.
        GameUI.Instance.LockInput();
    }

    //-----------------------------------------------------------------------------
    // 탭 변경 후 리스트와 점수를 다시 채운다.
    //-----------------------------------------------------------------------------
    public void updateAchievementTabState()
    {
        // Rebuilds the list for the current myListType and then refreshes the score.
        updateAchievementList();
        updateAchievementScore();
    }

    // The shared BACK_BLACK panel behind the popup.
    private void ShowDarkLayer()
    {
        // Turns on BACK_BLACK under GameUI.uiModelessPopupUIs. Nothing in this class turns it off
        // again.
        GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK").gameObject.SetActive(true);
    }
}
