/*
 * A side icon that shows a count badge and a countdown to ThreeDaysBonusPopupState.OPEN_TIME;
 * tapping it pushes the three-days bonus popup state. UpdateState refreshes the badge and starts a
 * timer that ticks once per second, and isTimerOn makes sure repeated calls start only one timer.
 * Once the countdown goes below zero, the timer cancels itself and reports status 0 for
 * InvitePopup to the village side icon manager.
 */
using UnityEngine;

public class ThreeDaysRewardSideIcon:MonoBehaviour, ISideIcon
{
    IconType type;
    bool isTimerOn = false;
    public int count = 0;

	public void UpdateState()
    {
        type = IconType.InvitePopup;

        UIButton button = transform.Find("Button").GetComponent<UIButton>();
        button.SetInputDelegate(OnButtonClicked);

        GameObject count_frame = transform.Find("Button/Count_Frame").gameObject;
        // The badge is hidden when count is 0 or less.
        count_frame.SetActive(count > 0);

        SpriteText count_number = count_frame.transform.Find("Count_Number").GetComponent<SpriteText>();
        // Counts above 99 show an ellipsis, so 100 shows "..." while 99 shows "99".
        count_number.Text = (count > 99)? "..." : count.ToString();

        if (isTimerOn == false)
        {
            // A delay of 0 runs the first tick right away, then once every 1.0 seconds.
            this.InvokeRepeating("UpdateByTimer", 0f, 1.0f);
            isTimerOn = true;
        }
    }

    void UpdateByTimer()
    {
        SpriteText time = transform.Find("Button/Text_Time").GetComponent<SpriteText>();
        int remain = (int)(ThreeDaysBonusPopupState.OPEN_TIME - TWNetwork.LocalServerTimeWithTimeZone);
        if (remain >= 0)
        {
            // A remainder above 86400 (60*60*24) uses the Common_PreLeft format; anything at or
            // below that shows the bare time string.
            if(remain > (60 * 60 * 24))
            {
                Util.SetLocalize(time, "Common_PreLeft", Util.GetTimeString(remain));
            }
            else
            {
                Util.SetLocalizeText(time, Util.GetTimeString(remain));
            }
        }
        else
        {
            // Reached only when remain is negative; a remainder of exactly 0 is still displayed.
            // Resetting isTimerOn lets a later UpdateState start the timer again.
            this.CancelInvoke("UpdateByTimer");
            isTimerOn = false;
            VillageSideIconManager.Instance.UpdateSideIconStatus(IconType.InvitePopup, 0);
        }
    }

    public void OnButtonClicked(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Village에서만 터치 가능
        if (TutorialManager.IsTutorialPlaying == true)
            return;
        else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVENT_BATTLE) == true ||
            Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DEFENSE_EVENT_BATTLE) == true) // 이벤트 던전
            return;

        Game.twSound.SE_Play("UI_Button_Choose", false);

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP);
    }
}
