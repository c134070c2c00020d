/*
 * Shows the experience booster's multiplier and remaining time on a side icon, and opens the
 * booster popup when tapped. UpdateState binds the button, refreshes both labels through SetData,
 * and starts a once-per-second UpdateByTimer repeat unless one is already running. UpdateByTimer
 * refreshes the labels and, once the booster's finish time has passed, stops the repeat and sets
 * the booster mark to 0. While event 2 in the user's event table is running, it overrides the
 * shown ratio, and it overrides the shown time as well when its ratio differs from the booster's.
 */
using UnityEngine;

public sealed class ExpBoosterSideIcon : MonoBehaviour, ISideIcon
{	
	IconType type;
    /// <summary>
    /// Keeps a second UpdateState call from stacking another InvokeRepeating; it is cleared when
    /// the timer stops itself.
    /// </summary>
    bool isTimerOn;
    SpriteText txtRatio;
    SpriteText txtTime;

    public void UpdateState()
    {	
        type = IconType.ExpBooster_Icon;
		
        UIButton button;
        button = transform.Find("Button").GetComponent<UIButton>();
        button.SetInputDelegate(OnButtonClicked);

        SetData();

        if (isTimerOn == false)
        {
            InvokeRepeating("UpdateByTimer", 0f, 1f);
            isTimerOn = true;
        }
    }

    void UpdateByTimer()
    {
        SetData();

        // Seconds left on the booster itself, in server time. For example, finish 1000 and now
        // 1003 gives -3, which stops the timer; exactly 0 does not stop it.
        int nRemainTime = (int)(UserStat.MyStat.BoosterExperienceFinishTime - TWNetwork.EstimatedCurrentServerTime);
        if(nRemainTime < 0)
        {
            CancelInvoke("UpdateByTimer");
            isTimerOn = false;

            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.ExpBooster, 0);
        }
    }

    void SetData()
    {
        // The ratio is kept in tenths, so 15 shows as X1.5 and 20 as X2.
        float fRatio = UserStat.MyStat.BoosterExperienceRatio;
        int nRemainTime = (int)(UserStat.MyStat.BoosterExperienceFinishTime - TWNetwork.EstimatedCurrentServerTime);

        EventInstance eventInstance = null;
        if (UserStat.MyStat.eventDic.ContainsKey(2) == true)
            eventInstance = UserStat.MyStat.eventDic[2];

        // Both labels are looked up once and then reused on later ticks.
        if (txtRatio == null)
            txtRatio = transform.Find("Button/Text_Ratio").GetComponent<SpriteText>();
        if (txtTime == null)
            txtTime = transform.Find("Button/Text_Time").GetComponent<SpriteText>();

        // The event counts only while now is between its start and end, both ends included. Its
        // reward_ratio is multiplied by 10 to match the tenths scale, so 1.5 shows as X1.5.
        if (eventInstance != null && eventInstance.dateEnd >= TWNetwork.EstimatedCurrentServerTime
            && eventInstance.dateStart <= TWNetwork.EstimatedCurrentServerTime)
        {
            //이벤트가 있으면 기간과 증가율 표시 
            fRatio = eventInstance.reward_ratio * 10f;

            // The countdown switches to the event's end only when the event ratio differs from the
            // stored booster ratio.
            if(eventInstance.reward_ratio * 10f != UserStat.MyStat.BoosterExperienceRatio)
                nRemainTime = (int)(eventInstance.dateEnd - TWNetwork.EstimatedCurrentServerTime);

        }
        
        txtRatio.Text = string.Format("X{0:0.#}", fRatio / 10f); //배율

        // A negative remainder leaves the previous time text unchanged.
        if(nRemainTime >= 0)
        {
            int hours = TimeDealer.HMSToH(nRemainTime);
            int minutes = TimeDealer.HMSToM(nRemainTime);
            int seconds = TimeDealer.HMSToS(nRemainTime);

            string fontColor;
            // With fewer than 600 seconds left, the time gets a red colour tag; otherwise it gets
            // a white one.
            if (nRemainTime < 600)
                fontColor = "[#f00000]";
            else
                fontColor = "[#ffffff]";

            txtTime.Text = string.Format("{0}{1:00}:{2:00}:{3:00}", fontColor, hours, minutes, seconds);
        }
    }

    public void OnButtonClicked(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (TutorialManager.IsTutorialPlaying)
            return;

        if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SCENE_LOADING) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SEASON_CROSS_FADE_OUT) ) 
            return;

        Game.twSound.SE_Play("UI_Button_Choose", false);
        VillageSideIconManager.Instance.OpenPopup(VillageSideIconManager.PopupScene.EXP_BOOSTER);
    }
    
}
