/// <summary>
/// Shows the gold booster multiplier and its remaining time on a village side icon, and redraws
/// them once a second while the booster lasts. UpdateState wires the button, draws once, then
/// starts a repeating UpdateByTimer; isTimerOn keeps repeated UpdateState calls from stacking
/// timers. Each tick redraws through SetData, and once the remaining time drops below zero the
/// timer stops and the GoldBooster notification mark is cleared. While event 1 in eventDic is
/// running, its reward ratio replaces the shown multiplier.
/// </summary>
public sealed class GoldBoosterSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	private bool isTimerOn;
	private SpriteText txtRatio;
	private SpriteText txtTime;
	public void UpdateState()
	{
		this.type = IconType.GoldBooster_Icon;
		UIButton component = base.transform.Find("Button").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnButtonClicked));
		this.SetData();
		if (this.isTimerOn)
		{
			return;
		}
		// A zero delay runs the first tick at once, then every second.
		base.InvokeRepeating("UpdateByTimer", 0f, 1f);
		this.isTimerOn = true;
	}
	private void UpdateByTimer()
	{
		this.SetData();
		// The remaining seconds are truncated to int, and the timer stops only once they are
		// negative, so a remaining value of 0 still gets one more tick.
		int num = (int)(UserStat.MyStat.BoosterGoldFinishTime - TWNetwork.EstimatedCurrentServerTime);
		if (num >= 0)
		{
			return;
		}
		base.CancelInvoke("UpdateByTimer");
		this.isTimerOn = false;
		VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.GoldBooster, 0);
	}
	private void SetData()
	{
		float boosterGoldRatio = UserStat.MyStat.BoosterGoldRatio;
		int num = (int)(UserStat.MyStat.BoosterGoldFinishTime - TWNetwork.EstimatedCurrentServerTime);
		EventInstance eventInstance = null;
		if (UserStat.MyStat.eventDic.ContainsKey(1))
		{
			eventInstance = UserStat.MyStat.eventDic[1];
		}
		if (this.txtRatio == null)
		{
			this.txtRatio = base.transform.Find("Button/Text_Ratio").GetComponent<SpriteText>();
		}
		if (this.txtTime == null)
		{
			this.txtTime = base.transform.Find("Button/Text_Time").GetComponent<SpriteText>();
		}
		// The event counts only while the server time lies inside its window, with both ends
		// included.
		if (eventInstance != null && eventInstance.dateEnd >= TWNetwork.EstimatedCurrentServerTime && eventInstance.dateStart <= TWNetwork.EstimatedCurrentServerTime)
		{
			// reward_ratio is scaled by 10 to match BoosterGoldRatio's units. For example, a
			// reward_ratio of 3 gives 30, which is shown as X3.
			boosterGoldRatio = (float)eventInstance.reward_ratio * 10f;
			// The event's end time drives the countdown only when its scaled ratio differs from
			// the player's own booster ratio.
			if ((float)eventInstance.reward_ratio * 10f != UserStat.MyStat.BoosterGoldRatio)
			{
				num = (int)(eventInstance.dateEnd - TWNetwork.EstimatedCurrentServerTime);
			}
		}
		// One decimal at most is shown: 15 gives X1.5 and 20 gives X2.
		this.txtRatio.Text = string.Format("X{0:0.#}", boosterGoldRatio / 10f);
		// With negative time the ratio is still updated, but the time text keeps its last value.
		if (num < 0)
		{
			return;
		}
		int hours = TimeDealer.HMSToH(num);
		int minutes = TimeDealer.HMSToM(num);
		int seconds = TimeDealer.HMSToS(num);
		SpriteText timeText = this.txtTime;
		string format = "{0}{1:00}:{2:00}:{3:00}";
		object[] array = new object[4];
		// Under 600 seconds the time is prefixed with a red color tag, otherwise with a white one.
		array[0] = ((num < 600) ? "[#f00000]" : "[#ffffff]");
		array[1] = hours;
		array[2] = minutes;
		array[3] = seconds;
		timeText.Text = string.Format(format, array);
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
		VillageSideIconManager.Instance.CloseAllPopups();
	}
}
