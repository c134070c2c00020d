/*
 * Shows a hero the player has received. SetGetHero fills the star, name, class and portrait fields
 * of the loaded prefab, so the prefab must be loaded first. The confirm and info buttons both pop
 * the popup, and the info button then hands the same unit to the unit detail state. The portrait
 * icon is created once and reused by later SetGetHero calls until exit releases and destroys it.
 */
using UnityEngine;
using System;

public class PostHeroCheckPopup : PopupState
{
    private TWUnitInstance unit;
    private UnitIcon unitIcon;

    public override void OnEnterPopupState()
    {
        // Shows the BACK_BLACK mask under this popup when PopupState positions it.
        isEnableMask = true;

        // 등록 버튼
        IUIObject getBtn = contents.transform.Find("BT01_Confirm").gameObject.GetComponent<UIButton>();
        getBtn.SetInputDelegate(OnHeroGetButtonClick);

        IUIObject infoBtn = contents.transform.Find("BT02_Info").gameObject.GetComponent<UIButton>();
        infoBtn.SetInputDelegate(OnInfoButtonClick);
    }

    public override void SetLocalizingStaticLabels()
    {
        Util.SetLocalize(contents.transform, "Text_Title",      "PostHeroCheckPopup_GetHero", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Confirm",    "Common_Confirm", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Info",       "Common_ShowDetail", new object[0]);
    }

    public override void OnUpdatePopupState()
    {
    }

    public override void OnLatePopupState()
    {
    }

    public override void OnExitPopupState()
    {
        // The icon is parented into this prefab, so it is released and destroyed on exit; clearing
        // the field makes the next SetGetHero create a new one.
        if (unitIcon != null)
        {
            unitIcon.ReleaseObject();
            UnityEngine.Object.Destroy(unitIcon.gameObject);
        }

        unitIcon = null;
    }

    public void SetGetHero(TWUnitInstance unit)
    {
        this.unit = unit;

        string unitStarCountString = string.Empty;
        // One star per rarity point: rarity 3 gives "***", and a rarity of 0 or less leaves the
        // text empty.
        for (int i = 0; i < unit.rsc_master.rarity; ++i)
        {
            unitStarCountString += "*";
        }
        
        // 별
        SpriteText unitStarCount = contents.transform.Find("CharacterInfo/01Text_Star").GetComponent<SpriteText>();
        unitStarCount.Text = unitStarCountString;

        // 이름
        SpriteText unitName = contents.transform.Find("CharacterInfo/02Text_Name").GetComponent<SpriteText>();
        unitName.Text = unit.rsc_master.name;

        // 타입
        SpriteText unitType = contents.transform.Find("CharacterInfo/03Text_Type").GetComponent<SpriteText>();
        unitType.Text = UnitSys.GetClassNameWithUnit(unit.rsc_master);

        // 초상화
        if (unitIcon == null)
        {
            // Creating only when none exists lets repeated calls reuse one icon, since only exit
            // destroys it.
            unitIcon = UnitIcon.Create(unit);
        }
        else
        {
            unitIcon.SetUnit(unit);
        }

        unitIcon.SetSize(200f, 200f);
        // Re-parented and zeroed on every call, so the icon sits on iconPos at 200x200 whether it
        // was just created or reused.
        unitIcon.transform.parent = contents.transform.Find("HeroIconFrame/iconPos");
        unitIcon.transform.localPosition = Vector3.zero;
    }

    private void OnHeroGetButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.PopSubGameState(immediately: false);
    }

    private void OnInfoButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // The popup is popped first, then the unit stored by SetGetHero goes to the unit info
        // state; without a prior SetGetHero that unit is null.
        Game.PopSubGameState(immediately: false);

        UnitdetailinfoState unitInfo = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;
        unitInfo.InitState(unit, false, null);
    }
}
