/*
 * Shows the daily attendance board: 24 daily reward slots and 4 bonus slots filled from the
 * TWDailyCheck singleton, with check marks for attended days and a detail popup for any tapped
 * reward. The slot whose item has isAttendance gets a shared effect moved under its Eff node,
 * _bonus01 for a daily slot and _bonus02 for a bonus slot. Each time __ndbc1b4c900ffe48d575b5da5
 * runs, it advances these effects in turn: the daily one-shot, then the daily loop with the bonus
 * check mark, sound and one-shot, then the bonus loop.
 */
using UnityEngine;
using System;

public partial class DailyCheckDisplayPopupState : PopupState
{
    Transform _bonus01;
    Transform _bonus02;

    /// <summary>
    /// Root of the daily slot whose item has isAttendance.
    /// </summary>
    GameObject _curTodayObj;
    /// <summary>
    /// Root of the bonus slot whose item has isAttendance; __ndbc1b4c900ffe48d575b5da5 shows its
    /// check mark once the daily one-shot effect ends.
    /// </summary>
    GameObject _lastTodayObj;

    GameObject _popupFrame;

    SpriteText _popupTitleText;
    SpriteText _popupDescText;
    Transform _popupItemFrameTransform;

    /// <summary>
    /// Reward icon in the detail popup; destroyed when the popup closes or another reward is
    /// tapped.
    /// </summary>
    GameObject _rewardGO;

    SpriteText _timer;
    
    /// <summary>
    /// Every month 1 to 12 has a case, so the starting 31 only matters as the value of the long
    /// months; February gives 29 when DateTime.IsLeapYear is true and 28 otherwise.
    /// </summary>
    public int GetDaysInMonth(DateTime date)
    {
        int days = 31;
        
        switch(date.Month)
        {
        case 1:
        case 3:
        case 5:
        case 7:
        case 8:
        case 10:
        case 12:
            days = 31;
            break;
        case 2:
            if(DateTime.IsLeapYear(date.Year))
            {
                days = 29;
            }
            else
            {
                days = 28;
            }
            break;
        case 4:
        case 6:
        case 9:
        case 11:
            days = 30;
            break;
        }
        
        return days;
    }
    
    public override void __n4bf5122f344554c53bde2ebb()
    {
        enActiveGUI_ON_PLAY_STATE = true;

        UIButton okButton = contents.transform.Find("Button_Close").GetComponent<UIButton>();
        okButton.SetInputDelegate(ClickButton_OK);
        
        _timer = contents.transform.Find("01Title/Text_Time").GetComponent<SpriteText>();
        _timer.Text = string.Empty;
        _timer.gameObject.SetActive( false );

        _popupFrame = contents.transform.Find("03Popup").gameObject;
        _popupFrame.SetActive( false );
        _popupTitleText = _popupFrame.transform.Find("Text_Title").GetComponent<SpriteText>(); 
        _popupDescText = _popupFrame.transform.Find("Text_Desc").GetComponent<SpriteText>();

        _popupItemFrameTransform = _popupFrame.transform.Find("ItemFrame");
        UIButton popupCloseButton = _popupFrame.transform.Find("Button_Close").GetComponent<UIButton>();
        popupCloseButton.SetInputDelegate( ClickPopupCloseButton );

        _bonus01 = contents.transform.Find("EF01");
        _bonus02 = contents.transform.Find("EF02");

        // Both shared effects and their particle children start hidden; SetDailyItem and
        // SetDailyBonusItem turn the effect of today's slots back on, so this must come before the
        // slot loops.
        _bonus01.gameObject.SetActive( false );
        _bonus02.gameObject.SetActive( false );

        _bonus01.Find( "particle_center_loop").gameObject.SetActive( false );
        _bonus01.Find( "particle_center_once").gameObject.SetActive( false );
        _bonus02.Find( "particle_center_loop").gameObject.SetActive( false );
        _bonus02.Find( "particle_center_once").gameObject.SetActive( false );

        TWDailyCheck dailyCheck = TWDailyCheck.Instance;
    
        for (int i = 0; i < 24; ++i)
        {
            // Day nodes are named with two digits, e.g. i = 0 finds Day01, and dicNormalList is
            // keyed 1 to 24 in the same order; a day is checked when its number is at most
            // attendanceCount.
            Transform trans = contents.transform.Find(string.Format("Day{0:D2}", i+1));
            
            if ( (i+1) <= dailyCheck.attendanceCount )
            {
                SetDailyItem( dailyCheck.dicNormalList[i+1], true, trans );
            }
            else
            {
                SetDailyItem( dailyCheck.dicNormalList[i+1], false, trans );
            }
        }

        for ( int i = 0; i < 4; ++i )
        {
            Transform trans = contents.transform.Find(string.Format("DayBonus{0:D2}", i+1) );

            if( dailyCheck.attendanceCount > 0 )
            {
                // One bonus is earned per 6 attended days by integer division, e.g.
                // attendanceCount 13 gives 13 / 6 = 2, so DayBonus01 and DayBonus02 are checked.
                if ( (i + 1) <= (dailyCheck.attendanceCount / 6) )
                {
                    SetDailyBonusItem( dailyCheck.dicSpecialList[i+1], true, trans );
                    continue;
                }
            }
            
            SetDailyBonusItem( dailyCheck.dicSpecialList[i+1], false, trans );
        }

        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(false, true);
    }

