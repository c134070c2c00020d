/*
 * Shows the world boss raid icon's countdown and opens the raid UI when it is tapped. UpdateState
 * binds the button and starts UpdateByTimer once per second unless it is already running; the
 * timer stops itself when remainTime goes negative. isTimerOn then lets a later UpdateState call
 * restart it. OnDestroy cancels the repeating call.
 */
using UnityEngine;

public sealed class WorldBossSideIcon : MonoBehaviour, ISideIcon
{
	private IconType type;
	
	public void UpdateState()
	{
		type = IconType.WorldBossRaid_Icon;
		UIButton btn = transform.Find("Button").GetComponent<UIButton>();
		
		btn.SetInputDelegate(OnButtonClicked);
		
		if(isTimerOn == true)
		{
			return;
		}

		CancelInvoke ("UpdateByTimer");
		InvokeRepeating ("UpdateByTimer", 0f, 1f);
		isTimerOn = true;
	}
	
	private void OnDestroy()
	{
		CancelInvoke ("UpdateByTimer");
	}
	
	private bool isTimerOn = false;
	private void UpdateByTimer()
	{
		SpriteText text = transform.Find ("Button/Text_Time").GetComponent<SpriteText> ();
		
		int elapsedMinute = (int)Game.bossRaid.remainTime;
		if(elapsedMinute >= 0)
		{
			// The value is truncated: at 600 or more the time is white, and below that it is red.
			string color = (elapsedMinute >= 600) ? "[#ffffff]" : "[#f00000]";
			text.Text = string.Format("{0}{1}", color, Game.bossRaid.remainTimeString);
		}
		else
		{
			CancelInvoke ("UpdateByTimer");
			isTimerOn = false;
		}
	}
	
	// Button Event
	public void OnButtonClicked (ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// Taps are ignored during tutorials and while a boss raid UI is already stacked.
		if(TutorialManager.IsTutorialPlaying)
		{
			return;
		}
		
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_REWARD_UI))
		{
			return;
		}

		
		Game.twSound.Play ("UI_Button_Choose");
		GameUI.Instance.WorldBossButton();
		VillageSideIconManager.Instance.CloseAllPopups ();
	}
}
