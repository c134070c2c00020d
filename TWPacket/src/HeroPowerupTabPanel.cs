/*
 * Hosts five hero upgrade sub-tabs, each a child panel paired with a radio button, and shows one
 * at a time. init collects the buttons "01" to "05" and the five right-hand panels in the same
 * order, so sub-tab index n (1 to 5) addresses list slot n-1 in both lists. open, button taps and
 * other callers all switch tabs through UpdateSubTab. UpdateSubTab hides the old panel, opens the
 * new one and reports the choice to the parent HeroPubUIPopupState. update and hide are forwarded
 * only to the current sub-panel.
 */
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;


public class HeroPowerupTabPanel : AbstractTabPanel
{
    /// <summary>
    /// Values 1 to 5 follow the order in which init adds the panels and the button names, so a
    /// value can be passed straight to UpdateSubTab.
    /// </summary>
    public enum SUB_TAB_PANEL_TYPE
    {
        Powerup = 1,
        Mix,
        MixRandom,
        Transcend,
        SkillPowerup
    };


    public UnitScrollList UnitList { get { return (parentPopup as HeroPubUIPopupState).heroScrollList; } }
    public TWUnitInstance SelectedUnit { get { return (parentPopup as HeroPubUIPopupState).forceUnitInstance; } }
    public AbstractTabPanel CurrentSubTabPanel 
    { 
        get 
        {
            // 0 means no sub-tab is open, and nothing above 5 has a panel.
            if (selectedSubTabIndex == 0 || selectedSubTabIndex > 5)
                return null;

            return subTabPanelList[selectedSubTabIndex - 1];
        } 
    }


    public GameObject subTabButtonBlockObj;
    private int selectedSubTabIndex = 0;
    private List<AbstractTabPanel> subTabPanelList;
    private List<UIRadioBtn> subTabButtonList;

    public override void init(PopupState parent)
    {
        base.init(parent);

        // SubTab
        subTabButtonList = new List<UIRadioBtn>();
        // OnSubTabButton parses these button names back into the sub-tab index, so the names must
        // stay numeric.
        for (int index = 1; index <= 5; ++index)
        {
            UIRadioBtn subTabButton = transform.Find("01Left_SubTab/0" + index.ToString()).GetComponent<UIRadioBtn>();
            subTabButton.SetInputDelegate(OnSubTabButton);
            subTabButtonList.Add(subTabButton);
        }

        // SubTab Content
        subTabPanelList = new List<AbstractTabPanel>();
        // Reuses the panel component if the prefab already has one and adds it otherwise; the add
        // order here fixes which index opens which panel.
        if (transform.Find("02Right_Powerup").GetComponent<PowerupTabPanel>() == null)
            subTabPanelList.Add(transform.Find("02Right_Powerup").gameObject.AddComponent<PowerupTabPanel>());
        else
            subTabPanelList.Add(transform.Find("02Right_Powerup").GetComponent<PowerupTabPanel>());

        if (transform.Find("03Right_Mix").GetComponent<MixTabPanel>() == null)
            subTabPanelList.Add(transform.Find("03Right_Mix").gameObject.AddComponent<MixTabPanel>());
        else
            subTabPanelList.Add(transform.Find("03Right_Mix").GetComponent<MixTabPanel>());
        
        if (transform.Find("04Right_Mix_Random").GetComponent<MixRandomTapPanel>() == null)
            subTabPanelList.Add(transform.Find("04Right_Mix_Random").gameObject.AddComponent<MixRandomTapPanel>());
        else
            subTabPanelList.Add(transform.Find("04Right_Mix_Random").GetComponent<MixRandomTapPanel>());

        if (transform.Find("05Right_Transcend").GetComponent<TranscendTabPanel>() == null)
            subTabPanelList.Add(transform.Find("05Right_Transcend").gameObject.AddComponent<TranscendTabPanel>());
        else
            subTabPanelList.Add(transform.Find("05Right_Transcend").GetComponent<TranscendTabPanel>());

        if (transform.Find("06Right_SkillPowerup").GetComponent<SkillPowerupTapPanel>() == null)
            subTabPanelList.Add(transform.Find("06Right_SkillPowerup").gameObject.AddComponent<SkillPowerupTapPanel>());
        else
            subTabPanelList.Add(transform.Find("06Right_SkillPowerup").GetComponent<SkillPowerupTapPanel>());

        // Each sub-panel gets this tab as its parent, which is how it reaches UnitList and
        // SelectedUnit, and stays inactive until UpdateSubTab opens it.
        foreach (AbstractTabPanel subTabPanel in subTabPanelList)
        {
            subTabPanel.init(this);
            subTabPanel.gameObject.SetActive(false);
        }

        // Sub tab block
        subTabButtonBlockObj = transform.Find("01Left_SubTab/SubMenuBlock").gameObject;
        subTabButtonBlockObj.SetActive(false);
    }

