/*
 * Runs a popup that asks a guest player to log in to the hub, with three info buttons whose guide
 * text rotates. The setup override wires the Ok, Cancel and three middle buttons, and SetInit
 * starts the rotation. The bool overload of OnClickButton advances the highlight through UnSelect,
 * swaps the texts in ChangeText and re-arms itself every 3 seconds via CallBackOnClickCommon. A
 * tap on a middle button clears every highlight and moves straight to the tapped one; all of these
 * share m_iButtonIndex, kept in 0..2.
 */
using UnityEngine;

public class HubGTPAlertPopupState : PopupState
{
	/// <summary>
	/// Index into m_goButton of the highlighted button, kept in 0..2; ChangeText also appends it to
	/// the text keys.
	/// </summary>
	private int m_iButtonIndex;

	private Transform[] m_goButton;

	private SpriteText m_stGuideTitle;

	private SpriteText m_stGuideText;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		m_bWillClosed = true;
		UIButton uIButton = base.contents.transform.Find("03Button/Button_Ok").gameObject.GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnClickLogin);
		UIButton uIButton2 = base.contents.transform.Find("03Button/Button_Cancel").gameObject.GetComponent<UIButton>();
		uIButton2.SetInputDelegate(OnClickCancle);
		m_goButton = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// Each slot is the parent Button01..Button03; its clickable UIButton is a child with
			// the same name, and its _Arrow and _Select children are looked up the same way later.
			m_goButton[i] = base.contents.transform.Find("02Middle/Button0" + (i + 1));
			string name = m_goButton[i].name;
			UIButton uIButton3 = m_goButton[i].Find(name).GetComponent<UIButton>();
			uIButton3.SetInputDelegate(OnClickButton);
		}
		m_stGuideTitle = base.contents.transform.Find("02Middle/01EventTitle_Text").gameObject.GetComponent<SpriteText>();
		m_stGuideText = base.contents.transform.Find("02Middle/01EventInfo_Text").gameObject.GetComponent<SpriteText>();
		Util.SetLocalizeText(m_stGuideTitle, "HubGTPAlertPopupState_Reward04");
		Util.SetLocalizeText(m_stGuideText, "HubGTPAlertPopupState_RewardInviteFriend");
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		Util.SetLocalize(base.contents.transform, "03Button/Button_Ok_Text", "Common_Login", new object[0]);
		Util.SetLocalize(base.contents.transform, "03Button/Button_Cancel_Text", "Common_Cancel", new object[0]);
		Util.SetLocalize(base.contents.transform, "01Top/Title_Text", "HubGTPAlertPopupState_JoinHub", new object[0]);
		Util.SetLocalize(base.contents.transform, "02Middle/00Hub_Info Text", "HubGTPAlertPopupState_NeedHubLogin", new object[0]);
		Util.SetLocalize(base.contents.transform, "02Middle/Button01/Button01_Text", "HubGTPAlertPopupState_DataSafety", new object[0]);
		Util.SetLocalize(base.contents.transform, "02Middle/Button02/Button02_Text", "HubGTPAlertPopupState_SocialService", new object[0]);
		Util.SetLocalize(base.contents.transform, "02Middle/Button03/Button03_Text", "HubGTPAlertPopupState_JoinGift", new object[0]);
	}

	public override void OnDestroyPopup()
	{
		for (int i = 0; i < 3; i++)
		{
			string name = m_goButton[i].name;
			UIButton uIButton = m_goButton[i].Find(name).GetComponent<UIButton>();
			uIButton.RemoveInputDelegate(OnClickButton);
		}
		m_goButton = null;
		m_stGuideTitle = null;
		m_stGuideText = null;
	}

	/// <summary>
	/// Clears both guide texts and hides the arrow and select renderers of all three buttons; a
	/// call with no arguments binds here, not to the bool overload.
	/// </summary>
	private void OnClickButton()
	{
		Util.SetLocalizeText(m_stGuideTitle, string.Empty);
		Util.SetLocalizeText(m_stGuideText, string.Empty);
		for (int i = 0; i < 3; i++)
		{
			string name = m_goButton[i].name;
			MeshRenderer component = m_goButton[i].Find(name + "_Arrow").GetComponent<MeshRenderer>();
			component.enabled = false;
			MeshRenderer component2 = m_goButton[i].Find(name + "_Select").GetComponent<MeshRenderer>();
			component2.enabled = false;
		}
	}

	private void OnClickButton(bool bIntval = true)
	{
		UnSelect();
		ChangeText();
		if (bIntval)
		{
			// The delayed callback calls this overload again with true, so one call with true
			// keeps the highlight rotating every 3 seconds while contents exists; taps pass false
			// and schedule nothing extra.
			GameUI.Instance.DelayedAction(CallBackOnClickCommon, 3f);
		}
	}

	private void ChangeText()
	{
		Util.SetLocalizeText(m_stGuideTitle, "HubGTPAlertPopupStat_Benefit_" + m_iButtonIndex);
		Util.SetLocalizeText(m_stGuideText, "HubGTPAlertPopupStat_HubGuide_" + m_iButtonIndex);
	}

	private void UnSelect()
	{
		string name = m_goButton[m_iButtonIndex].name;
		MeshRenderer component = m_goButton[m_iButtonIndex].Find(name + "_Arrow").GetComponent<MeshRenderer>();
		component.enabled = false;
		MeshRenderer component2 = m_goButton[m_iButtonIndex].Find(name + "_Select").GetComponent<MeshRenderer>();
		component2.enabled = false;
		// Wraps after the last button: index 2 becomes 0.
		if (++m_iButtonIndex >= 3)
		{
			m_iButtonIndex = 0;
		}
		name = m_goButton[m_iButtonIndex].name;
		component = m_goButton[m_iButtonIndex].Find(name + "_Arrow").GetComponent<MeshRenderer>();
		component.enabled = true;
		component2 = m_goButton[m_iButtonIndex].Find(name + "_Select").GetComponent<MeshRenderer>();
		component2.enabled = true;
	}

	public void SetInit()
	{
		contents.gameObject.SetActive(true);
		// Starting at 2 makes the following advance wrap to 0, so Button01 and the _0 text keys
		// show first.
		m_iButtonIndex = 2;
		OnClickButton();
		OnClickButton(true);
	}

	private void OnClickButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		OnClickButton();
		UIButton uIButton = ptr.targetObj as UIButton;
		// The button is named like its parent, e.g. "Button02": Substring(7) gives "2", so the
		// index becomes 1, then 0 after the decrement below, and OnClickButton(false) advances it
		// back to 1 to highlight the tapped button. For Button01 the decrement gives -1, which
		// wraps to 2 and advances to 0.
		m_iButtonIndex = int.Parse(uIButton.name.Substring(7)) - 1;
		if (--m_iButtonIndex < 0)
		{
			m_iButtonIndex = 2;
		}
		OnClickButton(false);
	}

	private void OnClickLogin(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Requests a guest UID through the hub manager before closing the popup.
		HubManager.GuestAcquireUID();
		Game.PopSubGameState(false);
	}

	private void OnClickCancle(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.PopSubGameState(false);
	}

	private void CallBackOnClickCommon()
	{
		if (null != contents)
		{
			OnClickButton(true);
		}
	}
}
