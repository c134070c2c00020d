/// <summary>
/// Popup holding notice, guide and cafe buttons. The cafe button can be removed depending on
/// TWServerManager.IsChina.
/// </summary>
public sealed class NoticeSideIcon : SideIconPopup
{
	private UIButton _noticeButton;
	private UIButton _guideButton;
	private UIButton _cafeButton;
	private UnityEngine.Transform _newSBMark;
	/// <summary>
	/// Set only through SetCount and read only when the popup opens, to decide whether the new mark
	/// shows.
	/// </summary>
	private int _newNoticeCount;
	private PackedSprite bg;
	private float width_withCafe = 460f;
	private float width_noCafe = 350f;
	private UnityEngine.Vector3 loc_noCafe = new UnityEngine.Vector3(-60f, 0f, 0f);
	public override void UpdateState()
	{
		base.UpdateState();
		// Registers this popup with VillageSideIconManager under Notice_Icon; OpenPopup and
		// HidePopup find it through that entry.
		this.SetType(IconType.Notice_Icon);
		Util.SetLocalize(base.transform, "Button/Text_Notice", "NoticeSideIcon_Announcement", new object[0]);
		this._noticeButton = Util.GetChild<UIButton>(base.transform, "Popup/01notice");
		// Each child lookup is null-checked, so a button missing from the prefab is skipped rather
		// than wired.
		if (this._noticeButton != null)
		{
			this._noticeButton.SetInputDelegate(new EZInputDelegate(this.OnInputDelegate_ShowNotice));
			this._noticeButton.Text = LocalizedText.GetText("NoticeSideIcon_NoticeTitle", new object[0]);
		}
		this._guideButton = Util.GetChild<UIButton>(base.transform, "Popup/02Guide");
		if (this._guideButton != null)
		{
			this._guideButton.SetInputDelegate(new EZInputDelegate(this.OnInputDelegate_ShowHelp));
			this._guideButton.Text = LocalizedText.GetText("NoticeSideIcon_Guide", new object[0]);
		}
		this._cafeButton = Util.GetChild<UIButton>(base.transform, "Popup/03Cafe");
		if (this._cafeButton != null)
		{
			this.bg = Util.GetChild<PackedSprite>(base.transform, "Popup/Frame");
			// With the cafe button, the frame is 460 wide at the origin. Without it, the frame is
			// 350 wide and shifted -60 on x. In both cases bg.Final() runs after width and position
			// are set.
			if (!TWServerManager.IsChina)
			{
				this._cafeButton.SetInputDelegate(new EZInputDelegate(this.OnInputDelegate_VisitCafe));
				this._cafeButton.Text = LocalizedText.GetText("NoticeSideIcon_Cafe", new object[0]);
				this.bg.width = this.width_withCafe;
				this.bg.transform.localPosition = UnityEngine.Vector3.zero;
			}
			else
			{
				this._cafeButton.gameObject.SetActive(false);
				this.bg.width = this.width_noCafe;
				this.bg.transform.localPosition = this.loc_noCafe;
			}
			this.bg.Final();
		}
		this._newSBMark = Util.GetChild<UnityEngine.Transform>(base.transform, "Popup/01notice/Notice_New_Icon");
		if (this._newSBMark != null)
		{
			// The new mark starts hidden; NewMark shows it when the popup opens.
			this._newSBMark.gameObject.SetActive(false);
		}
	}
	public override void OnButtonClicked(ref POINTER_INFO info)
	{
		// The base call runs first and may toggle the popup, so _isOpen below already holds the
		// new state.
		base.OnButtonClicked(ref info);
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (this._isOpen && this._isClipped)
		{
			// A freshly opened popup whose button is clipped is scrolled into view by the manager.
			VillageSideIconManager.Instance.ScrollTo(IconType.Notice_Icon, true);
		}
	}
	public void SetCount(int cnt)
	{
		// Does not touch the mark itself; a new count takes effect on the next PopupOn(true).
		this._newNoticeCount = cnt;
	}
	public void OnInputDelegate_ShowNotice(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// Clears the notice notification mark before the notice is shown.
		VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Notice, 0);
		MercuryManager.OnForcedShowNotice();
	}
	public void OnInputDelegate_ShowHelp(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		HelpPopupState.OpenHelpUI(HelpPopupState.MenuIndex.All);
	}
	private void NewMark(bool isOn)
	{
		// Looked up lazily, because NewMark can run before UpdateState has cached the mark.
		if (this._newSBMark == null)
		{
			this._newSBMark = Util.GetChild<UnityEngine.Transform>(base.transform, "Popup/01notice/Notice_New_Icon");
		}
		if (isOn)
		{
			// Opening shows the mark only for a positive count: 3 shows it, 0 hides it. Closing
			// always hides it.
			if (this._newNoticeCount > 0)
			{
				this._newSBMark.gameObject.SetActive(true);
				return;
			}
			this._newSBMark.gameObject.SetActive(false);
			return;
		}
		else
		{
			this._newSBMark.gameObject.SetActive(false);
		}
	}
	public override void PopupOn(bool isOn)
	{
		// The mark is set before the base plays the open or close animation.
		this.NewMark(isOn);
		base.PopupOn(isOn);
	}
	public override void HidePopup()
	{
		// Adds nothing to the base behavior.
		base.HidePopup();
	}
	public void OnInputDelegate_VisitCafe(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// The link depends on the current server type: one for the Korea locale, one for Japan,
		// and a default for every other server.
		if (TWServerManager.GetCurrentServerType().Equals(TWServerManager.GetLocaleKorea()))
		{
			UnityEngine.Application.OpenURL("http://community.example/game-cafe");
		}
		else if (TWServerManager.GetCurrentServerType().Equals(TWServerManager.GetLocaleJapan()))
		{
			UnityEngine.Application.OpenURL("https://social.example/publisher-jp");
		}
		else
		{
			UnityEngine.Application.OpenURL("https://social.example/game-page");
		}
		// All side popups close after the link is opened.
		VillageSideIconManager.Instance.CloseAllPopups();
	}
}