	public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize( contents.transform, "01Title/Text_Title", "DailyCheckDisplayPopupState_DailyBonus1" , new object[0]);
        Util.SetLocalize( contents.transform, "01Title/Text_Info", "DailyCheckDisplayPopupState_DailyBonus3" , new object[0]);
	}

    public void OnInit()
    {
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        // A one-shot that has stopped playing is switched off and its loop started; only when the
        // daily one-shot finishes does the bonus slot get its check mark, the CheckIn sound and
        // its own one-shot.
        if ( _bonus01.gameObject.activeSelf )
        {
            GameObject onceObj = _bonus01.Find( "particle_center_once").gameObject;
            
            if( onceObj.activeSelf )
            {
                if ( !onceObj.particleSystem.isPlaying )
                {
                    onceObj.SetActive( false );
                    SetParticleSystemPlay( _bonus01.Find("particle_center_loop").gameObject, true );
                    
                    if( _bonus02.gameObject.activeSelf )
                    {
                        // _lastTodayObj is set whenever _bonus02 was activated, since
                        // SetDailyBonusItem does both for the same slot.
                        Transform check = _lastTodayObj.transform.Find( "Check" );
                        
                        check.gameObject.SetActive( true );
                        check.GetComponent<MeshRenderer>().enabled = true;
                        
                        SetParticleSystemPlay( _bonus02.Find ("particle_center_once").gameObject, false );
                        
                        Game.twSound.SE_Play("CheckIn", false, 1f, 1f);
                    }
                }
            }
        }

        if ( !_bonus02.gameObject.activeSelf )
            return;

        // The bonus one-shot started above is turned into the bonus loop once it stops playing.
        GameObject once = _bonus02.Find( "particle_center_once").gameObject;
        if( once.activeSelf )
        {
            if ( !once.particleSystem.isPlaying )
            {
                once.SetActive( false );
                SetParticleSystemPlay( _bonus02.Find("particle_center_loop").gameObject, true );
            }
        }
    }

    public override void OnDestroyPopup()
    {
    }

    private void ClickButton_OK( ref POINTER_INFO evt )
    {
        if ( evt.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
        Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_DAILY_BONUS_UI, false );
    }

    private void ClickPopupButton( ref POINTER_INFO evt )
    {
        if ( evt.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

        UIButton btn = evt.targetObj as UIButton;
        
        // The tapped button is matched against each slot's Frame button, daily slots first, and
        // the matching slot's item opens the detail popup.
        for (int i = 0; i < 24; ++i)
        {
            UIButton b = contents.transform.Find(string.Format("Day{0:D2}/Frame", i+1)).GetComponent<UIButton>();
            
            if ( b == btn )
            {
                ClickPopupButton( TWDailyCheck.Instance.dicNormalList[i+1] );
            }
        }
        
        for (int i = 0; i < 4; ++i)
        {
            UIButton b = contents.transform.Find(string.Format("DayBonus{0:D2}/Frame", i+1)).GetComponent<UIButton>();
            
            if ( b == btn )
            {
                ClickPopupButton( TWDailyCheck.Instance.dicSpecialList[i+1] );
            }
        }
    }

    void ClickPopupCloseButton( ref POINTER_INFO evt )
    {
        if ( evt.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

        // The popup's icon is destroyed before the frame is hidden, so no icon stays under the
        // item frame.
        if ( _rewardGO )
        {
            GameObject.DestroyObject( _rewardGO );
            _rewardGO = null;
        }
        
        _popupFrame.SetActive(false);
    }

    void SetTitle()
    {
    }

    void SetDailyItem( TWDailyCheck.TWDailyItem dailyItem, bool isOn, Transform t )
    {
        SpriteText amountText = t.Find ("Text_Number").GetComponent<SpriteText>();
        Transform rewardTransform = t.Find("Reward");
        GameObject itemObject = null;

        // The amount is formatted from goodsCount, and the reward icon, when one is created, sits
        // at the origin of the slot's Reward node.
        amountText.Text = TWGoodsTypeInstance.GetTextItemAmount( TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_ONLY, dailyItem.goodsCount, 0, 0);
        itemObject = GetRewardEffect( dailyItem );

        if ( itemObject )
        {
            itemObject.transform.parent = rewardTransform;
            itemObject.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        }

        Transform check = t.Find( "Check" );

        // The Check object and its renderer are switched together, so the mark follows isOn either
        // way.
        if( isOn )
        {
            check.gameObject.SetActive( true );
                check.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            check.gameObject.SetActive( false );
                check.GetComponent<MeshRenderer>().enabled = false;
        }

        Transform targetEffect = t.Find("Eff");

        // Only one _bonus01 exists, so it ends up under the last daily slot with isAttendance; its
        // one-shot starts here, non-looping, with the CheckIn sound.
        if ( dailyItem.isAttendance )
        {
            targetEffect.gameObject.SetActive( true );
            _bonus01.gameObject.SetActive( true );

            _bonus01.transform.parent = targetEffect;
            _bonus01.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
            
            SetParticleSystemPlay( _bonus01.transform.Find( "particle_center_once").gameObject, false );
            
            Game.twSound.SE_Play("CheckIn", false, 1f, 1f);
                
            _curTodayObj = t.gameObject;
        }
        else
        {
            targetEffect.gameObject.SetActive( false );
        }

        // Each slot's Frame button opens the detail popup through ClickPopupButton.
        UIButton btn = t.Find("Frame").GetComponent<UIButton>();
        btn.SetInputDelegate( ClickPopupButton );
    }

    void SetDailyBonusItem( TWDailyCheck.TWDailyItem dailyItem, bool isOn, Transform t )
    {
        SpriteText amountText = t.Find ("Text_Number").GetComponent<SpriteText>();
        Transform rewardTransform = t.Find("Reward");
        GameObject itemObject = null;

        amountText.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_ONLY, dailyItem.goodsCount, 0, 0);
        itemObject = GetRewardEffect( dailyItem );

        if ( itemObject )
        {
            itemObject.transform.parent = rewardTransform;
            itemObject.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        }

        Transform check = t.Find( "Check" );

        if ( isOn )
        {
            check.gameObject.SetActive( true );
                check.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            check.gameObject.SetActive( false );
                check.GetComponent<MeshRenderer>().enabled = false;
        }

        Transform targetEffect = t.Find("Eff");

        // Unlike the daily slot, the bonus effect is only moved here; its one-shot starts in
        // __ndbc1b4c900ffe48d575b5da5 after the daily one-shot ends.
        if ( dailyItem.isAttendance )
        {
            targetEffect.gameObject.SetActive( true );
            _bonus02.gameObject.SetActive( true );

            _bonus02.transform.parent = targetEffect;
            _bonus02.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

            _lastTodayObj = t.gameObject;
        }
        else
        {
            targetEffect.gameObject.SetActive( false );
        }

        UIButton btn = t.Find("Frame").GetComponent<UIButton>();
        btn.SetInputDelegate( ClickPopupButton );
    }

    /// <summary>
    /// Builds a medium goods icon from the item's award type and goods ID; callers test the result
    /// before parenting it.
    /// </summary>
    GameObject GetRewardEffect( TWDailyCheck.TWDailyItem dailyItem )
    {
        GameObject itemObject = TWGoodsTypeInstance.CreateGoodsIcon(dailyItem.awardType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM, dailyItem.goodsID, 0.0f, 0.0f, true);
        
        return itemObject;
    }

    /// <summary>
    /// Restarts every particle system under the object from empty with the given loop setting: each
    /// is stopped, cleared and played again, children included.
    /// </summary>
    void SetParticleSystemPlay(GameObject Effect, bool loop)
    {
        Effect.SetActive(true);
        ParticleSystem[] particleSystems;
        
        particleSystems = Effect.GetComponentsInChildren<ParticleSystem>();
        
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            if ( particleSystem == null ) 
            {
                continue;
            }
            
            particleSystem.loop = loop;
            particleSystem.Stop(true);
            particleSystem.Clear(true);
            particleSystem.Play(true);
        }
    }

    /// <summary>
    /// Opens the detail popup of one reward with its icon in the item frame; the close button
    /// removes the icon again.
    /// </summary>
    void ClickPopupButton( TWDailyCheck.TWDailyItem dailyItem )
    {
        // A previous icon is destroyed first, so repeated taps leave at most one icon in the item
        // frame.
        if ( _rewardGO )
        {
            GameObject.DestroyObject( _rewardGO );
            _rewardGO = null;
        }

        _rewardGO = GetRewardEffect( dailyItem );
        if ( _rewardGO )
        {
            _rewardGO.transform.parent = _popupItemFrameTransform;
            _rewardGO.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        }

        _popupFrame.SetActive( true );
    }
}
