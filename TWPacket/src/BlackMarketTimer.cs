/*
 * Counts down to the black market's next refresh from the estimated server time, redraws the
 * remaining time once a second into a text supplied by the caller, and reports when a refresh is
 * available. StartRemainTimer sets the village notification mark once and starts the repeating
 * update. Each update writes REMAINTIME and cancels its own repetition when the time has run out.
 * CheckRefresh only reads that flag, and nothing is drawn until SetShow has enabled display and
 * given a text.
 */
using System;
using UnityEngine;
using GarsaTo;


public sealed class BlackMarketTimer : MonoBehaviour
{
	private const String CanDoColorTag = "[#ffffff]";
	private const String CanNotColorTag = "[#ff0000]";
	
	private SpriteText m_remainTimeText;
	
	private bool m_bShow = false;
	
	//다음 리프레시를 위한 시간제한이 있는지...
	private bool m_bRemainTime = true;
	public bool REMAINTIME
	{
		get { return m_bRemainTime; }
		set { m_bRemainTime = value; }
	}
	
	public void SetShow(bool bShow, SpriteText remainTimeText)
	{
		m_bShow = bShow;
		m_remainTimeText = remainTimeText;
	}
	
	public void StartRemainTimer()
	{
		// A result of zero or below means the refresh time has already passed.
		Int64 tick = Game.balckMarketInfoList.nextRefreshTime - TWNetwork.EstimatedCurrentServerTime;
		if (tick <= 0)
		{
			// With time expired, the mark is set to 1 only from the black market tutorial's start
			// level upward; below that level no mark is set.
			if (UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket))
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.BlackMarket, 1);
		}
		else
			VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.BlackMarket, 0);
		
		// The update method is named by string here and in CancelInvoke, so renaming it silently
		// stops the countdown; a delay of 0 runs the first update at once.
		InvokeRepeating("UpdateRemainTimerBlackMarget", 0, 1.0f);
	}
	
	private void UpdateRemainTimerBlackMarget()
	{
		Int32 remainTime = (int)(Game.balckMarketInfoList.nextRefreshTime - TWNetwork.EstimatedCurrentServerTime);
		if (remainTime > 0)
		{
			int remainHour = TimeDealer.HMSToH(remainTime);
			int remainMin = TimeDealer.HMSToM(remainTime);
			int remainSec = TimeDealer.HMSToS(remainTime);
			
			if (m_remainTimeText != null && m_bShow)
			{
                // The white tag is used while the minute value is above 1, the red tag when it is
                // 0 or 1.
                if (remainMin > 1)
                {
                    Util.SetLocalize(m_remainTimeText, "BlackMarketTimer_RemainTimeCount", new object[] { CanDoColorTag, remainHour, remainMin, remainSec });
                }
                else
                {
                    Util.SetLocalize(m_remainTimeText, "BlackMarketTimer_RemainTimeCount", new object[] {CanNotColorTag, remainHour, remainMin, remainSec });
                }            		
			}
			REMAINTIME = true;
		}
		else
		{
			// Example: nextRefreshTime 500 and server time 500 give 0, so the text shows zeros,
			// REMAINTIME becomes false and the updates stop.
			if (m_remainTimeText != null && m_bShow)
				Util.SetLocalize(m_remainTimeText, "BlackMarketTimer_RemainTimeCount", new object[] { CanDoColorTag, 0, 0, 0 });
			
			REMAINTIME = false;
			CancelInvoke("UpdateRemainTimerBlackMarget");
		}
	}
			
	public bool CheckRefresh()
	{
		bool a_bExist = false;
		
		if (REMAINTIME == false)
		{
			a_bExist = true;
		}
		
		return a_bExist;
	}
}
