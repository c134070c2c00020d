/*
 * Runs the push-notification settings popup: a master push toggle, a do-not-disturb toggle with
 * start and end hour/minute spinners, and one toggle row per push type. The override of
 * __n4bf5122f344554c53bde2ebb finds the widgets and fills them from the current user data. Edits
 * stay in the widgets until OK, where IsUpdatePushSetting copies any differences back and sends
 * setPushOption once; Cancel pops the state without that step. Quiet times are stored as seconds
 * of the day on the server's side, with the end kept as a length after the start. The spinners
 * show them shifted by GetGMTTime, and the shift is undone on reading. The toggle handlers keep
 * two overlay frames and the rows in step with the master toggle, and _bLoad lets a flip of the
 * master toggle made from code skip its handler once.
 */
using System;
using UnityEngine;

/// <summary>
/// 옵션 - 푸시 설정
/// </summary>
public partial class OptionPushSettingPopupState : PopupState 
{
    private const string BG_TITLE = "04TitleFrame/Text_Title";

    private const string PUSH_TIMER_TITLE = "SubTitle_Background/Push_Timer/Timer_Setting/Timer/Timer_Title";               // 푸시 타이머 안내

    private const string ALLOW_PUSH_DONTDISTURB_ONOFF = "SubTitle_Background/Push_Timer/Timer_Setting/Toggle_TimerOnOff";      // 수면 방해 금지 설정
    private const string NUMPAD_MIN = "SubTitle_Background/Push_Timer/Timer_Setting/Timer/Min_Timer";                          // 수면 방해 금지 시간
    private const string NUMPAD_MAX = "SubTitle_Background/Push_Timer/Timer_Setting/Timer/Max_Timer";

    private const string PUSH_ALLONOFF_BUTTON = "SubTitle_Background/Toggle_AllOnOff";                  // 푸시 온오프
    private const string PUSH_TOGGLE_TEXT = "SubTitle_Background/Text_Toggle";

    private const string BG_BUTTON_INPUT = "Button/Button_Input";                                   // ok
    private const string BG_BUTTON_CANCEL = "Button/Button_Cancel";                                 // cancel

    private const string TOGGLE_BASE = "Push_Setting/Scroll_PushSetting";                            // 토글 옵션들
    /// <summary>
    /// Used both as the prefab name under Prefabs/ListItems/ and as the name each instantiated row
    /// receives.
    /// </summary>
    private const string TOGGLE_ITEM = "Option_PushToggleListitem";

    private const string BG_FRAME_BLACK = "SubTitle_Background/Push_Timer/Timer_Setting/Frame_black";
    private const string BG_FRAME_BLACK_TIMER = "SubTitle_Background/Push_Timer/Timer_Setting/Frame_black_Timer";


    private SpriteText _titleText;

    private SpriteText _pushTimerTitle;

    private UIStateToggleBtn _timerOnOffBt;         // 수면 방해 금지 setting

    private UIStateToggleBtn _pushAllOnOffBt;       // 모든 푸쉬 온오프
    private SpriteText _pushBtText;                 // 모든 푸쉬 온오프 설명

    private UIButton _okBt;
    private UIButton _cancelBt;


    private UIScrollList _toggleList;


    /// <summary>
    /// Overlay frames whose visibility the toggle handlers set: _BGBlack is shown while the master
    /// toggle is on, and _BGBlackTimer only while the master toggle and the do-not-disturb toggle
    /// are both off.
    /// </summary>
    private Transform _BGBlack;
    private Transform _BGBlackTimer;

    private OptionLimitTimer _startLimitTimer;
    private OptionLimitTimer _endLimitTimer;

    /// <summary>
    /// Set by OpenPopup; OnOkButton calls it only when IsUpdatePushSetting found a change and sent
    /// it.
    /// </summary>
    public System.Action OnOkCallback;

    /// <summary>
    /// Set just before OnToggleItemChanged switches the master toggle from code;
    /// OnPushAllToggleChanged clears it and returns early on its next call.
    /// </summary>
    private bool _bLoad;

    public OptionPushSettingPopupState()
    {

    }

