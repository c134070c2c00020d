/*
 * Holds one applied buff: its resource id, a BuffDuration and a BuffCycle that both point back at
 * it, the icon and turn text shown for it, and values that scale its effect. Create sets rsc_id
 * first because m_buff looks up the record by rsc_id on every read, then puts duration and cycle
 * into their activation state. A passing turn goes through CountUpdate or TurnConsume into
 * BuffDuration.CountDown, which calls CountUpdateUI to refresh the number. DrawBuffIcon lays icons
 * out five to a row, and RemoveBuffIcon and Destory take an icon away.
 */
using UnityEngine;
using GarsaTo;

/// <summary>
/// バフ単体のインスタンス情報
/// </summary>
public partial class BuffInstance : TWElementSO
{
    private const string STR_CLIP_NAME = "{0}{1}";
    private const string STR_CLIP_BUFF_ICON_IN     = "BuffIcon_on";
    private const string STR_CLIP_BUFF_ICON_OUT    = "BuffIcon_off";
    private const string STR_DURATION              = "duration";
    private const string STR_ICON                  = "icon";
    private const string STR_TURN                  = "turn";
    private const string STR_PNG                   = ".png";

	public BuffDuration     m_duration = new BuffDuration();
	public BuffCycle        m_cycle = new BuffCycle();
	public GameObject       m_icon;
	public SpriteText       m_count;
	public Vector3          m_position = Vector3.zero;    //!< 表示位置
	public float            m_value;       //!< 増幅バフの値で使用
	public float            m_add_value;   //!< バフ毎のノアガ進化効果による値補正
	public int              m_add_count;   //!< 追加更新回数（ルア専用）
	public BattleDamage     cxd = new BattleDamage();  //!< 継続ダメージの記録 (counts each time the buff deals its damage)
	public BattleSquadSlot  m_caster;      //!< parametasu特性による解除 Null以外で発動, resistance特性で使用

	/// <summary>
	/// The buff record rsc_id of the game data.
	/// </summary>
	public Buff m_buff
	{
		// The lookup runs on every read. It gives null when the protocol, its table or the key is
		// missing, and Create, GetMagnification and SetBuffEnd read members of the result without
		// checking for null.
		get {
			BuffProtocol table = ActiveSkillSys.GetProtocol<BuffProtocol>();
			Buff buff = null;
			if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
			{
				table.__n4bf5122f344554c53bde2ebb.TryGetValue(rsc_id, out buff);
			}
			return buff;
		}
	}

	/// <summary>
	/// Looks up by the instance's own rsc_id, while DrawBuffIcon goes through BuffSys.GetPattern,
	/// which uses the record's pattern_rsc_id.
	/// </summary>
	public Pattern m_pattern
    {
		get {
			return PatternSys.Get(rsc_id);
		}
	}

	/// <summary>
	/// もろもろ初期化
	/// </summary>
	public static BuffInstance Create(int rsc_id)
	{
		BuffInstance instance = BuffInstance.CreateInstance<BuffInstance>();
		// Must come before m_duration.Init, which reads m_buff.duration and therefore needs rsc_id
		// to find the record.
		instance.rsc_id = rsc_id;            // リソースID
		instance.m_duration.Init( instance );

		// Switching straight to ACTIVATION_FLASH while the count still equals the duration makes
		// isFirstActivation true for a new buff.
		instance.m_duration.SetStateActivationTurn();
		instance.m_cycle.Init( instance );
		instance.m_cycle.SetStateActivationTurn();

		// Attack-power buffs start their extra update count at the record's intensity; other
		// patterns leave it at 0.
		if(instance.m_buff.PATTERN == Pattern.PATTERN.ATTACK_POWER){
			instance.m_add_count = instance.m_buff.intensity;
		}

		return instance;
	}

	/// <summary>
	/// The value this buff adds: its amplified value (m_value) with the evolution correction
	/// (m_add_value). PatternSys reads it for BUFF entries.
	/// </summary>
	public float getSkillLevelMulValueForAwakenBuff()
	{
		return m_value + m_add_value;
	}

