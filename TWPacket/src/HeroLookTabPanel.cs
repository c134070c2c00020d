/*
 * Shows the collection popup's current unit as a model placed under the 04Model child, with labels
 * localized in SetUIText and a review button that opens UnitReviewPopupState for that unit. The
 * unit is read from the parent CollectionUIPopupState on every access, so update and the review
 * handler always use its current selection. Each update replaces the previous model.
 */
using UnityEngine;

public class HeroLookTabPanel : AbstractTabPanel
{
    private TWUnitInstance SelectedUnit { get { return (parentPopup as CollectionUIPopupState).CurUnitInst; } }

    private Transform    m_classIcon;     // 클래스 아이콘
    private Transform modelParentTrans;
    private UnitActor m_actor;

    private int aniIndex = 0;
    private SpriteText  aniNameText = null;

    private UIButton   reviewButton;

    public override void init (PopupState parent)
        {
		base.init(parent);

		m_classIcon = this.transform.Find("03ClassIcon");
		
		modelParentTrans = this.transform.Find("04Model");
        Transform aniChanger = this.transform.Find("05AniChanger");
        aniChanger.gameObject.SetActive(false);

        reviewButton = this.transform.Find("06Review_Button").GetComponent<UIButton>();
        reviewButton.SetInputDelegate(OnReviewButton);

        // The field is then pointed at the cheat-create button, which is hidden; from here on
        // reviewButton refers to that object.
        reviewButton = this.transform.Find("07CheatUnitCreate").GetComponent<UIButton>();
        reviewButton.gameObject.SetActive( false);
	}
	
	public override void SetUIText()
	{
		Util.SetLocalize(this.transform, "02Info_Hero/01Text_Level", "Common_Level", new object[0]);
		Util.SetLocalize(this.transform, "02Info_Hero/02Text_Att", "Common_AttackPoint", new object[0]);
		Util.SetLocalize(this.transform, "02Info_Hero/03Text_Def", "Common_DefencePoint", new object[0]);
		Util.SetLocalize(this.transform, "02Info_Hero/04Text_HP", "Common_HelathPoint", new object[0]);
		Util.SetLocalize(this.transform, "02Info_Hero/05Text_Speed", "Common_AttackSpeed", new object[0]);
		Util.SetLocalize(this.transform, "02Info_Hero/06Text_Critical", "Common_CriticalRate", new object[0]);
	}
	
    public override void open()
    {
        base.open();

        update();
    }
    public override void hide()
	{
		base.hide();
	}

    public override void destroy()
    {
        // Releases the model last built by WaitUnitActor.
        Game.ClearUnitActor(m_actor, false);

        reviewButton.RemoveInputDelegate(OnReviewButton);
        reviewButton = null;

        base.destroy();
    }


    #region -- HandlerMethod --

    void OnReviewButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        
        UnitReviewPopupState.ShowPopup(SelectedUnit);

        Game.twSound.SE_Play("UI_Button_Click", false);
	}
	#endregion



    /// <summary>
    /// Replaces the displayed model: the old actor is cleared first so that only one sits under
    /// 04Model. A small troop-style actor is then built from the unit's rsc_id, set to its wait
    /// animation and parented there.
    /// </summary>
    private void WaitUnitActor()
    {
        Game.ClearUnitActor(m_actor, false);
        m_actor = TWUnitInstance.MakeHeroSmallActorDisplayer(SelectedUnit.rsc_id, UnitActor.SETTING_TYPE.TROOP);
        
        if (m_actor != null)
        {
            m_actor.ActionControl = true;
            TPOCharAnimation ca = m_actor.GetCA();
            ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.WAIT;

            
            m_actor.gameObject.name = "actor";
            m_actor.transform.parent = modelParentTrans;
            float y = 0f;
            // Height depends on rsc_id divided by 1000000: 1002003 gives 1 and y 20, 2000500 gives
            // 2 and y 10, and any other quotient gives 0; z is always -10.
            if (SelectedUnit.rsc_id / 1000000 == 1)
            {
                y = 20f;
            }
            else if (SelectedUnit.rsc_id / 1000000 == 2)
            {
                y = 10f;
            }
            else
            {
                y = 0f;
            }
            m_actor.transform.localPosition = new Vector3(0f, y, -10f);
        }
    }

    /// <summary>
    /// Shows the selected unit's model; with no unit selected nothing changes.
    /// </summary>
    public override void update()
    {
        if (SelectedUnit == null)
            return;
        WaitUnitActor();
    }
}
