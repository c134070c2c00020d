/// <summary>
/// Side icon that restarts the point market tutorial quest. A released click counts only when no
/// tutorial is playing and neither the event dungeon nor the Kings Awaken sub state is stacked. It
/// then sets the PointMarket quest, moves it to process step 2, runs that step, and closes all side
/// popups.
/// </summary>
public sealed class PointmarketTutorialSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	public void UpdateState()
	{
		this.type = IconType.Tutotiral_PM_Icon;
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
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVENT_DUNGEON) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_KINGS_AWAKEN))
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// When no PointMarket quest exists, the click only plays the sound and closes popups.
		if (TutorialManager.IsExistQuest(TutorialManager.TutorialType.PointMarket))
		{
			TutorialManager.SetQuest(TutorialManager.TutorialType.PointMarket);
			TutorialManager.CurrentQuest.CurProcessNum = 2;
			TutorialManager.CurrentQuest.CheckNowStateAndProcess(-1);
		}
		VillageSideIconManager.Instance.CloseAllPopups();
	}
}
