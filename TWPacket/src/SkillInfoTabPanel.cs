/*
 * Shows a hero's skills: two normal slots, one advanced slot and three awakened slots, plus an
 * info box with a description list, cool time text, jewel icons and a preview button. The hero
 * comes from a HeroManageTabPanel parent or, with no parent panel, from a CollectionUIPopupState
 * popup, so both init overloads share internalInit. Each slot button keeps its SkillIcon in Data.
 * A tap handler reads it, records the selection as an index (-1 for none), marks the icon and
 * fills the info box. update redraws the slots from the unit and empties the box when nothing is
 * selected.
 */
using System;
using System.Collections.Generic;
using NordaZa;
using UnityEngine;
using GarsaTo;

public partial class SkillInfoTabPanel : AbstractTabPanel
{
	private GameObject			advancedSkillTitleObj;

	/// <summary>
	/// Array sizes match the loops in internalInit and update; the button at index i is the scene
	/// object named i+1.
	/// </summary>
	private UIButton[]			normalSkillBtn = new UIButton[2];
	private UIButton			advanceSKillBtn;
	private UIButton[]			awakenSkillBtn = new UIButton[3];

	private SkillIcon[]			normalSkillIcon = new SkillIcon[2];
	private SkillIcon			advanceSKillIcon;
	private SkillIcon[]			awakenSkillIcon = new SkillIcon[3];

	private TextListItemContainer	skillDescriptText;
	private UIScrollList		skillDescriptList;
	private SpriteText			skillColltimeText;
	private GameObject			skillRangeIcon;
	private UIButton			skillPreviewButton;

	/// <summary>
	/// Selected normal slot (0 or 1) or awakened slot (0 to 2), -1 for none; after any tap at most
	/// one of the two is set, and the advanced slot has no index.
	/// </summary>
	private int					selectedNormalSkillIdx = -1;
	private int					selectedAwakenSkillIdx = -1;

	/// <summary>
	/// One pair per jewel position, empty icon first; SetJewelIconsVisible shows or hides both
	/// icons of a pair together.
	/// </summary>
	private List<NordaZa.Tuple<ItemIcon, ItemIcon>> jewelItemIcons = new List<NordaZa.Tuple<ItemIcon, ItemIcon>>();

	private UnitScrollList UnitList
	{
		get
		{
			return (parentTabPanel as HeroManageTabPanel).UnitList;
		}
	}

	private TWUnitInstance SelectedUnit
	{
		get
		{
            // With no parent tab panel the popup must be a CollectionUIPopupState.
            if (parentTabPanel != null)
			    return (parentTabPanel as HeroManageTabPanel).SelectedUnit;
            else
                return (parentPopup as CollectionUIPopupState).CurUnitInst;
		}
	}

	public override void init(PopupState parent)
	{
		base.init(parent);
		internalInit();
	}

	public override void init(AbstractTabPanel parent)
	{
		base.init(parent);
		internalInit();
	}

	private void internalInit()
	{
		for (int i = 0; i < 2; i++)
		{
			normalSkillBtn[i] = transform.Find("01Skill/SkillIcons/" + (i+1).ToString()).GetComponent<UIButton>();
			// The button keeps its SkillIcon in Data so the shared tap handler can tell which slot
			// was hit.
			normalSkillBtn[i].Data = normalSkillIcon[i] = normalSkillBtn[i].GetComponent<SkillIcon>();
			normalSkillBtn[i].SetInputDelegate(OnNormalSkillButton);
		}

		for (int i = 0; i < 3; i++)
		{
			awakenSkillBtn[i] = transform.Find("02Skill/SkillIcons/" + (i+1).ToString()).GetComponent<UIButton>();
			// Awakened slots hold their icon on an Icon child, unlike the normal slots.
			awakenSkillBtn[i].Data = awakenSkillIcon[i] = awakenSkillBtn[i].transform.Find("Icon").GetComponent<SkillIcon>();
			awakenSkillBtn[i].SetInputDelegate(OnAwakenedSkillButton);
		}

		// The advanced skill sits in slot 3 under the normal skills' node.
		advanceSKillBtn = transform.Find("01Skill/SkillIcons/" + 3).GetComponent<UIButton>();
		advanceSKillBtn.Data = advanceSKillIcon = advanceSKillBtn.GetComponent<SkillIcon>();
		advanceSKillBtn.SetInputDelegate(OnAdvanceSkillButton);

		skillDescriptList = transform.Find("InfoBox/02Text_SkillInfo").GetComponent<UIScrollList>();
		skillColltimeText = transform.Find("InfoBox/03Text_Skilltime").GetComponent<SpriteText>();
		advancedSkillTitleObj = transform.Find("01Skill/01Title").gameObject;

		skillDescriptList.ClearList(true);

		skillPreviewButton = transform.Find("InfoBox/SkillPreview").GetComponent<UIButton>();
		skillPreviewButton.SetInputDelegate(OnSkillPreviewButton);

		for (int i = 0; i < 4; i++)
		{
			jewelItemIcons.Add(new NordaZa.Tuple<ItemIcon, ItemIcon>(
				transform.Find("InfoBox/jewels/empty_jewel" + (i + 1).ToString()).GetComponent<ItemIcon>(),
				transform.Find("InfoBox/jewels/jewel" + (i + 1).ToString()).GetComponent<ItemIcon>())
				);
		}
	}

