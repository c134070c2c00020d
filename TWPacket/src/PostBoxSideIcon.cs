/// <summary>
/// Mail side icon: UpdateState wires the button and localizes its label. A released click that
/// passes the tutorial and sub-state guards pushes the post popup sub state.
/// </summary>
public sealed class PostBoxSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	public void UpdateState()
	{
		this.type = IconType.PostBox_Icon;
		UIButton component = base.transform.Find("Button").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnButtonClicked));
		Util.SetLocalize(base.transform, "Button/Text_Post", "Common_Mail", new object[0]);
	}
	public void OnButtonClicked(ref POINTER_INFO info)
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
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		PopupState popupState = Game.SubGameStateOBJECT as PopupState;
		// The sound has already played, but no post popup is pushed while another popup state is
		// open.
		if (popupState != null && popupState.PopupOpened)
		{
			return;
		}
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POST_POPUP);
	}
}
