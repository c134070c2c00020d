/// <summary>
/// Counts down a fixed span measured against UnityEngine.Time.realtimeSinceStartup and exposes what
/// is left as hours, minutes and seconds. The span is set in the constructor or
/// SetRecoveryTimeInfoHMS and begins with Start, which can be shifted back by time already elapsed
/// on the server. Update, called repeatedly, recomputes the outputs and calls Stop, moving to
/// COMPLETE, once the whole-second remainder reaches zero. Pause and Resume only change the state
/// and leave the start anchors alone, so the first Update after Resume counts the paused time as
/// elapsed. Two counts run side by side: whole seconds for the H/M/S outputs and a float for
/// remainingRecoveryF.
/// </summary>
public class TimeDealer
{
    public enum TIME_DEALER_STATE
    {
        UNINIT,
        ACTIVE,
        INACTIVE,
        COMPLETE
    }

    /// <summary>
    /// Starts as UNINIT. Update does work only while the state is ACTIVE.
    /// </summary>
    TIME_DEALER_STATE nowState;

    int _outputH;  //tTmpHour;
    int _outputM;  //tTmpMinute;
    int _outputS;   //tTmpSecond;
    /// <summary>
    /// The whole span in seconds. Stop leaves it as it is, so Start can run the same span again.
    /// </summary>
    int _totalOutputSecond;  //nTotalSecond -> 유지되는 값
    int _remainingOutputSecond;  //nTmpSecond

    int _setRecoveryH;  //nHour;
    int _setRecoveryM;  //nMin;
    int _setRecoveryS;  //nSec;

    /// <summary>
    /// realtimeSinceStartup floored when Start ran, used as the anchor for the whole-second count.
    /// </summary>
    int _serverMakedTime;  //nRealStartTime
    float _localTimeCheck;  //fRealStart
    /// <summary>
    /// Float seconds left, counted down from _remainingRecoverySaved against the unfloored anchor
    /// _localTimeCheck.
    /// </summary>
    float _remainingRecoveryF;   //fRemainTime
    float _remainingRecoverySaved;  //fOldRemainTime

    public TimeDealer(int hour, int miniute, int second)
    {
        this._setRecoveryH = hour;
        this._setRecoveryM = miniute;
        this._setRecoveryS = second;

        // For example, 1 h, 30 min and 15 s give 3600 + 1800 + 15 = 5415.
        this._totalOutputSecond = this._setRecoveryH * 3600 + this._setRecoveryM * 60 + this._setRecoveryS;
        this._remainingRecoverySaved = this._totalOutputSecond;

        this.nowState = TIME_DEALER_STATE.UNINIT;
    }

    public void SetRecoveryTimeInfoHMS(int hour, int miniute, int second)
    {
        this._setRecoveryH = hour;
        this._setRecoveryM = miniute;
        this._setRecoveryS = second;

        this._totalOutputSecond = this._setRecoveryH * 3600 + this._setRecoveryM * 60 + this._setRecoveryS;
        // Changes neither the state nor the anchors. A running count picks up the new span at once
        // on the next Update, because Update reads _totalOutputSecond.
        this._remainingRecoverySaved = this._totalOutputSecond;
    }

    /// <summary>
    /// Clears only the outputs and the float remainder. The anchors and state stay as they were.
    /// </summary>
    public void InitValues()
    {
        this._outputH = 0;
        this._outputM = 0;
        this._outputS = 0;
        this._remainingRecoveryF = 0.0f;
    }

    public void Start()
    {
        this._serverMakedTime = UnityEngine.Mathf.FloorToInt(UnityEngine.Time.realtimeSinceStartup);
        this._localTimeCheck = UnityEngine.Time.realtimeSinceStartup;
        // Anchors both counts at the current time, with the full span left.
        this._remainingRecoveryF = this._remainingRecoverySaved;
        this._remainingOutputSecond = this._totalOutputSecond;

        this.nowState = TIME_DEALER_STATE.ACTIVE;
    }

    public void Start(int nCurrent, int nMax, int nServerTime)
    {
        // rt is the time the server says has already passed. Moving both anchors back by rt makes
        // Update count as if Start ran rt seconds ago. For example, a 600 s span with nServerTime
        // 1000 and nCurrent 880 gives rt 120, and 480 s left.
        int rt = nServerTime-nCurrent;
        this._serverMakedTime = UnityEngine.Mathf.FloorToInt(UnityEngine.Time.realtimeSinceStartup) - rt;
        this._localTimeCheck = UnityEngine.Time.realtimeSinceStartup - rt;
        this._remainingRecoveryF = this._remainingRecoverySaved - rt;
        this._remainingOutputSecond = this._totalOutputSecond - rt;

        this.nowState = TIME_DEALER_STATE.ACTIVE;
    }