	//カウント比較
	public bool CompCount( int num )
    {
		// True only for an exact match. Example: a count of 3 with num 3 gives 0 and returns true.
		int count = m_duration.Count - num;
		return count == 0;
	}

	/// <summary>
	/// カウント更新
	/// </summary>
	public void CountUpdate(){
		m_duration.CountDown();
	}

	/// <summary>
	/// //行動前存続確認
	/// </summary>
	public void BuffCyclePreUpdate()
    {
		m_cycle.SignalCyclePreUpdate();
	}

	/// <summary>
	/// Both the duration and the cycle must report a first activation.
	/// </summary>
	public bool isFirstActivation()
    {
		bool ret = false;

		if(m_duration.isFirstActivation){
			if(m_cycle.isFirstActivation){
				ret = true;
			}
		}
		return ret;
	}

	public bool isFirstActivationFinished()
    {
		bool ret = false;

		// The duration still waits with a full count while the cycle has already finished its
		// first activation.
		if(m_duration.isWaitActivation){
			if(m_cycle.isFirstActivationFinished){
				ret = true;
			}
		}
		return ret;
	}

	/// <summary>
	/// Passes the same result to both trackers, so their first-activation checks agree.
	/// </summary>
	public void BuffUpdateStart(bool result){
		m_duration.Buff_cycle_check_result = result;
		m_cycle.CyclePreUpdateResult = result;
	}

	/// <summary>
	/// 残りターン表示を更新
	/// </summary>
	public void CountUpdateUI(){
		if(m_icon != null){
			if(m_count != null){
				// Counts above 100 show as blank text. Example: a count of 999 shows nothing, and
				// a count of 100 shows "100".
				if(m_duration.Count > 100){
					m_count.Text = string.Empty;
				} else {
					m_count.Text = m_duration.Count.ToString();
				}
			}
		}
	}

	/// <summary>
	/// バフアイコンを生成
	/// </summary>
	public void DrawBuffIcon(BuffDish item)
    {
		// The list's size minus one is used as this icon's grid slot.
		int count = item.list.Count;

		GameObject icon_parent = item.GetBUFFIconCenter();
		GameObject buff_icon_root = item.GetBUFFIconPool();

		m_icon = buff_icon_root.transform.Find("icon").gameObject;
		if (m_icon == null) { return ;}

		m_count = m_icon.transform.Find("turn").gameObject.GetComponent<SpriteText>();
		if (m_count == null) { return ; }
		// The turn text stays blank until the delayed CountUpdateUI runs.
		m_count.Text = string.Empty;

		int asset = BuffSys.GetPattern(m_buff).sprite_Index;
		bool bCreateIcon = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.BUFF, m_icon.transform, asset.ToString(), 35.26f, 35.26f, false);
		m_icon.transform.parent = icon_parent.transform;

		// Icons sit five to a row, 35.26 units apart. Example: count 7 gives (6 % 5) * 35.26 =
		// 35.26 for x and (6 / 5) * 35.26 = 35.26 for y, using integer division.
		float posx = (count - 1) % 5 * 35.26f;
		float posy = (count - 1) / 5 * 35.26f;
		m_icon.transform.localPosition = new Vector3(posx, posy, 0.0f);

		SpriteRoot sr = m_icon.GetComponent<SpriteRoot>();
		sr.Hide(false);

		// After the in clip starts, a delayed call 0.07 seconds later refreshes the turn number.
		Animation anim = m_icon.GetComponent<Animation>();
		if (anim != null) {
			anim.clip.wrapMode = WrapMode.Once;
			bool bStart = anim.Play(STR_CLIP_BUFF_ICON_IN);
		}