    /// <summary>
    /// Returns the gap between the estimated server clock and the local wall clock in seconds. It
    /// is server minus local when bToServer is true and local minus server otherwise, so the two
    /// calls cancel each other. Local time is DateTime.Now counted from the Unix epoch.
    /// </summary>
    public static int GetGMTTime(bool bToServer)
    {
        DateTime now = DateTime.Now;
        long localTime = (long)(now - new DateTime(1970, 1, 1)).TotalSeconds;
        long serverTime = TWNetwork.EstimatedCurrentServerTime;
        long gap = 0;

        if (bToServer)
        {
            gap = serverTime - localTime;
        }
        if (!bToServer)
        {
            gap = localTime - serverTime;
        }

        // A gap longer than a day in either direction is cut to its remainder. C# % keeps the
        // dividend's sign, and a gap of exactly one day is left as is.
        if (gap > DEF.SECONDS_PER_DAY || gap < -DEF.SECONDS_PER_DAY)
        {
            gap %= DEF.SECONDS_PER_DAY;
        }

        // Moves the gap 5 seconds away from zero before the truncation below, so a gap up to 5
        // seconds short of a ten-minute step lands on that step.
        if (gap < 0)
        {
            gap -= 5;
        }
        else
        {
            gap += 5;
        }

        // Integer division truncates toward zero, giving a multiple of 600. For example, 32399
        // becomes 32404 and then 32400, -32396 becomes -32401 and then -32400, and 590 becomes 595
        // and then 0.
        gap = gap / 600 * 600;

        return (int)gap;
    }

    /// <summary>
    /// Stores the callback on the registered state object before pushing it. If no object is
    /// registered for SUBSTATE_OPTION_PUSH_SETTING_UI, nothing is pushed and no sound plays.
    /// </summary>
    public static void OpenPopup(System.Action okCallback)
    {
        OptionPushSettingPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_PUSH_SETTING_UI) as OptionPushSettingPopupState;
        if (state == null)
        {
            return;
        }

