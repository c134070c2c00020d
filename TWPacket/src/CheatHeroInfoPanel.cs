/*
 * Shows one unit's details in a tab panel. SetUnit only stores the unit, and open binds the icon,
 * the experience bar and every stat label by fixed child paths before calling update to draw it.
 * Because the lookups happen on each open rather than in init, the references exist by the time
 * update runs. destroy drops the label references before the base teardown. Changing the unit
 * while the panel is open needs a following update call, since SetUnit does not redraw.
 */
using UnityEngine;

public class CheatHeroInfoPanel : AbstractTabPanel
{
    /// <summary>
    /// Null until SetUnit is called; update draws nothing while it is null.
    /// </summary>
    private TWUnitInstance SelectedUnit;

	private UnitIcon unitIcon;
	private SpriteText nameText;		// 무장명
	private SpriteText starText;		// 무장 성급
	private UIProgressBar expProgressbar;	// 경험치
	private SpriteText expText;

	private Transform    m_classIcon;     // 클래스 아이콘
	private SpriteText   typeText;      // 클래스 종류

	// 능력치
	private SpriteText lvText;		// 레벨
	private SpriteText lvMaxText;		// 최대레벨
	private SpriteText attText;		// 공격력
	private SpriteText attPlusText;	    // 추가
	private SpriteText attBuffText; 	 //버프
	private SpriteText defText;		// 방어력
	private SpriteText defPlusText;	 // 추가
	private SpriteText defBuffText;	// 버프
	private SpriteText hpText;			// 체력
	private SpriteText hpPlusText;	 // 추가
	private SpriteText hpBuffText;   //버프
	private SpriteText spdText;			// 속도 능력치
	private SpriteText spdPlusText;		// "            "  추가
	private SpriteText spdBuffText;   // "             " 버프
	private SpriteText criticalText;		// 치명도
	private SpriteText criticalPlusText;	// 치명도 추가
	private SpriteText criticalBuffText;	// 치명도 버프
	private SpriteText criDmgText;		// 치명피해
	private SpriteText criDmgPlusText;   // 치명피해 추가
	private SpriteText criDmgBuffText;	// 치명피해 버프
	private SpriteText ignDefText;		// 방어력관통
	private SpriteText ignDefPlusText;	// 방어력관통 추가
	private SpriteText ignDefBuffText;	 // 방어력관통 버프
	private SpriteText accText;			// 명중
	private SpriteText accPlusText;		// 명중 추가
	private SpriteText accBuffText;	// 명중 버프
	private SpriteText dodgeText;		// 회피
	private SpriteText dodgePlusText;	// 회피 추가
	private SpriteText dodgeBuffText;	// 회피 버프

    /// <summary>
    /// Stores the unit without redrawing; open, or a later update call, uses it.
    /// </summary>
    public void SetUnit(TWUnitInstance Unit)
    {
        SelectedUnit = Unit;
    }