    public override void SetUIText()
    {
        Util.SetLocalize(transform, "01Left_SubTab/01/Text", "Common_PowerUp", new object[0]);
        Util.SetLocalize(transform, "01Left_SubTab/02/Text", "Common_Mix", new object[0]);
        Util.SetLocalize(transform, "01Left_SubTab/03/Text", "Common_MixRandom", new object[0]);
        Util.SetLocalize(transform, "01Left_SubTab/04/Text", "Common_Transend", new object[0]);
        Util.SetLocalize(transform, "01Left_SubTab/05/Text", "Common_Advance", new object[0]);
    }

    public override void open()
    {
        base.open();
        
        int tabIdx = 0;
        // A non-zero static selectedTabNum requests a given sub-tab. It is cleared after use, so
        // the next open falls back to sub-tab 1.
        if (HeroPubUIPopupState.selectedTabNum == 0)
            tabIdx = 1;
        else
            tabIdx = HeroPubUIPopupState.selectedTabNum;

        HeroPubUIPopupState.selectedTabNum = 0;
        UpdateSubTab(tabIdx);
    }

    public override void update()
    {
        if (CurrentSubTabPanel != null)
            CurrentSubTabPanel.update();
    }

    public override void hide()
    {
        if (CurrentSubTabPanel != null)
            CurrentSubTabPanel.hide();

        // Resetting to 0 lets the next open reopen the same sub-tab, which UpdateSubTab would
        // otherwise skip as already selected.
        selectedSubTabIndex = 0;

        base.hide();
    }

    public override void destroy()
    {
        foreach (AbstractTabPanel subTabPanel in subTabPanelList)
            subTabPanel.destroy();

        subTabPanelList.Clear();
        subTabPanelList = null;

        foreach (UIRadioBtn subTabButton in subTabButtonList)
            subTabButton.RemoveInputDelegate(OnSubTabButton);

        subTabButtonList.Clear();
        subTabButtonList = null;

        base.destroy();
    }

    public void UpdateSubTab(int tabIdx)
    {
        if (selectedSubTabIndex == tabIdx)
            return;

        if (tabIdx == 0 || tabIdx > 5)
            return;

        // Example: moving from 2 to 3 hides list slot 1 (Mix), checks button slot 2 and opens slot
        // 2 (MixRandom).
        if (selectedSubTabIndex > 0)
            subTabPanelList[selectedSubTabIndex - 1].hide();

        selectedSubTabIndex = tabIdx;

        subTabButtonList[selectedSubTabIndex - 1].Value = true;
        subTabPanelList[selectedSubTabIndex - 1].open();
        (parentPopup as HeroPubUIPopupState).OnUpdateSubMenu(2, selectedSubTabIndex);
    }

    #region Button delegate
    void OnSubTabButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;


        UIRadioBtn btn = ptr.targetObj as UIRadioBtn;
        // A tap on button "03" parses to 3 and opens MixRandom; the click sound plays only when
        // the tab actually changes.
        int tabIdx = int.Parse(btn.name);

        if (tabIdx == selectedSubTabIndex)
            return;

        UpdateSubTab(tabIdx);
        Game.twSound.SE_Play("UI_Button_Click", false);
    }
    #endregion
}
