/*
 * Hosts three sub-tabs (info, skill and equipment) inside a HeroPubUIPopupState and passes that
 * popup's hero list and forced unit down to them. init wires the three radio buttons, attaches or
 * reuses one panel component per sub-tab, initialises each with this panel as parent and hides it.
 * open picks the sub-tab to show from the social scope and a one-shot saved tab number.
 * UpdateSubTab is the single place that swaps panels and records the choice. selectedSubTabIndex
 * is 1-based, with 0 meaning that no sub-tab is open.
 */
using UnityEngine;
using GarsaTo;
using System.Collections.Generic;

public class HeroManageTabPanel : AbstractTabPanel
{
	/// <summary>
	/// parentPopup is cast with as, so a parent of any other type yields null and these accessors
	/// throw.
	/// </summary>
	public UnitScrollList UnitList{
		get{ return (parentPopup as HeroPubUIPopupState).heroScrollList; }
	}
	public TWUnitInstance SelectedUnit{
		get{ return (parentPopup as HeroPubUIPopupState).forceUnitInstance; }
	}

	// 서브탭
	
	public GameObject subTabButtonBlockObj;
	
	
	
	/// <summary>
	/// The value is 1 to 3 for the open sub-tab and 0 when none is open; hide resets it to 0 so the
	/// next open is not skipped as a repeat.
	/// </summary>
	private int selectedSubTabIndex = 0;
	private List<AbstractTabPanel> subTabPanelList;
	private List<UIRadioBtn> subTabButtonList;
	
	/// <summary>
	/// The enum values match the 1-based sub-tab index and the order in which panels are added to
	/// subTabPanelList.
	/// </summary>
	public enum SUB_TAB_PANEL_TYPE {
		INFO = 1,
		SKILL = 2,
		EQUIPMENT = 3,
	}
	
	/// <summary>
	/// Returns null when no valid sub-tab is selected, so update and hide become no-ops.
	/// </summary>
	public AbstractTabPanel CurrentSubTabPanel{
		get{
			if(selectedSubTabIndex == 0 || selectedSubTabIndex > 3) 
				return null;
			return subTabPanelList[selectedSubTabIndex-1];
		}
	}
	
	public override void init(PopupState parent){

		base.init(parent);
		subTabButtonList = new List<UIRadioBtn>();
		for (int i = 1; i <= 3; i++) {
			// The buttons are named "01" to "03"; OnSubTabButton parses those names back into the
			// 1-based index.
			var tabBtn = transform.Find("01Left_SubTab/0"+i).GetComponent<UIRadioBtn>();
			tabBtn.SetInputDelegate(OnSubTabButton);
			subTabButtonList.Add(tabBtn);
		}
		

		subTabPanelList = new List<AbstractTabPanel>();
        // An existing component is reused and one is added only when missing, so a repeated init
        // does not stack duplicate panels; the add order fixes info=1, skill=2, equipment=3.
        if (transform.Find("02Right_Info").GetComponent<HeroInfoTabPanel>() == null)
        {
            subTabPanelList.Add(transform.Find("02Right_Info").gameObject.AddComponent<HeroInfoTabPanel>());
        }
        else
        {
            subTabPanelList.Add(transform.Find("02Right_Info").GetComponent<HeroInfoTabPanel>());
        }
		
        if (transform.Find("03Right_Skill").GetComponent<SkillInfoTabPanel>() == null)
        {
            subTabPanelList.Add(transform.Find("03Right_Skill").gameObject.AddComponent<SkillInfoTabPanel>());
        }
        else
        {
            subTabPanelList.Add(transform.Find("03Right_Skill").GetComponent<SkillInfoTabPanel>());
        }

        if (transform.Find("04Right_Equipment").GetComponent<EquipmentTabPanel>() == null)
        {
            subTabPanelList.Add(transform.Find("04Right_Equipment").gameObject.AddComponent<EquipmentTabPanel>());
        }
        else
            subTabPanelList.Add(transform.Find("04Right_Equipment").GetComponent<EquipmentTabPanel>());
			
		foreach (var loopPanel in subTabPanelList)
		{
			// Each child is initialised with this panel as its parent before it is hidden;
			// HeroInfoTabPanel depends on that parent for UnitList and SelectedUnit.
			loopPanel.init(this);
			loopPanel.gameObject.SetActive(false);
		}
		
		subTabButtonBlockObj = transform.Find("01Left_SubTab/SubMenuBlock").gameObject;
		subTabButtonBlockObj.SetActive(false);

		transform.Find("04Right_Equipment/09CheatEquip").gameObject.SetActive(false);
		var cheatBtn11 = transform.Find("04Right_Equipment/09CheatEquip/11").GetComponent<UIButton>();
		cheatBtn11.gameObject.SetActive(false);
		var cheatBtn21 = transform.Find("04Right_Equipment/09CheatEquip/21").GetComponent<UIButton>();
		cheatBtn21.gameObject.SetActive(false);
	}
	
