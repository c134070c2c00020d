/*
 * Tracks how many turns one BuffInstance has left and which phase its effect is in. Init copies
 * the turn count from the buff record's duration. SetStateActivationTurn makes the effect active,
 * and only then does CountDown lower the count, refresh the owner's turn text and end the effect
 * at zero. The MoveNext methods and Expire take the effect out of the active state, and SetEmpty
 * detaches the item.
 */
using UnityEngine;
using GarsaTo;

public class BuffDuration  {

    public enum DURATION_STATE : int{
        ACTIVATION_AFTER_TURN   = 0,    // ターン終了後に効果発動
        ACTIVATION_FLASH        = 1,    // 発動直後に効果発動
        FINISHED_TURN           = 2,    // ターン終了
        FINISHED_BUFF           = 3,    // 次のバフ行動
        PAUSE                   = 4,    // 一時停止
        TIMES_DEPLETED          = 5     // 回数切れ
    }

    /// <summary>
    /// Count stored by SetEmpty for a duration with no item, so it never equals a real remaining
    /// turn count.
    /// </summary>
    private const int __NULL_COUNT = -1;

    private DURATION_STATE m_state;
    private BuffInstance   m_item;
    private int            m_count;
    /// <summary>
    /// Init and SetEmpty set this true, CountDown sets it false, and BuffInstance.BuffUpdateStart
    /// can set it either way; isFirstActivation reports true only while it is true.
    /// </summary>
    private bool           m_buff_cycle_check_result;

    public BuffDuration (){

    }

    public bool Buff_cycle_check_result {
        get { return this.m_buff_cycle_check_result;}
        set { this.m_buff_cycle_check_result = value; }
    }

    public DURATION_STATE state {
        get { return this.m_state; }
    }

    public int Count {
        get { return this.m_count; }
        set { this.m_count = value; }
    }

    /// <summary>
    /// The item must already resolve its buff record, because duration is read from item.m_buff
    /// here and again by SetStateCountReset and the activation checks.
    /// </summary>
    public void Init(BuffInstance item){
        this.m_item = item;
        this.m_state = DURATION_STATE.ACTIVATION_AFTER_TURN; // 効果発動はターン終了後
        this.m_count = this.m_item.m_buff.duration;
        this.m_buff_cycle_check_result = true;
    }

    /// <summary>
    /// After this, buff_active is false and m_item is null, so SetStateCountReset or CountDown on
    /// this object would dereference null.
    /// </summary>
    public void SetEmpty(){
        this.m_item = null;
        this.m_count = __NULL_COUNT;
        this.m_state = DURATION_STATE.ACTIVATION_AFTER_TURN;
        this.m_buff_cycle_check_result = true;
    }

    public bool buff_active {
        get {
            return (this.m_item != null);
        }
    }

    // 効果発動をセット
    public void SetStateActivationTurn(){
        this.m_state = DURATION_STATE.ACTIVATION_FLASH;
    }

    // 次Duration更新
    public void SetStateCountReset(){
        this.m_count = this.m_item.m_buff.duration;
        this.m_state = DURATION_STATE.ACTIVATION_AFTER_TURN;
    }

    /// <summary>
    /// 状態異常のタイムカウント更新
    /// </summary>
    public void CountDown(){
        // Only the ACTIVATION_FLASH state counts down; waiting, finished, depleted and paused
        // states keep their count. Example: duration 3 gives counts 2, 1, 0, and the third call
        // moves to FINISHED_TURN.
        if (enable_buff == false)
            return;

        // Once a turn has been counted, isFirstActivation stays false until the flag is set true
        // again.
        this.m_buff_cycle_check_result = false;

        // カウント更新
        this.m_count--;
        this.m_item.CountUpdateUI();

        // ターン終了でOFF
        if(this.m_count <= 0){
            m_state = DURATION_STATE.FINISHED_TURN;
        }
    }

    /// <summary>
    /// 最初の発動トリガー呼び出し
    /// </summary>
    public bool isFirstActivation {
        // True only in ACTIVATION_FLASH with the count still equal to the full duration and the
        // check flag set. Example: duration 3 is true right after BuffInstance.Create, but after
        // one CountDown the count is 2 and this is false.
        get {
            if (this.m_state == DURATION_STATE.ACTIVATION_FLASH) {
                if (this.m_count == this.m_item.m_buff.duration) {
                    if (m_buff_cycle_check_result == true)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 発動待ち（初回発動）
    /// </summary>
    public bool isWaitActivation
    {
        // Same test as isFirstActivation, without the check flag, so it stays true after
        // BuffUpdateStart(false).
        get {
            if (this.m_state == DURATION_STATE.ACTIVATION_FLASH) {
                if (this.m_count == this.m_item.m_buff.duration) {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 効果が発動中
    /// </summary>
    public bool enable_buff {
        get {
            if (this.m_state == DURATION_STATE.ACTIVATION_FLASH) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 回数切れ: the buff is used up at once, whatever turns it had left.
    /// </summary>
    public void Expire(){
        // Leaving ACTIVATION_FLASH makes enable_buff false, so later CountDown calls return at
        // once and the zero count stays.
        this.m_count = 0;
        this.m_state = DURATION_STATE.TIMES_DEPLETED;
    }

    /// <summary>
    /// 次ターン終了の状態異常処理へ
    /// </summary>
    public void MoveNextTurnBuff(){
        // From any state other than ACTIVATION_FLASH this call changes nothing.
        if (enable_buff) {
            this.m_state = DURATION_STATE.FINISHED_TURN;
        }
    }

    /// <summary>
    /// 次Durationへ遷移
    /// </summary>
    public void MoveNextBuff(){
        if (enable_buff) {
            this.m_state = DURATION_STATE.FINISHED_BUFF;
        }
    }
}
