/// <summary>
/// Shortcut to the point-market tutorial quest. The manager's fnt() call runs whether or not that
/// quest exists.
/// </summary>
public sealed class PointmarketTutorialSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	public void UpdateState()
	{
		this.type = IconType.PointmarketTutorial;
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
		if (TutorialManager.IsExistQuest(TutorialManager.TutorialType.PointMarket))
		{
			// The quest must be selected first so that the following writes go to the point-market
			// quest.
			TutorialManager.SetQuest(TutorialManager.TutorialType.PointMarket);
			TutorialManager.CurrentQuest.qru = 2;
			TutorialManager.CurrentQuest.__ndbc1b4c900ffe48d575b5da5(-1);
		}
		VillageSideIconManager.qjx.fnt();
	}
}