	public override void SetUIText (){
		Util.SetLocalize(transform,"01Left_SubTab/01/Text","Common_Info", new object[0]);
		Util.SetLocalize(transform,"01Left_SubTab/02/Text","Common_Skill", new object[0]);
		Util.SetLocalize(transform,"01Left_SubTab/03/Text","HeroManageTabPanel_Equipment", new object[0]);
	}

	public override void open ()
	{
		base.open ();

		for (int i = 0; i < subTabButtonList.Count; i++) {
			if (TWSocial.isMyScope) {
				subTabButtonList[i].gameObject.SetActive(true);
			} else{
				// Outside the player's own scope, only the first two buttons (info and skill) are
				// shown.
				subTabButtonList[i].gameObject.SetActive(i < 2);
			}
		}
		
		// Another player's scope or a saved value of 0 opens the info tab; in the player's own
		// scope a saved 3 opens equipment.
		int targetSubMenu = 0;
		if (!TWSocial.isMyScope || HeroPubUIPopupState.selectedTabNum == 0) {
			targetSubMenu = 1;
		} else {
			targetSubMenu = HeroPubUIPopupState.selectedTabNum;
		}
		
		// The saved tab number is used once and reset, so later opens fall back to the info tab.
		HeroPubUIPopupState.selectedTabNum = 0;
		
		UpdateSubTab(targetSubMenu);
	}
	
	public override void update ()
	{
		if (CurrentSubTabPanel != null) {
			CurrentSubTabPanel.update();
		}
	}
	
	public override void hide ()
	{
		if (CurrentSubTabPanel != null) {
			CurrentSubTabPanel.hide();
		}
		selectedSubTabIndex = 0;
		
		base.hide ();
	}
	
	public override void destroy ()
	{
		foreach (var loopPanel in subTabPanelList) {
			loopPanel.destroy();
		}
		subTabPanelList.Clear();
		subTabPanelList=null;
		foreach (var loopBtn in subTabButtonList) {
			loopBtn.RemoveInputDelegate(OnSubTabButton);
		}
		subTabButtonList.Clear();
		subTabButtonList=null;
		
		base.destroy();
	}

	public void UpdateSubTab(int tabIdx){
		// A repeated index or one outside 1 to 3 is ignored, so the open panel is never reopened
		// and the list is never indexed out of range.
		if(selectedSubTabIndex == tabIdx) return;
		
		if (tabIdx==0 || tabIdx>3 ) return;

		if (selectedSubTabIndex > 0) {
			subTabPanelList[selectedSubTabIndex-1].hide();
		}

		selectedSubTabIndex = tabIdx;

		// Setting the radio value keeps the button highlight in step when the tab is chosen by
		// code rather than by a tap.
		subTabButtonList[selectedSubTabIndex-1].Value = true;
		subTabPanelList[selectedSubTabIndex-1].open();
		
		(parentPopup as HeroPubUIPopupState).SaveUIStateData(
			(int)HeroPubUIPopupState.UIStateDataKind.SELECTED_SUB_TAB,
			selectedSubTabIndex);
	}
	private void OnSubTabButton(ref POINTER_INFO ptr){
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		// 서브탭 선택
		var subTabBtn = ptr.targetObj as UIRadioBtn;
		// The button's name gives the tab number, e.g. "02" parses to 2 (skill); the click sound
		// plays only when the tab actually changes.
		int tabIdx = int.Parse(subTabBtn.name);
		if (tabIdx == selectedSubTabIndex) {
			return;
		}
		UpdateSubTab(tabIdx);
		
		Game.twSound.SE_Play("UI_Button_Click", false);
	}
}
