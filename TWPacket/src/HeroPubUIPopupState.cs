/*
 * Drives the hero pub popup: a scrolling hero list on the left, three tab panels in the middle and
 * a tip box. __n4bf5122f344554c53bde2ebb creates the scroll list, finds the tab buttons and panels
 * and wires the touch handlers. __n4d7b3ef7300acf70c892d832 rebuilds the list when it is marked
 * dirty, restores a saved scroll position and opens a tab. OnDestroyPopup unwires and destroys
 * what the build created. Tab numbers run 1 to 3 and index tabPanelList and tabTbn at number minus
 * one, with 0 meaning no tab is open. The selected hero lives in forceUnitInstance: icon taps set
 * it, and the icon filter reads it to draw the selection mark.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NordaZa;
using static UnityEngine.Object;

public partial class HeroPubUIPopupState : PopupState
{
	/// <summary>
	/// Values double as tab numbers: TEAM_MANAGE is 1, HERO_MANAGE 2 and HERO_POWERUP 3, matching
	/// the TopMenu01..03 buttons.
	/// </summary>
	public enum TAB_PANEL_TYPE
	{
		TEAM_MANAGE=1,
		HERO_MANAGE,
		HERO_POWERUP
	};
	
	/// <summary>
	/// A tab number to open on the next fresh opening in the player's own scope;
	/// __n4d7b3ef7300acf70c892d832 reads it once and resets it to 0, and 0 means HERO_MANAGE.
	/// </summary>
	public static int defaultTabIdx = 0;
	public static int selectedTabNum = 0;

	public Action<object> returnHandler;

	public AbstractTabPanel currentTabPanel {
		get {
			// Maps tab number 1..3 to list index 0..2; for example, tab 3 gives tabPanelList[2].
			// Returns null when no tab is open (0) or the number is past 3.
			return ( currentTabIdx == 0 || currentTabIdx > 3 ? null : tabPanelList[currentTabIdx-1] );
		}
	}
	
	public UnitScrollList heroScrollList
	{
		get { return unitScrollList; }
	}

	public TWUnitInstance forceUnitInstance
	{
		set { forceUnitInstance_ = value; }
		get { return forceUnitInstance_; }
	}

	/// <summary>
	/// 0 until tabButtonClicked accepts a tab; afterwards 1..3.
	/// </summary>
	private int currentTabIdx;
	private List<UIRadioBtn> tabTbn;
	private List<AbstractTabPanel> tabPanelList;
	
	private UnitScrollList unitScrollList;
	private TWUnitInstance forceUnitInstance_;

	/// <summary>
	/// Flipped on every sort-button tap; see prevTouchEventHandler_BtnTouchSortAni for what each
	/// state does.
	/// </summary>
	private bool sortIs_Descending;
	
	private Transform sort;
	private SpriteText slotNumText;
	private SpriteText portraitText;
	
	private TextListItemContainer textListItem;
    private UIScrollList infoText;
    
    //tutorial
    public GameObject mMenuBlockObj;

    /// <summary>
    /// Rebuilds the list now and then returns to the scroll position saved before a slot-expand
    /// popup. -1 marks "no saved position", so a second call does not scroll again.
    /// </summary>
    public void prevScroll() 
    {
        dirtyMark();
        updateDirtyTrigger();

        if ( scrollTrigger ) {
            if ( unitScrollList.PrevScrollPosition > 0 ) {
                unitScrollList.scrollList.ScrollPosition = unitScrollList.PrevScrollPosition;
                scrollTrigger = false;
                unitScrollList.PrevScrollPosition = -1;
            }
        }
    }
    
    
    /// <summary>
    /// Replaces the tip box content with one text item holding desc, sized to the box's visible
    /// width.
    /// </summary>
    public void ResetInfoText(string desc)
    {
        infoText.ClearList(true);
        
        // insert TextListItem
        var goResource   = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject)));
        // The item is added and its cameras refreshed only when the instantiated prefab is
        // non-null.
        if (goResource!=null) {
            textListItem = goResource.GetComponent<TextListItemContainer>();
            textListItem.Init( desc, (int)infoText.viewableArea.x, 32f );
            infoText.AddItem(goResource);
            
            textListItem.ScanChildren();
            textListItem.UpdateCamera();
            infoText.UpdateCamera();
        }    
    }

	public bool scrollTrigger = false;
	private GameObject infoFrame;
	
	/// <summary>
	/// Set by dirtyMark and cleared by updateDirtyTrigger, so several marks between refreshes cost
	/// one rebuild.
	/// </summary>
	bool isDirty;

	public NordaZa.Tuple<GameObject, GameObject> frameTuple_;

	/// <summary>
	/// Finds the two frame objects on first read and caches them; OnDestroyPopup clears the cache,
	/// so the next opening finds them again.
	/// </summary>
	public NordaZa.Tuple<GameObject, GameObject> FrameTuple
	{
		get {
			if (frameTuple_ == null)
				frameTuple_ = new NordaZa.Tuple<GameObject, GameObject>(contents.transform.Find("HeroPubUI/00BG/Frame").gameObject, 
					contents.transform.Find("HeroPubUI/00BG/Equipment_Frame").gameObject);
			return frameTuple_;
		}
	}
    
    /// <summary>
    /// Requests a list rebuild on the next updateDirtyTrigger. If a scroll position was saved
    /// (greater than 0), it also arms scrollTrigger so that the caller restores that position after
    /// the rebuild.
    /// </summary>
    public void dirtyMark()
    {
		isDirty = true;

        if ( unitScrollList.PrevScrollPosition > 0 ) {
            scrollTrigger = true;
        }
    }
    
    /// <summary>
    /// Looks up the tip box under the given parent, stores it in infoText and disables it;
    /// __n4d7b3ef7300acf70c892d832 enables it again.
    /// </summary>
    public void doubleDirtyMark(Transform parent)
    {
		infoText = parent.Find("HeroPubUI/05Left/03InfoBox/Info_TEXT").gameObject.GetComponent<UIScrollList>() as UIScrollList;
		infoText.enabled = false;
    }
    
    public override void __n4bf5122f344554c53bde2ebb ()
    {
        // Built once an opening: when the pub comes back to the top Game starts it again, and its
        // list, panels and open tab stay as they are (OnDestroyPopup clears the list).
        if (unitScrollList != null)
            return;
        // Fresh state for a new opening: no tab open, ascending sort flag, no pending scroll
        // restore.
        currentTabIdx = 0;
        sortIs_Descending = false;
        scrollTrigger = false;

		unitScrollList = UnitScrollList.Create(null, null);
        // The list is parented under the left column at a fixed local position and layer, so that
        // it draws with the rest of the UI.
        unitScrollList.gameObject.transform.parent = contents.transform.Find("HeroPubUI/05Left");
        unitScrollList.gameObject.layer = LayerMask.NameToLayer(WTLayerMaskDef.UI.Default);
        unitScrollList.gameObject.transform.localPosition = new Vector3(-355f, -64f, 3.4f);
        unitScrollList.bUnitClip= false;
        
        tabTbn = new List<UIRadioBtn>();
        for (int i=1; i<=3; i++) {
        	// Buttons are named TopMenu01..TopMenu03; tabButtonTouchEventHandler parses the digits
        	// after the first seven characters back into the tab number.
        	UIRadioBtn uiButton = contents.transform.Find(Util.Concat("HeroPubUI/01Top/02TopMenu/TopMenu0", i)).GetComponent<UIRadioBtn>();
        	uiButton.SetInputDelegate(tabButtonTouchEventHandler);
            tabTbn.Add( uiButton );
        }

        
        tabPanelList = new List<AbstractTabPanel>();

		// For each panel object, an already attached panel component is reused; a new one is added
		// only when none is found, so the object never carries two.
		AbstractTabPanel c = contents.transform.Find("HeroPubUI/02Middle_TeamManage").GetComponent<TeamManageTabPanel>();
		if (c == null)
            tabPanelList.Add(contents.transform.Find("HeroPubUI/02Middle_TeamManage").gameObject.AddComponent<TeamManageTabPanel>());
		else
			tabPanelList.Add(contents.transform.Find("HeroPubUI/02Middle_TeamManage").GetComponent<TeamManageTabPanel>());
		
		c = contents.transform.Find("HeroPubUI/03Middle_HeroManage").GetComponent<HeroManageTabPanel>();
		if (c == null)
            tabPanelList.Add(contents.transform.Find("HeroPubUI/03Middle_HeroManage").gameObject.AddComponent<HeroManageTabPanel>());
		else
			tabPanelList.Add(contents.transform.Find("HeroPubUI/03Middle_HeroManage").GetComponent<HeroManageTabPanel>());
		
		c = contents.transform.Find("HeroPubUI/04Middle_HeroPowerup").GetComponent<HeroPowerupTabPanel>();
		if (c == null)
            tabPanelList.Add(contents.transform.Find("HeroPubUI/04Middle_HeroPowerup").gameObject.AddComponent<HeroPowerupTabPanel>());
		else
			tabPanelList.Add(contents.transform.Find("HeroPubUI/04Middle_HeroPowerup").GetComponent<HeroPowerupTabPanel>());
			
		// Each panel gets a back reference to this state and starts hidden; tabButtonClicked opens
		// exactly one of them later.
		foreach (var i in tabPanelList) {
			i.init(this);
			i.gameObject.SetActive(false);
		}
		
        UIButton uiBtn;
        uiBtn = contents.transform.Find("HeroPubUI/01Top/Close_Button").GetComponent<UIButton>();
        uiBtn.SetInputDelegate(prevTouchEventHandler_PrevTab);
        uiBtn = contents.transform.Find("HeroPubUI/05Left/01Slot_Number/Frame").GetComponent<UIButton>();
        uiBtn.SetInputDelegate(prevTouchEventHandler_HeroAdd);
        // The seven sort buttons, named 01..07, share one handler, which parses the button name
        // into the sort type.
        for (int i=1; i<=7; i++) {
            uiBtn = contents.transform.Find(Util.Concat("HeroPubUI/05Left/02Sort/0", i)).GetComponent<UIButton>();
            uiBtn.SetInputDelegate(prevTouchEventHandler_BtnTouchSortAni);
        }
        
        
        // The sort arrow starts in its Down state.
        contents.transform.Find("HeroPubUI/05Left/02Sort/UP").gameObject.SetActive(false);
        contents.transform.Find("HeroPubUI/05Left/02Sort/Down").gameObject.SetActive(true);
        
        sort = contents.transform.Find("HeroPubUI/05Left/02Sort");
        slotNumText = contents.transform.Find("HeroPubUI/05Left/01Slot_Number/Text").GetComponent<SpriteText>();
        infoText = contents.transform.Find("HeroPubUI/05Left/03InfoBox/Info_TEXT").GetComponent<UIScrollList>();
        infoText.enabled = true;
        infoText.ClearList(true);
        
        
        // In the player's own scope, the hero title and the tab menu show. When viewing a friend's
        // heroes, only the friend title shows and the tabs cannot be switched.
        contents.transform.Find("HeroPubUI/01Top/01Title/01Title_Hero").gameObject.SetActive(TWSocial.isMyScope);
        contents.transform.Find("HeroPubUI/01Top/02TopMenu").gameObject.SetActive(TWSocial.isMyScope);
        contents.transform.Find("HeroPubUI/01Top/01Title/02Title_FriendHero").gameObject.SetActive(!TWSocial.isMyScope);
        
        // Overlay that blocks the top menu; SetPowerupUIBlock and CloseAllState toggle it.
        mMenuBlockObj = contents.transform.Find("HeroPubUI/01Top/02TopMenu/TopMenuBlock").gameObject;
        mMenuBlockObj.SetActive(false);
        
        Game.exploreSet.heroPubOpened = true;
        
        HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/03Middle_HeroManage/03Right_Skill/01Skill/HelpButton",
        		HelpPopupState.MenuIndex.Skill_Info, "HeroPubUI/03Middle_HeroManage/03Right_Skill/01Skill/00Title/01Text");        
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/03Middle_HeroManage/04Right_Equipment/00Title/HelpButton",
    			HelpPopupState.MenuIndex.Equip_Info, "HeroPubUI/03Middle_HeroManage/04Right_Equipment/00Title/01Text");        
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/04Middle_HeroPowerup/02Right_Powerup/00Title/HelpButton",
    			HelpPopupState.MenuIndex.Hero_PowerUp, "HeroPubUI/04Middle_HeroPowerup/02Right_Powerup/00Title/01Text");        
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/04Middle_HeroPowerup/03Right_Mix/00Title/HelpButton", 
    			HelpPopupState.MenuIndex.Hero_Evolve, "HeroPubUI/04Middle_HeroPowerup/03Right_Mix/00Title/01Text");        
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/04Middle_HeroPowerup/04Right_Mix_Random/00Title/HelpButton", 
    			HelpPopupState.MenuIndex.Hero_Evolve, "HeroPubUI/04Middle_HeroPowerup/04Right_Mix_Random/00Title/01Text");        
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/04Middle_HeroPowerup/05Right_Transcend/00Title/HelpButton",
    			HelpPopupState.MenuIndex.Hero_Trance, "HeroPubUI/04Middle_HeroPowerup/05Right_Transcend/00Title/01Text");        
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/04Middle_HeroPowerup/06Right_SkillPowerup/00Title/HelpButton",
    			HelpPopupState.MenuIndex.Skill_Awaken, "HeroPubUI/04Middle_HeroPowerup/06Right_SkillPowerup/00Title/01Text");
    			
    	HelpPopupState.SetHelpIcon(contents.transform, "HeroPubUI/02Middle_TeamManage/HelpButton", 
    			HelpPopupState.MenuIndex.BattleRule_AttackGauge);
    			
        // Marks the list dirty, so the first call to __n4d7b3ef7300acf70c892d832 fills it.
        dirtyMark();
    }

    
    
    public override void __n9d1e0e2d9459d06523ad13e2 ()
    {
		// Sets localized text on the two titles, the three tab labels and the seven sort labels,
		// all without format arguments.
		Util.SetLocalize(contents.transform, "HeroPubUI/01Top/01Title/01Title_Hero/01Title_Frame/Text", "HeroPubUIPopupState_HeroManagement", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/01Top/01Title/02Title_FriendHero/Title/Text", "HeroPubUIPopupState_HoldingHeroList", new object[0]);
		
            
		// top menu
		Util.SetLocalize(contents.transform, "HeroPubUI/01Top/02TopMenu/TopMenu01/Text", "HeroPubUIPopupState_TeamManagement", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/01Top/02TopMenu/TopMenu02/Text", "Common_Hero", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/01Top/02TopMenu/TopMenu03/Text", "Common_PowerUp", new object[0]);
		
		
		// list menu
		Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/01/Text", "Common_Quality", new object[0]);
        Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/02/Text", "Common_AttackPoint", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/03/Text", "Common_DefencePoint", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/04/Text", "Common_HelathPoint", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/05/Text", "Common_AcquireBy", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/06/Text", "Common_Level", new object[0]);
		Util.SetLocalize(contents.transform, "HeroPubUI/05Left/02Sort/07/Text", "Common_Using", new object[0]);
		
    }




    public override void __n4d7b3ef7300acf70c892d832()
    {
        // Re-enabled here because OnDestroyPopup and doubleDirtyMark turn the tip box off.
        infoText.enabled = true;
        
        GameUI.SetActiveGUI_ON_PLAY_STATE ( false );
                        
        
        // The info UI returns only for a player who is not new and is not in a tutorial.
        if (!PlayerInfo.IsNewUser) {
        	if (!TutorialManager.IsTutorialPlaying) {
        		GameUI.SetVisibleInfoUI ( true, true );
        	}
        }

        
        // Rebuilds the list if it was marked dirty; then, if a saved scroll position was armed,
        // jumps to it once and clears it to -1.
        updateDirtyTrigger();
        if (scrollTrigger) {
            if ( unitScrollList.PrevScrollPosition > 0 ) {
                unitScrollList.scrollList.ScrollPosition = unitScrollList.PrevScrollPosition;
                scrollTrigger = false;
                unitScrollList.PrevScrollPosition = -1;
            }
        } 
        
        
        // Picks the tab to show. On a fresh opening in the own scope it uses defaultTabIdx, or
        // HERO_MANAGE when that is 0, and resets defaultTabIdx so it applies once. A friend's
        // scope always gets HERO_MANAGE. Otherwise it keeps the open tab.
        int tabIdx = 0;
        if ( currentTabIdx == 0 ) {
            if ( TWSocial.isMyScope ) {
                if ( defaultTabIdx == 0 ) {
                    tabIdx = (int)TAB_PANEL_TYPE.HERO_MANAGE;
                }
                else {
                    tabIdx = defaultTabIdx;
                }
                
                defaultTabIdx = 0;
            }
            else {
                tabIdx = (int)TAB_PANEL_TYPE.HERO_MANAGE;
            }
        }
        else {
            tabIdx = currentTabIdx;
        }
        
        // With no panel open yet and the hero tab chosen, a hero is selected first: the forced
        // one, or the first icon. An already open panel is only refreshed.
        if (this.currentTabPanel == null)
		{
			if (tabIdx == 2) 
				HandleTabButtonClick();
		}
		else
			this.currentTabPanel.update();
        
        
        // Returns at once when tabIdx equals the open tab, so a resume on the same tab does not
        // reopen its panel.
        tabButtonClicked ( tabIdx );
    }
    
    /// <summary>
    /// Rebuilds the data and then the icons, in that order, only when marked dirty.
    /// </summary>
    public void updateDirtyTrigger()
    {
        if (isDirty) {
            isDirty = false;
            updateList_();
            updateList();
        }
    }

    
    /// <summary>
    /// Re-installs the icon delegates and sets the selection for the tab just opened. The hero tab
    /// keeps the forced hero selected, or taps icon 0 to pick one. Other tabs clear every selection
    /// mark and drop the forced hero.
    /// </summary>
    public void ResetUnitIconListForTab()
    {
  		if (unitScrollList == null)
  			return;

		unitScrollList.SetIconTapDelegate(unitIconTapDelegateManageTabPanel);
		unitScrollList.SetIconFilterDelegate(unitIconFilterDelegateManageTabPanel);

        if (currentTabIdx == (int)TAB_PANEL_TYPE.HERO_MANAGE) {
            if (this.forceUnitInstance != null)
				unitScrollList.CallIconFilterDelegate(ClearSelectIcon);
			else
   	            unitScrollList.TapIconAt (0);
        }
        else {
			unitScrollList.CallIconFilterDelegate(JustSelectedIcon);
            forceUnitInstance = null;
        }

    }
    
    
    /// <summary>
    /// Refills the scroll list from either the viewed friend's heroes (TWSocial) or the player's
    /// own (Game.unitInstanceDic), sorted the same way. It also updates the slot counter text and
    /// re-attaches the tap and filter delegates.
    /// </summary>
    public void updateList_()
    {
    	if (unitScrollList == null)
  			return;
    
        unitScrollList.Clear(false); 

        List<TWUnitInstance> unitInstanceList = new List<TWUnitInstance>();      
        
        TWUnitInstance inst;
        
        if (!TWSocial.isMyScope) {
            foreach (var element in TWSocial.unitInstanceDic.Values) {
                inst = element as TWUnitInstance;
                unitInstanceList.Add(inst);
            }
            Util.SetLocalize(slotNumText, "Common_HoldingHeroCount1", TWSocial.unitInstanceDic.Count);
            
            UnitScrollList.SortUnitList(unitInstanceList);
            
            unitScrollList.EnabledAddSlot = false;
            
            // In a friend's scope, the capacity is trimmed to the exact hero count.
            unitInstanceList.Capacity = unitInstanceList.Count;
            unitScrollList.SetUnitList (unitInstanceList);
        }
        else {
            foreach ( var kv in Game.unitInstanceDic ) {
                unitInstanceList.Add ( kv.Value );
            }

            // The own scope shows the total hero count against the paid slot count and allows the
            // add-slot entry.
            Util.SetLocalize(slotNumText, "Common_HoldingHeroCount2", UnitManager.CountTotal, UserStat.MyStat.PaidSlotCount);            
            unitScrollList.EnabledAddSlot = true;
                        
            
            UnitScrollList.SortUnitList(unitInstanceList);
            
            // Capacity is raised to the paid slot count only when the heroes fit, since setting a
            // List capacity below its Count throws. For example, 12 heroes with 20 paid slots
            // gives capacity 20. 25 heroes with 20 slots skips that step and trims the scroll list
            // instead.
            if (unitInstanceList.Count <= UserStat.MyStat.PaidSlotCount) {
				unitInstanceList.Capacity = UserStat.MyStat.PaidSlotCount;
				unitScrollList.SetUnitList (unitInstanceList);
            }
            else {
                unitScrollList.SetUnitList (unitInstanceList);
                unitScrollList.TrimExcess();
            }
        }        
        
  
        unitScrollList.SetIconTapDelegate(unitIconTapDelegateManageTabPanel);

		unitScrollList.SetIconFilterDelegate(unitIconFilterDelegateManageTabPanel);
    }
    
    // Refreshes the icons on screen after the list was rebuilt or re-sorted.
    public void updateList()
    {
        if (unitScrollList == null)
            return;
        unitScrollList.UpdateScrollList();
    }

 	/// <summary>
 	/// Shows a localized tip in the tip box. tabType selects the tab (0 party, 1 hero, 2 power-up)
 	/// and descType the topic; for example, (2, 3) gives HeroPubUIPopupState_Tip_HeroFusionRandom.
 	/// Any pair not listed leaves the literal "tip".
 	/// </summary>
 	public void DescTrigger(int tabType, int descType)
    {
        // 어떤 타잎을 도와줄 것인지 taptype을 줘야한다
        // taptype에 따라 컨테츠변경
        
        GameObject go=null;
        
        string descHero;
		string menuDesc = "tip";
		

		switch (tabType) {
		// party
		case 0:
			switch(descType) { 
				case 1:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_PartyFormation" );
			    	break;
					
				default: break;
			}
			break;
			
		// manage
		case 1:
			switch(descType) { 
				case 1:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeroInfo" );
					break;
				case 2:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeoSkill" );
					break;
				case 3:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeroEquip" );
					break;

				default: break;
			}
			break;
		// powerup
		case 2:
			switch(descType) { 
				case 1:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeroPowerUp" );
			    	break;
				case 2:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeroFusion" );
			    	break;
				case 3:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeroFusionRandom" );
			    	break;
				case 4:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_HeroBreakOut" );
			    	break;
				case 5:
	                menuDesc = LocalizedText.GetText ( "HeroPubUIPopupState_Tip_AdvancedSkill" );
			    	break;

				default: break;
			}
			break;

		default: break;
		}
		
        descHero = menuDesc;
        
        
        // Built the same way as ResetInfoText: the list is cleared, then one text item is added,
        // sized to the visible width.
        infoText.ClearList (true);
        
        go   = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject)));
        
        if (go != null) {
            textListItem = go.GetComponent<TextListItemContainer>();
            
            textListItem.Init (descHero, (int)infoText.viewableArea.x, 32f);
            infoText.AddItem (go);
        
            textListItem.ScanChildren();
            textListItem.UpdateCamera();
            infoText.UpdateCamera();
        }
        
    }
    
    
    public override void __ndbc1b4c900ffe48d575b5da5 ()
    {
    }

    public override void __ne52d9c508c502347344d8c07 ()
    {
    }

    /// <summary>
    /// Undoes the build step: hides and destroys every panel, unhooks the list delegates and button
    /// handlers, and destroys the scroll list. Because unitScrollList becomes null here, the guard
    /// in __n4bf5122f344554c53bde2ebb builds everything again next time.
    /// </summary>
    public override void OnDestroyPopup()
    {
        foreach( AbstractTabPanel i in tabPanelList ) {
            i.hide();
            i.destroy();
        }
        
        // Runs while unitScrollList still exists; after the null assignment below, updateList
        // would return without doing anything.
        updateList();
        
		frameTuple_ = null;
		
     	unitScrollList.RemoveIconTapDelegate(unitIconTapDelegateManageTabPanel);
     	unitScrollList.RemoveIconFilterDelegate(unitIconFilterDelegateManageTabPanel);
        unitScrollList.End ();
        DestroyImmediate (unitScrollList.gameObject);
        unitScrollList = null;
        		
        forceUnitInstance = null;

        UIButton uiBtn;
        uiBtn = contents.transform.Find("HeroPubUI/01Top/Close_Button").GetComponent<UIButton>();
        uiBtn.RemoveInputDelegate(prevTouchEventHandler_PrevTab);
        uiBtn = contents.transform.Find("HeroPubUI/05Left/01Slot_Number/Frame").GetComponent<UIButton>();
        uiBtn.RemoveInputDelegate(prevTouchEventHandler_HeroAdd);
        for (int i=1; i<=7; i++) {
            uiBtn = contents.transform.Find(Util.Concat("HeroPubUI/05Left/02Sort/0", i)).GetComponent<UIButton>();
            uiBtn.RemoveInputDelegate(prevTouchEventHandler_BtnTouchSortAni);
        }
        tabPanelList.Clear();
        tabPanelList = null;
        
                       
        foreach(UIRadioBtn uiButton in tabTbn) {
        	uiButton.RemoveInputDelegate(tabButtonTouchEventHandler);
        }
        tabTbn.Clear();
        tabTbn = null;
        infoText.enabled = false;
    }
    
    
    
    
    /// <summary>
    /// Refreshes the NEW flags on the tab buttons. The team and power-up flags are always hidden;
    /// the hero flag shows while Game.newUnitSet holds any hero.
    /// </summary>
    public void tabButtonUpdate()
    {
		// tut NewLabel
        SpriteRoot tutNewLabelImg = this.contents.transform.Find("HeroPubUI/01Top/02TopMenu/TopMenu01/Flag_NEW").GetComponent<SpriteRoot>();
        
        SpriteRoot heroNewLabelImg = this.contents.transform.Find("HeroPubUI/01Top/02TopMenu/TopMenu02/Flag_NEW").GetComponent<SpriteRoot>();

        SpriteRoot growthNewLabelImg = this.contents.transform.Find("HeroPubUI/01Top/02TopMenu/TopMenu03/Flag_NEW").GetComponent<SpriteRoot>();
		
		// hide NewLabel        
		tutNewLabelImg.Hide(true);
		growthNewLabelImg.Hide(true);
		
		// Hero Tap Button New Check
        if (Game.newUnitSet.Count > 0) {
			heroNewLabelImg.Hide(false);
        } else {
			heroNewLabelImg.Hide(true);
        }
    }

	/// <summary>
	///  팝업 프레임인지 체크
	/// </summary>
	/// <returns><c>true</c>, 현재 장비팝업이라면, (서브 페이지주 장비페이지 이거나, 팝업프레임이라면) <c>false</c>  </returns>
	public bool isPopupFrame()
	{
		//장비의 팝업창 체크를 한다 -
		if (this.currentTabPanel is HeroManageTabPanel)
		{
			// True only when the hero tab is open, its sub panel is the equipment panel, and its
			// 04Popup or 05Popup child is active in the hierarchy. Used to ignore sort and
			// add-slot taps while such a popup is up.
			HeroManageTabPanel tmpHeroManageTabPanel = this.currentTabPanel as HeroManageTabPanel;
			if(tmpHeroManageTabPanel.CurrentSubTabPanel is EquipmentTabPanel)
			{
				EquipmentTabPanel tmpEquipmentTabPanel = tmpHeroManageTabPanel.CurrentSubTabPanel as EquipmentTabPanel;
				if(tmpEquipmentTabPanel.transform.Find("04Popup").gameObject.activeInHierarchy
					|| tmpEquipmentTabPanel.transform.Find("05Popup").gameObject.activeInHierarchy)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	///  팝업 프레임인지 체크
	/// </summary>
	/// <returns><c>true</c>, 현재 장비팝업이라면, (서브 페이지주 장비페이지 이거나, 팝업프레임 이라면)  <c>false</c>  </returns>
	public bool isPopupJewelConfirmFrame()
	{
		//장비의 팝업창 체크를 한다 -
		if (this.currentTabPanel is HeroManageTabPanel)
		{
			// Same chain as isPopupFrame, but it checks the 07BT_Sell and 08BT_JewelSelect
			// children. Icon taps are also ignored while this is true.
			HeroManageTabPanel tmpHeroManageTabPanel = this.currentTabPanel as HeroManageTabPanel;
			if(tmpHeroManageTabPanel.CurrentSubTabPanel is EquipmentTabPanel)
			{
				EquipmentTabPanel tmpEquipmentTabPanel = tmpHeroManageTabPanel.CurrentSubTabPanel as EquipmentTabPanel;
				if(tmpEquipmentTabPanel.transform.Find("07BT_Sell").gameObject.activeInHierarchy
					|| tmpEquipmentTabPanel.transform.Find("08BT_JewelSelect").gameObject.activeInHierarchy)
				{
					return true;
				}
			}
		}
		return false;
	}
	
    
    /// <summary>
    /// Close button: on a tap, it leaves the pub by popping the sub game state, unless the
    /// PartySetting tutorial is at step 6 or 9.
    /// </summary>
    private void prevTouchEventHandler_PrevTab(ref POINTER_INFO ptr)
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        if (TutorialManager.IsTutorialPlaying) {
            if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting) {
                if ( TutorialManager.CurrentTutorialProcess.CurProcessNum == 6
                || TutorialManager.CurrentTutorialProcess.CurProcessNum == 9) {
                    return;
                }
            }
        }          
        
		UnitActor.RefreshAurora();
        
        Game.PopSubGameState();
    }
    
    /// <summary>
    /// Add-slot tap. It is refused during the same tutorial steps, in a friend's scope, while an
    /// equipment popup is up, and once the paid slots reach the general maximum, which shows a
    /// toast instead.
    /// </summary>
    private void prevTouchEventHandler_HeroAdd(ref POINTER_INFO ptr)
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

        if (TutorialManager.IsTutorialPlaying) {
            if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting) {
                if ( TutorialManager.CurrentTutorialProcess.CurProcessNum == 6
                || TutorialManager.CurrentTutorialProcess.CurProcessNum == 9) {
                    return;
                }
            }
        }
        
       if (!TWSocial.isMyScope) return;
       
       if (isPopupFrame() || isPopupJewelConfirmFrame())
		return;
       

       
        if (UserStat.MyStat.PaidSlotCount >= GeneralData.GetGeneralData().max_hero_total_slot) {
            GameUI.ToastPopupMessegeWithTextID ( "Common_SlotIsMax", 0 );
            return;
        }
        
        
        // Saves the scroll position before opening the expand popup. The callback then runs
        // prevScroll on the pub, if it is still stacked, which rebuilds the list with the new slot
        // count and scrolls back.
        unitScrollList.PrevScrollPosition = unitScrollList.scrollList.ScrollPosition;

        
        SlotExpandPopupState.OpenState ( SlotExpandPopupState.ExpandType.UNIT, delegate{
            if ( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) ) {
                (Game.GetSubGSO ( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI ) as HeroPubUIPopupState).prevScroll();
            }
        });
    }
    
    /// <summary>
    /// Sort tap. Ignored while an equipment popup is up or the sort animation is playing. Each
    /// accepted tap flips sortIs_Descending. On the flip to true it only plays the On animation. On
    /// the flip to false it stores the tapped button's number (names 01..07 parse to 1..7) as the
    /// user's sort type, re-sorts and redraws.
    /// </summary>
    private void prevTouchEventHandler_BtnTouchSortAni(ref POINTER_INFO ptr)
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

        if (isPopupFrame() || isPopupJewelConfirmFrame())
			return;
        
        Animation sortButtonAni = sort.GetComponent<Animation>();
        
        if ( sortButtonAni.isPlaying ) return;

		sortButtonAni.clip.wrapMode = WrapMode.Once;
        int sortButtonIndex = int.Parse(((UIButton)ptr.targetObj).name);
        
        sortIs_Descending = !sortIs_Descending;
        
        if (sortIs_Descending) {
            sortButtonAni.Play("SortButtonAni_On");
        }
        else {
            UserDataManager.GetCurrentUserData.SortTypeOnSummonsUnitList = sortButtonIndex;
            
			unitScrollList.SortUnit ();
			updateList ();
        }
    }

    /// <summary>
    /// Radio tab tap: "TopMenu02" minus its first seven characters is "02", which parses to tab 2.
    /// Tapping the tab already open does nothing and plays no sound.
    /// </summary>
    public void tabButtonTouchEventHandler(ref POINTER_INFO ptr)
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        UIRadioBtn uiButton = (UIRadioBtn)ptr.targetObj;
        int tabNum = Int32.Parse(uiButton.name.Substring(7));
        if (tabNum == currentTabIdx) return;

		Game.twSound.SE_Play("UI_Button_Click", false);
        
        tabButtonClicked ( tabNum );
    }
    
    /// <summary>
    /// Icon tap: makes the tapped hero the forced selection. Taps on the already selected hero, and
    /// taps while the jewel/sell confirm is shown, are ignored.
    /// </summary>
    private void unitIconTapDelegateManageTabPanel(UnitIcon unitIcon)
    {
        if ( unitIcon == null ) return;
        
        if (forceUnitInstance == unitIcon.GetUnit()) 
        	return;
        	
        if (isPopupJewelConfirmFrame())
			return;

        
        // The click sound plays only when switching from an existing selection, not for the first
        // automatic pick.
        if (forceUnitInstance != null)
			Game.twSound.SE_Play("UI_Button_Click", false);  // For NOT Initial Selection
			
        forceUnitInstance = unitIcon.GetUnit();
                
        // Selecting a hero clears its NEW state, both on the icon and in Game.newUnitSet.
        if (Game.newUnitSet.Contains(forceUnitInstance)) {
            unitIcon.MarkNew(false);
            Game.newUnitSet.Remove(forceUnitInstance);
        }
        
        // Reruns the filter on the icons, so that the select mark moves to the new hero, and then
        // lets the open panel show that hero.
        unitScrollList.ResetIconFilterDelegate(unitIconFilterDelegateManageTabPanel);

        currentTabPanel.update();
    }

    /// <summary>
    /// Draws every status mark on one icon. In the own scope, party, exploring, arena-defence and
    /// leader state come from the hero. A friend's hero gets none of these, and is only checked
    /// against the friend's represent hero id.
    /// </summary>
    private void unitIconFilterDelegateManageTabPanel(UnitIcon unitIcon)
    {
        if ( unitIcon.GetUnit() == null ) return;

        bool bUnitUsing;
        bool bUnitFixing;
        bool bRepairing;
        bool bRepresentHero;

        if ( TWSocial.isMyScope ) {
            bUnitUsing    = unitIcon.GetUnit().IsExistInParty();
            bUnitFixing   = unitIcon.GetUnit().IsExploring();
            bRepairing    = unitIcon.GetUnit().IsArenaDefenceUnit();
            bRepresentHero = UnitManager.IsLeaderUnit(unitIcon.GetUnit().id);
        }
        else {
            bUnitUsing  = false;
            bUnitFixing = false;
            bRepairing = false;
            bRepresentHero = (TWSocial.representHeroInstanceId == unitIcon.GetUnit().id);
        }
        
        unitIcon.SetBlind        (false);
        unitIcon.MarkSelect      (unitIcon.GetUnit() == forceUnitInstance);
        unitIcon.MarkMaterial    (false);
        unitIcon.MarkTarget      (false);
        unitIcon.MarkUsing       (bUnitUsing, bUnitFixing, bRepairing);
        
        // NEW is suppressed for heroes in use or exploring; a breakout count of exactly 5 gets its
        // own mark.
        unitIcon.MarkNew         (bUnitUsing || bUnitFixing ? false : Game.newUnitSet.Contains(unitIcon.GetUnit()));
        unitIcon.MarkBreakCnt    (unitIcon.GetUnit().breakout_cnt == 5);
        // The lock mark shows only for heroes not in the party that carry a treasure mark.
        unitIcon.MarkLock        (!bUnitUsing && 
					              UnitManager.TreasureMarked(unitIcon.GetUnit().id));
        unitIcon.MarkRepresent   (bRepresentHero);
    }
    
    /// <summary>
    /// Redraws only the select mark, leaving the other marks as they are.
    /// </summary>
    private void ClearSelectIcon(UnitIcon unitIcon)
    {
        unitIcon.MarkSelect(unitIcon.GetUnit() == forceUnitInstance);
    }
    
    private static void JustSelectedIcon(UnitIcon unitIcon)
    {
        unitIcon.MarkSelect(false);
    }
    
    /// <summary>
    /// Switches to tab inputBtnNum. It returns when that tab is already open, or when the number is
    /// 0 or past the panel count. currentTabIdx is set before ResetUnitIconListForTab because that
    /// method reads it. The old panel hides before the new one opens.
    /// </summary>
    public void tabButtonClicked(int inputBtnNum)
    {
        if ( currentTabIdx == inputBtnNum ) return;
        if ( inputBtnNum == 0 || inputBtnNum > tabPanelList.Count ) return;

        if (currentTabIdx > 0) {
            tabPanelList[currentTabIdx-1].hide();
        }
        
        currentTabIdx = inputBtnNum;
        ResetUnitIconListForTab();
        
        tabTbn[currentTabIdx-1].Value = true;
              
        tabPanelList[currentTabIdx-1].open();
        
        tabButtonUpdate();
    }

    /// <summary>
    /// Selects the forced hero if one exists, or else the first icon; it does nothing before the
    /// scroll list exists.
    /// </summary>
    void HandleTabButtonClick()
    {
        if ( unitScrollList == null ) {
            return;
        }

        if ( forceUnitInstance == null ) {
            unitScrollList.TapIconAt (0);
        }
        else {
            unitScrollList.TapIcon (forceUnitInstance);
        }
    }

    // Saved UI state of the pub: which sub tab each tab panel had open.
    public enum UIStateDataKind
    {
        SELECTED_TAB,
        SELECTED_SUB_TAB,
    }

    /// <summary>
    /// Keyed by UIStateDataKind cast to int; each save overwrites the previous value for that key.
    /// </summary>
    private Dictionary<int, int> uiStateData = new Dictionary<int, int>();
    private bool lockInput = false;

    public void SaveUIStateData(int kind, int value)
    {
        uiStateData[kind] = value;
    }

    /// <summary>
    /// A tab panel reports the sub tab it opened; the pub keeps it as the saved sub tab.
    /// </summary>
    public void OnUpdateSubMenu(int tabIdx, int subTabIdx)
    {
        SaveUIStateData((int)UIStateDataKind.SELECTED_TAB, tabIdx);
        SaveUIStateData((int)UIStateDataKind.SELECTED_SUB_TAB, subTabIdx);
    }

    public bool GetLockInput()
    {
        return lockInput;
    }

    /// <summary>
    /// Blocks the top menu while the power-up panel works, so the tab cannot change under it.
    /// </summary>
    public void SetPowerupUIBlock()
    {
        // Each call flips the block, so two calls restore the previous state; CloseAllState forces
        // it off.
        lockInput = !lockInput;
        mMenuBlockObj.SetActive(lockInput);
    }

    public GameObject UndimObj
    {
        // Looked up on every read rather than cached.
        get { return contents.transform.Find("HeroPubUI/05Left/Undim").gameObject; }
    }

    public GameObject partySwitchingUI
    {
        get { return contents.transform.Find("HeroPubUI/02Middle_TeamManage/PartySwitching").gameObject; }
    }

    public void ActivateCameraPosFocusExitButton()
    {
        contents.transform.Find("HeroPubUI/01Top/Close_Button").gameObject.SetActive(true);
    }

    /// <summary>
    /// Drops the selected hero (e.g. after it was sold) and clears its mark in the list.
    /// </summary>
    public void SelectedUnit_freeObject()
    {
        // Reruns the filter so that the select mark disappears from the icons.
        forceUnitInstance = null;
        if (unitScrollList != null)
            unitScrollList.ResetIconFilterDelegate(unitIconFilterDelegateManageTabPanel);
    }

    /// <summary>
    /// Closes the open tab panel's state and rebuilds the list at its saved scroll position (a sold
    /// hero leaves it), so that it selects again.
    /// </summary>
    public void CloseAllState()
    {
        // Clears any power-up block and then runs prevScroll, which rebuilds the list and returns
        // to a saved scroll position if there is one.
        lockInput = false;
        mMenuBlockObj.SetActive(false);
        prevScroll();
    }

    /// <summary>
    /// Hides the party-switching UI the team tab may have left open.
    /// </summary>
    public void CloseHeroPubActivateUI()
    {
        partySwitchingUI.SetActive(false);
    }

    /// <summary>
    /// Opens the given tab (0-based, as DescTrigger takes it) with the given sub tab.
    /// </summary>
    public void ChangePartyTabPanel(int tabType, int subTabIdx)
    {
        // Tab numbers are 1-based, so tabType 0 is saved as tab 1 (TEAM_MANAGE). The sub tab index
        // is also used as the tip topic for DescTrigger.
        SaveUIStateData((int)UIStateDataKind.SELECTED_TAB, tabType + 1);
        SaveUIStateData((int)UIStateDataKind.SELECTED_SUB_TAB, subTabIdx);
        DescTrigger(tabType, subTabIdx);
    }
}
