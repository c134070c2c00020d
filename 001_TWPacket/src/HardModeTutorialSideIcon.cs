/// <summary>
/// Shortcut to the hard-mode tutorial quest. The manager's fnt() call runs whether or not that
/// quest exists.
/// </summary>
public sealed class HardModeTutorialSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	public void UpdateState()
	{
		this.type = IconType.HardModeTutorial;
		UIButton component = base.transform.Find("Button").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnButtonClicked));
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
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.EVENT_DUNGEON) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.KINGS_AWAKEN))
		{
			return;
		}
		Game.twSound.kgp("UI_Button_Choose", false, 1f, 1f);
		if (TutorialManager.IsExistQuest(TutorialManager.TutorialType.HardMode))
		{
			// The quest must be selected first so that the following writes go to the hard-mode
			// quest and not to whichever quest was current.
			TutorialManager.SetQuest(TutorialManager.TutorialType.HardMode);
			TutorialManager.CurrentQuest.qru = 2;
			TutorialManager.CurrentQuest.__ndbc1b4c900ffe48d575b5da5(-1);
		}
		VillageSideIconManager.qjx.fnt();
	}
}
