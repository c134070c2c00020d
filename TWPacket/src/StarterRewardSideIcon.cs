/// <summary>
/// Side icon for the starter reward: UpdateState wires the button. A released click plays the
/// button sound and pushes the starter package popup sub state, but only when no tutorial is
/// playing and neither the event dungeon nor the Kings Awaken sub state is stacked.
/// </summary>
public class StarterRewardSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	public void UpdateState()
	{
		this.type = IconType.StarterReward_Icon;
		UIButton button = base.transform.Find("Button").GetComponent<UIButton>();
		button.SetInputDelegate(new EZInputDelegate(this.OnButtonClicked));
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
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_STARTER_PACKAGE_POPUP);
	}
}
