/*
 * Shows a boss raid info popup: the boss icon and name, up to five active and five awakened skill
 * icons, and a scrolling description, with a skill info box driven by presses on skill icons.
 * Setup caches the icon slots and hides them. UpdateBossRaidInfoPopup builds a unit instance from
 * the boss id and fills the slots, the icon and the text. Teardown releases the icons and clears
 * the scroll list, so it needs UpdateBossRaidInfoPopup to have run first. Skill presses are found
 * by raycasting from the GUI camera against objects tagged tag_BlackMarket, and the OK button pops
 * the sub-state.
 */
using System;
using UnityEngine;

public partial class BossRaidInfoUIPopupState : PopupState
{
    /// <summary>
    /// Side length for each skill icon and the boss icon; the calls below pass 112f directly.
    /// </summary>
    private const float ICON_SIZE = 112f;

    private TWUnitInstance mUnitInstance;

    /// <summary>
    /// Five slots, found by child names 1 to 5, are filled from the start, up to the boss's active
    /// skill count.
    /// </summary>
    private SkillIcon[] mEquipSkillIcon;

    /// <summary>
    /// Five slots, filled from the start, up to the boss's awakened skill count.
    /// </summary>
    private SkillIcon[] mAwakenSkillIcon;

    private SpriteText popup_SkillName;

    private SpriteText popup_SkillInfo;

    private SpriteText mNameText;

    private SpriteText mAttDefText;

    private Transform SPECIAL_SKILL_INFO_WND;

    /// <summary>
    /// Set by a press that lands on a skill icon; drag updates and release handling run only while
    /// it is true.
    /// </summary>
    private bool preSkillInfoTouch;

    private GameObject mUnitInst;

    private TextListItemContainer mTextListItemContainer;

    private UIScrollList mUIScroll;

    public BossRaidInfoUIPopupState()
    {
    }

    /// <summary>
    /// The arrays are allocated only on the first setup and then reused, with their slots looked up
    /// again on each setup.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        UIButton uIButton = this.contents.transform.Find("05Button_Ok").GetComponent<UIButton>();
        uIButton.SetInputDelegate(new EZInputDelegate(this.EndPopup_Down));
        this.mNameText = this.contents.transform.Find("00Title_Name").GetComponent<SpriteText>();
        this.mAttDefText = this.contents.transform.Find("02Text/01Att").GetComponent<SpriteText>();
        if (this.mEquipSkillIcon == null)
        {
            this.mEquipSkillIcon = new SkillIcon[5];
        }
        // Children are named 1 to 5, so slot i uses the name i + 1; each slot is hidden and tagged
        // so that RaycastCheckSkillTap can hit it.
        for (int i = 0; i < 5; i = i + 1)
        {
            this.mEquipSkillIcon[i] = this.contents.transform.Find(Util.Concat("02Text/03SkillIcon/", (i + 1).ToString())).GetComponent<SkillIcon>();
            this.mEquipSkillIcon[i].gameObject.SetActive(false);
            this.mEquipSkillIcon[i].tag = "tag_BlackMarket";
        }
        if (this.mAwakenSkillIcon == null)
        {
            this.mAwakenSkillIcon = new SkillIcon[5];
        }
        for (int i = 0; i < 5; i = i + 1)
        {
            this.mAwakenSkillIcon[i] = this.contents.transform.Find(Util.Concat("02Text/05AwakenIcon/", (i + 1).ToString())).GetComponent<SkillIcon>();
            this.mAwakenSkillIcon[i].gameObject.SetActive(false);
            this.mAwakenSkillIcon[i].tag = "tag_BlackMarket";
        }
        // Looks up or blanks the skill box texts and clears the touch flag.
        this.InitSkillWindow();
        this.isCustomIndexingPanel = true;
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(this.contents.transform, "02Text/02Skill_Title", "Common_Skill", new object[0]);
        Util.SetLocalize(this.contents.transform, "02Text/04Awaken_Title", "Common_AwakenSkill", new object[0]);
        Util.SetLocalize(this.contents.transform, "05Button_Ok/Text", "Common_Confirm", new object[0]);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        this.RaycastCheckSkillTap();
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

