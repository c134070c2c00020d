/*
 * Shows one boss in the boss raid list: its name, high score, image, whether it can be entered,
 * and a countdown. Start finds the child parts, localizes the fixed labels, hides the cheat button
 * and wires the buttons; Init stores the BossRaidItem and fills the row. UpdateUI, UpdateDay and
 * UpdateTimer each redraw part of the row from that item and Game.bossRaid.weekDay, and need Start
 * to have run first. Both enter buttons open the raid popup, while the boss frame opens the boss
 * info sub-state.
 */
using UnityEngine;
using System;

using GarsaTo;

using static BossRaidInfo;

public class BossRaidBossListItemContainer : UIListItemContainer 
{
	private UIButton frameBtn = null;
	private UIButton playBtn = null;
	private UIButton cantPlayBtn = null;
	private MeshRenderer[] m_BossImgs = null;

	private SpriteText txtName = null;
	private SpriteText txtPoint = null;
	private SpriteText txtTimer = null;
	private GameObject objTimeTxt = null;
	private GameObject objTime2Txt = null;
	
	private BossRaidItem targetItem = null;

	public BossRaidBossListItemContainer() : base()
	{
		
	}
	
	/// <summary>
	/// Every child lookup that Init and UpdateUI use happens here; Init runs it when it comes first.
	/// </summary>
	override public void Start()
	{
		base.Start();
		
		Util.SetLocalize(transform, "03TextInfo/Text_BestScore", "Common_HighScore", new object[0]);
		Util.SetLocalize(transform, "04Button/Button_On/Text_title", "Common_Enter", new object[0]);
		Util.SetLocalize(transform, "04Button/Button_Off/Text_title", "Common_NotEnter", new object[0]);
		
		txtName = transform.Find("01Title/Text_title").GetComponent<SpriteText>();
		txtPoint = transform.Find("03TextInfo/Score").GetComponent<SpriteText>();
		txtTimer = transform.Find("03TextInfo/Time").GetComponent<SpriteText>();
		objTimeTxt = transform.Find("03TextInfo/Text_Time").gameObject;
		objTime2Txt = transform.Find("03TextInfo/Text_TimeLeft").gameObject;
		
		playBtn = transform.Find("04Button/Button_On").GetComponent<UIButton>();
		cantPlayBtn = transform.Find("04Button/Button_Off").GetComponent<UIButton>();
		frameBtn = transform.Find("02BossImage/Frame").GetComponent<UIButton>();
		
		frameBtn.SetInputDelegate(OnClickBossBtn);
		

			
		Util.SetLocalize(transform, "03TextInfo/Text_Time", "BossRaidBossListItemContainer_RemainTime", new object[0]);
		Util.SetLocalize(transform, "03TextInfo/Text_TimeLeft", "BossRaidBossListItemContainer_Wating", new object[0]);

		
		GameObject cheatBtn = transform.Find("09CheatBtn").gameObject;
		
		if(cheatBtn.active)
		{
			cheatBtn.SetActive(false);
		}
		
		// Every renderer under Images is kept, and UpdateUI later shows just the one whose name
		// matches the boss number.
		m_BossImgs = transform.Find("02BossImage/Images").gameObject.GetComponentsInChildren<MeshRenderer>();
		
		playBtn.SetInputDelegate(OnClickPlay);
		cantPlayBtn.SetInputDelegate(OnClickPlay);

		// When Unity calls Start before Init, targetItem is still null and UpdateUI draws nothing.
		UpdateUI();
	}

	public override void OnDestroy()
	{
		txtName = null;
		txtPoint = null;
		txtTimer = null;
		
		for(int i = 0; i < m_BossImgs.Length; ++i)
		{
			m_BossImgs[i] = null;
		}
		
		playBtn = null;
		cantPlayBtn = null;
		frameBtn = null;

		targetItem = null;
		
		base.OnDestroy();
	}
	
	public void Init(BossRaidItem item)
	{
		this.targetItem = item;
		if(txtName == null)
		{
			Start();
		}
		
		// The name comes from the unit with the boss's ID, not from the raid item.
		Unit unit = UnitSys.GetUnit(item.bossID);
		
		txtName.Text = unit.name;
		
		UpdateUI();
		UpdateDay();
	}