    public override void open()
    {
        // Pooling is turned off on the icon before update calls SetUnit on it.
        unitIcon = this.transform.Find("01HeroInfo/Hero_Icon").GetComponent<UnitIcon>();
        unitIcon.SetUseObjectPool(false);
        nameText = this.transform.Find("01HeroInfo/Name_Text").GetComponent<SpriteText>();
        starText = this.transform.Find("01HeroInfo/Star_Text").GetComponent<SpriteText>();
        expProgressbar = this.transform.Find("01HeroInfo/GaugeBar").GetComponent<UIProgressBar>();
        expText = this.transform.Find("01HeroInfo/GaugeBar/EXP_TextNum").GetComponent<SpriteText>();
        m_classIcon = this.transform.Find("01HeroInfo/01ClassIcon");
        typeText = this.transform.Find("01HeroInfo/Class_Text").GetComponent<SpriteText>();
        lvText = this.transform.Find("02DefaultInfo/00Level_Num").GetComponent<SpriteText>();
        lvMaxText = this.transform.Find("02DefaultInfo/00Level_Max").GetComponent<SpriteText>();
        attText = this.transform.Find("02DefaultInfo/01ATT_Num").GetComponent<SpriteText>();
        attPlusText = this.transform.Find("02DefaultInfo/01ATT_Num+").GetComponent<SpriteText>();
        attBuffText = this.transform.Find("02DefaultInfo/01ATT_Num_Buff").GetComponent<SpriteText>();
        defText = this.transform.Find("02DefaultInfo/02DEF_Num").GetComponent<SpriteText>();
        defPlusText = this.transform.Find("02DefaultInfo/02DEF_Num+").GetComponent<SpriteText>();
        defBuffText = this.transform.Find("02DefaultInfo/02DEF_Num_Buff").GetComponent<SpriteText>();
        hpText = this.transform.Find("02DefaultInfo/03HP_Num").GetComponent<SpriteText>();
        hpPlusText = this.transform.Find("02DefaultInfo/03HP_Num+").GetComponent<SpriteText>();
        hpBuffText = this.transform.Find("02DefaultInfo/03HP_Num_Buff").GetComponent<SpriteText>();
        spdText = this.transform.Find("03SpecialInfo/01Speed_Num").GetComponent<SpriteText>();
        spdPlusText = this.transform.Find("03SpecialInfo/01Speed_Plus").GetComponent<SpriteText>();
        spdBuffText = this.transform.Find("03SpecialInfo/01Speed_Buff").GetComponent<SpriteText>();
        criticalText = this.transform.Find("03SpecialInfo/02Critical_Num").GetComponent<SpriteText>();
        criticalPlusText = this.transform.Find("03SpecialInfo/02Critical_Plus").GetComponent<SpriteText>();
        criticalBuffText = this.transform.Find("03SpecialInfo/02Critical_Buff").GetComponent<SpriteText>();
        criDmgText = this.transform.Find("03SpecialInfo/03Damage_Num").GetComponent<SpriteText>();
        criDmgPlusText = this.transform.Find("03SpecialInfo/03Damage_Plus").GetComponent<SpriteText>();
        criDmgBuffText = this.transform.Find("03SpecialInfo/03Damage_Buff").GetComponent<SpriteText>();
        ignDefText = this.transform.Find("03SpecialInfo/04Penetrate_Num").GetComponent<SpriteText>();
        ignDefPlusText = this.transform.Find("03SpecialInfo/04Penetrate_Plus").GetComponent<SpriteText>();
        ignDefBuffText = this.transform.Find("03SpecialInfo/04Penetrate_Buff").GetComponent<SpriteText>();
        accText = this.transform.Find("03SpecialInfo/05Hit_Num").GetComponent<SpriteText>();
        accPlusText = this.transform.Find("03SpecialInfo/05Hit_Plus").GetComponent<SpriteText>();
        accBuffText = this.transform.Find("03SpecialInfo/05Hit_Buff").GetComponent<SpriteText>();
        dodgeText = this.transform.Find("03SpecialInfo/06Dodge_Num").GetComponent<SpriteText>();
        dodgePlusText = this.transform.Find("03SpecialInfo/06Dodge_Plus").GetComponent<SpriteText>();
        dodgeBuffText = this.transform.Find("03SpecialInfo/06Dodge_Buff").GetComponent<SpriteText>();
        // base.open runs only after all lookups, and update follows it so that every label it
        // writes is already bound.
        base.open();

        update();
    }

    public override void hide()
	{
		base.hide();
	}
	
	/// <summary>
	/// Clears the label references listed here, then hands teardown to base.destroy.
	/// </summary>
	public override void destroy()
	{
        nameText = null;		// 무장명
        starText = null;		// 무장 성급
        expProgressbar = null;	// 경험치
        expText = null;		    

        typeText = null;      // 클래스 종류

        // 능력치
        lvText = null;		// 레벨
        lvMaxText = null;		// 최대레벨
        attText = null;		// 공격력
        attPlusText = null;	    // 추가
        defText = null;		// 방어력
        defPlusText = null;	 // 추가
        hpText = null;			// 체력
        hpPlusText = null;	 // 추가
        spdText = null;			// 속도 능력치
        spdPlusText = null;		// "            "  추가
        criticalText = null;		// 치명도
        criticalPlusText = null;	// 치명도 추가
        criDmgText = null;		// 치명피해
        criDmgPlusText = null;   // 치명피해 추가
        ignDefText = null;		// 방어력관통
        ignDefPlusText = null;	// 방어력관통 추가
        accText = null;			// 명중
        accPlusText = null;		// 명중 추가
        dodgeText = null;		// 회피
        dodgePlusText = null;	// 회피 추가

        base.destroy();
	}

	/// <summary>
	/// Shows the unit's icon, level against its maximum, and its progress through the current
	/// level's experience; with no unit nothing changes.
	/// </summary>
	public override void update()
	{
		TWUnitInstance unit = SelectedUnit;
		if (unit == null)
			return;
		unitIcon.SetUnit(unit);
		lvText.Text = unit.level.ToString();
		// The maximum is shown with a leading slash, as "/60" for a unit_max_lv of 60.
		lvMaxText.Text = "/" + unit.unit_max_lv.ToString();
		// Experience is measured within the current level: for lv_start_exp 100, lv_max_exp 300
		// and unit_exp 250, expRange is 200 and expNow is 150, so the bar shows 0.75 and the text
		// reads "150/200".
		int expRange = unit.lv_max_exp - unit.lv_start_exp;
		int expNow = unit.unit_exp - unit.lv_start_exp;
		// A range of zero or less would divide by zero or go negative, so the bar is shown full at
		// 1 instead; the text still prints the raw numbers, such as "0/0".
		expProgressbar.Value = (expRange > 0) ? (float)expNow / expRange : 1f;
		expText.Text = string.Format("{0}/{1}", expNow, expRange);
	}
}
