/*
 * Tracks one buff's countdown through a small state machine. setCycle and resetCycle load the
 * buff's duration and go IDLE, startCycle moves to CYCLE, and each loadCycle call made while in
 * CYCLE lowers the counter by one, reaching END at zero. The ready properties combine the state,
 * the counter and the emit flag. A separate pair of flags records whether a pre-action check has
 * run and whether it passed. resetCycle and the CYCLE branches of the start-ready properties read
 * the buff's duration, so a buff must be set first.
 */
using UnityEngine;

public class BuffCycle
{
    public enum CYCLE_STATE
    {
        IDLE,
        CYCLE,
        END,
        ACTIVATION_AFTER_TURN,
    }
    CYCLE_STATE _cycleState = CYCLE_STATE.IDLE;
    BuffInstance _currentCycle;

    int _cycle = 0;

    bool _canEmit = true;
		

    public BuffCycle ()
    {
    }

    public bool canEmit{
        set{
            _canEmit = value;
        }
        get{
            return _canEmit;
        }
    }
	
    public void setCycle (BuffInstance buff)
    {
        _currentCycle = buff;
        // The counter starts at the full duration so the start-ready properties can tell that no
        // tick has happened yet.
        _cycle = _currentCycle.m_buff.duration;
        _cycleState = CYCLE_STATE.IDLE;
        canEmit = true;
		
    }

    public void clear ()
    {
        _currentCycle = null;
        _cycle = 0;
        _cycleState = CYCLE_STATE.IDLE;
        canEmit = true;
    }

    public int cycle {
        get {
            return _cycle;
        }
    }

    public bool isSetCycle {
        get {
            if (_currentCycle != null) {
                return true;
            }
            return false;
        }
    }

    public void startCycle ()
    {
        _cycleState = CYCLE_STATE.CYCLE;
    }

    public void resetCycle ()
    {
        _cycle = _currentCycle.m_buff.duration;
        _cycleState = CYCLE_STATE.IDLE;
    }

    public void loadCycle ()
    {
        if (isReady) {
            // Emission stays blocked after the first tick until setCycle or clear sets the flag
            // again. resetCycle leaves it false.
            canEmit = false;
            _cycle--;
            // With duration 3, three ticks leave 2, 1 and then 0, and the third sets END. After
            // that isReady is false, so later calls change nothing. A duration of 0 or less ends
            // on the first tick.
            if (_cycle <= 0) {
                _cycleState = CYCLE_STATE.END;
            }
        }
    }

    public bool isReadyAndCanBeEmited {
        get {
            if (_cycleState == CYCLE_STATE.CYCLE) {
                // True only before any tick in this cycle, because every tick moves the counter
                // below the duration.
                if (_cycle == _currentCycle.m_buff.duration) {
                    if (_canEmit) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public bool isReadyToStart {
        get {
            if (_cycleState == CYCLE_STATE.CYCLE) {
                if (_cycle == _currentCycle.m_buff.duration) {
                    return true;
                }
            }
            return false;
        }
    }

    public bool isReady {
        get {
            
            if (_cycleState == CYCLE_STATE.CYCLE) {
                return true;
            }
            return false;
        }
    }

    public CYCLE_STATE cycleState {
        get {
            return _cycleState;
        }
    }

    bool _preUpdateSignaled = false;
    bool _preUpdateResult = true;

    /// <summary>
    /// Ties the cycle to its buff for a fresh start: no pre-action check has run yet.
    /// </summary>
    public void Init (BuffInstance buff)
    {
        // Unlike setCycle, this leaves _cycle and canEmit as they were.
        _currentCycle = buff;
        _cycleState = CYCLE_STATE.IDLE;
        _preUpdateSignaled = false;
        _preUpdateResult = true;
    }

    public CYCLE_STATE state {
        get {
            return _cycleState;
        }
    }

    // 効果発動をセット: the effect fires when the turn ends (ContinuousBuffSys picks the buff up).
    public void SetStateActivationTurn ()
    {
        _cycleState = CYCLE_STATE.ACTIVATION_AFTER_TURN;
    }

    // 次ターンへ: the effect has fired for this turn.
    public void SetStateActivationTurnNext ()
    {
        _cycleState = CYCLE_STATE.CYCLE;
    }

    // 行動前存続確認: the pre-action check has run once.
    public void SignalCyclePreUpdate ()
    {
        _preUpdateSignaled = true;
    }

    // Result of the pre-action check (BuffInstance.BuffUpdateStart).
    public bool CyclePreUpdateResult {
        set {
            _preUpdateResult = value;
        }
        get {
            return _preUpdateResult;
        }
    }

    // 最初の発動: no pre-action check has run yet and none failed.
    public bool isFirstActivation {
        get {
            // True right after Init. It becomes false once a check is signalled or a failed result
            // is stored.
            return !_preUpdateSignaled && _preUpdateResult;
        }
    }

    // 初回発動済み: the first pre-action check has run and passed.
    public bool isFirstActivationFinished {
        get {
            // A failed result makes this false even after the check has been signalled.
            return _preUpdateSignaled && _preUpdateResult;
        }
    }
}