        state.OnOkCallback = okCallback;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_PUSH_SETTING_UI);
        Game.twSound.SE_Play("UI_Button_Choose", false);
    }

    /// <summary>
    /// Runs the base override first, marks _isInit, then builds and fills every widget through
    /// InitPushUI.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        base.__n4bf5122f344554c53bde2ebb();

        _isInit = true;

        InitPushUI();
    }

    /// <summary>
    /// Looks up each widget under contents by path and hooks its handler. Both limit timers must
    /// exist before UpdatePushUI calls UpdateTimer on them, and InitToggleList adds the rows last.
    /// </summary>
    private void InitPushUI()
    {
        _titleText = Util.GetChild<SpriteText>(contents.transform, BG_TITLE);

        _pushTimerTitle = Util.GetChild<SpriteText>(contents.transform, PUSH_TIMER_TITLE);

        _timerOnOffBt = Util.GetChild<UIStateToggleBtn>(contents.transform, ALLOW_PUSH_DONTDISTURB_ONOFF);
        _timerOnOffBt.SetValueChangedDelegate(OnTimerToggleChanged);

        Transform startTimerObj = Util.GetChild<Transform>(contents.transform, NUMPAD_MIN);
        _startLimitTimer = new OptionLimitTimer(startTimerObj);

        Transform endTimerObj = Util.GetChild<Transform>(contents.transform, NUMPAD_MAX);
        _endLimitTimer = new OptionLimitTimer(endTimerObj);

        _pushAllOnOffBt = Util.GetChild<UIStateToggleBtn>(contents.transform, PUSH_ALLONOFF_BUTTON);
        _pushBtText = Util.GetChild<SpriteText>(contents.transform, PUSH_TOGGLE_TEXT);
        _pushAllOnOffBt.SetValueChangedDelegate(OnPushAllToggleChanged);

        _okBt = Util.GetChild<UIButton>(contents.transform, BG_BUTTON_INPUT);
        _okBt.SetInputDelegate(OnOkButton);
        _cancelBt = Util.GetChild<UIButton>(contents.transform, BG_BUTTON_CANCEL);
        _cancelBt.SetInputDelegate(OnCancelButton);

        _toggleList = Util.GetChild<UIScrollList>(contents.transform, TOGGLE_BASE);

        _BGBlack = Util.GetChild<Transform>(contents.transform, BG_FRAME_BLACK);
        _BGBlackTimer = Util.GetChild<Transform>(contents.transform, BG_FRAME_BLACK_TIMER);

        UpdatePushUI();
        InitToggleList();
    }

    /// <summary>
    /// Only the two button captions are set here; the title and the other texts are set in
    /// UpdatePushUI.
    /// </summary>
    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Button/ButtonText_YES", "Common_Confirm", new object[0]);
        Util.SetLocalize(contents.transform, "Button/ButtonText_Cancel", "Common_Cancel", new object[0]);
    }

    /// <summary>
    /// One toggle row per push type, in the enum's order: its data is the type, its value the
    /// user's current setting, its label "OptionPushSettingPopupState_" plus the type's name.
    /// </summary>
    private void InitToggleList()
    {
        foreach (PushSettingData.PUSH_TYPE type in Enum.GetValues(typeof(PushSettingData.PUSH_TYPE)))
        {
            // The prefab is loaded again for each push type and instantiated once per row.
            UnityEngine.Object prefab = ContentsManager.Instance.Load("Prefabs/ListItems/" + TOGGLE_ITEM, typeof(GameObject));
            GameObject row = UnityEngine.Object.Instantiate(prefab) as GameObject;
            row.name = TOGGLE_ITEM;
            Option_ToggleListItem item = row.GetComponent<Option_ToggleListItem>();
            // A row whose prefab lacks Option_ToggleListItem is never added to the list.
            if (item == null)
            {
                continue;
            }
            item.SetUI(UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(type), "OptionPushSettingPopupState_" + type.ToString());
            item.SetInputDelegate(OnToggleItemChanged);
            // IsUpdatePushSetting reads this push type back through GetData to know which setting
            // a row edits.
            item.AddData(type);
            _toggleList.AddItem(item);
        }
        // Laid out once, after all rows are added.
        _toggleList.RepositionItems();
    }

    /// <summary>
    /// When a row is switched on (state 0) while the master toggle is on, the master is flipped to
    /// off (state 1) with _bLoad set, so OnPushAllToggleChanged does not push a value to every row.
    /// The overlays are then set here the way that handler sets them for off. Switching a row off
    /// changes nothing else.
    /// </summary>
    private void OnToggleItemChanged(IUIObject obj)
    {
        Game.twSound.SE_Play("UI_Button_Click", false);

        UIStateToggleBtn btn = obj as UIStateToggleBtn;

        //다 켠 상태에서 수면 방해금지 -> 다 푸쉬 off 연결 (해제시는 연결 없음)
        if (btn.StateNum == 0)
        {
            if (_pushAllOnOffBt.StateNum == 0)
            {
                _bLoad = true;
                _pushAllOnOffBt.SetToggleState(1);

                _BGBlack.gameObject.SetActive(false);

                if (_timerOnOffBt.StateNum != 0)
                {
                    _BGBlackTimer.gameObject.SetActive(true);
                }
            }
        }
    }

    private void OnPushAllToggleChanged(IUIObject obj)
    {
        Game.twSound.SE_Play("UI_Button_Click", false);

        UIStateToggleBtn btn = obj as UIStateToggleBtn;
        // Consumes the flag set by OnToggleItemChanged, so that one call leaves the overlays and
        // rows untouched.
        if (_bLoad)
        {
            _bLoad = false;
            return;
        }

        bool bON = btn.StateNum == 0;

        // In state 0 (on), _BGBlack is shown and _BGBlackTimer hidden. In state 1 (off), _BGBlack
        // is hidden and _BGBlackTimer is shown only if the do-not-disturb toggle is off as well.
        _BGBlack.gameObject.SetActive(bON);

        //수면 방해 금지를 키는 기능 있어서 index1에서 켤 수 있다.
        if (_pushAllOnOffBt.StateNum == 0)
        {
            _BGBlackTimer.gameObject.SetActive(false);
        }
        else
        {
            if (_timerOnOffBt.StateNum == 0)
            {
                _BGBlackTimer.gameObject.SetActive(false);
            }
            else
            {
                _BGBlackTimer.gameObject.SetActive(true);
            }
        }

        // Each row gets the opposite of bON: switching the master on passes false to every row,
        // and switching it off passes true.
        for (int i = 0; i < _toggleList.Count; ++i)
        {
            Option_ToggleListItem item = _toggleList.GetItem(i) as Option_ToggleListItem;
            if (item != null)
            {
                item.UpdateValue(!bON);
            }
        }
    }

    /// <summary>
    /// Applies the same rule as OnPushAllToggleChanged: _BGBlackTimer is shown only while neither
    /// the master toggle nor this toggle is in state 0.
    /// </summary>
    private void OnTimerToggleChanged(IUIObject obj)
    {
        Game.twSound.SE_Play("UI_Button_Click", false);

        UIStateToggleBtn btn = obj as UIStateToggleBtn;

        if (_pushAllOnOffBt.StateNum == 0)
        {
            _BGBlackTimer.gameObject.SetActive(false);
        }
        else
        {
            _BGBlackTimer.gameObject.SetActive(btn.StateNum != 0);
        }
    }

    private void UpdatePushUI()
    {
        _titleText.Text = LocalizedText.GetText("Common_PushSetting");

        _startLimitTimer.UpdateTimer(UserDataManager.GetCurrentUserData.DoNotDisturbBeginTime);
        // The end is stored as seconds after the start, so the start is added back to show a clock
        // time. With no gap, a begin of 79200 and an end of 28800 give 108000, which UpdateTimer
        // wraps to 21600 and shows as 06:00.
        _endLimitTimer.UpdateTimer(UserDataManager.GetCurrentUserData.DoNotDisturbEndTime + UserDataManager.GetCurrentUserData.DoNotDisturbBeginTime);

        if (UserDataManager.GetCurrentUserData.IsPushDonotDisturbOn())
        {
            // TOGGLE_STATE.ON is state 0, the value the handlers treat as on.
            _timerOnOffBt.SetToggleState((int)TOGGLE_STATE.ON);
        }
        else
        {
            _timerOnOffBt.SetToggleState((int)TOGGLE_STATE.OFF);
        }

        _pushTimerTitle.Text = LocalizedText.GetText("OptionPushSettingPopupState_PushTimerInfo");

        if (UserDataManager.GetCurrentUserData.isUsePushAllOnOff)
        {
            _pushAllOnOffBt.SetToggleState((int)TOGGLE_STATE.ON);
        }
        else
        {
            _pushAllOnOffBt.SetToggleState((int)TOGGLE_STATE.OFF);
        }

        _pushBtText.Text = LocalizedText.GetText("OptionPushSettingPopupState_PushAllOnOff");
    }

    #region OPTION STATE BASE CLOSE BUTTON HANDLER
    /// <summary>
    /// Only a tap acts. The widgets are saved first; OnOkCallback runs only if something changed,
    /// and the popup closes either way.
    /// </summary>
    private void OnOkButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.twSound.SE_Play("UI_Button_Click", false);

        if(IsUpdatePushSetting() )
        {
            if (OnOkCallback != null)
            {
                OnOkCallback();
            }
        }

        ClosePopup();
    }

    /// <summary>
    /// Copies the widget values into UserDataManager.GetCurrentUserData and returns true if any differed.
    /// In that case they are sent once through setPushOption.
    /// </summary>
    bool IsUpdatePushSetting()
    {
        bool bAlarm = false;

        bool isUsePushDontDisturb = _timerOnOffBt.StateNum == (int)TOGGLE_STATE.ON ? true : false;
        if(UserDataManager.GetCurrentUserData.IsPushDonotDisturbOn() != isUsePushDontDisturb )
        {
            UserDataManager.GetCurrentUserData.SetPushDonotDisturbOn(_timerOnOffBt.StateNum == (int)TOGGLE_STATE.ON ? true : false);
            bAlarm = true;
        }

        // The raw spinner value is compared, then moved into range by adding or subtracting one
        // day once before it is stored. For example, 07:00 shown with a gap of -32400 gives 25200
        // - 32400 = -7200, which is stored as 79200.
        if(UserDataManager.GetCurrentUserData.DoNotDisturbBeginTime != _startLimitTimer.GetTimerValue())
        {
            int timer = _startLimitTimer.GetTimerValue();
            if( timer < 0)
            {
                timer += DEF.SECONDS_PER_DAY;
            }

            if(timer > DEF.SECONDS_PER_DAY)
            {
                timer -= DEF.SECONDS_PER_DAY;
            }

            UserDataManager.GetCurrentUserData.DoNotDisturbBeginTime = timer;
            bAlarm = true;
        }

        // Both values carry the same gap, so it cancels and endtimer is the length of the quiet
        // period. An end before the start wraps past midnight: a start of 79200 and an end of
        // 21600 give -57600, stored as 28800. Equal start and end give 0.
        int endtimer = _endLimitTimer.GetTimerValue() - _startLimitTimer.GetTimerValue();
        if ( endtimer < 0)
        {
            endtimer += DEF.SECONDS_PER_DAY;
        }
        if (UserDataManager.GetCurrentUserData.DoNotDisturbEndTime != endtimer )
        {
            UserDataManager.GetCurrentUserData.DoNotDisturbEndTime = endtimer;
            bAlarm = true;
        }

        // 리스트에서 하나씩 끄고 켜고 한다
        for (int i = 0; i < _toggleList.Count; ++i)
        {
            Option_ToggleListItem item = _toggleList.GetItem(i) as Option_ToggleListItem;
            if (item != null)
            {
                // Only rows whose value differs from the stored setting are written, as 1 for on
                // and 0 for off.
                PushSettingData.PUSH_TYPE key = (PushSettingData.PUSH_TYPE)item.GetData();
                bool bValue = item.GetValue();
                if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(key)!= bValue)
                {
                    bAlarm = true;
                    UserDataManager.GetCurrentUserData.SetPushSettingValue((int)key, bValue ? 1 : 0);
                }
            }
        }

        // All changes go out in a single setPushOption call after the loop.
        if (bAlarm == true )
        {
            UserDataManager.GetCurrentUserData.setPushOption();
        }

        return bAlarm;
    }

    /// <summary>
    /// Closes without saving; in this class only IsUpdatePushSetting copies the widgets into the
    /// user data.
    /// </summary>
    private void OnCancelButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.twSound.SE_Play("UI_Button_Click", false);

        ClosePopup();
    }

    void ClosePopup()
    {
        Game.PopSubGameState();
    }

    #endregion OPTION STATE BASE CLOSE BUTTON HANDLER


    /// <summary>
    /// Unhooks each delegate set in InitPushUI, including those of the spinners and rows, and drops
    /// the widget references.
    /// </summary>
    public override void __ne52d9c508c502347344d8c07()
    {
        base.__ne52d9c508c502347344d8c07();

        _okBt.RemoveInputDelegate(OnOkButton);
        _okBt = null;

        _cancelBt.RemoveInputDelegate(OnCancelButton);
        _cancelBt = null;

        _startLimitTimer.Destroy();
        _endLimitTimer.Destroy();

        _titleText = null;
        _pushTimerTitle = null;

        _timerOnOffBt.RemoveValueChangedDelegate(OnTimerToggleChanged);
        _timerOnOffBt = null;

        _pushAllOnOffBt.RemoveValueChangedDelegate(OnPushAllToggleChanged);
        _pushAllOnOffBt = null;
        _pushBtText = null;

        // The list is emptied from its end, so the indices still to visit stay valid after each
        // RemoveItem.
        for (int i = _toggleList.Count - 1; i >= 0; --i)
        {
            Option_ToggleListItem item = _toggleList.GetItem(i) as Option_ToggleListItem;

            if (item != null)
            {
                item.Destroy(OnToggleItemChanged);
            }
            _toggleList.RemoveItem(item, true);
        }

        _toggleList = null;
    }

    /// <summary>
    /// Shows one clock time as an hour spinner and a minute spinner, found under the children
    /// Hour_Timer and Minute_Timer. It converts between the stored server-side seconds and the
    /// local display.
    /// </summary>
    private class OptionLimitTimer
    {
        private const int HOUR = 24;
        private const int MIN = 60;

        private OptionPushTimer _hourTimer;
        private OptionPushTimer _minTimer;

        public OptionLimitTimer(Transform transform)
        {
            Transform hourObj = Util.GetChild<Transform>(transform, "Hour_Timer");
            _hourTimer = new OptionPushTimer(OptionPushTimer.TIMER_TYPE.hour, hourObj);

            Transform minObj = Util.GetChild<Transform>(transform, "Minute_Timer");
            _minTimer = new OptionPushTimer(OptionPushTimer.TIMER_TYPE.min, minObj);
        }

        public void UpdateTimer(int time)
        {
            //시간 보정
            time += OptionPushSettingPopupState.GetGMTTime(false);

            // After the local-minus-server gap is added, the value is wrapped once into the range
            // 0 to one day; exactly one day is left as is.
            if ( time < 0 )
            {
                time += DEF.SECONDS_PER_DAY;
            }
            if( time > DEF.SECONDS_PER_DAY)
            {
                time -= DEF.SECONDS_PER_DAY;
            }

            // Seconds are split into hours and whole minutes, and leftover seconds are dropped.
            // For example, 25200 gives hour 7 and minute 0, and 27000 gives 7 and 30. Minutes here
            // need not be a multiple of ten.
            int hour = time / DEF.SEC_PER_HOUR;
            int min = ( time - hour * DEF.SEC_PER_MIN * DEF.SEC_PER_MIN ) / DEF.SEC_PER_MIN;
        
            _hourTimer.UpdateNum(hour);
            _minTimer.UpdateNum(min);
        }

        /// <summary>
        /// Adds the hour and minute spinners as seconds, plus the server-minus-local gap. The
        /// result can fall below 0 or above one day, and IsUpdatePushSetting wraps it.
        /// </summary>
        public int GetTimerValue()
        {
            int ret = _hourTimer.GetTimerValue() + _minTimer.GetTimerValue();

            //시간 보정
            ret += OptionPushSettingPopupState.GetGMTTime(true);

            return ret;
        }

        public void Destroy()
        {
            _hourTimer.Destroy();
            _minTimer.Destroy();
        }
    }

    /// <summary>
    /// A single spinner: up and down buttons step _value, and a text shows it with two digits.
    /// Hours step by 1 within 0 to 23; minutes step by 10 within 0 to 50.
    /// </summary>
    private class OptionPushTimer
    {
        public enum TIMER_TYPE
        {
            hour,
            min,
        }

        private const int HOUR = 24;
        private const int MIN = 60;

        private const int HOUR_UNIT = 1;
        private const int MIN_UNIT = 10;

        private UIButton _upBt;
        private UIButton _downBt;

        private SpriteText _timerText;
        private TIMER_TYPE _type;

        private int _value;

        public OptionPushTimer(TIMER_TYPE type, Transform transform)
        {
            _upBt = Util.GetChild<UIButton>(transform, "Button_Up");
            _downBt = Util.GetChild<UIButton>(transform, "Button_Down");

            _timerText = Util.GetChild<SpriteText>(transform, "Time_Background/Text_Hour");

            _type = type;

            _upBt.SetInputDelegate(UpdateNum);
            _downBt.SetInputDelegate(DownUpdateNum);
        }

        /// <summary>
        /// Sets the value from code, with no range check or sound, and redraws it. The tap handler
        /// of the same name belongs to the up button.
        /// </summary>
        public void UpdateNum(int num)
        {
            _value = num;

            DownUpdateNum();
        }

        public void Destroy()
        {
            _upBt.RemoveInputDelegate(UpdateNum);
            _downBt.RemoveInputDelegate(DownUpdateNum);

            _upBt = null;
            _downBt = null;
        }

        public int GetTimerValue()
        {
            //시 단위 계산시에는 60분 * 60초
            if ( _type == TIMER_TYPE.hour)
            {
                return _value * DEF.SEC_PER_MIN * DEF.SEC_PER_MIN;
            }

            return _value * DEF.SEC_PER_MIN;
        }

        /// <summary>
        /// Redraws the text from _value without changing it; both UpdateNum overloads and the
        /// down-button handler end here.
        /// </summary>
        private void DownUpdateNum()
        {
            if( _value < 10)//1단위 표시를 위해 텍스트 업데이트는 10보다 작을 경우 "0" 문자 추가
            {
                _timerText.Text = "0" + _value.ToString();
            }
            else
            {
                _timerText.Text = _value.ToString();
            }
        }

        /// <summary>
        /// Handles an up-button tap. For hours, 23 wraps to 0. For minutes, any value of 50 or more
        /// goes to 0, so 55 (possible after UpdateNum) also becomes 0.
        /// </summary>
        private void UpdateNum(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            {
                return;
            }

            Game.twSound.SE_Play("UI_Button_Click", false);

            if (_type == TIMER_TYPE.hour)
            {
                _value = _value + HOUR_UNIT;

                if (_value >= HOUR)
                {
                    _value = 0;
                }
            }
            else
            {
                _value += MIN_UNIT;

                if (_value >= MIN)
                {
                    _value = 0;
                }
            }

            DownUpdateNum();
        }
        /// <summary>
        /// Handles a down-button tap. Hour 0 wraps to 23, and a minute value that drops below 0
        /// becomes 50, so 5 becomes 50 rather than 55.
        /// </summary>
        private void DownUpdateNum(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            {
                return;
            }

            Game.twSound.SE_Play("UI_Button_Click", false);

            if (_type == TIMER_TYPE.hour)
            {
                _value = _value - HOUR_UNIT;
            }
            else
            {
                _value = _value - MIN_UNIT;
            }

            if( _value < 0 && _type == TIMER_TYPE.hour)
            {
                _value = HOUR - 1;
            }
            if( _value < 0 && _type == TIMER_TYPE.min )
            {
                _value = MIN - MIN_UNIT;
            }

            DownUpdateNum();
        }
    }

    /// <summary>
    /// State 0 means on and 1 means off for every UIStateToggleBtn here; the handlers test StateNum
    /// against 0 directly.
    /// </summary>
    private enum TOGGLE_STATE : int
    {
        ON = 0,
        OFF = 1,
    }
}