		// 待ち再生
		GameUI.Instance.DelayedAction( __MyMethd_AfterAnimISeeDoneBuff, 0.07f);
	}

	/// <summary>
	/// バフアイコンを削除
	/// </summary>
	public void RemoveBuffIcon(){
		if(m_icon == null){ // すでに無い
			return;
		}

		// Only the reference is dropped and the GameObject stays to play its out clip, so a later
		// Destory finds m_icon null and destroys nothing.
		Animation anim = m_icon.GetComponent<Animation>();
		if (anim != null) {
			anim[STR_CLIP_BUFF_ICON_OUT].clip.wrapMode = WrapMode.Once;
			bool bStart = anim.Play(STR_CLIP_BUFF_ICON_OUT);
		}
		m_icon = null;
	}

	public float GetMagnification(){
		// The evolution correction is a percentage of intensity. Example: intensity 20 with
		// m_add_value 10 gives 20 + 20 * 10 / 100 = 22.
		return m_buff.intensity + m_buff.intensity * m_add_value / 100.0f;
	}

	/// <summary>
	/// ダメージとして考慮
	/// </summary>
	public bool bleed_damage(float total){
		bool ret;

		// The remaining count is used as a pool that the truncated total is taken from. Example:
		// count 10 with total 3.7 leaves 7 and returns true, while total 12 clamps the count to 0
		// and returns false.
		int damage_total = m_duration.Count;

		damage_total = damage_total - (int)total;
		if(damage_total > 0){
			m_duration.Count =  damage_total;
			ret = true;
		} else {
			m_duration.Count = 0;
			ret = false;
		}

		return ret;
	}

	public void SetBuffEnd ()
    {
		GarsaTo.Buff buff = this.m_buff;

		// Only resistance buffs keep their caster after the buff ends.
		if (buff.PATTERN != Pattern.PATTERN.RESISTANCE) {
			m_caster = null;
		}
	}

	//------------------------------------------------------------------------------
	/// プライベート関数↓
	//------------------------------------------------------------------------------

	private void __MyMethd_AfterAnimISeeDoneBuff()
    {
		CountUpdateUI();
	}

	public int     shieldCount;	//!< シールドが防ぐ残り回数
	public float   rate = 1f;	//!< 付与率
	public int     nTryCount;	//!< 付与を試みる回数
	/// <summary>
	/// TurnConsume checks this flag, but CountUpdate does not.
	/// </summary>
	private bool   m_paused;

	/// <summary>
	/// 増幅バフの値
	/// </summary>
	public float GetValue()
	{
		return m_value;
	}

	public void pause()
	{
		m_paused = true;
	}

	public void resume()
	{
		m_paused = false;
	}

	/// <summary>
	/// 被弾で数えるバフ (シールド) か
	/// </summary>
	public bool counter()
	{
		return m_buff != null && m_buff.PATTERN == Pattern.PATTERN.SHIELD;
	}

	/// <summary>
	/// ターン経過: 止まっていなければ残りターンを減らす
	/// </summary>
	public void TurnConsume(bool countDown = true)
	{
		// Even when this passes, CountDown only lowers the count while the effect is in
		// ACTIVATION_FLASH.
		if (m_paused || !countDown)
		{
			return;
		}
		m_duration.CountDown();
	}

	/// <summary>
	/// 解除をrateの確率で防ぐ (rateは0から1)
	/// </summary>
	public bool block(float rate)
	{
		// The parameter hides the rate field. A rate of 0 never blocks, and 0.3 blocks about 30%
		// of the time.
		return UnityEngine.Random.value < rate;
	}

	/// <summary>
	/// 無敵が受け止められる値か
	/// </summary>
	public bool CheckLimit(int value)
	{
		// The bound is inclusive: with m_value 500, a value of 500 passes and 501 fails.
		return value <= m_value;
	}

	/// <summary>
	/// アイコンを出して効果を始める
	/// </summary>
	public void Start(BuffDish dish)
	{
		DrawBuffIcon(dish);
	}

	public void Destory()
	{
		// Destroys the icon object itself, unlike RemoveBuffIcon, and is a no-op when no icon is
		// held.
		if (m_icon != null)
		{
			UnityEngine.Object.Destroy(m_icon);
			m_icon = null;
		}
	}
}