	public void UpdateUI()
	{
		if(targetItem == null) return;
		
		txtPoint.Text = LocalizedText.GetText("Common_ScoreFormat", targetItem.highScore);
		
		for(int i = 0; i < m_BossImgs.Length; ++i)
		{
			// Names are compared as strings, so bossNo 3 enables only the renderer on an object
			// named "3" and disables and hides all others.
			if( m_BossImgs[i].name.CompareTo(targetItem.bossNo.ToString()) == 0)
			{
				m_BossImgs[i].enabled = true;
				m_BossImgs[i].gameObject.SetActive(true);
			}
			else
			{
				m_BossImgs[i].enabled = false;
				m_BossImgs[i].gameObject.SetActive(false);
			}
		}
		
		// Only the cpu state shows the enabled button; either button goes to OnClickPlay, so the
		// popup opens in both cases.
		if( targetItem.GetState() == BossRaidItem.PlayableState.cpu)
		{
			playBtn.gameObject.SetActive(true);
			cantPlayBtn.gameObject.SetActive(false);
		}
		else
		{
			playBtn.gameObject.SetActive(false);
			cantPlayBtn.gameObject.SetActive(true);
		}
		
	}
	
	public void UpdateDay()
	{
		// The boss whose number equals today's weekDay shows the remaining-time label; every other
		// boss shows the waiting label.
		if(targetItem.bossNo == Game.bossRaid.weekDay)
		{
			objTimeTxt.SetActive(true);
			objTime2Txt.SetActive(false);
		}
		else
		{
			objTimeTxt.SetActive(false);
			objTime2Txt.SetActive(true);
		}
	}
	
	public void UpdateTimer()
	{
		int openTime= 0;
		
		// Before Start has found the labels there is nothing to write to.
		if(txtTimer == null) return;
		
		switch((WEEK_INDEX)Game.bossRaid.weekDay)
		{
		case WEEK_INDEX.monday:
		case WEEK_INDEX.tuesday:
		case WEEK_INDEX.wednesday:
		case WEEK_INDEX.thursday:
		case WEEK_INDEX.friday:
		case WEEK_INDEX.saturday:
			if(targetItem.bossNo > Game.bossRaid.weekDay)
			{
				// A later boss adds the whole days in between, for example bossNo 4 on weekDay 1
				// adds (4-1-1) days, 172800 seconds.
				openTime = (targetItem.bossNo - Game.bossRaid.weekDay -1)* 60 * 60 * 24; 
			}
			else if(targetItem.bossNo < Game.bossRaid.weekDay)
			{
				// An earlier boss adds (5 - weekDay) days, for example 1 day on weekDay 4; a boss
				// equal to weekDay adds nothing.
				openTime = (5 - Game.bossRaid.weekDay) * 60 * 60 * 24; 
			}
			break;
		case WEEK_INDEX.sunday:
			openTime = 0;
			break;
		}
		
		// The total is the seconds left in the current server day plus openTime.
		TimeSpan ts = TimeSpan.FromSeconds( Util.GetCurrentDayRemainSec( TWNetwork.LocalServerTimeWithTimeZone ) + openTime);

		// Days are folded into the hour field, so 1 day 6 hours reads 30:00:00 instead of
		// wrapping.
		txtTimer.Text = 
			string.Format("{0:00}:{1:00}:{2:00}", 
		              ts.Hours + ts.Days*24, ts.Minutes, ts.Seconds);
	}
	
	public void OnClickPlay(ref POINTER_INFO info)
	{
		if(info.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		BossRaidUIPopupState.Show(targetItem);
	}
	
	public void OnClickBossBtn(ref POINTER_INFO info)
	{
		if(info.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		// The sub-state is pushed first so that GetSubGSO can return its popup object, which is
		// then filled with this boss.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_INFO_UI);
		
		BossRaidInfoUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_INFO_UI) as BossRaidInfoUIPopupState;
		popup.UpdateBossRaidInfoPopup(targetItem);
	}
}