    public void Stop()
    {
        // Zeros the outputs and anchors but keeps the span and the saved float, so a later Start
        // begins again from the full span.
        this.nowState = TIME_DEALER_STATE.COMPLETE;

        this._remainingRecoveryF=0;
        this._localTimeCheck = 0;
        this._remainingOutputSecond = 0;
        this._outputH=0;
        this._outputM=0;
        this._outputS=0;
        this._serverMakedTime = 0;
    }

    public void Pause()
    {
        // The anchors do not move, so time keeps counting while paused.
        this.nowState = TIME_DEALER_STATE.INACTIVE;
    }

    public void Resume()
    {
        this.nowState = TIME_DEALER_STATE.ACTIVE;

    }

    public TIME_DEALER_STATE Update()
    {
        if (this.nowState == TIME_DEALER_STATE.ACTIVE)
        {
            this._remainingRecoveryF = this._remainingRecoverySaved - (UnityEngine.Time.realtimeSinceStartup - this._localTimeCheck);
            // Remainder is the span minus whole seconds since the anchor. For example, 5415 with
            // 100 s gone gives 5315, so H = 1, M = (5315 - 3600) / 60 = 28, and S = 5315 - 3600 -
            // 1680 = 35.
            this._remainingOutputSecond = this._totalOutputSecond - (UnityEngine.Mathf.FloorToInt(UnityEngine.Time.realtimeSinceStartup) - this._serverMakedTime);

            this._outputH = this._remainingOutputSecond / 3600;
            this._outputM= (this._remainingOutputSecond - this._outputH* 3600) / 60;
            this._outputS= this._remainingOutputSecond - this._outputH* 3600 - this._outputM * 60;

            // At zero or below, Stop zeros the outputs so a negative remainder is not kept. This
            // call then returns COMPLETE.
            if (this._remainingOutputSecond <= 0)
            {
                this.Stop();
            }

            return this.nowState;
        }
        // In any other state, the outputs keep their last values.
        return this.nowState;
    }

    public TIME_DEALER_STATE curState
    {
        get
        {
            return this.nowState;
        }
    }

    public int outputH
    {
        get
        {
            return this._outputH;
        }
    }

    public int outputM
    {
        get
        {
            return this._outputM;
        }
    }
    public int outputS
    {
        get
        {
            return this._outputS;
        }
    }

    public int totalOutputSecond
    {
        get
        {
            return this._totalOutputSecond;
        }
    }

    public int remainingOutputSecond
    {
        get
        {
            return this._remainingOutputSecond;
        }
    }

    public int elapsedOutputSecond
    {
        get
        {
            // After Stop the remainder is 0, so this equals the whole span.
            return this._totalOutputSecond - this._remainingOutputSecond;
        }
    }

    public float remainingRecoveryF
    {
        get
        {
            return this._remainingRecoveryF;
        }
    }

    public float remainingRecoverySaved
    {
        get
        {
            return this._remainingRecoverySaved;
        }
    }

    /// <summary>
    /// Uses the same split as Update, so 3725 s gives 1 h, 2 min and 5 s. C# integer division
    /// truncates toward zero, so a negative input gives pieces that are zero or negative.
    /// </summary>
    public static int HMSToH(int sec)
    {
        return sec / 3600;
    }

    public static int HMSToM(int sec)
    {
        return (sec - HMSToH(sec) * 3600) / 60;
    }

    public static int HMSToS(int sec)
    {
        return sec - HMSToH(sec) * 3600 - HMSToM(sec) * 60;
    }

    /// <summary>
    /// Whole days in a second count, e.g. 90000 gives 1.
    /// </summary>
    public static int GetRemainDay(int sec)
    {
        return sec / DEF.SECONDS_PER_DAY;
    }

    public static int HMStoSec(int nHour, int nMin, int nSec)
    {
        // The inverse of the HMSTo split. For example, 1, 2 and 5 give 3725.
        return nHour * 3600 + nMin * 60 + nSec;
    }
}
