/*
 * Shows the time left until the point market's daily, weekly and monthly refresh, and reports
 * whether a refresh is due. Each deadline is read from Game.pointMarketInfoList and compared with
 * TWNetwork.EstimatedCurrentServerTime. SetShow chooses the single label that receives text.
 * StartRemainTimer schedules three callbacks that run every second, and each callback writes its
 * countdown until its deadline passes, then cancels itself. NeedRefresh and CheckRefresh answer
 * from the same deadlines without touching any label.
 */
using UnityEngine;

public sealed class PointMarketTimer : MonoBehaviour
{
	private SpriteText m_remainTimeText_Daily;
    private SpriteText m_remainTimeText_Weekly;
    private SpriteText m_remainTimeText_Monthly;
    /// <summary>
    /// Text is written only while this is true and the matching label is set, but the callbacks
    /// keep running either way.
    /// </summary>
    private bool m_bShow = false;

    /// <summary>
    /// Whichever tag is chosen is passed as the first argument of the localized countdown text.
    /// </summary>
    private const string CanDoColorTag = "[#ffffff]";
    private const string CanNotColorTag = "[#ff0000]";

    private bool m_bRemainTime = true;


    public void SetShow(bool bShow, PointMarketUIItemList.Category category = PointMarketUIItemList.Category.NONE, SpriteText remainTimeText = null)
    {
        m_bShow = bShow;

        // All three labels are cleared first, so only the given category gets one. NONE, or any
        // other value, leaves every countdown without a label, and changing the category never
        // stops the callbacks.
        m_remainTimeText_Daily = null;
        m_remainTimeText_Weekly = null;
        m_remainTimeText_Monthly = null;

        switch (category)
        {
            case PointMarketUIItemList.Category.DAILY :
                m_remainTimeText_Daily = remainTimeText;
                break;
            case PointMarketUIItemList.Category.WEEKLY:
                m_remainTimeText_Weekly = remainTimeText;
                break;
            case PointMarketUIItemList.Category.MONTHLY:
                m_remainTimeText_Monthly = remainTimeText;
                break;
        }
    }

    public void StartRemainTimer()
    {
        VillageNotificationMarkCenter.Instance.SetMark( VillageNotificationMarkCenter.NotificationType.PointStore, 0);

        // Unity looks these methods up by string, so the names must match the private methods
        // exactly. The first run comes with no delay and then one follows every second. Calling
        // StartRemainTimer again while they are still running adds a second schedule of each.
        InvokeRepeating("UpdateRemainTimerPointMarget_Daily", 0.0f, 1.0f);
        InvokeRepeating("UpdateRemainTimerPointMarget_Weekly", 0.0f, 1.0f);
        InvokeRepeating("UpdateRemainTimerPointMarget_Monthly", 0.0f, 1.0f);
    }

    private void UpdateRemainTimerPointMarget_Daily()
    {
        // The deadline minus the estimated server time, cast to int, gives the seconds left.
        // TimeDealer's HMSToH, HMSToM and HMSToS then turn that into the hour, minute and second
        // fields of the text.
        int remainSec = (int)(Game.pointMarketInfoList.LastRefreshTimeDaily - TWNetwork.EstimatedCurrentServerTime);

        if (remainSec > 0)
        {
            int remainHour = TimeDealer.HMSToH(remainSec);
            int remainMinute = TimeDealer.HMSToM(remainSec);
            int remainSecond = TimeDealer.HMSToS(remainSec);

            if (m_remainTimeText_Daily != null && m_bShow)
            {
                // A minute value above 1 uses CanDoColorTag, and a value of 1 or less uses
                // CanNotColorTag.
                if (remainMinute > 1)
                {
                    Util.SetLocalize(m_remainTimeText_Daily, "PointMarketTimer_RemainTimeCount", CanDoColorTag, remainHour, remainMinute, remainSecond);
                }
                else
                {
                    Util.SetLocalize(m_remainTimeText_Daily, "PointMarketTimer_RemainTimeCount", CanNotColorTag, remainHour, remainMinute, remainSecond);
                }
            }
        }
        else
        {                   
            // At or past the deadline the label shows zeros in CanDoColorTag and this callback
            // cancels itself; StartRemainTimer schedules it again.
            if (m_remainTimeText_Daily != null && m_bShow )
            {
                Util.SetLocalize(m_remainTimeText_Daily, "PointMarketTimer_RemainTimeCount", CanDoColorTag, 0, 0, 0);
            }
            CancelInvoke("UpdateRemainTimerPointMarget_Daily");
        }
    }