	public override void SetUIText()
	{
		Util.SetLocalize(transform, "02Skill/00Title/01Text", "Common_AwakenSkill", new object[0]);
		Util.SetLocalize(transform, "01Skill/00Title/01Text", "Common_Skill", new object[0]);
		Util.SetLocalize(transform, "01Skill/01Title/01Text", "Common_Advance", new object[0]);
	}

    public override void open()
    {
        base.open();
        // Each opening starts with no selection, so update empties the info box.
        selectedNormalSkillIdx = -1;
        selectedAwakenSkillIdx = -1;
        update();
	}
	
	public override void hide()
	{
		base.hide();
	}

    bool IsCollection
    {
        get
        {
            // True only when there is no parent tab panel and the popup is a
            // CollectionUIPopupState.
            return (parentTabPanel == null && parentPopup is CollectionUIPopupState);        
        }        
    }   

	private void OnSkillPreviewButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Only a normal skill can be previewed; skill numbers are one-based, so index 1 asks for
		// skill 2.
		if (selectedNormalSkillIdx == -1)
		{
			return;
		}
		SkillPreviewPopupState popState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as SkillPreviewPopupState;
		popState.ShowSkillPreview(SelectedUnit.rsc_id, selectedNormalSkillIdx + 1, SelectedUnit.level) ;
	}


	public void OnAwakenedSkillButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIButton btn = ptr.targetObj as UIButton;
		SkillIcon icon = btn.Data as SkillIcon;
		// The old index decides the click sound below.
		int oldSelectedIdx = selectedAwakenSkillIdx;

		// A slot without an awakened skill is ignored and the selection stays.
		if (!(icon.GetSkill() is AwakenedSkill))
		{
			return;
		}
		AwakenedSkill skill = icon.GetSkill() as AwakenedSkill;

		selectedNormalSkillIdx = -1;
		for (int i = 0; i < 2; i++)
		{
			normalSkillIcon[i].MarkSelect(false);
		} 
		if (selectedAwakenSkillIdx != -1)
		{
			awakenSkillIcon[selectedAwakenSkillIdx].MarkSelect(false);

		}
				
		advanceSKillIcon.MarkSelect(false);

		// The button name gives the index, "1" to "3" becoming 0 to 2; a non-numeric name makes
		// int.Parse throw.
		selectedAwakenSkillIdx = int.Parse(btn.name) - 1;
		icon.MarkSelect(true);

		SetAwakenedSkillInfo(skill);
		skillPreviewButton.gameObject.SetActive(false);
		// The click sounds only when switching from another awakened skill; a first awakened pick
		// is silent.
		if (oldSelectedIdx != -1)
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
		}
	}

	/// <summary>
	/// Takes out of the caller's list the last jewel with the given shape and returns it, so
	/// repeated calls hand out different jewels; with none left it returns null. For example, with
	/// [A, B, C] where A and C have the shape, the call returns C and leaves [A, B].
	/// </summary>
	private TWJewelInstance GetJewelByShapeFromConditionJewelList(List<TWJewelInstance> jewelList, Jewel.JEWEL_SHAPE shape)
	{
		for (int i = jewelList.Count - 1; i >= 0; i--)
		{
			TWJewelInstance jewel = jewelList[i];
			if (jewel.shape == shape)
			{
				jewelList.Remove(jewel);
				return jewel;
			}
		}
		return null;
	}

	private void SetSKillInfoText(string comment)
	{
		// Each call replaces the previous text item; an empty string leaves the list empty.
		skillDescriptList.ClearList(true);
		if (comment == string.Empty)
		{
			return;
		}
		GameObject obj = (GameObject) Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject)));
		if (obj != null)
		{
			skillDescriptText = obj.GetComponent<TextListItemContainer>();
			// The item is laid out to the list's visible width.
			skillDescriptText.Init(comment, (int)skillDescriptList.viewableArea.x, 33);
			skillDescriptList.AddItem(obj);

			// Children and cameras are refreshed after the item is added so the new text is drawn.
			skillDescriptText.ScanChildren();
			skillDescriptText.UpdateCamera();
			skillDescriptList.UpdateCamera();
		}
	}

	/// <summary>
	/// Fills the icons from the unit: two normal skills, the advanced skill (its title shows only
	/// when there is one) and three awakened skills, locked where not active. The current selection
	/// is marked again; with none, the info box is emptied and the preview hidden.
	/// </summary>
	public override void update()
	{
		TWUnitInstance unit = SelectedUnit;

		for (int i = 0; i < 2; i++)
		{
			normalSkillIcon[i].SetSkill(unit != null ? unit.GetActiveSkill(i) : null);
			normalSkillIcon[i].MarkSelect(selectedNormalSkillIdx == i);
		}

		// Only the first advanced skill is shown.
		advanceSKillIcon.SetSkill(unit != null && unit.advancedSkillList_Count > 0 ? unit.GetAdvancedSkill(0) : null);
		advancedSkillTitleObj.SetActive(advanceSKillIcon.GetSkill() != null);

		for (int i = 0; i < 3; i++)
		{
			awakenSkillIcon[i].SetSkill(unit != null ? unit.GetAwakenedSkill(i) : null);
			// The lock is set only for slots that hold a skill.
			if (awakenSkillIcon[i].GetSkill() != null)
			{
				awakenSkillIcon[i].MarkLock(!unit.IsActivatedSkill(i));
			}
			awakenSkillIcon[i].MarkSelect(selectedAwakenSkillIdx == i);
		}

		skillPreviewButton.gameObject.SetActive(selectedNormalSkillIdx != -1);
		if (selectedNormalSkillIdx == -1 && selectedAwakenSkillIdx == -1)
		{
			SetSKillInfoText(string.Empty);
			skillColltimeText.Text = string.Empty;
			SetJewelIconsVisible(false);
		}
	}

	public void OnNormalSkillButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIButton btn = ptr.targetObj as UIButton;
		SkillIcon icon = btn.Data as SkillIcon;
		// A slot without an active skill is ignored, and the current selection stays as it is.
		if (!(icon.GetSkill() is ActiveSkill))
		{
			return;
		}
		ActiveSkill skill = icon.GetSkill() as ActiveSkill;

		// Clearing first keeps at most one icon marked.
		ClearSkillSelection();
		// The index comes from the button's name ("1" or "2").
		selectedNormalSkillIdx = int.Parse(btn.name) - 1;
		icon.MarkSelect(true);

		SetSKillInfoText(skill.description ?? string.Empty);
		skillColltimeText.Text = string.Empty;
		SetJewelIconsVisible(false);
		// Only a normal skill can be previewed.
		skillPreviewButton.gameObject.SetActive(true);
		Game.twSound.SE_Play("UI_Button_Click", false);
	}

	public void OnAdvanceSkillButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		if (!(advanceSKillIcon.GetSkill() is AwakenedSkill))
		{
			return;
		}

		// Both indices end at -1, so a later update empties the info box and does not mark the
		// advanced icon again.
		ClearSkillSelection();
		advanceSKillIcon.MarkSelect(true);

		SetAwakenedSkillInfo(advanceSKillIcon.GetSkill() as AwakenedSkill);
		skillPreviewButton.gameObject.SetActive(false);
		Game.twSound.SE_Play("UI_Button_Click", false);
	}

	/// <summary>
	/// The info box for an awakened or advanced skill: its value (as a rate where the skill is one)
	/// and no cool time, since these skills are not cast.
	/// </summary>
	private void SetAwakenedSkillInfo(AwakenedSkill skill)
	{
		if (skill == null)
		{
			SetSKillInfoText(string.Empty);
			return;
		}

		// A rate value of 15 becomes "15" followed by "%", placed after the localized label and a
		// space.
		string value = skill.is_rate ? Util.Concat(new object[] { skill.value, "%" }) : skill.value.ToString();
		SetSKillInfoText(Util.Concat(new object[] { LocalizedText.GetText("Common_AwakenSkill"), " ", value }));
		skillColltimeText.Text = string.Empty;
		SetJewelIconsVisible(false);
	}

	/// <summary>
	/// Resets both indices and unmarks every slot, the advanced one included.
	/// </summary>
	private void ClearSkillSelection()
	{
		selectedNormalSkillIdx = -1;
		selectedAwakenSkillIdx = -1;
		for (int i = 0; i < 2; i++)
		{
			normalSkillIcon[i].MarkSelect(false);
		}
		for (int i = 0; i < 3; i++)
		{
			awakenSkillIcon[i].MarkSelect(false);
		}
		advanceSKillIcon.MarkSelect(false);
	}

	private void SetJewelIconsVisible(bool visible)
	{
		foreach (NordaZa.Tuple<ItemIcon, ItemIcon> pair in jewelItemIcons)
		{
			pair.Item1.gameObject.SetActive(visible);
			pair.Item2.gameObject.SetActive(visible);
		}
	}
}
