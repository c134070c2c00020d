/*
 * Keeps the buffs and debuffs active on one battle squad slot, decides which new ones are
 * accepted, and lays their icons out in a grid. New buffs wait in pendingQueue until RefreshIcons
 * starts the UpdateIcons coroutine. That coroutine moves the current icons into place, admits the
 * pending buffs through the dissipation and immunity checks into list, trims list to ten, and then
 * settles in EMPTY. Removal methods take entries out through RemoveBuff, then call RefreshIcons
 * and bss.UpdateBuffStatus to lay the icons out again and update the slot. The read-only
 * properties scan list or pass it to PatternSys. setBss must run first, because nearly every
 * member reads the slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public partial class BuffDish
{
	/// <summary>
	/// States of the icon coroutine. EMPTY means no update is running. UPDATED is the last step
	/// before the coroutine returns to EMPTY and ends.
	/// </summary>
	private enum BUFF_ICONS_STATE
	{
		EMPTY,
		READY,
		ADDING,
		CALCULATING,
		UPDATING,
		OVERFLOW,
		UPDATED
	}

	/// <summary>
	/// CalculateIconPositions writes 5 and 35.26 as literals, and the overflow step writes 10 as a
	/// literal. Changing these constants alone does not change the layout or the cap.
	/// </summary>
	public const float HORIZON_DISTANCE = 35.26f;

	public const float VERTICAL_DISTANCE = 35.26f;

	public const int HORIZON_COUNT = 5;

	public const int VERTICAL_COUNT = 2;

	public const int OVERFLOW_COUNT = 10;

	public const float IMMUNE_X = 0.82f;

	public const float IMMUNE_Y = 43f;

	public const float IMMUNE_HORIZON = 35.26f;

	public const float IMMUNE_VERTICAL = 35.26f;

	public const float IMMUNE_HORIZON_BIAS = 0f;

	public const float IMMUNE_VERTICAL_BIAS = 0f;

	private const string BUFF_ICON_OFF_SPRITE = "BuffIcon_off";

	private const string BUFF_ICON_ON_SPRITE = "BuffIcon_on";

	/// <summary>
	/// Shared by every running UpdateIcons coroutine. IsBUFFDishUpdated reports true only while it
	/// is EMPTY.
	/// </summary>
	private BUFF_ICONS_STATE state;

	/// <summary>
	/// The owning slot, set by setBss. Most methods read it without a null check.
	/// </summary>
	private BattleSquadSlot bss;

	/// <summary>
	/// Buffs that have been requested but not yet applied. They move into list only during the
	/// ADDING state of UpdateIcons.
	/// </summary>
	public Queue<BuffInstance> pendingQueue = new Queue<BuffInstance>();

	/// <summary>
	/// Buffs whose icons are still travelling to m_position. The list is filled by
	/// CalculateIconPositions and drained by MoveIcons.
	/// </summary>
	public List<BuffInstance> moveList = new List<BuffInstance>();

	/// <summary>
	/// Active buffs in the order they were admitted. The index sets each icon's grid slot, and
	/// overflow trimming removes from the front.
	/// </summary>
	public List<BuffInstance> list = new List<BuffInstance>();

	public GameObject BUFF_ICON_CENTER;

	public GameObject BUFF_ICON_POOL;

	public BuffDish()
	{
	}

	public void setBss(BattleSquadSlot _bss)
	{
		bss = _bss;
	}

	/// <summary>
	/// Returns the pattern of a held buff that blocks buff _buff_id, or NONE. The first held buff
	/// in list order that matches any rule decides the result. A block happens when the held buff
	/// has the pattern mapped by PatternSys.GetBuffPattern, or holds one of the IMMUNE_* patterns
	/// that covers the new buff's pattern, its pattern type, or its DEBUFF type.
	/// </summary>
	private GarsaTo.Pattern.PATTERN IsBuffFromSkill(int _buff_id)
	{
		Buff buff = BuffSys.GetBuff(_buff_id);
		GarsaTo.Pattern.PATTERN pattern = PatternSys.GetBuffPattern(buff.PATTERN);
		GarsaTo.Pattern.PATTERN_TYPE patternType = BuffSys.GetPattern(buff).type;
		foreach (BuffInstance _bi in list)
		{
			// A NONE mapping never matches, so buffs without a mapped pattern skip this rule.
			if (pattern != GarsaTo.Pattern.PATTERN.NONE && _bi.m_buff.PATTERN == pattern)
			{
				return _bi.m_buff.PATTERN;
			}
			if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_SYA_STAT)
			{
				switch (buff.PATTERN)
				{
				case GarsaTo.Pattern.PATTERN.ATTACK_UP:
				case GarsaTo.Pattern.PATTERN.DEFENSE_UP:
				case GarsaTo.Pattern.PATTERN.SKILL_UP:
					return _bi.m_buff.PATTERN;
				}
			}
			if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_SONG_STAT)
			{
				switch (buff.PATTERN)
				{
				case GarsaTo.Pattern.PATTERN.ATTACK_DOWN:
				case GarsaTo.Pattern.PATTERN.SLOW:
				case GarsaTo.Pattern.PATTERN.SKILL_DOWN:
					return _bi.m_buff.PATTERN;
				}
			}
			if (patternType == GarsaTo.Pattern.PATTERN_TYPE.MAGIC_BIND && (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_SYA || _bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_IMO))
			{
				return _bi.m_buff.PATTERN;
			}
			if (patternType == GarsaTo.Pattern.PATTERN_TYPE.CHARM && _bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_MERI)
			{
				return _bi.m_buff.PATTERN;
			}
			if (patternType == GarsaTo.Pattern.PATTERN_TYPE.SONG && (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_SONG || _bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_IMO))
			{
				return _bi.m_buff.PATTERN;
			}
			if (buff.type == GarsaTo.Buff.BUFF_TYPE.DEBUFF && _bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_PLATE)
			{
				return _bi.m_buff.PATTERN;
			}
		}
		return GarsaTo.Pattern.PATTERN.NONE;
	}

	/// <summary>
	/// Looks for TITAN_GUARD, not TITAN. Dispell uses it to refuse a pre-dispell.
	/// </summary>
	private bool hasTitan
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.TITAN_GUARD)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Adds up the dissipation values from the unit's awakened skill effect for every category the
	/// buff falls in, so a buff in two categories gets both values summed. An effect font is shown
	/// for each positive value before the outcome is known. ProcessPendingBuffs keeps the buff only
	/// when _bi.block returns true.
	/// </summary>
	private bool CheckDissipate(ref BuffInstance _bi)
	{
		float num = 0f;
		GarsaTo.Pattern.PATTERN_TYPE _pType = BuffSys.GetPattern(_bi.m_buff).type;
		if (PatternSys.IsAttackBuff(_pType))
		{
			float num2 = bss.squadBattler.futureSquadStatus.awakenedSkillEffect.dissipateAttackBuff;
			if (num2 > 0f)
			{
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.DISSIPATE_ATTACK_BUFF);
			}
			num += num2;
		}
		if (PatternSys.IsDefenseBuff(_pType))
		{
			float num3 = bss.squadBattler.futureSquadStatus.awakenedSkillEffect.dissipateDefenseBuff;
			if (num3 > 0f)
			{
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.DISSIPATE_DEFENSE_BUFF);
			}
			num += num3;
		}
		if (PatternSys.IsSkillDamageBuff(_pType))
		{
			float num4 = bss.squadBattler.futureSquadStatus.awakenedSkillEffect.dissipateSkillBuff;
			if (num4 > 0f)
			{
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.DISSIPATE_SKILL_BUFF);
			}
			num += num4;
		}
		if (_bi.m_buff.type == GarsaTo.Buff.BUFF_TYPE.DEBUFF)
		{
			float num5 = bss.squadBattler.futureSquadStatus.awakenedSkillEffect.dissipateBonusBuff;
			if (num5 > 0f)
			{
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.DISSIPATE_BONUS_BUFF);
			}
			num += num5;
		}
		return _bi.block(num);
	}

	private bool isRemovable
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.IMMUNE_SONG)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Queues the buff without any immunity check and always starts an icon refresh.
	/// </summary>
	public void AddBuff(int buff_id, int _count, int _rate, BattleSquadSlot _casterBattler = null)
	{
		EnqueueBuff(buff_id, _count, _rate, _casterBattler);
		RefreshIcons();
	}

	/// <summary>
	/// Checks the unit's own pattern immunity first and falls back to the immunities held in list.
	/// A blocked buff shows its immune font and animation and returns false. An invincible slot
	/// refuses silently. An accepted buff stays queued until _isFront is true, FlushBuff is called,
	/// or another refresh runs.
	/// </summary>
	public bool AddBuff(int _buffId, int _count, int _rate, BattleSquadSlot _casterBattler, bool _isFront = false)
	{
		GarsaTo.Pattern.PATTERN pattern = bss.squadBattler.IsPattern(_buffId);
		if (pattern == GarsaTo.Pattern.PATTERN.NONE)
		{
			pattern = IsBuffFromSkill(_buffId);
		}
		if (pattern != GarsaTo.Pattern.PATTERN.NONE)
		{
			ShowEF(pattern);
			PlayImmuneEffect();
			return false;
		}
		if (IsInvincible)
		{
			return false;
		}
		EnqueueBuff(_buffId, _count, _rate, _casterBattler);
		if (_isFront)
		{
			RefreshIcons();
		}
		return true;
	}

	/// <summary>
	/// Starts a refresh only when buffs are waiting, so that a pass over an empty queue does not
	/// restart the coroutine.
	/// </summary>
	public void FlushBuff()
	{
		if (pendingQueue.Count > 0)
		{
			RefreshIcons();
		}
	}

	/// <summary>
	/// IMMUNE_MERI is handled on its own. Any pattern that appears in neither branch shows no font.
	/// </summary>
	private void ShowEF(GarsaTo.Pattern.PATTERN _pattern)
	{
		if (_pattern != GarsaTo.Pattern.PATTERN.IMMUNE_MERI)
		{
			switch (_pattern)
			{
			case GarsaTo.Pattern.PATTERN.IMMUNE_SYA:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_SYA);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_SONG:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_SONG);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_PLATE:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_PLATE);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_IMO:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_IMO);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_GOY:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_GOY);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_GAKKO:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_GAKKO);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_NIWATORI:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_NIWATORI);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_IGELVA:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_IGELVA);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_TABO:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_TABO);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_OSU:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_OSU);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_MERMAID:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_MERMAID);
				break;
			case GarsaTo.Pattern.PATTERN.IMMUNE_ANGEL:
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_ANGEL);
				break;
			}
		}
		else
		{
			bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.IMF_MERI);
		}
	}

	/// <summary>
	/// Returns true when _bf must be rejected. Only the newest held buff with the same pattern is
	/// compared. If its remaining count is no larger than the new one's, it is removed and the new
	/// buff replaces it; otherwise the new buff is refused. For example, held 2 and new 3 means
	/// replace, while held 4 and new 3 means refuse.
	/// </summary>
	public bool Immune(ref BuffInstance _bf)
	{
		bool result = false;
		GarsaTo.Pattern.PATTERN pattern = _bf.m_buff.PATTERN;
		for (int num = list.Count - 1; num >= 0; num--)
		{
			if (list[num].m_buff.PATTERN == pattern)
			{
				if (list[num].m_duration.Count <= _bf.m_duration.Count)
				{
					RemoveBuff(list[num]);
					result = false;
				}
				else
				{
					result = true;
				}
				break;
			}
		}
		// Runs after any replacement above, so a removed shield no longer counts. A new SHIELD or
		// INVINCIBLE is refused while any charged shield or any invincible buff remains.
		if (pattern == GarsaTo.Pattern.PATTERN.SHIELD || pattern == GarsaTo.Pattern.PATTERN.INVINCIBLE)
		{
			if (HasShield || IsInvincible)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// The loop walks backwards because RemoveBuff shrinks list. The icons and the slot status are
	/// refreshed once, and only when something was removed.
	/// </summary>
	public void RemoveBurnBuffs()
	{
		int num = 0;
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			BuffInstance buffInstance = list[num2];
			GarsaTo.Pattern.PATTERN pattern = buffInstance.m_buff.PATTERN;
			if (pattern == GarsaTo.Pattern.PATTERN.BURN)
			{
				RemoveBuff(buffInstance);
				num++;
			}
		}
		if (num > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
	}

	/// <summary>
	/// Matches by pattern type rather than by a single pattern, so every MAGIC_BIND variant is
	/// removed.
	/// </summary>
	public void RemoveMagicBindBuffs()
	{
		int num = 0;
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			BuffInstance _bi = list[num2];
			if (BuffSys.GetPattern(_bi.m_buff).type == GarsaTo.Pattern.PATTERN_TYPE.MAGIC_BIND)
			{
				RemoveBuff(_bi);
				num++;
			}
		}
		if (num > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
	}

	/// <summary>
	/// With _pre set, a dying unit or one holding TITAN_GUARD refuses the dispell, shows the
	/// DISPELL font and the immune animation, and returns false. Otherwise every BUFF-type entry is
	/// removed, and the method returns whether any were removed.
	/// </summary>
	public bool Dispell(bool _pre = false)
	{
		if (_pre && (bss.squadBattler.dying || hasTitan))
		{
			bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.DISPELL);
			PlayImmuneEffect();
			return false;
		}
		int num = 0;
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			BuffInstance buffInstance = list[num2];
			if (buffInstance.m_buff.type == GarsaTo.Buff.BUFF_TYPE.BUFF)
			{
				RemoveBuff(buffInstance);
				num++;
			}
		}
		if (num > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
		if (num > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same as Dispell without the pre-check, but it removes DEBUFF-type entries.
	/// </summary>
	public bool Dispell2()
	{
		int num = 0;
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			BuffInstance _bi = list[num2];
			if (_bi.m_buff.type == GarsaTo.Buff.BUFF_TYPE.DEBUFF)
			{
				RemoveBuff(_bi);
				num++;
			}
		}
		if (num > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
		if (num > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes entries whose duration is in the PAUSE state, for example after PauseBuff.
	/// </summary>
	public void RemovePausedBuffs()
	{
		int num = 0;
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			BuffInstance _bi = list[num2];
			if (_bi.m_duration.state == BuffDuration.DURATION_STATE.PAUSE)
			{
				RemoveBuff(_bi);
				num++;
			}
		}
		if (num > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
	}

	public void PlayImmuneEffect()
	{
		GameObject effect_immune = bss.effctFont.EFFECT_IMMUNE;
		Util.PlayAnimation(effect_immune);
	}

	/// <summary>
	/// _rate is a percentage turned into a fraction, so 50 becomes 0.5. Nothing is checked or shown
	/// until the queue is processed.
	/// </summary>
	public void EnqueueBuff(int _skillId, int _count, int _rate, BattleSquadSlot _bs = null)
	{
		BuffInstance buffInstance = BuffInstance.Create(_skillId);
		buffInstance.nTryCount = _count;
		buffInstance.rate = (float)_rate / 100f;
		buffInstance.m_caster = _bs;
		pendingQueue.Enqueue(buffInstance);
	}

	/// <summary>
	/// Puts the buff straight into list. It skips the queue, the dissipation and immunity checks,
	/// Start, bss.AddBuff and the icon refresh.
	/// </summary>
	public void AddClientBuff(int _skillId, int _count, int _rate)
	{
		BuffInstance buffInstance = BuffInstance.Create(_skillId);
		buffInstance.nTryCount = _count;
		buffInstance.rate = (float)_rate / 100f;
		list.Add(buffInstance);
	}

	/// <summary>
	/// Called only from the ADDING state. It empties the whole queue in one step, and the squad
	/// stat effects are updated once after the loop, even when every buff was rejected.
	/// </summary>
	private void ProcessPendingBuffs()
	{
		while (pendingQueue.Count > 0)
		{
			BuffInstance _bi = pendingQueue.Dequeue();
			if (CheckDissipate(ref _bi) && !Immune(ref _bi))
			{
				list.Add(_bi);
				// Order matters here: the buff joins list before Start, and Start is given this
				// dish, then the slot adds the buff's stats.
				_bi.Start(this);
				bss.AddBuff(_bi.m_buff);
				// For a MAGIC_BIND buff, a hero slot is registered with the player pool's
				// MAGIC_BIND, and any other team's slot calls REMOVE_MAGIC_BIND.
				if (BuffSys.GetPattern(_bi.m_buff).type == GarsaTo.Pattern.PATTERN_TYPE.MAGIC_BIND)
				{
					if (bss.teamType == BattleSquad.TYPE.HERO)
					{
						Battle.Instance.playerPool.MAGIC_BIND(bss);
					}
					else
					{
						Battle.Instance.playerPool.REMOVE_MAGIC_BIND(bss);
					}
				}
				if (_bi.m_buff.type == GarsaTo.Buff.BUFF_TYPE.BUFF)
				{
					Game.twSound.SE_Play("BattleSkillBuff", false, bss.host, 1f);
				}
				else if (_bi.m_buff.type == GarsaTo.Buff.BUFF_TYPE.DEBUFF)
				{
					Game.twSound.SE_Play("BattleCharacterDamagedEffect", false, bss.host, 1f);
				}
			}
		}
		bss.updateSquadStatEffect();
	}

	/// <summary>
	/// Counts entries whose rsc_id equals the argument, so the result is a count and not a bool. An
	/// empty list gives 0.
	/// </summary>
	public int IsPattern(int _patternId)
	{
		int num = 0;
		foreach (BuffInstance current in list)
		{
			if (current.rsc_id == _patternId)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Releases the instance, takes its stats off the slot, drops it from list and destroys the
	/// Unity object. It does not refresh icons; callers do that once after their loops.
	/// </summary>
	public void RemoveBuff(BuffInstance _bi)
	{
		_bi.Destory();
		bss.MinusBuff(_bi.m_buff);
		list.Remove(_bi);
		UnityEngine.Object.Destroy(_bi);
	}

	/// <summary>
	/// Clearing moveList means the READY step always goes on to CALCULATING. Each call starts
	/// another coroutine, and all of them read and write the same state field.
	/// </summary>
	public void RefreshIcons()
	{
		state = BUFF_ICONS_STATE.READY;
		moveList.Clear();
		Game.instance.StartCoroutine(UpdateIcons());
	}

	public void StopIconUpdate()
	{
		Game.instance.StopCoroutine(UpdateIcons());
	}

	public bool IsBUFFDishUpdated()
	{
		bool result = false;
		if (state == BUFF_ICONS_STATE.EMPTY)
		{
			result = true;
		}
		return result;
	}

	private void ResetState()
	{
		state = BUFF_ICONS_STATE.EMPTY;
	}

	/// <summary>
	/// Advances one state every 0.01 seconds until state is EMPTY. The usual path is READY,
	/// CALCULATING, UPDATING and back to CALCULATING until every icon is in place, then ADDING when
	/// buffs are waiting, then CALCULATING again, then UPDATED, then EMPTY.
	/// </summary>
	private IEnumerator UpdateIcons()
	{
		while (state != BUFF_ICONS_STATE.EMPTY)
		{
			switch (state)
			{
			case BUFF_ICONS_STATE.READY:
				if (moveList.Count > 0)
				{
					state = BUFF_ICONS_STATE.UPDATING;
				}
				else
				{
					state = BUFF_ICONS_STATE.CALCULATING;
				}
				break;
			case BUFF_ICONS_STATE.CALCULATING:
				// While the icons are locked or revolving, the state stays CALCULATING and the
				// loop keeps polling.
				if (!isIconLocked && !isRevolve)
				{
					CalculateIconPositions();
				}
				break;
			case BUFF_ICONS_STATE.ADDING:
				ProcessPendingBuffs();
				// More than ten entries after admission moves the coroutine to trimming. For
				// example, 13 entries lead to removing 3.
				if (list.Count > 10)
				{
					state = BUFF_ICONS_STATE.OVERFLOW;
				}
				else
				{
					state = BUFF_ICONS_STATE.CALCULATING;
				}
				break;
			case BUFF_ICONS_STATE.UPDATING:
				if (!MoveIcons())
				{
					state = BUFF_ICONS_STATE.CALCULATING;
				}
				break;
			case BUFF_ICONS_STATE.OVERFLOW:
			{
				if (isRevolve)
				{
					break;
				}
				// Removes from index 0, so the oldest entries go first. Revolving icons delay
				// trimming.
				int num = list.Count - 10;
				if (num <= 0)
				{
					state = BUFF_ICONS_STATE.UPDATED;
					break;
				}
				for (int j = 0; j < num; j++)
				{
					RemoveBuff(list[0]);
				}
				state = BUFF_ICONS_STATE.CALCULATING;
				break;
			}
			case BUFF_ICONS_STATE.UPDATED:
				ResetState();
				break;
			}
			if (state == BUFF_ICONS_STATE.EMPTY)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Returns straight to UPDATING if moves are still pending. Otherwise it gives every entry a
	/// grid target and queues those not already there. The next state depends on what is left:
	/// moves, pending buffs, or nothing.
	/// </summary>
	private void CalculateIconPositions()
	{
		int num = 0;
		float num2 = 0f;
		float num3 = 0f;
		if (moveList.Count > 0)
		{
			state = BUFF_ICONS_STATE.UPDATING;
			return;
		}
		moveList.Clear();
		foreach (BuffInstance item in list)
		{
			// The grid has five columns with 35.26 units between slots. Index 7 lands in column 2
			// and row 1, which is (70.52, 35.26).
			num2 = (float)(num % 5) * 35.26f;
			num3 = (float)(num / 5) * 35.26f;
			// Uses exact float equality, so an icon only a little off its target is queued for
			// another move.
			if (item.m_icon.transform.localPosition.x == num2 && item.m_icon.transform.localPosition.y == num3)
			{
				num++;
				continue;
			}
			item.m_position = new Vector3(num2, num3, 0f);
			moveList.Add(item);
			num++;
		}
		if (moveList.Count > 0)
		{
			state = BUFF_ICONS_STATE.UPDATING;
		}
		else if (pendingQueue.Count > 0)
		{
			state = BUFF_ICONS_STATE.ADDING;
		}
		else
		{
			state = BUFF_ICONS_STATE.UPDATED;
		}
	}

	/// <summary>
	/// Returns true while any icon is still moving. The loop walks backwards so that removals do
	/// not skip entries. Null entries stay in moveList.
	/// </summary>
	private bool MoveIcons()
	{
		if (moveList.Count == 0 || list.Count == 0)
		{
			return false;
		}
		for (int num = moveList.Count - 1; num >= 0; num--)
		{
			BuffInstance icon = moveList[num];
			// Once MoveIcon reports a distance of zero, the icon is snapped exactly onto its
			// target so that the equality test in CalculateIconPositions matches.
			if (!(icon == null) && MoveIcon(ref icon) <= 0f)
			{
				icon.m_icon.transform.localPosition = icon.m_position;
				moveList.Remove(icon);
			}
		}
		return moveList.Count > 0;
	}

	/// <summary>
	/// Moves the icon at most 3526 × Game.avgFrameTime units toward its target; an avgFrameTime of
	/// 0.016 gives about 56.4 units per step. Returns the distance still left.
	/// </summary>
	private float MoveIcon(ref BuffInstance _bi)
	{
		Vector3 target_pos = _bi.m_position;
		Vector3 localPosition = _bi.m_icon.transform.localPosition;
		float num = 3526f * Game.avgFrameTime;
		_bi.m_icon.transform.localPosition = Vector3.MoveTowards(localPosition, target_pos, num);
		return Vector3.Distance(_bi.m_icon.transform.localPosition, target_pos);
	}

	/// <summary>
	/// Needs setBss first. Each field ends up null when the slot has no effctFont.
	/// </summary>
	public void Initialize()
	{
		BUFF_ICON_CENTER = InitBuffIconCenter();
		BUFF_ICON_POOL = InitBuffIconPool();
	}

	public GameObject GetBUFFIconCenter()
	{
		return BUFF_ICON_CENTER;
	}

	public GameObject GetBUFFIconPool()
	{
		return BUFF_ICON_POOL;
	}

	/// <summary>
	/// Returns null when the slot has no effect font. Throws UnityException when the font exists
	/// but its BUFF_ICON_CENTER transform is missing.
	/// </summary>
	public GameObject InitBuffIconCenter()
	{
		if (bss.effctFont == null)
		{
			return null;
		}
		Transform buffIconCenter = bss.effctFont.BUFF_ICON_CENTER;
		if (buffIconCenter == null)
		{
			throw new UnityException();
		}
		return buffIconCenter.gameObject;
	}

	public GameObject InitBuffIconPool()
	{
		if (bss.effctFont == null)
		{
			return null;
		}
		Transform buffIconPool = bss.effctFont.BUFF_ICON_POOL;
		if (buffIconPool == null)
		{
			throw new UnityException();
		}
		return buffIconPool.gameObject;
	}

	public void PauseBuff()
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].pause();
		}
	}

	public void ResumeBuff()
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].resume();
		}
	}

	/// <summary>
	/// First consumes a turn on every entry and then removes the depleted ones in a separate
	/// backwards pass, so the removals do not shift indices during consumption. On a player attack,
	/// an entry whose counter() returns true consumes with false.
	/// </summary>
	public void DummyTurnBuff(bool _playerAttack)
	{
		int num2 = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (_playerAttack)
			{
				if (list[i].counter())
				{
					list[i].TurnConsume(false);
				}
				else
				{
					list[i].TurnConsume();
				}
			}
			else
			{
				list[i].TurnConsume();
			}
		}
		BuffInstance buffInstance = null;
		for (int num = list.Count - 1; num >= 0; num--)
		{
			buffInstance = list[num];
			if (buffInstance.m_duration.state == BuffDuration.DURATION_STATE.TIMES_DEPLETED)
			{
				RemoveBuff(buffInstance);
				num2++;
			}
		}
		if (num2 > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
	}

	/// <summary>
	/// Like CLEAR, but it also recentres the icon centre and calls StopIconUpdate before marking
	/// the state EMPTY.
	/// </summary>
	public void ResetIcons()
	{
		if (BUFF_ICON_CENTER != null)
		{
			BUFF_ICON_CENTER.transform.localPosition = Vector3.zero;
		}
		for (int num = list.Count - 1; num >= 0; num--)
		{
			BuffInstance buffInstance = list[num];
			RemoveBuff(buffInstance);
		}
		moveList.Clear();
		pendingQueue.Clear();
		list.Clear();
		StopIconUpdate();
		state = BUFF_ICONS_STATE.EMPTY;
	}

	/// <summary>
	/// Removes every entry through RemoveBuff, so each one's stats come off the slot. It then
	/// empties both queues and marks the icons idle without a refresh.
	/// </summary>
	public void CLEAR()
	{
		for (int num = list.Count - 1; num >= 0; num--)
		{
			BuffInstance _bi = list[num];
			RemoveBuff(_bi);
		}
		moveList.Clear();
		pendingQueue.Clear();
		list.Clear();
		state = BUFF_ICONS_STATE.EMPTY;
	}

	/// <summary>
	/// This property and the totals below are recomputed on each read by passing list and the unit
	/// found by bss.unitInstanceId to the named PatternSys method.
	/// </summary>
	public float buffMultTotal
	{
		get
		{
			float num = PatternSys.GetBuffMultTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float defenseBuffTotal
	{
		get
		{
			float num = PatternSys.GetDefenseBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float skillDamageBuffTotal
	{
		get
		{
			float num = PatternSys.GetSkillDamageBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float bonusBuffTotal
	{
		get
		{
			float num = PatternSys.GetBonusBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicDefenseBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicDefenseBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicAttackBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicAttackBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicHealBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicHealBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicDamageBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicDamageBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicDurationBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicDurationBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicCoolTimeBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicCoolTimeBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float awakenAttackBuffTotal
	{
		get
		{
			float num = PatternSys.GetAwakenAttackBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float awakenDefenseBuffTotal
	{
		get
		{
			float num = PatternSys.GetAwakenDefenseBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float awakenHealBuffTotal
	{
		get
		{
			float num = PatternSys.GetAwakenHealBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicReduceAPBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicReduceAPBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicChargeAPBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicChargeAPBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float awakenDurationBuffTotal
	{
		get
		{
			float num = PatternSys.GetAwakenDurationBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float awakenCoolTimeBuffTotal
	{
		get
		{
			float num = PatternSys.GetAwakenCoolTimeBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float leaderMagicTargettingBuffTotal
	{
		get
		{
			float num = PatternSys.GetLeaderMagicTargettingBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float fixedAttackBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedAttackBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float fixedDefenseBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedDefenseBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float fixedSkillDamageBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedSkillDamageBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float fixedBonusBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedBonusBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float plusChargingPointTotal
	{
		get
		{
			float num = PatternSys.GetPlusChargingPointTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			// Negative totals are clamped, so -3 reads as 0.
			if (num < 0f)
			{
				num = 0f;
			}
			return num;
		}
	}

	public float minusChargingPointTotal
	{
		get
		{
			float num = PatternSys.GetMinusChargingPointTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			if (num < 0f)
			{
				num = 0f;
			}
			return num;
		}
	}

	public float fixedMagicBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedMagicBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float fixedHealBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedHealBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float fixedDurationBuffTotal
	{
		get
		{
			float num = PatternSys.GetFixedDurationBuffTotal(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	/// <summary>
	/// These four also pass the slot itself. Each returns whatever its PatternSys method gives,
	/// whatever the property's name says.
	/// </summary>
	public float squadStatAttackEnhanceBuff
	{
		get
		{
			float num = PatternSys.GetBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null, bss);
			return num;
		}
	}

	public float squadStatDefenseEnhanceBuff
	{
		get
		{
			float num = PatternSys.GetDefenseBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null, bss);
			return num;
		}
	}

	public float squadStatSkillEnhanceBuff
	{
		get
		{
			float num = PatternSys.GetAttackBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null, bss);
			return num;
		}
	}

	public float squadStatBonusEnhanceBuff
	{
		get
		{
			float num = PatternSys.GetSkillDamageBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null, bss);
			return num;
		}
	}

	/// <summary>
	/// The properties from here on return the PatternSys method called in their body. Go by that
	/// call, not by the property name.
	/// </summary>
	public float squadPlusLifeDrainResist
	{
		get
		{
			float num = PatternSys.GetAwakenBonusBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadMinusChargingHate
	{
		get
		{
			float num = PatternSys.GetAwakenHealBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadAddChargingHate
	{
		get
		{
			float num = PatternSys.GetAwakenDamageBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadMagicEnhanceBuff
	{
		get
		{
			float num = PatternSys.GetAwakenAttackBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadTargetCoolResist
	{
		get
		{
			float num = PatternSys.GetAwakenDefenseBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadHitRateAddMof
	{
		get
		{
			float num = PatternSys.GetAwakenDurationBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadHitRateMinusMof
	{
		get
		{
			float num = PatternSys.GetAwakenChargingTimeBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadMagicDebuffHitRateEnhance
	{
		get
		{
			float num = PatternSys.GetAwakenTargettingBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	public float squadMagicDebuffHitRateResist
	{
		get
		{
			float num = PatternSys.GetAwakenDelayBuffMult(PatternSys.CALL_TYPE.BUFF, Battle.GetUnitInstance(bss.unitInstanceId), list, null);
			return num;
		}
	}

	/// <summary>
	/// True when any entry is ATTACK_UP, DEFENSE_UP, SPEED_UP or SKILL_UP.
	/// </summary>
	public bool HasStatusBuff
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				switch (_bi.m_buff.PATTERN)
				{
				case GarsaTo.Pattern.PATTERN.ATTACK_UP:
				case GarsaTo.Pattern.PATTERN.DEFENSE_UP:
				case GarsaTo.Pattern.PATTERN.SPEED_UP:
				case GarsaTo.Pattern.PATTERN.SKILL_UP:
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Returns the first such pattern in list order, or NONE when there is none.
	/// </summary>
	public GarsaTo.Pattern.PATTERN StatusBuffPattern
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				switch (_bi.m_buff.PATTERN)
				{
				case GarsaTo.Pattern.PATTERN.ATTACK_UP:
				case GarsaTo.Pattern.PATTERN.DEFENSE_UP:
				case GarsaTo.Pattern.PATTERN.SPEED_UP:
				case GarsaTo.Pattern.PATTERN.SKILL_UP:
					return _bi.m_buff.PATTERN;
				}
			}
			return GarsaTo.Pattern.PATTERN.NONE;
		}
	}

	public bool HasAttackOrSkillBuff
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				GarsaTo.Pattern.PATTERN pattern = _bi.m_buff.PATTERN;
				if (pattern == GarsaTo.Pattern.PATTERN.ATTACK_UP || pattern == GarsaTo.Pattern.PATTERN.SKILL_UP)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Returns the largest SLOW value. Because the search starts from 0, it returns 0 when there
	/// are no SLOW entries or when all their values are negative.
	/// </summary>
	public float MaxSlowValue
	{
		get
		{
			float num = 0f;
			foreach (BuffInstance _bi in list)
			{
				if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.SLOW && num < _bi.GetValue())
				{
					num = _bi.GetValue();
				}
			}
			return num;
		}
	}

	/// <summary>
	/// Every INVINCIBLE entry zeroes the damage. Every SHIELD entry spends one charge on each call,
	/// even when earlier entries have already zeroed the damage. Its duration expires once the
	/// charges reach zero, but the entry stays in list until something removes it.
	/// </summary>
	public void AbsorbDamage(ref int _damage)
	{
		foreach (BuffInstance _bi in list)
		{
			GarsaTo.Pattern.PATTERN pattern = _bi.m_buff.PATTERN;
			if (pattern == GarsaTo.Pattern.PATTERN.INVINCIBLE)
			{
				_damage = 0;
			}
			else if (pattern == GarsaTo.Pattern.PATTERN.SHIELD)
			{
				_bi.shieldCount--;
				_damage = 0;
				bss.effctFont.AddEffectFont(SkillInvocationProtocal.InvocationType.SHIELD_BLOCK);
				if (_bi.shieldCount <= 0)
				{
					_bi.m_duration.Expire();
				}
			}
		}
	}

	/// <summary>
	/// Keeps 80% and rounds down, so 57 becomes 45.
	/// </summary>
	public void ReduceDamage(ref int _damage)
	{
		_damage = Mathf.FloorToInt(_damage * 0.8f);
	}

	public bool IsInvincible
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.INVINCIBLE)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// When several INVINCIBLE entries exist, the last one in list decides. With none, the result
	/// is false.
	/// </summary>
	public bool CheckInvincible(int _value)
	{
		bool result = false;
		foreach (BuffInstance _bi in list)
		{
			if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.INVINCIBLE)
			{
				result = _bi.CheckLimit(_value);
			}
		}
		return result;
	}

	/// <summary>
	/// A shield whose charges are used up no longer counts.
	/// </summary>
	public bool HasShield
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				if (_bi.m_buff.PATTERN == GarsaTo.Pattern.PATTERN.SHIELD && _bi.shieldCount > 0)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool HasAttackDown
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.ATTACK_DOWN);
		}
	}

	public bool HasSlow
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.SLOW);
		}
	}

	public bool HasDefenseUp
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.DEFENSE_UP);
		}
	}

	public bool HasSkillUp
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.SKILL_UP);
		}
	}

	public bool HasSkillDown
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.SKILL_DOWN);
		}
	}

	public bool HasDefenseDown
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.DEFENSE_DOWN);
		}
	}

	public bool HasAttackUp
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.ATTACK_UP);
		}
	}

	public bool HasSpeedUp
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.SPEED_UP);
		}
	}

	public bool HasSilence
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.SILENCE);
		}
	}

	public bool HasBurnBuff
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.BURN);
		}
	}

	public bool HasMagicBind
	{
		get
		{
			return HasPatternType(GarsaTo.Pattern.PATTERN_TYPE.MAGIC_BIND);
		}
	}

	public bool HasSongType
	{
		get
		{
			return HasPatternType(GarsaTo.Pattern.PATTERN_TYPE.SONG);
		}
	}

	public bool HasPoisonType
	{
		get
		{
			return HasPatternType(GarsaTo.Pattern.PATTERN_TYPE.POISON);
		}
	}

	public bool HasCharmType
	{
		get
		{
			return HasPatternType(GarsaTo.Pattern.PATTERN_TYPE.CHARM);
		}
	}

	/// <summary>
	/// Helper for the single-pattern checks. It only tests whether such an entry exists and does
	/// not count them.
	/// </summary>
	private bool HasPatternBuff(GarsaTo.Pattern.PATTERN _pattern)
	{
		foreach (BuffInstance _bi in list)
		{
			if (_bi.m_buff.PATTERN == _pattern)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up each entry's pattern type through BuffSys, unlike HasPatternBuff, which compares
	/// the pattern directly.
	/// </summary>
	private bool HasPatternType(GarsaTo.Pattern.PATTERN_TYPE _patternType)
	{
		foreach (BuffInstance _bi in list)
		{
			if (BuffSys.GetPattern(_bi.m_buff).type == _patternType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes every entry with the pattern, then refreshes the icons and the slot status once.
	/// </summary>
	public void RemoveBuffByPattern(GarsaTo.Pattern.PATTERN _pattern)
	{
		int num = 0;
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			BuffInstance _bi = list[num2];
			if (_pattern == _bi.m_buff.PATTERN)
			{
				RemoveBuff(_bi);
				num++;
			}
		}
		if (num > 0)
		{
			RefreshIcons();
			bss.UpdateBuffStatus();
		}
	}

	/// <summary>
	/// HasBuff and HasPositiveBuff run the same check.
	/// </summary>
	public bool HasBuff
	{
		get
		{
			return HasBuffType(GarsaTo.Buff.BUFF_TYPE.BUFF);
		}
	}

	public bool HasPositiveBuff
	{
		get
		{
			return HasBuffType(GarsaTo.Buff.BUFF_TYPE.BUFF);
		}
	}

	public bool HasDebuff
	{
		get
		{
			return HasBuffType(GarsaTo.Buff.BUFF_TYPE.DEBUFF);
		}
	}

	private bool HasBuffType(GarsaTo.Buff.BUFF_TYPE _buffType)
	{
		foreach (BuffInstance _bi in list)
		{
			if (_bi.m_buff.type == _buffType)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsAstoltBind
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.ASTOLT_BIND);
		}
	}

	public bool IsTitan
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.TITAN);
		}
	}

	public bool HasBuffBURN
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.BURN);
		}
	}

	/// <summary>
	/// 사용한 패시브 남은 턴 감소: passives whose count the turn's uses brought to 0 leave the slot;
	/// the icons are laid out again once when any left.
	/// </summary>
	public void RemoveSpentPassives()
	{
		int removed = 0;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			BuffInstance _bi = list[i];
			// Unlike the other removal methods, this one does not call bss.UpdateBuffStatus.
			if (BuffSys.IsPassiveBuff(_bi.m_buff) && _bi.m_duration.Count <= 0)
			{
				RemoveBuff(_bi);
				removed++;
			}
		}
		if (removed > 0)
		{
			RefreshIcons();
		}
	}

	/// <summary>The icons are turning round; they are neither laid out again nor trimmed meanwhile.</summary>
	public bool isRevolve;

	/// <summary>The icons are held where they are; they are not laid out again meanwhile.</summary>
	public bool isIconLocked;

	/// <summary>The slot's unit has fallen and is playing its dying part.</summary>
	public bool is_dying
	{
		get
		{
			// False when no slot has been set.
			return bss != null && bss.status == BattleSquadSlot.STATUS_TYPE.DYING;
		}
	}

	/// <summary>The squad stands under a structure (a titan): every attack of the slot is forced onto it.</summary>
	public bool squad_under_structure
	{
		// Runs the same check as IsTitan.
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.TITAN);
		}
	}

	public bool IsBind
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.BIND);
		}
	}

	/// <summary>
	/// True for either SUSTAIN or SUSTAIN_EX.
	/// </summary>
	public bool HasSustainBuff
	{
		get
		{
			foreach (BuffInstance _bi in list)
			{
				GarsaTo.Pattern.PATTERN pattern = _bi.m_buff.PATTERN;
				if (pattern == GarsaTo.Pattern.PATTERN.SUSTAIN || pattern == GarsaTo.Pattern.PATTERN.SUSTAIN_EX)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool IsOilSkill
	{
		get
		{
			return HasPatternBuff(GarsaTo.Pattern.PATTERN.OIL);
		}
	}

	/// <summary>
	/// Returns how many BUFF-type entries are held, not a flag.
	/// </summary>
	public int IsPowerUp
	{
		get
		{
			int num = 0;
			foreach (BuffInstance current in list)
			{
				if (current.m_buff.type == GarsaTo.Buff.BUFF_TYPE.BUFF)
				{
					num++;
				}
			}
			return num;
		}
	}

	/// <summary>
	/// Returns how many DEBUFF-type entries are held, not a flag.
	/// </summary>
	public int IsStunned
	{
		get
		{
			int num = 0;
			foreach (BuffInstance current in list)
			{
				if (current.m_buff.type == GarsaTo.Buff.BUFF_TYPE.DEBUFF)
				{
					num++;
				}
			}
			return num;
		}
	}
}