    private void UpdateRemainTimerPointMarget_Weekly()
    {
        // Follows the same steps as the daily callback, using the weekly deadline and label.
        int remainSec = (int)(Game.pointMarketInfoList.LastRefreshTimeWeekly - TWNetwork.EstimatedCurrentServerTime);

        if (remainSec > 0)
        {
            int remainHour = TimeDealer.HMSToH(remainSec);
            int remainMinute = TimeDealer.HMSToM(remainSec);
            int remainSecond = TimeDealer.HMSToS(remainSec);

            if (m_remainTimeText_Weekly != null && m_bShow)
            {
                if (remainMinute > 1)
                {
                    Util.SetLocalize(m_remainTimeText_Weekly, "PointMarketTimer_RemainTimeCount", CanDoColorTag, remainHour, remainMinute, remainSecond);
                }
                else
                {
                    Util.SetLocalize(m_remainTimeText_Weekly, "PointMarketTimer_RemainTimeCount", CanNotColorTag, remainHour, remainMinute, remainSecond);
                }
            }
        }
        else
        {
            if ( m_remainTimeText_Weekly != null && m_bShow)
            {
                Util.SetLocalize(m_remainTimeText_Weekly,"PointMarketTimer_RemainTimeCount", CanDoColorTag, 0, 0, 0);
            }
            CancelInvoke("UpdateRemainTimerPointMarget_Weekly");
        }
    }

    private void UpdateRemainTimerPointMarget_Monthly()
    {
        // Follows the same steps as the daily callback, using the monthly deadline and label.
        int remainSec = (int)(Game.pointMarketInfoList.LastRefreshTimeMonthly - TWNetwork.EstimatedCurrentServerTime);

        if (remainSec > 0)
        {
            int remainHour = TimeDealer.HMSToH(remainSec);
            int remainMinute = TimeDealer.HMSToM(remainSec);
            int remainSecond = TimeDealer.HMSToS(remainSec);

            if (m_remainTimeText_Monthly != null && m_bShow)
            {
                if (remainMinute > 1)
                {
                    Util.SetLocalize(m_remainTimeText_Monthly, "PointMarketTimer_RemainTimeCount", CanDoColorTag, remainHour, remainMinute, remainSecond);
                }
                else
                {
                    Util.SetLocalize(m_remainTimeText_Monthly, "PointMarketTimer_RemainTimeCount", CanNotColorTag, remainHour, remainMinute, remainSecond);
                }
            }
        }
        else
        {
            if ( m_remainTimeText_Monthly != null && m_bShow )
            {
                Util.SetLocalize(m_remainTimeText_Monthly,"PointMarketTimer_RemainTimeCount", CanDoColorTag, 0, 0, 0);
            }
            CancelInvoke("UpdateRemainTimerPointMarget_Monthly");
        }        
    }

	// True when any of the shop refresh timers has run out.
    public bool NeedRefresh
    {
        get 
        {
            // With 120 seconds left on the daily deadline and -5 on the weekly one, the weekly
            // value fails the test and the result is true. Exactly zero counts as not due here,
            // whereas PointMarketInfoList.IsTimeToRefresh treats zero as due.
            long remainTime_daily = Game.pointMarketInfoList.LastRefreshTimeDaily - TWNetwork.EstimatedCurrentServerTime;
            long remainTime_weekly = Game.pointMarketInfoList.LastRefreshTimeWeekly - TWNetwork.EstimatedCurrentServerTime;
            long remainTime_monthly = Game.pointMarketInfoList.LastRefreshTimeMonthly - TWNetwork.EstimatedCurrentServerTime;

            if (remainTime_daily >= 0.0f && remainTime_monthly >= 0.0f && remainTime_weekly >= 0.0f)
            {
                return false;
            }

            return true;
        }
    }

    public bool CheckRefresh()
    {
        bool _bRefresh = false;
        if (NeedRefresh)
        {
            _bRefresh = true;
        }

        // An empty item list gives false even when a deadline has passed, so a due refresh is
        // reported only once goods are loaded.
        if (Game.pointMarketInfoList.GetItemCount() <= 0)
            return false;

       return _bRefresh;
    }
}