    /// <summary>
    /// The skill slots are null-checked; mUnitInst and mUIScroll are not, because they are set by
    /// UpdateBossRaidInfoPopup.
    /// </summary>
    public override void __ne52d9c508c502347344d8c07()
    {
        UnitIcon component = this.mUnitInst.GetComponent<UnitIcon>();
        component.ReleaseObject();
        for (int i = 0; i < 5; i = i + 1)
        {
            if (this.mEquipSkillIcon[i] != null)
            {
                this.mEquipSkillIcon[i].ReleaseObject();
            }
        }
        for (int i = 0; i < 5; i = i + 1)
        {
            if (this.mAwakenSkillIcon[i] != null)
            {
                this.mAwakenSkillIcon[i].ReleaseObject();
            }
        }
        // Clears and disables the scroll list that UpdateBossRaidInfoPopup enabled.
        this.mUIScroll.ClearList(true);
        this.mUIScroll.enabled = false;
    }

    /// <summary>
    /// A null item leaves the popup unchanged.
    /// </summary>
    public void UpdateBossRaidInfoPopup(BossRaidItem itemContainer)
    {
        if (itemContainer == null)
        {
            return;
        }
        this.mUnitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
        // Only the resource id is set; rsc_master, the skill counts and the skills are then read
        // from this instance.
        this.mUnitInstance.rsc_id = itemContainer.bossID;
        if (this.mUnitInstance.rsc_master != null)
        {
            this.mNameText.Text = this.mUnitInstance.rsc_master.name;
            int equipSkillStorageCount = this.mUnitInstance.active_skill_num;
            // Fills slots 0 to active_skill_num - 1: each is cleared, given its skill, sized 112
            // by 112 and shown.
            for (int i = 0; i < equipSkillStorageCount; i = i + 1)
            {
                GarsaTo.ActiveSkill eSkill = this.mUnitInstance.GetActiveSkill(i);
                this.mEquipSkillIcon[i].Clear();
                this.mEquipSkillIcon[i].SetSkill(eSkill);
                this.mEquipSkillIcon[i].SetSize(112f, 112f);
                this.mEquipSkillIcon[i].gameObject.SetActive(true);
            }
            equipSkillStorageCount = this.mUnitInstance.awakened_skill_num;
            for (int i = 0; i < equipSkillStorageCount; i = i + 1)
            {
                // Awakened skills come from the master data by index through UnitSys, not from the
                // instance.
                GarsaTo.AwakenedSkill eSkill = UnitSys.GetAwakenSkill(this.mUnitInstance.rsc_master, i);
                this.mAwakenSkillIcon[i].Clear();
                this.mAwakenSkillIcon[i].SetSkill(eSkill);
                this.mAwakenSkillIcon[i].SetSize(112f, 112f);
                this.mAwakenSkillIcon[i].gameObject.SetActive(true);
            }
        }
        // The previous boss icon is destroyed first, so repeated updates leave a single icon under
        // 01BossIcon.
        if (this.mUnitInst != null)
        {
            UnityEngine.Object.Destroy(this.mUnitInst);
            this.mUnitInst = null;
        }
        Transform parent = this.contents.transform.Find("01BossIcon");
        this.mUnitInst = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.BOSS_RAID, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, this.mUnitInstance.rsc_id, 112f, 112f, false);
        this.mUnitInst.transform.parent = parent;
        this.mUnitInst.transform.localPosition = new Vector3(0f, 0f, -1f);
        UnitIcon component = this.mUnitInst.GetComponent<UnitIcon>();
        component.MarkUnitLv(false);
        // The scroll list is on the same 02Text/01Att object as mAttDefText.
        this.mUIScroll = this.contents.transform.Find("02Text/01Att").gameObject.GetComponent<UIScrollList>();
        this.mUIScroll.enabled = true;
        this.mUIScroll.ClearList(true);
        // ClearList(true) above has emptied the list, and each update adds one newly instantiated
        // text container.
        GameObject gameObject = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject))) as GameObject;
        if (gameObject != null)
        {
            this.mTextListItemContainer = gameObject.GetComponent<TextListItemContainer>();
            // The text key is BossRaidInfoUIPopupState_Msg_ followed by the boss id, so id 3 gives
            // BossRaidInfoUIPopupState_Msg_3; the width is the scroll list's viewable width cut to
            // an int.
            this.mTextListItemContainer.Init(LocalizedText.GetText(Util.Concat("BossRaidInfoUIPopupState_Msg_", this.mUnitInstance.rsc_id.ToString())), (int)this.mUIScroll.viewableArea.x, 32f);
            this.mUIScroll.AddItem(gameObject);
            this.mTextListItemContainer.ScanChildren();
            this.mTextListItemContainer.UpdateCamera();
            this.mUIScroll.UpdateCamera();
        }
    }

    /// <summary>
    /// Only a tap closes the popup.
    /// </summary>
    private void EndPopup_Down(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        Game.PopSubGameState(false);
    }

    /// <summary>
    /// On press, a hit on a tagged SkillIcon is passed to Set_Skill_Touch and sets the flag. While
    /// the button is held and the flag is set, each icon under the pointer is passed again. On
    /// release after such a press, the box is hidden and InitSkillWindow blanks it and clears the
    /// flag.
    /// </summary>
    private void RaycastCheckSkillTap()
    {
        // Only the ALWAYS_ON_TOP and ModelessUI layers are tested; for example, layers 8 and 9
        // give 256 | 512 = 768.
        int layerMask = 1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.ALWAYS_ON_TOP) | 1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI);
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Game.guiCam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            GameObject gameObject = Util.GetRaycastTargetWithMask(ray, "tag_BlackMarket", layerMask);
            if (gameObject != null)
            {
                SkillIcon component = gameObject.GetComponent<SkillIcon>();
                if (component != null)
                {
                    this.Set_Skill_Touch(component);
                    this.preSkillInfoTouch = true;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // A hold that started outside any skill icon is ignored.
            if (this.preSkillInfoTouch == false)
            {
                return;
            }
            else
            {
                Ray ray = Game.guiCam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
                GameObject gameObject = Util.GetRaycastTargetWithMask(ray, "tag_BlackMarket", layerMask);
                if (gameObject != null)
                {
                    SkillIcon component = gameObject.GetComponent<SkillIcon>();
                    if (component != null)
                    {
                        this.Set_Skill_Touch(component);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && this.preSkillInfoTouch)
        {
            this.Set_Skill_Touch(false);
            this.InitSkillWindow();
        }
    }

    /// <summary>
    /// The first call finds the box and its two text fields; later calls blank those texts instead.
    /// In both cases the touch flag is cleared.
    /// </summary>
    private void InitSkillWindow()
    {
        if (this.SPECIAL_SKILL_INFO_WND == null)
        {
            this.SPECIAL_SKILL_INFO_WND = this.contents.transform.Find("SkillInfoBox");
        }
        if (this.popup_SkillName != null)
        {
            this.popup_SkillName.Text = string.Empty;
        }
        else
        {
            this.popup_SkillName = this.SPECIAL_SKILL_INFO_WND.Find("Text_SkillName").GetComponent<SpriteText>();
        }
        if (this.popup_SkillInfo != null)
        {
            this.popup_SkillInfo.Text = string.Empty;
        }
        else
        {
            this.popup_SkillInfo = this.SPECIAL_SKILL_INFO_WND.Find("Text_SkillInfo").GetComponent<SpriteText>();
        }
        this.preSkillInfoTouch = false;
    }

    /// <summary>
    /// Shows or hides the box, and does nothing until InitSkillWindow has found it.
    /// </summary>
    private void Set_Skill_Touch(bool bOn)
    {
        if (this.SPECIAL_SKILL_INFO_WND != null)
        {
            this.SPECIAL_SKILL_INFO_WND.gameObject.SetActive(bOn);
        }
    }
}
