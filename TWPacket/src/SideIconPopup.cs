/// <summary>
/// Base for side icons whose button toggles a small animated popup. Subclasses call SetType from
/// UpdateState to register with VillageSideIconManager. A click passes the same tutorial and
/// sub-state guards as the other icons, plus a check that no popup state is open, then toggles the
/// popup through PopupOn. Opening plays the on animation, enables the popup's box colliders, and
/// asks the manager to close every other popup. Closing plays the off animation and disables those
/// colliders. OnEnable forces the popup hidden, so a re-enabled icon starts closed.
/// </summary>
public abstract class SideIconPopup : UnityEngine.MonoBehaviour, ISideIcon
{
	protected IconType _type;
	protected UnityEngine.Animation _popupAni;
	protected bool _isOpen;
	protected bool _isClipped;
	protected UIButton _button;
	private string _onAni;
	private string _offAni;
	private void OnEnable()
	{
		this.ForcedHide();
	}
	protected void SetType(IconType type)
	{
		this._type = type;
		VillageSideIconManager.Instance.AddSideIconPopup(this._type, this);
	}
	// Refreshes the icon from the player's current data; the base has nothing to refresh.
	public virtual void UpdateState()
	{
	}
	public virtual void UpdateClipped()
	{
		if (this._button == null)
		{
			return;
		}
		// _isClipped is cached for subclasses; NoticeSideIcon reads it after a click.
		this._isClipped = this._button.Clipped;
		if (this._button.Clipped)
		{
			// A clipped button deactivates the popup object and closes it.
			this._popupAni.gameObject.SetActive(false);
			this.HidePopup();
		}
	}
	public virtual void OnButtonClicked(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (TutorialManager.IsTutorialPlaying)
		{
			return;
		}
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVENT_DUNGEON) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_KINGS_AWAKEN))
		{
			return;
		}
		PopupState popupState = Game.SubGameStateOBJECT as PopupState;
		if (popupState != null && popupState.PopupOpened)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		if (!this._isOpen)
		{
			this.PopupOn(true);
			return;
		}
		this.PopupOn(false);
	}
	public virtual void PopupOn(bool isOn)
	{
		if (!isOn)
		{
			// Closing a popup that is already closed does nothing.
			if (this._isOpen)
			{
				this._isOpen = false;
				this._popupAni.Stop();
				this._popupAni.Play(this._offAni);
				this.ColliderActive(false);
			}
			return;
		}
		// Opening a popup that is already open does nothing, so the on animation is not replayed.
		if (this._isOpen)
		{
			return;
		}
		if (!this._popupAni.gameObject.activeSelf)
		{
			// Reactivates an inactive popup object and turns the Animation component off and back
			// on before playing.
			this._popupAni.gameObject.SetActive(true);
			this._popupAni.enabled = false;
			this._popupAni.enabled = true;
		}
		this._isOpen = true;
		this._popupAni.Stop();
		this._popupAni.Play(this._onAni);
		this.ColliderActive(true);
		// Other popups are closed after this one is marked open; its own type is excluded.
		VillageSideIconManager.Instance.ClosePopupsExcept(this._type);
	}
	public virtual void OpenPopup()
	{
		// Works through the manager's registered object for _type at index 0, which may not be
		// this instance.
		UnityEngine.GameObject iconObject = VillageSideIconManager.Instance.GetSideIconObject(this._type, 0);
		if (iconObject != null)
		{
			SideIconPopup component = iconObject.GetComponent<SideIconPopup>();
			if (component != null)
			{
				component.PopupOn(true);
			}
		}
	}
	public virtual void HidePopup()
	{
		UnityEngine.GameObject iconObject = VillageSideIconManager.Instance.GetSideIconObject(this._type, 0);
		if (iconObject != null)
		{
			SideIconPopup component = iconObject.GetComponent<SideIconPopup>();
			if (component != null)
			{
				component.PopupOn(false);
			}
			// This instance's colliders are disabled only when the manager returns an object.
			this.ColliderActive(false);
		}
	}
	private void ColliderActive(bool isActive)
	{
		if (this._popupAni == null)
		{
			// Looked up lazily, so a popup that has never been set up still finds its "Popup"
			// child here.
			this._popupAni = Util.GetChild<UnityEngine.Animation>(base.transform, "Popup");
		}
		UnityEngine.BoxCollider[] componentsInChildren = this._popupAni.GetComponentsInChildren<UnityEngine.BoxCollider>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].enabled = isActive;
		}
	}
	private void ForcedHide()
	{
		this._isOpen = false;
		// Before the animation is cached, only the open flag is reset.
		if (this._popupAni == null)
		{
			return;
		}
		UnityEngine.MeshRenderer[] componentsInChildren = this._popupAni.GetComponentsInChildren<UnityEngine.MeshRenderer>();
		if (componentsInChildren == null)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Renderers are switched off directly instead of playing the off animation, so hiding
			// takes effect immediately.
			componentsInChildren[i].enabled = false;
		}
		this.ColliderActive(false);
	}
}
