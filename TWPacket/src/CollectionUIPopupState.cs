/*
 * Shows the hero collection popup. Five element tabs along the top choose which heroes fill a unit
 * scroll list. Two sub-tabs on the left switch the right side between a hero info panel and a
 * skill panel, and a text box below shows a tip for the current element and sub-tab.
 * __n4bf5122f344554c53bde2ebb builds the list, buttons and panels, then opens the first element
 * tab through ClickSelectTab, which refills the list and opens the info sub-tab through
 * SubTabRadioBtnControl. A tapped icon's hero is kept in curTWUnitInst, exposed as CurUnitInst and
 * used by the icon filter, and OnDestroyPopup unhooks the delegates and nulls the list, buttons
 * and panels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GarsaTo;

public partial class CollectionUIPopupState : PopupState
{
    private const int MAX_TEXT_LIST_ITEM_CONTAINER_COUNT = 30;
    
    // Tab int 값.
    private int curTabType;
    
    // 탭 버튼.
    private List<UIRadioBtn> tabBtnList;
    
    // Tab Panel int 값.
    private int curTabPanelType;
    
    // 서브탭 버튼.
    private List<UIRadioBtn> subTabBtnList;
    
    // Tab Panel.
    private List<AbstractTabPanel> tabPanelList;

    /// <summary>
    /// Created under the 03Left node by the build method and set back to null by OnDestroyPopup,
    /// which is what lets the next call of __n4bf5122f344554c53bde2ebb build the popup again.
    /// </summary>
    private UnitScrollList unitScrollList;
    /// <summary>
    /// Hero picked by the last icon tap, or null; it is one of the instances made by
    /// RefreshUnitScrollList, so each tab change clears it because those instances are replaced.
    /// </summary>
    private TWUnitInstance curTWUnitInst;
    /// <summary>
    /// Tip text list under 03Left; looked up again and emptied on every sub-tab change, after which
    /// it holds one TextListItemContainer.
    /// </summary>
    private UIScrollList infoBox;
    
    /// <summary>
    /// Container of the tip text now shown in infoBox; replaced on every sub-tab change.
    /// </summary>
    private TextListItemContainer textListItemContainer;

    /// <summary>
    /// curTabPanelType is 1-based with 0 meaning no sub-tab opened yet: sub-tab 1 maps to the
    /// HeroLookTabPanel at index 0 and sub-tab 2 to the SkillInfoTabPanel at index 1, the order in
    /// which the build adds them.
    /// </summary>
    public AbstractTabPanel CurTabPanel
    {
        get
        {
            if (0 == curTabPanelType)
                return null;

            return tabPanelList[curTabPanelType - 1];
        }
    }

    public UnitScrollList UnitScrollList
    {
        get { return unitScrollList; }
    }

    public TWUnitInstance CurUnitInst
    {
        get { return curTWUnitInst; }
    }

    /// <summary>
    /// Values 1 to 5 follow the button order TopMenu01 to TopMenu05 and are compared directly with
    /// a hero's rsc_type in RefreshUnitScrollList and UpdateNewFlags.
    /// </summary>
    public enum TAB_PANEL_TYPE
    {
        TAB_PANEL_FIRE_COLLECTION       = 1,
        TAB_PANEL_WATER_COLLECTION      = 2,
        TAB_PANEL_TREE_COLLECTION       = 3,
        TAB_PANEL_LIGHT_COLLECTION      = 4,
        TAB_PANEL_DARK_COLLECTION       = 5,
    }

    /// <summary>
    /// Values are 1-based, so value - 1 indexes both subTabBtnList and tabPanelList.
    /// </summary>
    public enum SUB_TAB_PANEL_TYPE
    {
        SUB_TAB_PANEL_INFORMATION       = 1,
        SUB_TAB_PANEL_SKILL             = 2,
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI( true, true );

        // Built once an opening: when the collection comes back to the top Game starts it again,
        // and its list, panels and tabs stay as they are (OnDestroyPopup clears the list).
        if ( unitScrollList != null )
            return;

        // Zero means no tab chosen, so the ClickSelectTab call at the end of the build cannot be
        // skipped by its same-tab check.
        curTabType = 0;
        curTabPanelType = 0;

        unitScrollList = UnitScrollList.Create( null, null );
        unitScrollList.transform.parent = contents.transform.Find("CollectionUI/03Left");
        unitScrollList.gameObject.layer = LayerMask.NameToLayer( WTLayerMaskDef.UI.Default );
        unitScrollList.transform.localPosition = new Vector3( -355.0f, -64.0f, 6.0f );
        unitScrollList.bUnitClip = false;

        //
        // Tab Buttons.
        //
        // 탭 버튼 셋팅.
        this.tabBtnList = new List<UIRadioBtn>();
        // Button i is found at TopMenu0(i+1), so list index i belongs to element tab i + 1;
        // TabRadioBtnControl later reads the tab number back from the button's name.
        for ( int i = 0; i < 5; ++i )
        {
            string path = "CollectionUI/01Top/02TopMenu/TopMenu0" + (i+1); 
            UIRadioBtn radioBtn = contents.transform.Find( path ).GetComponent<UIRadioBtn>();
            radioBtn.SetInputDelegate(TabRadioBtnControl);
            tabBtnList.Add(radioBtn);
        }
        
        //
        // Sub Tab Buttons.
        //
        // 탭 버튼 셋팅.
        this.subTabBtnList = new List<UIRadioBtn>();
        // Same scheme for the sub-tabs: nodes 01 and 02, with list index i for sub-tab i + 1.
        for ( int i = 0; i < 2; ++i )
        {
            string path = "CollectionUI/02Middle/01Left_SubTab/0" + (i+1);
            UIRadioBtn radioBtn = contents.transform.Find( path ).GetComponent<UIRadioBtn>();
            radioBtn.SetInputDelegate(SubTabRadioBtnControl);
            subTabBtnList.Add(radioBtn);
        }
        
        //
        // Tab Panel Container.
        //
        this.tabPanelList   = new List<AbstractTabPanel>();
        // A node that already carries the panel component keeps it instead of getting a second
        // one; the info panel must be added first and the skill panel second to match
        // SUB_TAB_PANEL_TYPE.
        if ( null == contents.transform.Find("CollectionUI/02Middle/02Right_Info").GetComponent<HeroLookTabPanel>() )
        {
            tabPanelList.Add ( contents.transform.Find("CollectionUI/02Middle/02Right_Info").gameObject.AddComponent<HeroLookTabPanel>() );
        }
        else
        {
            tabPanelList.Add ( contents.transform.Find("CollectionUI/02Middle/02Right_Info").GetComponent<HeroLookTabPanel>() );
        }
        
        if ( null == contents.transform.Find("CollectionUI/02Middle/03Right_Skill").GetComponent<SkillInfoTabPanel>() )
        {
            tabPanelList.Add ( contents.transform.Find("CollectionUI/02Middle/03Right_Skill").gameObject.AddComponent<SkillInfoTabPanel>() );
        }
        else
        {
            tabPanelList.Add ( contents.transform.Find("CollectionUI/02Middle/03Right_Skill").GetComponent<SkillInfoTabPanel>() );
        }
        
        AbstractTabPanel tabPanel;
        // Each panel is handed this popup before any of them is opened.
        foreach ( var item in tabPanelList )
        {
            tabPanel = item as AbstractTabPanel;
            tabPanel.init(this);
        }

        //
        // Close Button EventDelegate.
        //
        UIButton closeBtn = contents.transform.Find("CollectionUI/01Top/Close_Button").GetComponent<UIButton>();
        closeBtn.SetInputDelegate(Btn_Close);
        // UpdateNewFlags needs tabBtnList, so it runs after the buttons are collected; selecting
        // the fire tab last fills the list and opens the info sub-tab.
        UpdateNewFlags();
        ClickSelectTab((int)TAB_PANEL_TYPE.TAB_PANEL_FIRE_COLLECTION);
    }

    /// <summary>
    /// Sets the localized title, the five element tab labels in button order and the two sub-tab
    /// labels.
    /// </summary>
    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize( contents.transform, "CollectionUI/01Top/01Title/01Title_Hero/01Title_Frame/Text",   "CollectionUIPopupState_Collection"  , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/01Top/02TopMenu/TopMenu01/Text",   "Common_ElementFire"  , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/01Top/02TopMenu/TopMenu02/Text",   "Common_ElementWater" , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/01Top/02TopMenu/TopMenu03/Text",   "Common_ElementWood"  , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/01Top/02TopMenu/TopMenu04/Text",   "Common_ElementLight" , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/01Top/02TopMenu/TopMenu05/Text",   "Common_ElementDark"  , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/02Middle/01Left_SubTab/01/Text", "Common_Info" , new object[0]);
        Util.SetLocalize( contents.transform, "CollectionUI/02Middle/01Left_SubTab/02/Text", "Common_Skill" , new object[0]);
    }
    
    /// <summary>
    /// Repeats only the GUI settings of the build method, leaving the list, buttons and panels as
    /// they are.
    /// </summary>
    public override void __nbeead77994cf573341ec17b5()
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI( true, true );
    }

    //
    // Control Methods
    //

    /// <summary>
    /// Tab Radio버튼 Control.
    /// </summary>
    /// <param name='tabType'>
    /// Show될 Tab의 Type.
    /// </param>
    public void TabRadioBtnControl( int tabType )
    {
        // 이전과 Container Type이 다르면 무시.
        if ( curTabType != tabType )
            return;
        
        this.tabPanelList[tabType - 1].open();
    }
    
    /// <summary>
    /// Tab Radio버튼 Control.
    /// </summary>
    private void TabRadioBtnControl( ref POINTER_INFO evt )
    {
        // Only taps switch tabs; other pointer events are ignored.
        if ( evt.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        UIRadioBtn radioBtn = evt.targetObj as UIRadioBtn;

        // Button names are TopMenu01 to TopMenu05, so the text from index 7 on is the two digits,
        // e.g. TopMenu03 gives "03", parsed as tab 3.
        int tabType = int.Parse(radioBtn.name.Substring(7));
        
        // 이전과 같으면 무시.
        if ( (int)tabType == curTabType )
            return;
        
        curTWUnitInst = null;
        
        ClickSelectTab( tabType );
        // The click sound plays only for a real tab change, after the same-tab check.
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
    }
    
    /// <summary>
    /// Sub Tab Radio버튼 Control.
    /// </summary>
    /// <param name='tabType'>
    /// Show될 Tab의 Type.
    /// </param>
    public void SubTabRadioBtnControl( int tabType )
    {
        // 현재 Tab Panel이 보이고 있다면, 팝업 닫아줌.
        if ( curTabPanelType > 0 )
            this.tabPanelList[curTabPanelType - 1].hide();
        
        //
        // Tab 탭 버튼 리셋.
        //
        this.curTabPanelType = tabType;
        // Setting Value keeps the radio button in step when the change comes from code, as from
        // ClickSelectTab, rather than from a tap.
        this.subTabBtnList[curTabPanelType-1].Value = true;
        
        // 새로 시작하는 Tab과 Contents Open.
        this.tabPanelList[curTabPanelType - 1].open();
        
        // The tip box is rebuilt on every call, even for the sub-tab already open, which is how an
        // element tab change refreshes the tip.
        infoBox  = contents.transform.Find("CollectionUI/03Left/02InfoBox/Info_TEXT").GetComponent<UIScrollList>();
        infoBox.ClearList( true );
        
        GameObject go = (GameObject)GameObject.Instantiate( Game.contents.Load( "Prefabs/ListItems/TextListItemContainer", typeof(GameObject) ) );
        if ( go != null )
        {
            textListItemContainer = go.GetComponent<TextListItemContainer>();
            // The tip comes from CBGuild for the current element and the new sub-tab, e.g. tab 2
            // with sub-tab 2 gives the water skill tip; the width passed is the box's viewable
            // width cut to an int.
            textListItemContainer.Init( CBGuild( ( TAB_PANEL_TYPE )curTabType, ( SUB_TAB_PANEL_TYPE )tabType ), ( int )infoBox.viewableArea.x, 32.0f );
            infoBox.AddItem( go );
            
            textListItemContainer.ScanChildren();
            textListItemContainer.UpdateCamera();
            infoBox.UpdateCamera();
        }
        
        // When the text fits without scrolling, the container is moved to y 0 inside the list,
        // keeping its x and z.
        if( false == infoBox.IsListScroll() )
        {
            if( null != textListItemContainer )
            {
                textListItemContainer.transform.localPosition = new Vector3( 
                    textListItemContainer.transform.localPosition.x, 0.0f, textListItemContainer.transform.localPosition.z);
            }
        }
    }

    public void Btn_Close( int controlID )
    {
        if ( curTabType != controlID )
            return;
        
        // 현재 Tab Panel이 보이고 있다면, 팝업 닫아줌.
        this.tabPanelList[controlID-1].hide();
    }

    /// <summary>
    /// Tab Radio버튼 Control.
    /// </summary>
    /// <param name='tabType'>
    /// Show될 Tab의 Type.
    /// </param>
    public void ClickSelectTab( int tabType )
    {
        // 이전과 같으면 무시.
        if ( curTabType == tabType )
            return;
        
        // Order matters: the tab type must be set before RefreshUnitScrollList filters heroes by
        // it and before the tip is chosen for it, and the selection is cleared because the list
        // gets new instances.
        curTabType = tabType ;
        this.tabBtnList[curTabType-1].Value = true;
        curTWUnitInst = null;

        RefreshUnitScrollList();
        // The info sub-tab is opened even when it is already open, since SubTabRadioBtnControl has
        // no same-tab check and so rebuilds the tip for the new element.
        SubTabRadioBtnControl( (int)SUB_TAB_PANEL_TYPE.SUB_TAB_PANEL_INFORMATION );
    }
    
    /// <summary>
    /// Sub Tab Radio버튼 Control.
    /// </summary>
    private void SubTabRadioBtnControl( ref POINTER_INFO evt )
    {
        if ( evt.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        UIRadioBtn radioBtn = evt.targetObj as UIRadioBtn;

        // Sub-tab buttons are named 01 and 02, so the whole name parses straight to 1 or 2.
        int tabType = int.Parse(radioBtn.name);
        
        // 이전과 같으면 무시.
        if ( (int)tabType == curTabPanelType )
            return;

        SubTabRadioBtnControl( tabType );
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
    }


    //
    // Event Handlers
    //
    public void OnInit()
    {
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }
    
    //
    // 영웅 컬렉션
    //
    public override void OnDestroyPopup() 
    {
        // Both icon delegates come off the list before it is ended and destroyed.
        unitScrollList.RemoveIconTapDelegate( OnTouchUnitIcon );
        unitScrollList.RemoveIconFilterDelegate( OnFilterUnitIcon );
        
        unitScrollList.End();
        // Nulling the list is what lets the next call of __n4bf5122f344554c53bde2ebb build the
        // popup again.
        GameObject.DestroyImmediate( unitScrollList.gameObject ); unitScrollList = null;
        curTWUnitInst = null;
        // infoBox was set by the SubTabRadioBtnControl call that ClickSelectTab makes during the
        // build.
        infoBox.ClearList( true );
        infoBox = null;
        
        UIButton closeBtn = contents.transform.Find("CollectionUI/01Top/Close_Button").gameObject.GetComponent<UIButton>();
        closeBtn.RemoveInputDelegate( Btn_Close );
        
        // 탭 버튼 셋팅.
        foreach ( var item in tabBtnList )
        {
            item.RemoveInputDelegate( TabRadioBtnControl );
        }
        tabBtnList.Clear();
        tabBtnList = null;
        
        // Tab Panel.
        AbstractTabPanel tabPanel;
        // Each panel is hidden before it is destroyed.
        foreach ( var item in tabPanelList )
        {
            tabPanel = item as AbstractTabPanel;
            tabPanel.hide();
            tabPanel.destroy();
        }
        tabPanelList.Clear();
        tabPanelList = null;
            
        // 탭 버튼 셋팅.
        foreach ( var item in subTabBtnList )
        {
            item.RemoveInputDelegate( SubTabRadioBtnControl );
        }
        subTabBtnList.Clear();
        subTabBtnList = null;
    }
    
    /// <summary>
    /// Clears the NEW flag on all five tabs, then lights the flag of each tab holding a newly
    /// collected hero, using the hero's rsc_type as the tab number, e.g. a new hero with rsc_type 4
    /// enables TopMenu04/Flag_NEW; several new heroes of one element just enable the same flag
    /// again.
    /// </summary>
    public void UpdateNewFlags()
    {
        foreach ( UIRadioBtn item in tabBtnList )
        {
            (item.transform.Find ("Flag_NEW").GetComponent<MeshRenderer>()).enabled = false;
        }
        
        GeneralData playerData = GeneralData.GetGeneralData();
        if ( playerData.NewCollectedRscIDs.Count > 0 )
        {
            foreach( int eachRscID in playerData.NewCollectedRscIDs )
            {
                Unit newUnitData = UnitSys.GetUnit( eachRscID );
                (contents.transform.Find (
                    String.Format( "CollectionUI/01Top/02TopMenu/TopMenu0{0}/Flag_NEW", newUnitData.rsc_type ) ).GetComponent<MeshRenderer>()).enabled = true;
            }
        }
    }

    /// <summary>
    /// Only a tap closes the popup, by popping the current sub game state.
    /// </summary>
    private void Btn_Close( ref POINTER_INFO evt )
    {
        if ( evt.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        Game.PopSubGameState( false );
    }

    /// <summary>
    /// The first pick after a tab change is silent, because the click sound plays only when another
    /// hero was already selected; tapping the selected hero again does nothing.
    /// </summary>
    private void OnTouchUnitIcon( UnitIcon unitIcon )
    {
        if( null == unitIcon ) return;
        if( curTWUnitInst == unitIcon.GetUnit() ) return;
        
        if( null != curTWUnitInst )
        {
            Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
        }
        
        curTWUnitInst = unitIcon.GetUnit();
        // The hero's first-collection mark is cleared in UnitManager and on the icon, the filter
        // delegate is reset so the icons' marks follow the new curTWUnitInst, the open panel is
        // updated and the tab NEW flags are recomputed.
        UnitManager.RemoveNewFirstCollection( curTWUnitInst.rsc_id );
        unitIcon.MarkNew( false );
        unitScrollList.ResetIconFilterDelegate( OnFilterUnitIcon );
        
        if( null != CurTabPanel )
        {
            CurTabPanel.update();
        }
        
        UpdateNewFlags();
    }
    
    /// <summary>
    /// Per icon: level marks are always hidden, the select mark shows only on curTWUnitInst, heroes
    /// whose rsc_id is not in CollectedRscIDs are blinded, and the NEW mark follows UnitManager's
    /// first-collection state; icons without a unit are left as they are.
    /// </summary>
    private void OnFilterUnitIcon( UnitIcon unitIcon )
    {
        if( unitIcon.GetUnit() == null ) return;
        
        TWUnitInstance unitInst = unitIcon.GetUnit();

        GeneralData generalData = GeneralData.GetGeneralData();

        unitIcon.MarkPowerupLv( false );
        unitIcon.MarkUnitLv( false );

        unitIcon.MarkSelect( (curTWUnitInst == unitInst) ? true : false );
        unitIcon.SetBlind( generalData.CollectedRscIDs.Contains( unitInst.rsc_id ) ? false : true );
        unitIcon.MarkNew( UnitManager.CheckFirstCollectionMarked( unitInst.rsc_id ) );
    }
    
    /// <summary>
    /// Returns the localized element name of a tab, or an empty string for any value outside 1 to
    /// 5.
    /// </summary>
    private string CBGuild( TAB_PANEL_TYPE tabPanelType )
    {
        string strLogMessage = string.Empty;
        
        switch( tabPanelType )
        {
            case TAB_PANEL_TYPE.TAB_PANEL_FIRE_COLLECTION:
                strLogMessage = LocalizedText.GetText( "Common_ElementFire" );
                break;
            case TAB_PANEL_TYPE.TAB_PANEL_WATER_COLLECTION:
                strLogMessage = LocalizedText.GetText( "Common_ElementWater" );
                break;
            case TAB_PANEL_TYPE.TAB_PANEL_TREE_COLLECTION:
                strLogMessage = LocalizedText.GetText( "Common_ElementWood" );
                break;
            case TAB_PANEL_TYPE.TAB_PANEL_LIGHT_COLLECTION:
                strLogMessage = LocalizedText.GetText( "Common_ElementLight" );
                break;
            case TAB_PANEL_TYPE.TAB_PANEL_DARK_COLLECTION:
                strLogMessage = LocalizedText.GetText( "Common_ElementDark" );
                break;
        }
        return strLogMessage;
    }

    /// <summary>
    /// Any sub-tab other than information gets the skill tip, and a tab value outside 1 to 5, such
    /// as 0, gives an empty string.
    /// </summary>
    private string CBGuild( TAB_PANEL_TYPE tabPanelType, SUB_TAB_PANEL_TYPE subTabPanelType )
    {
        switch( tabPanelType )
        {
            default:
                return string.Empty;
            case TAB_PANEL_TYPE.TAB_PANEL_FIRE_COLLECTION:
                return subTabPanelType == SUB_TAB_PANEL_TYPE.SUB_TAB_PANEL_INFORMATION? LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_fire_info" ) : LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_fire_skill" );
            case TAB_PANEL_TYPE.TAB_PANEL_WATER_COLLECTION:
                return subTabPanelType == SUB_TAB_PANEL_TYPE.SUB_TAB_PANEL_INFORMATION? LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_water_info" ) : LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_water_skill" );
            case TAB_PANEL_TYPE.TAB_PANEL_TREE_COLLECTION:
                return subTabPanelType == SUB_TAB_PANEL_TYPE.SUB_TAB_PANEL_INFORMATION? LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_tree_info" ) : LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_tree_skill" );
            case TAB_PANEL_TYPE.TAB_PANEL_LIGHT_COLLECTION:
                return subTabPanelType == SUB_TAB_PANEL_TYPE.SUB_TAB_PANEL_INFORMATION? LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_light_info" ) : LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_light_skill" );
            case TAB_PANEL_TYPE.TAB_PANEL_DARK_COLLECTION:
                return subTabPanelType == SUB_TAB_PANEL_TYPE.SUB_TAB_PANEL_INFORMATION? LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_dark_info" ) : LocalizedText.GetText( "CollectionUIPopupState_Tip_collection_dark_skill" );
        }
    }

    /// <summary>
    /// The tab changed: the list holds every hero of the game data whose element (rsc_type) is the
    /// tab's, as a level 1 unit, sorted, its icons marked for the new tab and taps selecting them.
    /// </summary>
    void RefreshUnitScrollList()
    {
        List<TWUnitInstance> units = new List<TWUnitInstance>();
        UnitProtocol table = ActiveSkillSys.GetProtocol<UnitProtocol>();
        foreach (Unit data in table.__n4bf5122f344554c53bde2ebb.Values)
        {
            // Keeps heroes only, and only those whose rsc_type equals the tab number, e.g. tab 1
            // keeps heroes with rsc_type 1.
            if (data.purpose_type != Unit.PurposeType.HERO || data.rsc_type != curTabType)
                continue;
            // Each refresh makes new instances at level 1 with the player's basic max level, which
            // is why callers drop any earlier selection.
            TWUnitInstance unit = ScriptableObject.CreateInstance<TWUnitInstance>();
            unit.rsc_id = data.rsc_id;
            unit.level = 1;
            unit.unit_max_lv = GeneralData.GetGeneralData().unit_basic_max_lv;
            units.Add(unit);
        }
        // OnFilterUnitIcon is registered after sorting; OnTouchUnitIcon resets it again on each
        // selection because its marks depend on curTWUnitInst.
        unitScrollList.SetUnitList(units);
        unitScrollList.SetIconTapDelegate(OnTouchUnitIcon);
        unitScrollList.SortUnit();
        unitScrollList.ResetIconFilterDelegate( OnFilterUnitIcon );
    }

    /// <summary>
    /// Hides tutorial key popup number index while another popup covers the collection.
    /// </summary>
    public void CloseTutorialKeyPopup(int index)
    {
        SetTutorialKeyPopupActive(index, false);
    }

    /// <summary>
    /// Shows tutorial key popup number index again.
    /// </summary>
    public void OperateTutorialKeyPopup(int index)
    {
        SetTutorialKeyPopupActive(index, true);
    }

    /// <summary>
    /// Looks up CollectionUI/TutorialKeyPopup plus the index, e.g. index 2 finds TutorialKeyPopup2;
    /// a missing node is ignored.
    /// </summary>
    private void SetTutorialKeyPopupActive(int index, bool active)
    {
        Transform keyPopup = contents.transform.Find("CollectionUI/TutorialKeyPopup" + index);
        if (keyPopup != null)
        {
            keyPopup.gameObject.SetActive(active);
        }
    }
}
