/*
 * Shows floating damage and heal numbers over one squad slot and applies the matching HP changes,
 * one queued entry at a time. A caller assigns Slot, which empties the queue and caches the slot's
 * animation. It then fills the queue with SetDamage, AddDamage or SetDamagePrintOnly and enables
 * the component. OnEnable starts a coroutine that, after damage_delay, runs PlayDamage on the
 * entry at damageIndex. PlayDamage picks an idle text effect from a pool of ten, applies HP, plays
 * a font animation, sound and camera shake, and dispatches awakened-skill events. It then
 * reschedules itself until the queue is spent or HP reaches 0, and DamageEnd hands the entries
 * back to their pool.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.Text;

public sealed class TWBattleDamage : MonoBehaviour
{
	/// <summary>
	/// Number of pooled text effects scanned; it matches the ten serialized damage_Effect fields
	/// that Start collects.
	/// </summary>
	private const int damageCountMax = 10;
	private const float delayTimeMax = 0.15f;
	private const float delayTimeMin = 0.1f;
    /// <summary>
    /// Vertical and horizontal offset ranges for each number. Values are floored, so width lands in
    /// -10..10 unless Range returns exactly 11.
    /// </summary>
    private const float heightMax = 45f;
    private const float heightMin = 30f;
    private const float widthMax = 11f;
    private const float widthMin = -10f;
    private const string plus_str = "+";
    private const string minus_str = "-";
    private const string miss_str = "miss";
    private const string damageFont_Normal = "DamageFont_Normal";
    private const string damageFont_Normal_Critical = "DamageFont_Normal_Critical";
    private const string damageFont_Heal = "DamageFont_Heal";
    private const string damageFont_Heal_Critical = "DamageFont_Heal_Critical";
    private const string damageFont_Skill = "DamageFont_Skill";
    private const string damageFont_Skill_Critical = "DamageFont_Skill_Critical";

    private const string camera_SkillCritical = "CameraSkillCritical";
    private const string camera_hit = "Camera_hit";

    private const string damageFont_Continuous = "DamageFont_Poison_rate";

    /// <summary>
    /// These fields are static and Start overwrites them with the 4:3 clip names on 4:3 displays,
    /// so the change holds for every instance.
    /// </summary>
    private static string directCam_hero_critical = "DirectCam_hero_skill_damage";
    private static string directCam_enemy_critical = "DirectCam_enemy_skill_damage";

    private const string directCam_Hero_SkillCritical = "DirectCam_hero_skill_damage";
    private const string directCam_Enemy_SkillCritical = "DirectCam_enemy_skill_damage";
    private const string directCam_Hero_SkillCritical_4X3 = "DirectCam_hero_skill_damage_4x3";
    private const string directCam_Enemy_SkillCritical_4X3 = "DirectCam_enemy_skill_damage_4x3";

    private bool damage_start = false;

	private bool is_skill_damage = false;
    /// <summary>
    /// Sign followed by amount, for example "-" and "120" give "-120".
    /// </summary>
    private const string degreeFormat = "{0}{1}";

    private int damageIndex = 0;

    /// <summary>
    /// One builder shared by all instances; each use resets Length to 0 before formatting.
    /// </summary>
    static System.Text.StringBuilder m_sb = new System.Text.StringBuilder();

    [SerializeField]
    public GameObject damage_Effect1;
    [SerializeField]
    public GameObject damage_Effect2;
    [SerializeField]
    public GameObject damage_Effect3;
    [SerializeField]
    public GameObject damage_Effect4;
    [SerializeField]
    public GameObject damage_Effect5;
    [SerializeField]
    public GameObject damage_Effect6;
    [SerializeField]
    public GameObject damage_Effect7;
    [SerializeField]
    public GameObject damage_Effect8;
    [SerializeField]
    public GameObject damage_Effect9;
    [SerializeField]
    public GameObject damage_Effect10; 
    
    private BattleSquadSlot damaged_slot = null;
    private TPOCharAnimation damaged_ca = null;
    private BattleSquadSlot attack_Slot = null;
    
    private float damage_delay = 0.1f;
    private List<BattleDamageInfo> damage_info_list = new List<BattleDamageInfo>();

    private List<GameObject> damage_Effect_list = new List<GameObject>();

    void Start()
    {
        // Keeps the serialized order, so FindAbilableDamageObject scans the effects from 1 to 10.
        damage_Effect_list.Add(damage_Effect1);
        damage_Effect_list.Add(damage_Effect2);
        damage_Effect_list.Add(damage_Effect3);
        damage_Effect_list.Add(damage_Effect4);
        damage_Effect_list.Add(damage_Effect5);
        damage_Effect_list.Add(damage_Effect6);
        damage_Effect_list.Add(damage_Effect7);
        damage_Effect_list.Add(damage_Effect8);
        damage_Effect_list.Add(damage_Effect9);
        damage_Effect_list.Add(damage_Effect10);

        if(GameUI.displayType == global::GameUI.DISPLAY_ASPECT_RATIO_TYPE.RATIO_4_3)
        {
            directCam_hero_critical = directCam_Hero_SkillCritical_4X3;
            directCam_enemy_critical = directCam_Enemy_SkillCritical_4X3;
        }
    }

    /// <summary>
    /// Setting the slot also runs Clear, which reads damaged_slot. The slot therefore has to be
    /// assigned before any queue is filled.
    /// </summary>
    public BattleSquadSlot Slot
	{
		set 
		{ 
			damaged_slot = value;
			Clear();
		}
	}

	public void Clear()
	{
		// Hands the queued entries back to BattleDamageInfo's pool and caches the target's
		// animation.
		BattleDamageInfo.ReturnToPool(damage_info_list);
		damaged_ca = damaged_slot.unitActor.GetCA();
        damageIndex = 0;
    }

    /// <summary>
    /// Appends entries that carry only the amount and does not empty the queue first. Skill mode
    /// and the attacker are cleared, so PlayDamage takes the non-skill branch with no kill
    /// attribution.
    /// </summary>
    public void SetDamagePrintOnly(List<BattleDamageInfo> bdi_list)
    {
        damageIndex = 0;
        for (int i = 0; i < bdi_list.Count; ++i)
        {
            BattleDamageInfo bdi = bdi_list[i];
            // Pooled copies are queued instead of the caller's objects, so the queue owns its
            // entries and DamageEnd can return them.
            BattleDamageInfo new_bdi = BattleDamageInfo.m_pool.GetNew();
            new_bdi.SetDamage(bdi.DAMAGE);
            damage_info_list.Add(new_bdi);
        }

        is_skill_damage = false;
        attack_Slot = null;
    }

    /// <summary>
    /// Rewinds to the first queued entry but keeps earlier entries in the queue.
    /// </summary>
    public void SetDamage(bool isSkill, List<BattleDamageInfo> bdi_list, BattleSquadSlot attackSlot = null)
    {
        damageIndex = 0;
        AddDamage(isSkill, bdi_list, attackSlot);
    }

	/// <summary>
	/// Each call sets the skill flag and attacker for the whole queue, so the last call wins for
	/// entries added earlier as well.
	/// </summary>
	public void AddDamage(bool isSkill, List<BattleDamageInfo> bdi_list, BattleSquadSlot attackSlot = null)
	{
		for (int i = 0; i < bdi_list.Count; ++i)
		{
			BattleDamageInfo bdi = bdi_list[i];
			BattleDamageInfo new_bdi = BattleDamageInfo.m_pool.GetNew();
			new_bdi.SetDamage(bdi.DAMAGE, bdi.IS_DODGE, bdi.IS_CRITICAL, bdi.IS_SKILL, bdi.IS_HEAL, bdi.IS_MAGIC, bdi.IS_CONTINUOUS, bdi.IS_PLUNDER, bdi.NOT_DIE_ONCE);
			new_bdi.IS_PLUNDER_DIRECT = bdi.IS_PLUNDER_DIRECT;
			damage_info_list.Add(new_bdi);
		}

        is_skill_damage = isSkill;
        attack_Slot = attackSlot;
	}

    /// <summary>
    /// Sums DAMAGE over every non-null entry, whatever its IS_HEAL flag, and floors the result at
    /// 0. For example, HP 100 with entries 30, 50 and 40 gives -20, which returns 0.
    /// </summary>
    public int GetDamagedHP()
    {
        int count = this.damage_info_list.Count;

        int total_damage = 0;
        for (int i = 0; i < count; i++)
        {
            BattleDamageInfo bdi = this.damage_info_list[i];
            if (bdi == null)
            {
                continue;
            }
            total_damage += bdi.DAMAGE;
        }
        return (damaged_slot.battleHealthPoint - total_damage)< 0 ? 0 : (damaged_slot.battleHealthPoint - total_damage);
    }

	/// <summary>
	/// One step per wait; PlayDamage starts this again, which spaces the numbers damage_delay (0.1
	/// s) apart.
	/// </summary>
	private IEnumerator PlayDamageCoroutine()
	{
		yield return new WaitForSeconds(damage_delay);
		PlayDamage();
	}

	/// <summary>
	/// Counts the effect texts whose animation is still running; PlayDamage uses the count to stack
	/// a new number above those already showing.
	/// </summary>
	public int IsPlayingCount
	{
		get
		{
			int index = 0;
			for (int i = 0; i < damageCountMax; ++i)
			{
				if(damage_Effect_list.Count < i)
				{
					throw new UnityException();
				}
				
				GameObject effectObj = damage_Effect_list[i];
				SpriteText spText = effectObj.GetComponentInChildren<SpriteText>();
				
				if(spText.animation.isPlaying)
				{
					index ++;
				}
			}
			
			return index;
		}
	}
	
	/// <summary>
	/// Returns the first effect whose text is not animating. When all ten are busy, the first one
	/// is reused and its running number is replaced.
	/// </summary>
	private GameObject FindAbilableDamageObject()
	{
		for (int i = 0; i < damageCountMax; ++i)
		{
			if(damage_Effect_list.Count < i)
			{
				throw new UnityException();
			}
			
			GameObject effectObj = damage_Effect_list[i];
			SpriteText spText = effectObj.GetComponentInChildren<SpriteText>();
			
			if(!spText.animation.isPlaying)
			{
				return effectObj;
			}
		}
		return damage_Effect_list[0];
	}
	
	private void PlayDamage()
	{	
		// An empty queue ends playback at once and disables the component.
		if(damage_info_list.Count <= 0)
		{
			DamageEnd();
			enabled = false;
			return;
		}

		BattleDamageInfo new_dmg_info = this.damage_info_list[this.damageIndex];
		
		bool isCri = new_dmg_info.IS_CRITICAL;
		bool isHeal = new_dmg_info.IS_HEAL;
		bool isContinuous = new_dmg_info.IS_CONTINUOUS;
		bool isPlunder = new_dmg_info.IS_PLUNDER;
        bool isNotDieOnce = new_dmg_info.NOT_DIE_ONCE;
        bool isPlunderDirect = new_dmg_info.IS_PLUNDER_DIRECT;

        int damage = new_dmg_info.DAMAGE;

        GameObject damage_Effect = FindAbilableDamageObject();
		SpriteText damage_Visible = damage_Effect.GetComponentInChildren<SpriteText>();
        
		damage_Visible.Hide(false);

        int height = Mathf.FloorToInt(Random.Range(heightMin, heightMax));
        int width = Mathf.FloorToInt(Random.Range(widthMin, widthMax));

        // The first number of a run is centered horizontally.
        if(damageIndex == 0)
        {
            width = 0;
        }

        // The chosen effect has not started yet, so it is not counted. A height of 36 with two
        // numbers showing puts it at y 72, and with none showing at y 0.
        damage_Effect.transform.localPosition = new Vector3(width, height * IsPlayingCount, -2f);

        // A heal on a slot with IsProtection is skipped entirely: no HP change and no text, and
        // only the index advances.
        if(isHeal == false || damaged_slot.IsProtection == false)
        {
            if(is_skill_damage == false)
            {
                // Plunder-direct entries show their number, but this path does not apply them to
                // HP.
                if (isPlunderDirect == false)
                {
                    damaged_slot.ApplyHPdamage(damage, isHeal, isContinuous);
                }

				if(isHeal)
				{
                    m_sb.Length = 0;
					m_sb.AppendFormat(degreeFormat, plus_str, damage.ToString());
					damage_Visible.Text = m_sb.ToString();
					damage_Visible.gameObject.animation.Play(damageFont_Heal);
				}
                else
                {
                    // HP is checked after the damage was applied, so this fires when the hit took
                    // the slot to 0 while the entry carries NOT_DIE_ONCE.
                    if (damaged_slot.battleHealthPoint == 0 && isNotDieOnce)
                    {
                        AwakenedSkillSys.DispatchAwakenedSkillEvent(AwakenedSkillSys.ApplyTiming.DIED, attack_Slot, damaged_slot);
                    }

                    m_sb.Length = 0;
                    m_sb.AppendFormat(degreeFormat, minus_str, damage.ToString());
                    damage_Visible.Text = m_sb.ToString();
                    if (isContinuous)
					{
						damage_Visible.gameObject.animation.Play(damageFont_Continuous);
					}
					else
					{
						damage_Visible.gameObject.animation.Play(damageFont_Normal);
					}

					// For a marching slot the plunder and kill handling is replaced by
					// ApplyHPdamage(1, true, false), that is 1 with the heal flag set.
					if(!Battle.Instance.boardSys.IsMarch(damaged_slot))
					{
						if(isPlunder)
						{
							damaged_slot.SetIsPlunder(damaged_slot.battleHealthPoint == 0, isContinuous);
						}

                        // In this non-skill path GAIN_KILL fires even without an attacker and only
                        // ATTACK_KILL requires one. The skill path below needs an attacker for
                        // both.
                        if (damaged_slot.battleHealthPoint == 0)
                        {
                            AwakenedSkillSys.DispatchAwakenedSkillEvent(AwakenedSkillSys.ApplyTiming.GAIN_KILL, attack_Slot, damaged_slot);

                            if(attack_Slot != null)
                            {
                                AwakenedSkillSys.DispatchAwakenedSkillEvent(AwakenedSkillSys.ApplyTiming.ATTACK_KILL, attack_Slot, damaged_slot);
                            }
                        }
					}
					else
					{
						damaged_slot.ApplyHPdamage(1, true, false);
					}
				}
			}
            else
            {
                // In skill mode a slot already dead shows and applies 0. Continuous and
                // plunder-direct flags are ignored here.
                if(damaged_slot.IsDead)
                {
                    damage = 0;
                }

                damaged_slot.ApplyHPdamage(damage, isHeal, false);

                if (isHeal)
                {
                    m_sb.Length = 0;
                    m_sb.AppendFormat(degreeFormat, plus_str, damage.ToString());
                    damage_Visible.Text = m_sb.ToString();
                    if (isCri)
                    {
                        damage_Visible.gameObject.animation.Play(damageFont_Heal_Critical);
                    }
                    else
                    {
                        damage_Visible.gameObject.animation.Play(damageFont_Heal);
                    }
                }
                else
                {
                    if (damaged_slot.battleHealthPoint == 0 && isNotDieOnce)
                    {
                        AwakenedSkillSys.DispatchAwakenedSkillEvent(AwakenedSkillSys.ApplyTiming.DIED, attack_Slot, damaged_slot);
                    }

                    m_sb.Length = 0;
                    m_sb.AppendFormat(degreeFormat, minus_str, damage.ToString());
                    damage_Visible.Text = m_sb.ToString();
                    if (new_dmg_info.IS_SKILL)
                    {
                        if (isCri)
                        {
                            damage_Visible.gameObject.animation.Play(damageFont_Skill_Critical);
                        }
                        else
                        {
                            damage_Visible.gameObject.animation.Play(damageFont_Skill);
                        }
                    }
                    else
                    {
                        if (isCri)
                        {
                            damage_Visible.gameObject.animation.Play(damageFont_Normal_Critical);
                        }
                        else
                        {
                            damage_Visible.gameObject.animation.Play(damageFont_Normal);
                        }
                    }

                    // The sound is chosen by IS_MAGIC and played at the slot's position.
                    if (new_dmg_info.IS_MAGIC)
                    {
                        Game.twSound.Play(damaged_slot.CurPosition, "magic_damage");
                    }
                    else
                    {
                        Game.twSound.Play(damaged_slot.CurPosition, "physical_damage");
                    }

                    // Camera effects are suppressed while a cutscene substate is stacked. Skill
                    // hits use the direction camera, critical ones the CameraSkillCritical clip,
                    // and others Camera_hit.
                    if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_CUTSCEN_PLAY_STATE) == false)
                    {
                        if (new_dmg_info.IS_SKILL == true)
                            PlayDirectionCameraCriticalAni();
                        else
                        {
                            if (isCri)
                            {
                                PlayCameraHitCriticalAni();
                            }
                            else
                            {
                                PlayCameraHitAni();

                            }
                        }
                    }

                    if (!Battle.Instance.boardSys.IsMarch(damaged_slot))
                    {
                        if (isPlunder)
                        {
                            damaged_slot.SetIsPlunder(damaged_slot.battleHealthPoint == 0);
                        }
                        
                        if(damaged_slot.battleHealthPoint == 0 && attack_Slot != null)
                        {
                            AwakenedSkillSys.DispatchAwakenedSkillEvent(AwakenedSkillSys.ApplyTiming.GAIN_KILL, attack_Slot, damaged_slot);
                            AwakenedSkillSys.DispatchAwakenedSkillEvent(AwakenedSkillSys.ApplyTiming.ATTACK_KILL, attack_Slot, damaged_slot);
                        }
                    }
                    else
                    {
                        damaged_slot.ApplyHPdamage(1, true, false);
                    }
                }
            }
        }
		
		// StopAllCoroutines keeps a single pending step. Playback ends once every entry is shown
		// or the slot's HP is 0, and any unshown entries go back to the pool with the rest in
		// DamageEnd.
		damageIndex ++;

        StopAllCoroutines();

        if (damage_info_list.Count == damageIndex || damaged_slot.battleHealthPoint == 0)
        {
            DamageEnd();
            enabled = false;
        }
        else
        {
            StartCoroutine(PlayDamageCoroutine());
        }
    }

    /// <summary>
    /// Stopping first makes the clip restart from its beginning when it is already playing.
    /// </summary>
    private void PlayCameraHitCriticalAni()
    {
        Game.fieldCam.animation.Stop(camera_SkillCritical);
        Game.fieldCam.animation.Play(camera_SkillCritical);
    }

    private void PlayCameraHitAni()
    {
        Game.fieldCam.animation.Stop(camera_hit);
        Game.fieldCam.animation.Play(camera_hit);
    }

	/// <summary>
	/// No attacker means no direction camera. The clip is picked by the attacker's team, using the
	/// 4:3 names when Start switched them.
	/// </summary>
	private void PlayDirectionCameraCriticalAni()
	{
        if(attack_Slot == null)
        {
            return;
        }

		if(CameraConfig.Instance.DirectionCam.isActiveAndEnabled)
		{
			if(attack_Slot.teamType == BattleSquad.TYPE.HERO)
			{
                CameraConfig.Instance.DirectionCamAnimationPlay(directCam_hero_critical);
			}
			else
			{
                CameraConfig.Instance.DirectionCamAnimationPlay(directCam_enemy_critical);
			}
		}
	}

    /// <summary>
    /// Enabling the component is what starts playback, always from the first queued entry.
    /// </summary>
    private void OnEnable()
    {
        damage_start = true;
        damageIndex = 0;
    
        StartCoroutine(PlayDamageCoroutine());
    }

    private void OnDisable()
    {
		DamageEnd();
    }

	/// <summary>
	/// Runs from OnDisable and wherever PlayDamage ends a run: it resets the state and hands the
	/// queue back to the pool.
	/// </summary>
	private void DamageEnd()
	{
		damage_start = false;
		damageIndex = 0;
		attack_Slot = null;

        BattleDamageInfo.ReturnToPool(damage_info_list);
	}

    public bool IsStarted
    {
        get { return damage_start; }
    }

    /// <summary>
    /// Setting this toggles enabled, so true starts playback through OnEnable and false ends it
    /// through OnDisable.
    /// </summary>
    public bool SetEnable
    {
        get { return enabled; }
        set
        {
            enabled = value;
        }
    }

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
