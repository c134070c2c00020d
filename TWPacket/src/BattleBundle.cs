/*
 * Builds and runs the object pools of a Unity battle scene: unit models, squad UI slots, reward
 * and bonus-mob counters, enemy character UI, skill and scope icons, skill effects sorted by
 * category, and pilot models. SetBattleObject must run first, because it caches the pool roots and
 * sprite managers under the "Battle" object that every later call reads. Restart then fills the
 * pools from the party, the enemies, the dungeon category and the tutorial state. A pooled object
 * is parked by making it a child of a pool root at an off-screen local position. Pick methods
 * detach it by setting its parent to null, and Put methods reparent it and reset its position.
 * Effects are tracked in two parallel dictionaries, _Pool and _Visible, and objects move between
 * them through PickEFFromPool and ReturnVisibleEFToPool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using GarsaTo;

/// <summary>
/// バトルバンドル
/// </summary>
public partial class BattleBundle
{
	const int INTERVAL_FRAME_OF_LOAD_BUNDLE = 5;


	/// <summary>
	/// Maps each category to effect ID and then to the instances waiting to be picked.
	/// AddEffectToPool and the SettingCollisionToEFArtPool methods create an entry holding one
	/// instance. ReturnVisibleEFToPool appends instances that come back.
	/// </summary>
	private Dictionary<EF_CATEGORY, Dictionary<int, List<GameObject>>> _Pool;
	/// <summary>
	/// Maps each category to effect ID and then to the instances that PickEFFromPool has handed out
	/// and that are not yet returned. An entry can hold null when the pick found the pool list
	/// empty, and every loop over this map skips nulls.
	/// </summary>
	private Dictionary<EF_CATEGORY, Dictionary<int, List<GameObject>>> _Visible;

	/// <summary>
	/// Default squad layout returned by GetSquadPosition. Entries 0–2 and 3–5 share the depths 500,
	/// 270 and 75 and differ only in x: -40 against 60.
	/// </summary>
	protected Vector3[] SQUAD_POS_OF_BATTLE_3_POINS = new Vector3[]{
		new Vector3(-40f, 1f, 500f),
		new Vector3(-40f, 1f, 270f),
		new Vector3(-40f, 1f,  75f),
		new Vector3(60f,  1f, 500f),
		new Vector3(60f,  1f, 270f),
		new Vector3(60f,  1f,  75f),
	};

	/// <summary>
	/// Arena layout. It has the same three depths as the default, but x is -100 or 0 and the height
	/// is -69.
	/// </summary>
	protected Vector3[] SQUAD_POS_OF_BATTLE_2_POINTS = new Vector3[]{
		new Vector3(-100f, -69f, 500f),
		new Vector3(-100f, -69f, 270f),
		new Vector3(-100f, -69f,  75f),
		new Vector3(   0f, -69f, 500f),
		new Vector3(   0f, -69f, 270f),
		new Vector3(   0f, -69f,  75f),
	};

	/// <summary>
	/// Layout used during the awaken-skill cut-in reproduction state. All six entries have x = -40,
	/// and entry i and entry i+3 are the same point (depths 500, 305, 110).
	/// </summary>
	protected Vector3[] SQUAD_POS_OF_BATTLE_3_POINS_USED_REBORN = new Vector3[]{
		new Vector3(-40f, 1f, 500f),
		new Vector3(-40f, 1f, 305f),
		new Vector3(-40f, 1f, 110f),
		new Vector3(-40f, 1f, 500f),
		new Vector3(-40f, 1f, 305f),
		new Vector3(-40f, 1f, 110f),
	};

	/// <summary>
	/// Local offset given to unit models, pilots and returned effects while they sit in a pool.
	/// ART_PREFAB_POSITION exposes it.
	/// </summary>
	protected Vector3 ART_POS           = new Vector3(-2000f, 0f, 0f);
	/// <summary>
	/// Local offset given to newly instantiated UI slots, counters, equipment models and side
	/// effects when they are first parked.
	/// </summary>
	protected Vector3 INVISIBLE_ART_POS = new Vector3(-10000f, 0f, 0f);

	public Color[] colors;
	public TextAsset textAsset;

	/// <summary>
	/// アイコン用マテリアル
	/// </summary>
	public Material m_BuffOtherMaterial;
	/// <summary>
	/// Like m_BuffOtherMaterial, each of these holds the material that TPOIconCreater returned for
	/// its icon sprite manager. The DestroyFor methods null only the renderer's sharedMaterial, so
	/// these fields keep their references.
	/// </summary>
	public Material m_UnitOtherMaterial;
	public Material m_SkillIconMaterial;
	public Material m_ScopeIconMaterial;
	
	/// <summary>
	/// バトルのバトルオブジェクト
	/// </summary>
	protected GameObject _oBattle;

	/// <summary>
	/// バトルの敵artプールオブジェクト
	/// </summary>
	protected GameObject _oEnemyUnitModelPool;

	/// <summary>
	/// バトルの味方artプールオブジェクト
	/// </summary>
	protected GameObject _oHeroUnitModelPool;

	/// <summary>
	/// バトルの味方のスクワッドスロットUOプールオブジェクト
	/// </summary>
	protected GameObject _oSquadUIPoolForHero;

	/// <summary>
	/// バトルの敵のスクワッドスロットUOプールオブジェクト
	/// </summary>
	protected GameObject _oSquadUIPoolForEnemy;

	/// <summary>
	/// バトルの敵キャラクターUIのUOプールオブジェクト
	/// </summary>
	protected GameObject _oCharacterUIPoolForEnemy;

	/// <summary>
	/// スコアリング・固有スキルエフェクトの味方プールオブジェクト
	/// </summary>
	protected GameObject _oEFForHeroPool;
	/// <summary>
	/// スコアリング・固有スキルエフェクトの敵プールオブジェクト
	/// </summary>
	protected GameObject _oEFForEnemyPool;

	/// <summary>
	/// スキルアイコンプールオブジェクト
	/// </summary>
	protected GameObject _oSkillIconPool;

	/// <summary>
	/// スキル範囲アイコンオブジェクト
	/// </summary>
	protected GameObject _oSkillScopeIconPool;

	/// <summary>
	/// エフェクトカテゴリ別のプール
	/// </summary>
	protected GameObject[] _oSEPool = new GameObject[5];

	protected GameObject _oTargetCollider;

	/// <summary>
	/// Sprite Manager
	/// </summary>
	public SpriteManager spm_battle_hud_common;
	/// <summary>
	/// SetBattleObject fills these sprite managers from the named children of "SMs". The material
	/// methods need them to be set first.
	/// </summary>
	public SpriteManager spm_battle_buff_icon;
	public SpriteManager spm_battle_unit_icon;
	public SpriteManager spm_battle_skill_icon;
	public SpriteManager spm_skill_button_ui_upper;
	public SpriteManager spm_battle_target_scope_icon;
	public GameObject _oBattleHud;

	//====================
	// プープルオブジェクト
	//====================
	private StringBuilder _strBilder = new StringBuilder();

	/// <summary>
	/// 味方部隊報酬ＵＯ
	/// </summary>
	private UnityEngine.Object m_oSquadSlotForHero;
	/// <summary>
	/// 味方エフェクトＵＯ
	/// </summary>
	protected UnityEngine.Object m_oEFForHero;
	/// <summary>
	/// 敵エフェクトＵＯ
	/// </summary>
	protected UnityEngine.Object m_oEFForEnemy;
	private UnityEngine.Object m_oSquadSlotForEnemy;
	protected UnityEngine.Object m_oSquadInfoForEnemy;
	private UnityEngine.Object m_oSkillIconForHero;
	/// <summary>
	/// 敵キャラクター情報ＵＯ
	/// </summary>
	private UnityEngine.Object m_oCharacterInfoUIForEnemy;
	/// <summary>
	/// ボーナスモブカウンタＵＯ
	/// </summary>
	private UnityEngine.Object m_oBonusMobUI;
	/// <summary>
	/// Local position that PutHeroUISquadSlot and PutEnemeySquadSlot give to squad UI slots when
	/// they return to their pool.
	/// </summary>
	private readonly Vector3 UI_VISIBLE_POS = new Vector3(-10000f, 0f, -3000f);
	/// <summary>
	/// Opaque white. PickSkillIcon applies it to a reused icon so that any tint left from earlier
	/// use is reset.
	/// </summary>
	private Color32 _oColorForActive = new Color32(255, 255, 255 , 255);

	/// <summary>
	/// 所属ステージの敵と常にデフォルトの敵属性の色
	/// </summary>
	private Color ENEMY_CIRCLE_COLOR = new Color(0.1f, 0.1f, 0.1f, 1f);

	/// <summary>
	/// それ以外の敵属性の色
	/// </summary>
	private Color UNKNOWN_ENEMY_CIRCLE_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>
	/// エネミーサークルの表示可能フラグ
	/// </summary>
	private bool _bCircleVisible = true;

	/// <summary>
	/// スキルアイコン用アニメーション
	/// </summary>
	public static UnityEngine.Object[] s_materials;

	/// <summary>
	/// バトルブンドルの初期化を行う
	/// </summary>
	public BattleBundle()
	{
 // Every category gets its own empty inner map, so _Pool[category] never misses. A lookup by an
 // effect ID that was never registered still throws.
 _Pool      = new Dictionary<EF_CATEGORY, Dictionary<int, List<GameObject>>>() 
 {
  { EF_CATEGORY.A, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.B, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.M, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.T, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.BUFF, new Dictionary<int, List<GameObject>>() }
 };
 // Built in the same shape as _Pool, so that ReturnVisibleEFToPool can move items between matching
 // keys.
 _Visible      = new Dictionary<EF_CATEGORY, Dictionary<int, List<GameObject>>>() 
 {
  { EF_CATEGORY.A, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.B, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.M, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.T, new Dictionary<int, List<GameObject>>() },
  { EF_CATEGORY.BUFF, new Dictionary<int, List<GameObject>>() }
 };
	}

	/// <summary>
	/// Empties each category's ID map without destroying anything. The instances stay in the scene,
	/// and the next registration of any ID creates a new instance.
	/// </summary>
	protected void ClearEFArtPool()
	{
		_Pool[EF_CATEGORY.A].Clear();
		_Pool[EF_CATEGORY.B].Clear();
		_Pool[EF_CATEGORY.M].Clear();
		_Pool[EF_CATEGORY.T].Clear();
		_Pool[EF_CATEGORY.BUFF].Clear();
	}
	/// <summary>
	/// Forgets the instances in use without finishing or returning them. Only ReturnVisibleEFToPool
	/// calls EffectFinish on them.
	/// </summary>
	protected void ClearEFArtVisible()
	{
		_Visible[EF_CATEGORY.A].Clear();
		_Visible[EF_CATEGORY.B].Clear();
		_Visible[EF_CATEGORY.M].Clear();
		_Visible[EF_CATEGORY.T].Clear();
		_Visible[EF_CATEGORY.BUFF].Clear();
	}

	public Vector3 ART_PREFAB_POSITION
	{
    get { return ART_POS; }
	}

	/// <summary>
	/// The pool getters below return the roots cached by SetBattleObject and are null until it has
	/// run.
	/// </summary>
	protected GameObject _ART_ENEMY_B_POOL
	{
    get { return _oEnemyUnitModelPool; }
	}

	protected GameObject _ART_HERO_B_POOL
	{
    get { return _oHeroUnitModelPool; }
	}

	protected GameObject _UI_HERO_BSS_POOL
	{
    get { return _oSquadUIPoolForHero; }
	}

	protected GameObject _UI_ENEMY_BSS_POOL
	{
    get { return _oSquadUIPoolForEnemy; }
	}

	protected GameObject _UI_ENEMY_BS_ENEMY_POOL
	{
    get { return _oCharacterUIPoolForEnemy; }
	}

	protected GameObject _EF_HERO_POOL
	{
    get { return _oEFForHeroPool; }
	}

	protected GameObject _EF_ENEMY_POOL
	{
    get { return _oEFForEnemyPool; }
	}

	protected GameObject _SKILL_ICON_POOL
	{
    get { return _oSkillIconPool; }
	}

	/// <summary>
	/// get _SKILL_SCOPE_ICON_POOL
	/// </summary>
	protected GameObject _SKILL_SCOPE_ICON_POOL
	{
    get { return _oSkillScopeIconPool; }
	}

	/// <summary>
	/// Uses the enum's integer value as the index: A=0 through BUFF=4, which fits the five slots of
	/// _oSEPool.
	/// </summary>
	protected GameObject _SE_POOL(EF_CATEGORY e)
	{
    return _oSEPool[(int)e];
	}

	/// <summary>
	/// Searches the hierarchy on every access. When the path is missing, Transform.Find returns
	/// null and the .gameObject access throws.
	/// </summary>
	public BoxCollider _HeroCollider
	{
    get { return BattleObject.transform.Find("BattleCollider/HeroGroundCollider").gameObject.GetComponent<BoxCollider>(); }
	}
	public BoxCollider _EnemyCollider
	{
    get { return BattleObject.transform.Find("BattleCollider/EnemyGroundCollider").gameObject.GetComponent<BoxCollider>(); }
	}
	protected GameObject _UI_HERO_BSS_REWARD_POOL
	{
		get
		{
			// Chooses the HUD branch from the current stage: AREA uses Normal, SECRET uses Secret,
			// and any other category returns null. Callers that check for null skip their work in
			// that case.
			if (Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.AREA)
			{
				return BattleObject.transform.Find("BattleHUD/Normal/SquadRewardUIPool").gameObject;
			}
	
			if (Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.SECRET)
			{
				return BattleObject.transform.Find("BattleHUD/Secret/SquadRewardUIPool").gameObject;
			}
			return null;
		}
	}
	/// <summary>
	/// Follows the same stage-category branching as the reward pool, but resolves the
	/// BonusMobUIPool child.
	/// </summary>
	protected GameObject _UI_HERO_BSS_MOB_POOL
	{
		get
		{
			if (Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.AREA)
			{
				return BattleObject.transform.Find("BattleHUD/Normal/BonusMobUIPool").gameObject;

			}
	
			if (Battle.Instance.CurrentStage.category == Dungeon.DUNGEON_CATEGORY.SECRET)
			{
				return BattleObject.transform.Find("BattleHUD/Secret/BonusMobUIPool").gameObject;
			}
			return null;
		}
	}

	public virtual GameObject BattleObject
	{
		get
		{
			// Unity's overloaded == makes a destroyed object compare equal to null, so after the
			// "Battle" object is destroyed the next access searches by name again.
			if (_oBattle == null)
			{
				_oBattle = GameObject.Find("Battle");
			}
	
			return _oBattle;
		}
	}
	/// <summary>
	/// バトルオブジェクトを設定する
	/// </summary>
	public virtual void SetBattleObject()
	{
		//バトルオブジェクト
		_oBattle = BattleObject;
	
		//キャラアートのプールオブジェクト
		_oEnemyUnitModelPool = _oBattle.transform.Find("EnemyUnitModelPool").gameObject;
		// Each Find here chains .gameObject, so if any expected child is missing the method throws
		// and leaves the later fields unset.
		_oHeroUnitModelPool = _oBattle.transform.Find("HeroUnitModelPool").gameObject;

		//味方のスロットのプールオブジェクト
		_oSquadUIPoolForHero = _oBattle.transform.Find("BSUI_For_Hero_Pool").gameObject;

		//敵のスロットのプールオブジェクト
		_oSquadUIPoolForEnemy = _oBattle.transform.Find("BSUI_For_Enemy_Pool").gameObject;

		//敵キャラクタのプールオブジェクト
		_oCharacterUIPoolForEnemy = _oBattle.transform.Find("BCUI_For_Enemy_Pool").gameObject;

		//味方のエフェクトのプールオブジェクト
		_oEFForHeroPool = BattleObject.transform.Find("EF_For_Hero_Pool").gameObject;

		//敵のエフェクトのプールオブジェクト
		_oEFForEnemyPool = BattleObject.transform.Find("EF_For_Enemy_Pool").gameObject;

		//スキルアイコンのプールオブジェクト
		_oSkillIconPool = BattleObject.transform.Find("SkillIconPool").gameObject;
	
		//スキル範囲アイコンのプールオブジェクト
		_oSkillScopeIconPool = BattleObject.transform.Find("SkillScopeIconPool").gameObject;
		
		//エフェクトのプールオブジェクト
		_oSEPool[(int)EF_CATEGORY.A] = BattleObject.transform.Find("SE_Pool/A").gameObject;
		_oSEPool[(int)EF_CATEGORY.B] = BattleObject.transform.Find("SE_Pool/B").gameObject;
		_oSEPool[(int)EF_CATEGORY.M] = BattleObject.transform.Find("SE_Pool/M").gameObject;
		_oSEPool[(int)EF_CATEGORY.T] = BattleObject.transform.Find("SE_Pool/T").gameObject;
		_oSEPool[(int)EF_CATEGORY.BUFF] = BattleObject.transform.Find("SE_Pool/Buff").gameObject;
		
		// The sprite managers are found by child name under "SMs", and each one must carry a
		// SpriteManager component.
		var spmsParent = BattleObject.transform.Find("SMs");
		spm_battle_hud_common = spmsParent.Find("01BattleHUDCommon").gameObject.GetComponent<SpriteManager>();
		spm_battle_buff_icon = spmsParent.Find("00BattleBuffIcon").gameObject.GetComponent<SpriteManager>();
		spm_battle_unit_icon = spmsParent.Find("04BattleUnitIcon").gameObject.GetComponent<SpriteManager>();
		spm_battle_skill_icon = spmsParent.Find("02BattleSkillIcon").gameObject.GetComponent<SpriteManager>();
		spm_skill_button_ui_upper = spmsParent.Find("03SkillButtonUIUpper").gameObject.GetComponent<SpriteManager>();
		spm_battle_target_scope_icon = spmsParent.Find("04BattleTargetScopeIcon").gameObject.GetComponent<SpriteManager>();

		// HUD全体
		_oBattleHud = BattleObject.transform.Find("BattleHUD").gameObject;

		//エフェクトのプールと表示リストを全てクリアする
		ClearEFArtPool();
		// After this call every effect ID counts as unregistered for both maps.
		ClearEFArtVisible();
	}

	/// <summary>
	/// リソースを差し替えた後のバトルシーンの初期化を行う
	/// </summary>
	public virtual void Restart()
	{
		// Runs before the pools are filled, because the steps after it read party, enemy and stage
		// data from Battle.Instance.
		Battle.Instance.ResetData();
	
		// Reloads the shared static skill-icon animation clips on every restart.
		CreateMaterials();

		SettingSquadUIPool();
		SettingCollision_For_EFForHero();

		SetupHeroUnitActor();
	
		SetupSquadAndCharacterInfoOfEnemy();
	
		// While the AfterMaxLevelBattle tutorial is not cleared, only the enemy character UI is
		// created, whatever the dungeon category, and the reward and bonus-mob pools are skipped.
		if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AfterMaxLevelBattle))
		{
			SettingCharacterInfoOfEnemy();
			return;
		}

		// AREA and SECRET dungeons get reward and bonus-mob pools, ARENA gets enemy character UI,
		// and any other category gets neither.
		if (Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.AREA
		    ||
		    Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.SECRET)
		{
			SettingSquadRewardUIPool();
			SettingBonusMobUIPool();
		}
		else if (Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.ARENA)
		{
			SettingCharacterInfoOfEnemy();
		}

	}

	/// <summary>
	/// アイコン用マテリアルを作成して、張り付ける 
	/// </summary>
	public void CreateAndApplyAtlasMaterials()
	{
		// Needs the spm_ fields from SetBattleObject. Assigning sharedMaterial points the renderer
		// at the returned material itself instead of making a per-renderer copy.
		MaterialForBuffIcon();
		MaterialForUnitIcon();
		MaterialForSkillIcon();
		MaterialForScopeIcon();
	}

	/// <summary>
	/// アイコン用マテリアルを除去する
	/// </summary>
	public void DestroyAtlasMaterials()
	{
		// Detaches the materials from the four icon renderers only. The m_ material fields are
		// left as they are.
		DestroyForBuffIcon();
		DestroyForUnitIcon();
		DestroyForSkillIcon();
		DestroyForScopeIcon();
	}
	private void MaterialForBuffIcon()
	{
		m_BuffOtherMaterial = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.BUFF);
		// The SkinnedMeshRenderer is looked up on the sprite manager's GameObject. The other three
		// MaterialFor methods follow the same pattern with their own icon type.
		var smr = spm_battle_buff_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = m_BuffOtherMaterial;
	}

	private void DestroyForBuffIcon()
	{
		var smr = spm_battle_buff_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = null;
	}

	private void MaterialForUnitIcon()
	{
		m_UnitOtherMaterial = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.HERO);
		var smr = spm_battle_unit_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = m_UnitOtherMaterial;
	}

	private void DestroyForUnitIcon()
	{
		var smr = spm_battle_unit_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = null;
	}


	private void MaterialForSkillIcon()
	{
		m_SkillIconMaterial = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.SKILL);

		var smr = spm_battle_skill_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = m_SkillIconMaterial;
	}

	private void DestroyForSkillIcon()
	{
		var smr = spm_battle_skill_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = null;
	}

	private void MaterialForScopeIcon()
	{
		m_ScopeIconMaterial = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.RANGE);

		var smr = spm_battle_target_scope_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = m_ScopeIconMaterial;
	}

	private void DestroyForScopeIcon()
	{
		var smr = spm_battle_target_scope_icon.gameObject.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = null;
	}

	/// <summary>
	/// 味方プールから指定した番号のUnitを取得する
	/// </summary>
	/// <param name="num">Number.</param>
	public UnityEngine.GameObject PickHeroUIUnit(int num)
	{
		// Checks only that the pool has some child and then looks one up by the name num. If
		// children exist but none is named num, Find returns null and .gameObject throws.
		if (_ART_HERO_B_POOL.transform.childCount > 0)
		{
			var pickOne = _ART_HERO_B_POOL.transform.Find(num.ToString()).gameObject;
			// Setting the parent to null keeps the world position, so the model stays at its
			// parked spot until the caller moves it.
			pickOne.transform.parent = null;
			return pickOne;
		}
		return null;
	}

	/// <summary>
	/// 味方プールから0番のUnitを取得する
	/// </summary>
	public UnityEngine.GameObject PickHeroUIUnit()
	{
		if (_ART_HERO_B_POOL.transform.childCount > 0)
		{
			// Fixed to the child named "0". Otherwise it behaves the same as the numbered
			// overload.
			var pickOne = _ART_HERO_B_POOL.transform.Find("0").gameObject;
			pickOne.transform.parent = null;
			return pickOne;
		}
		return null;
	}

	/// <summary>
	/// 味方プールにUnitを戻す
	/// </summary>
	public void PutHeroUIUnit(UnityEngine.GameObject pickOne)
	{
		// Rotation is reset along with position, so a model that was turned while in use comes
		// back facing the default way.
		pickOne.transform.parent = _ART_HERO_B_POOL.transform;
		pickOne.transform.localPosition = ART_POS;
		pickOne.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// 味方と敵のUnitActorを生成してプールに配置する
	/// </summary>
	public void SetupHeroAllUIUnit()
	{
		// Creates one result-UI hero actor for each party slot marked is_exist. Empty slots add
		// nothing.
		for (int i = 0; i < Battle.Instance.m_Party.party_slot_list.Count; ++i)
		{
			PartySlot partySlot = Battle.Instance.m_Party.party_slot_list[i];
			if (!partySlot.is_exist)
			{
				continue;
			}

			UnitActor oActor = TWUnitInstance.MakeUnitActorHero(UnitActor.SETTING_TYPE.RESULT_UI);
			oActor.gameObject.transform.parent = _ART_HERO_B_POOL.transform;
			oActor.gameObject.transform.localPosition = ART_POS;
		}

		// Creates m_NumEnemyOnBattlefield actors with MakeUnitActorHero using SHAKED1 and parks
		// them in the enemy model pool.
		for (int i = 0; i < Battle.Instance.m_NumEnemyOnBattlefield; i++)
		{
			UnitActor oActor = TWUnitInstance.MakeUnitActorHero(UnitActor.SETTING_TYPE.SHAKED1);
			oActor.gameObject.transform.parent = _oEnemyUnitModelPool.transform;
			oActor.gameObject.transform.localPosition = ART_POS;
		}
	}

	/// <summary>
	/// 味方プールのUnitを全て削除する
	/// </summary>
	public void DestroyHeroAllUIUnit()
	{
		//編成が変わった場合を考えると、名前で特定してDestroyするより……
		UnitActor[] units = _ART_HERO_B_POOL.GetComponentsInChildren<UnitActor>();
		// GetComponentsInChildren without includeInactive returns only active UnitActors.
		// DestroyImmediate removes them at once, so a Find later in the same frame no longer sees
		// them.
		foreach (var unit in units) 
		{
			GameObject.DestroyImmediate(unit.gameObject);
		}
	}

	/// <summary>
	/// 敵プールから指定した番号のUnitを取得する
	/// </summary>
	/// <param name="num">Number.</param>
	public UnityEngine.GameObject PickEnemyUIUnit(int num)
	{
		if (_ART_ENEMY_B_POOL.transform.childCount > 0)
		{
			var pickOne = _ART_ENEMY_B_POOL.transform.Find(num.ToString()).gameObject;
			pickOne.transform.parent = null;
			return pickOne;
		}
		return null;
	}

	/// <summary>
	/// 敵プールから0番のUnitを取得する
	/// </summary>
	public UnityEngine.GameObject PickEnemyUIUnit()
	{
		if (_ART_ENEMY_B_POOL.transform.childCount > 0)
		{
			var pickOne = _ART_ENEMY_B_POOL.transform.Find("0").gameObject;
			pickOne.transform.parent = null;
			return pickOne;
		}
		return null;
	}

	/// <summary>
	/// 敵プールにUnitを戻す
	/// </summary>
	public void PutEnemyUIUnit(UnityEngine.GameObject pickOne)
	{
		pickOne.transform.parent = _ART_ENEMY_B_POOL.transform;
		pickOne.transform.localPosition = ART_POS;
		pickOne.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// 編成中の味方ユニットのUnitActorを味方プールに配置する
	/// </summary>
	public virtual void SetupHeroUnitActor()
	{
		// Attachments for a unit are instantiated before its actor, and both are parked in the
		// hero model pool.
		for (int i = 0; i < Battle.Instance.m_Party.party_slot_list.Count; ++i)
		{
			PartySlot partySlot = Battle.Instance.m_Party.party_slot_list[i];
			if (!partySlot.is_exist)
			{
				continue;
			}

			long unitId = partySlot.uuid;
			// Looks the unit up by the slot's uuid.
			TWUnitInstance unit = Battle.GetUnitInstance(unitId);
			if (unit.GetAttachmentCount() > 0)
			{
				SetupAttachment(_ART_HERO_B_POOL.transform, unit);
			}

			UnitActor oActor = unit.MakeUnitActorBattle();
			oActor.gameObject.transform.parent = _ART_HERO_B_POOL.transform;
			oActor.gameObject.transform.localPosition = ART_POS;
		}
	}

	/// <summary>
	/// 味方ユニットが装備中のアイテムのモデルを味方プールに配置する
	/// </summary>
	protected void SetupAttachment(Transform pool, TWUnitInstance unit)
	{
		// Visits equipment, accessoryA and accessoryB in that order. A missing item or one without
		// rsc_info is skipped, so a unit with only accessoryB produces one model.
		foreach (TWEquipmentInstance worn in new TWEquipmentInstance[] { unit.equipment, unit.accessoryA, unit.accessoryB })
		{
			if (worn == null || worn.rsc_info == null)
			{
				continue;
			}

			// The path is the folder plus the resource id. For example, an rsc_id of 120 loads
			// "Prefabs/Equipment/120".
			UnityEngine.Object model = Game.contents.Load("Prefabs/Equipment/" + worn.rsc_info.rsc_id, typeof(GameObject));
			GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(model);
			oObject.transform.parent = pool;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
		}
	}

	/// <summary>
	/// 敵プールのUnitを全て削除する
	/// </summary>
	public void DestroyEnemyAllUIUnit()
	{
		//編成が変わった場合を考えると、名前で特定してDestroyするより……
		UnitActor[] units = _ART_ENEMY_B_POOL.GetComponentsInChildren<UnitActor>();
		foreach (var unit in units) 
		{
			GameObject.DestroyImmediate(unit.gameObject);
		}
	}

	/// <summary>
	/// アクションフォントのテキストを設定する
	/// </summary>
	/// <param name="oChange">change game object</param>
	/// <param name="oTextComponent">o text component</param>
	/// <param name="kFontInfo">effect font info</param>
	public static float SetupOfFounder(GameObject oChange, SpriteText oTextComponent, BSUIInfo.EffectFontInfo kFontInfo)
	{
		// The text is written only when the animation mode is not NONE, the component exists and
		// the name is not null or empty. Every path returns 0f.
		GarsaTo.Pattern.ACTION_FONT_ANIM eTextAnimMode = kFontInfo.actionFontAnimType;
		if (eTextAnimMode == Pattern.ACTION_FONT_ANIM.NONE)
		{
			return 0f;
		}
	
		if (oTextComponent == null)
		{
			return 0f;
		}
	
		if (kFontInfo.actionFontName == null || kFontInfo.actionFontName == string.Empty)
		{
			return 0f;
		}
	
		oTextComponent.Text = kFontInfo.actionFontName;
		
		return 0f;
	}

	/// <summary>
	/// 部隊UIスロットを取得
	/// </summary>
	/// <returns>Squad slot object</returns>
	public GameObject PickSquadUISlot(BattleSquad.TYPE type)
	{
		// Any type other than HERO takes a slot from the enemy pool.
		if (type == BattleSquad.TYPE.HERO)
		{
			return PickHeroUISquadSlot();
		}
		return PickEnemyUISquadSlot();
	}


	/// <summary>
	/// 部隊スロットをプールに戻す
	/// </summary>
	public void SnapSquadSlot(BattleSquadSlot battleSquadSlot, BattleSquad.TYPE type)
	{
		if (battleSquadSlot == null)
		{
			return;
		}
	
		// The slot keeps its _oBSS reference after the object is parked. SetupSlotEnvironment
		// picks a new one only when that field is null.
		var pickedSquadSlot = battleSquadSlot._oBSS;
	
		if (pickedSquadSlot != null)
		{
			// Any running delay on the HP and EP gauges is stopped before the slot object is
			// parked.
			var hpDG = battleSquadSlot._oBSS_SQUADHP_DG;
			if (hpDG != null)
			{
				hpDG.StopDelay();
			}

			var epDG = battleSquadSlot._oBSS_SQUADEP_DG;
			if (epDG != null)
			{
				epDG.StopDelay();
			}
	
			if (type == BattleSquad.TYPE.HERO)
			{
				PutHeroUISquadSlot(pickedSquadSlot);
			}
			else
			{
				PutEnemeySquadSlot(pickedSquadSlot);
			}
		}
	}

	/// <summary>
	/// 味方スロットを配置する
	/// </summary>
	/// <param name="oBSS">O bs.</param>
	private void PutHeroUISquadSlot(GameObject oBSS)
	{
		if (oBSS != null)
		{
			oBSS.transform.parent = _UI_HERO_BSS_POOL.transform;
			oBSS.transform.localPosition = UI_VISIBLE_POS;
		}
	}

	private void PutEnemeySquadSlot(GameObject oBSS)
	{
		if (oBSS != null)
		{
			oBSS.transform.parent = _UI_ENEMY_BSS_POOL.transform;
			oBSS.transform.localPosition = UI_VISIBLE_POS;
		}
	}

	/// <summary>
	/// 報酬用の味方スロットを取得する
	/// </summary>
	public GameObject PickHeroSlotSnapForReward()
	{
		// The getter runs its stage check and Find each time it is read, up to three times in this
		// method.
		if (_UI_HERO_BSS_REWARD_POOL != null)
		{
			if (_UI_HERO_BSS_REWARD_POOL.transform.Find("SRUI") != null)
			{
				// Returns the first child named "SRUI", and detaching it lets the next call find
				// another. Returns null if the reward pool has no such child.
				var pickOne = _UI_HERO_BSS_REWARD_POOL.transform.Find("SRUI").gameObject;
				pickOne.transform.parent = null;
				return pickOne;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// 味方部隊の報酬UIをプールに生成する
	/// </summary>
	private void SettingSquadRewardUIPool()
	{
		// Creates unit_cnt reward slots on each call, and children from earlier calls are not
		// removed. The prefab is loaded once and cached.
		int num = Battle.Instance.m_Party.unit_cnt;
	
		if (m_oSquadSlotForHero == null)
		{
			m_oSquadSlotForHero = Game.contents.Load("Prefabs/SRUI", typeof(GameObject));

		}
	
		for (int i = 0; i < num; ++i)
		{
			GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(m_oSquadSlotForHero);
			oObject.transform.parent = _UI_HERO_BSS_REWARD_POOL.transform;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
			// Instantiate normally adds "(Clone)" to the name. Resetting the name to the prefab's
			// lets lookups by that name find these copies.
			oObject.name = m_oSquadSlotForHero.name;
		}

		SpriteManager sprmng = spm_battle_hud_common;
		sprmng.ChangeLayer(_UI_HERO_BSS_REWARD_POOL, 50);
	}

	/// <summary>
	/// SRUIを配置する
	/// </summary>
	/// <param name="oBSS">O bss.</param>
	public void PutHeroSRUI(GameObject oBSS)
	{
		if (oBSS != null)
		{
			oBSS.transform.parent = _UI_HERO_BSS_REWARD_POOL.transform;
			oBSS.transform.localPosition = INVISIBLE_ART_POS;
		}
	}

	/// <summary>
	/// SettingCharacterInfoOfEnemy
	/// </summary>
	private void SettingCharacterInfoOfEnemy()
	{
		if (m_oCharacterInfoUIForEnemy == null)
		{
			m_oCharacterInfoUIForEnemy = Game.contents.Load("Prefabs/BCUI", typeof(GameObject));

		}
	
		// Creates one character UI for each enemy in m_TotalEnemyNumber and adds it to whatever is
		// already in the pool.
		for (int i = 0; i < Battle.Instance.m_TotalEnemyNumber; i++)
		{
			GameObject oObject = (GameObject)GameObject.Instantiate(m_oCharacterInfoUIForEnemy);
			oObject.transform.parent = _UI_ENEMY_BS_ENEMY_POOL.transform;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
			oObject.name = m_oCharacterInfoUIForEnemy.name;
		}

		SpriteManager sprmng = spm_battle_hud_common;
		sprmng.ChangeLayer(_UI_ENEMY_BS_ENEMY_POOL, 50);
	}

	/// <summary>
	/// BTObject_CharacterUIを配置する
	/// </summary>
	/// <param name="oSpot">O spot.</param>
	public void SetCharacterUI(GameObject oSpot)
	{
		// Does nothing when the pool root is unset, so the caller keeps ownership of oSpot.
		if (_UI_ENEMY_BS_ENEMY_POOL != null)
		{
			oSpot.transform.parent = _UI_ENEMY_BS_ENEMY_POOL.transform;
			oSpot.transform.localPosition = INVISIBLE_ART_POS;
		}
	}
	/// <summary>
	/// モブカウンタのプールを設定する
	/// </summary>
	private void SettingBonusMobUIPool()
	{
		int num = Battle.Instance.m_NumBonusMob;
		// A count of zero or less returns before any prefab is loaded.
		if (num <= 0)
		{
			return;
		}
	
		if (m_oBonusMobUI == null)
		{
			m_oBonusMobUI = Game.contents.Load("Prefabs/BMUI", typeof(GameObject));

		}
	
		for (int i = 0; i < num; ++i)
		{
			GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(m_oBonusMobUI);
			oObject.transform.parent = _UI_HERO_BSS_MOB_POOL.transform;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
			oObject.name = m_oBonusMobUI.name;
		}

		SpriteManager sprmng = spm_battle_hud_common;
		sprmng.ChangeLayer(_UI_HERO_BSS_MOB_POOL, 50);
	}
	/// <summary>
	/// Snaps the sr ui.
	/// </summary>
	/// <returns>The sr ui.</returns>
	public GameObject PickHeroSRUIForMob()
	{
		if (_UI_HERO_BSS_MOB_POOL != null)
		{
			// GetComponentInChildren looks at the pool object and its active descendants and
			// returns the first BonusMobCounter found, or null.
			BonusMobCounter mobUI = _UI_HERO_BSS_MOB_POOL.GetComponentInChildren<BonusMobCounter>();
			if (mobUI != null)
			{
				var pickOne = mobUI.gameObject;
				pickOne.transform.parent = null;
				return pickOne;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Puts the heor SRU.
	/// </summary>
	/// <param name="oSpot">O spot.</param>
	public void PutHeorSRUIForMob(GameObject oSpot)
	{
		if (oSpot != null)
		{
			oSpot.transform.parent = _UI_HERO_BSS_MOB_POOL.transform;
			oSpot.transform.localPosition = INVISIBLE_ART_POS;
		}
	}

	/// <summary>
	/// 味方と敵のエフェクトをプールに生成する
	/// </summary>
	protected virtual void SettingCollision_For_EFForHero()
	{
		// Hero effects cover both party units and supports. For example, 5 units plus 1 support
		// give 6 instances.
		int heroTotalNum = Battle.Instance.m_Party.unit_cnt;
		heroTotalNum += Battle.Instance.m_Party.m_NumSupport;

		if (m_oEFForHero == null)
		{
			m_oEFForHero = Game.contents.Load("Prefabs/EFs/Hero/EF", typeof(GameObject));

		}

		for (int i = 0; i < heroTotalNum; ++i)
		{
			GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(m_oEFForHero);
			oObject.transform.parent = _EF_HERO_POOL.transform;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
			oObject.name = m_oEFForHero.name;
		}

		// Enemy effects are sized by the total enemy count, not by how many are on the field at
		// once.
		int enemyTotalNum = Battle.Instance.m_TotalEnemyNumber;

		if (m_oEFForEnemy == null)
		{
			m_oEFForEnemy = Game.contents.Load("Prefabs/EFs/Enemy/EF", typeof(GameObject));

		}
	
		for (int i = 0; i < enemyTotalNum; ++i)
		{
			GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(m_oEFForEnemy);
			oObject.transform.parent = _EF_ENEMY_POOL.transform;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
			oObject.name = m_oEFForEnemy.name;
		}
	}

	/// <summary>
	/// 味方エフェクトプールの先頭のエフェクトを取得する
	/// </summary>
	public GameObject PickHeroEFUnit()
	{
		if (_EF_HERO_POOL.transform.childCount > 0)
		{
			// Takes the first child. A returned effect is reparented and becomes the last child,
			// so instances are handed out in rotation.
			var pickOne = _EF_HERO_POOL.transform.GetChild(0).gameObject;
			pickOne.transform.parent = null;
			return pickOne;
		}
		return null;
	}

	/// <summary>
	/// 味方エフェクトプールにエフェクトを戻す
	/// </summary>
	public void PutHeroEFUnit(GameObject pickOne)
	{
		pickOne.transform.parent = _EF_HERO_POOL.transform;
		// Returned effects are parked at ART_POS, while fresh ones start at INVISIBLE_ART_POS.
		pickOne.transform.localPosition = ART_POS;
	}

	/// <summary>
	/// 敵エフェクトプールの先頭のエフェクトを取得する
	/// </summary>
	public GameObject PickEnemyEFUnit()
	{
		if (_EF_ENEMY_POOL.transform.childCount > 0)
		{
			var pickOne = _EF_ENEMY_POOL.transform.GetChild(0).gameObject;
			pickOne.transform.parent = null;
			return pickOne;
		}
		return null;
	}

	/// <summary>
	/// 敵エフェクトプールにエフェクトを戻す
	/// </summary>
	public void PutEnemyEFUnit(GameObject pickOne)
	{
		pickOne.transform.parent = _EF_ENEMY_POOL.transform;
		pickOne.transform.localPosition = ART_POS;
	}


	/// <summary>
	/// スキルアイコンを作成する
	/// </summary>
	/// <param name="skill">Skill.</param>
	private void CreateSkillIcon(ActiveSkill skill)
	{
		Transform t_iconParent = null;
		t_iconParent = _SKILL_ICON_POOL.transform;
		if (t_iconParent == null)
		{
			return;
		}
	
		//既に作成されているかのチェック
		if (t_iconParent.Find(skill.skillId.ToString()) != null)
		{
			return;
		}
	
		// Creates a 45 by 45 icon on the battle UI layer, drawn by the GUI camera.
		GameObject oObj = ActiveSkillSys.CreateSkillIcon(skill, 45, 45, Game.battleUILayer, Game.guiCam);
		oObj.transform.parent = t_iconParent;
		oObj.transform.localPosition = Vector3.zero;
	}


	/// <summary>
	/// 作成して、スキルアイコン返却。
	/// </summary>
	/// <param name="skillId">Skill id.</param>
	private Transform InstatiateSkillIcon(int skillId)
	{
		Transform t_iconParent = null;
	
		//取得先を探す
		t_iconParent = _SKILL_ICON_POOL.transform;
		if (t_iconParent != null)
		{
			var oCamera = Game.guiCam;
			// Same size, layer and camera as CreateSkillIcon, but created from the bare id. The
			// method returns the new icon's transform, or null when there is no pool root.
			GameObject oObj = ActiveSkillSys.CreateSkillIcon(skillId, 45, 45, Game.battleUILayer, oCamera);
			oObj.transform.parent = t_iconParent;
			oObj.transform.localPosition = Vector3.zero;
	
			t_iconParent = oObj.transform;
		}
		return t_iconParent;
	}

	/// <summary>
	/// スキルアイコンを配置する
	/// </summary>
	public void PutSkillIcon(GameObject Icon)
	{
		Transform t_iconParent = _SKILL_ICON_POOL.transform;
	
		Icon.transform.parent = t_iconParent;
		Icon.transform.localPosition = Vector3.zero;
		// Scale is reset as well as position, in case the caller resized the icon while it was in
		// use.
		Icon.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// スキルアイコンを取得
	/// </summary>
	public GameObject PickSkillIcon(int key)
	{
		// For example, key 305 reuses the pooled child "305" and reapplies white to it. When no
		// such child exists, a new icon is created and detached without a color reset.
		Transform t_iconAsset = _SKILL_ICON_POOL.transform.Find(key.ToString());
		if (t_iconAsset != null)
		{
			Transform t_Icon = t_iconAsset;
			t_Icon.parent = null;
	
			t_Icon.gameObject.GetComponent<SpriteRoot>().SetColor(_oColorForActive);
	
			return t_Icon.gameObject;
		}

		Transform t_InstattedIcon = InstatiateSkillIcon(key);
		t_InstattedIcon.parent = null;
		return t_InstattedIcon.gameObject;
	}

	/// <summary>
	/// 敵部隊の各ユニットのエフェクトとアイコンを準備する
	/// </summary>
	public void SetupSquadAndCharacterInfoOfEnemy()
	{
		// Visits the first squadNum entries of Game.BEnemy and, within each, the top units and
		// then the bottom units. Each unit registers its effects and icons on the enemy side.
		for (var squadIndex = 0; squadIndex < Battle.Instance.CurrentStage.squadNum; squadIndex++)
		{
			var squad = Game.BEnemy[squadIndex];
			for (var unitIndex = 0; unitIndex < squad._hTopUnits.Count; unitIndex++)
			{
				var info = squad._hTopUnits[unitIndex];
				_Setup_ATKandHP_AWK_Icon(info.unitInstance);
			}
			for (var unitIndex = 0; unitIndex < squad._hBottomUnits.Count; unitIndex++)
			{
				var info = squad._hBottomUnits[unitIndex];
				_Setup_ATKandHP_AWK_Icon(info.unitInstance);
			}
		}
	}

	/// <param name="unit"></param>
	protected virtual void _SetupATKandHP(TWUnitInstance unit)
	{
		// Hero-side counterpart of _Setup_ATKandHP_AWK_Icon: the same effect and icon collection,
		// followed by the hero-side buff and link collection.
		_Setup_ATKandHP_BTL_Icon(unit);
		this.SettingCollision_ForSkillIcon(unit);
	}
	/// <param name="unit"></param>
	protected virtual void _Setup_ATKandHP_AWK_Icon(TWUnitInstance unit)
	{
		_Setup_ATKandHP_BTL_Icon(unit);
		SettingCollision_ForEnemySkillIcon(unit);
	}

	public bool IsExistSquadEnemy()
	{
		// ResetSquadEnemy sets this flag to true and ResetSquadUnknown sets it to false.
		return _bCircleVisible;
	}
	public void ResetSquadEnemy( )
	{
		Transform squad = Battle.Instance.GetLiveSquadEmenyTransform( );
		// A Transform tests false when it is null or destroyed. Reading renderer.material gives
		// this renderer its own material instance before the color is set.
		if (squad)
		{
			squad.renderer.material.color = ENEMY_CIRCLE_COLOR;
			_bCircleVisible = true;
		}
	}
	public void ResetSquadUnknown( )
	{
		// Returns at once when the circle is already in the unknown state, so repeated calls leave
		// the material alone.
		if (!_bCircleVisible)
		{
			return;
		}

		Transform squad = Battle.Instance.GetLiveSquadEmenyTransform( );
		if (squad)
		{
			squad.renderer.material.color = UNKNOWN_ENEMY_CIRCLE_COLOR;
			_bCircleVisible = false;
		}
	}

	/// <summary>
	/// マップのサークル表示を切り替える
	/// </summary>
	public virtual void SetVisibleToCircle(bool view)
	{
		// Only active renderers under "MapSet" are returned, so renderers on inactive objects keep
		// their enabled state.
		SkinnedMeshRenderer[] objs = BattleObject.transform.Find("MapSet").gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

		foreach (var mesh in objs) 
		{
			mesh.enabled = view;
		}
	}

	/// <summary>
	/// The back of the battle map ("Back" under the battle object, else the battle object): the
	/// preset skill-move positions are measured from it.
	/// </summary>
	public GameObject m_Back
	{
		get
		{
			// Reads _oBattle directly instead of BattleObject, so it needs BattleObject or
			// SetBattleObject to have run already.
			Transform back = _oBattle.transform.Find("Back");
			return (back != null) ? back.gameObject : _oBattle;
		}
	}

	/// <summary>
	/// 部隊の配置位置を取得する
	/// </summary>
	public Vector3[] GetSquadPosition()
	{
		// The cut-in reproduction state is checked first and wins over the stage category. A null
		// stage falls through to the default layout.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BATTLE_RUN_AWAKEN_SKILL_CUTIN_PERFORMANCE_REPRODUCTION_SCENE))
		{
			// Returns the field array itself, so a caller that writes into it changes the layout
			// for every later call.
			return SQUAD_POS_OF_BATTLE_3_POINS_USED_REBORN;
		}

		var stage = Battle.Instance.CurrentStage;
		if ((stage != null) && (stage.category == Dungeon.DUNGEON_CATEGORY.ARENA))
		{
			return SQUAD_POS_OF_BATTLE_2_POINTS;
		}
		return SQUAD_POS_OF_BATTLE_3_POINS;
	}

	/// <summary>
	/// スキル範囲アイコンを作成する
	/// </summary>
	/// <param name="skill">Skill.</param>
	private void CreateSkillScopeIcon(ActiveSkill skill)
	{
		Transform t_iconParent = null;

		t_iconParent = _SKILL_SCOPE_ICON_POOL.transform;
		if (t_iconParent == null)
		{
			return;
		}

		//既に作成されているかのチェック
		if (t_iconParent.Find(skill.scopeId.ToString()) != null)
		{
			return;
		}
	
		GameObject oObj = ActiveSkillSys.CreateIcon(skill.scopeId, 45, 45, Game.battleUILayer, Game.guiCam);
		oObj.transform.parent = t_iconParent;
		oObj.transform.localPosition = Vector3.zero;
	}
	/// <param name="key"></param>
	private void CreatePenetrationScopeIcon(int key)
	{
		Transform t_iconParent = null;
	
		t_iconParent = _SKILL_SCOPE_ICON_POOL.transform;
		if (t_iconParent == null)
		{
			return;
		}
		
		//アイコンを作成する
		GameObject oObj = ActiveSkillSys.CreateIcon(key, 45, 45, Game.battleUILayer, Game.guiCam);
		oObj.transform.parent = t_iconParent;
		oObj.transform.localPosition = Vector3.zero;
	}

	public void PutSkillScopeIcon(GameObject Icon)
	{
		Transform t_iconParent = _SKILL_SCOPE_ICON_POOL.transform;

		Icon.transform.parent = t_iconParent;
		Icon.transform.localPosition = Vector3.zero;
		Icon.transform.localScale = Vector3.one;
	}

	public GameObject PickSkillScopeIcon(int key)
	{
		// Reuses a pooled scope icon named by key. Otherwise it creates one and finds it again by
		// the same name before detaching it.
		Transform t_iconAsset = _SKILL_SCOPE_ICON_POOL.transform.Find(key.ToString());
		if (t_iconAsset != null)
		{
			Transform t_Icon = t_iconAsset;
			t_Icon.parent = null;
		
			return t_Icon.gameObject;
		}

		CreatePenetrationScopeIcon(key);

		Transform t_IconPenetration = _SKILL_SCOPE_ICON_POOL.transform.Find(key.ToString());
		t_IconPenetration.parent = null;
		return t_IconPenetration.gameObject;
	}

	/// <summary>
	/// コリジョン -> エフェクトのPrefab収集
	/// </summary>
	/// <param name="skill">Skill.</param>
	protected void SettingCollisionToEFArtPool(ActiveSkill skill)
	{
		EF_CATEGORY efCategory = EF_CATEGORY.A;
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect == null)
		{
			return;
		}

		int effectID = effect.effectA;
		// Registers effectA under category A once per ID. Unlike AddEffectToPool, it has no check
		// for ID 0, so an effectA of 0 is registered like any other ID.
		if (_Pool[efCategory].ContainsKey(effectID) == false)
		{
			List<GameObject> effects = new List<GameObject>();
			effects.Add(_CreateSkillEffectForHitEffect(efCategory, effectID));

			// アイテムを入れる棚が無いので棚番を作って小ダナの情報を更新する
			_Pool[efCategory].Add(effectID, effects);
		}
	}
	/// <summary>
	/// コリジョン -> エフェクトのPrefab収集 (魔法陣版）
	/// </summary>
	/// <param name="skill">Skill.</param>
	protected void SettingCollisionToEFArtPoolForMagicCircle(ActiveSkill skill)
	{
		EF_CATEGORY efCategory = EF_CATEGORY.B;
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect == null)
		{
			return;
		}
		
		//魔法陣を使わない場合は格納しない
		if (!effect.isUsingMagicCircle)
		{
			return;
		}
	
		int effectID = effect.effectB;
		if (_Pool[efCategory].ContainsKey(effectID) == false)
		{
			List<GameObject> effects = new List<GameObject>();
			effects.Add(_CreateSkillEffectForHitEffect(efCategory, effectID));

			// アイテムを入れる棚が無いので棚番を作って小ダナの情報を更新する
			_Pool[efCategory].Add(effectID, effects);
		}
	}

	/// <summary>
	/// ユニットのスキルのエフェクトとアイコンを収集する
	/// </summary>
	protected virtual void _Setup_ATKandHP_BTL_Icon(TWUnitInstance unit)
	{
		// Handles the skill from the no-argument GetActiveSkill first and then every indexed
		// active skill. Repeated IDs add nothing, because each registration checks its key first.
		ActiveSkill activeSkill = unit.GetActiveSkill();
		SettingCollisionToEFArtPool(activeSkill);
		SettingCollisionToEFArtPoolForMagicCircle(activeSkill);
		SettingCollisionToEFArtPoolM(activeSkill);
		SettingCollisionToEFArtPoolT(activeSkill);

		for (int i = 0, iLength = unit.active_skill_num; i < iLength; ++i)
		{
			ActiveSkill skill = unit.GetActiveSkill(i);
			SettingCollisionToEFArtPool(skill);
			SettingCollisionToEFArtPoolForMagicCircle(skill);
			SettingCollisionToEFArtPoolM(skill);
			SettingCollisionToEFArtPoolT(skill);

			//発動アイコンを作成する
			CreateSkillIcon(skill);

			//範囲アイコンを作成する
			CreateSkillScopeIcon(skill);
		}
	}

	/// <summary>
	/// 味方ユニットのスキルと連携技のエフェクトを収集する
	/// </summary>
	protected void SettingCollision_ForSkillIcon(TWUnitInstance unit)
	{
		for (int i = 0, iLength = unit.active_skill_num; i < iLength; ++i)
		{
			ActiveSkill skill = unit.GetActiveSkill(i);
			SettingCollisionToBuffEFArtPool(skill);
			SettingCollisionToSEPoolForHero(skill);
		}

		for (int i = 0, iLength = unit.awakened_skill_num; i < iLength; ++i)
		{
			var skill = unit.GetAwakenedSkill(i);
			// Awakened skills whose __n4bf5122f344554c53bde2ebb is 0 are skipped, and so are
			// skills the unit has not activated.
			if (skill.__n4bf5122f344554c53bde2ebb == 0)
			{
				continue;
			}
			if(unit.IsActivatedSkill(i) == false)
			{
				continue;
			}

			Pattern ptn = PatternSys.Get((int)skill.pattern);
			// Only skills whose pattern's purpose is ATTACK go on to register their link effects.
			if (ptn.purpose_type == Pattern.PURPOSE_TYPE.ATTACK)
			{
				//連携合体技のCollisionをストック
				SettingCollisionToEFArtPoolForLinkSkill(unit, skill);
				SettingLinkSkillForHero(skill);
			}
		}

		// Link skills get the same zero and ATTACK checks as awakened skills but no
		// IsActivatedSkill check.
		for (int i = 0, iLength = unit.linkSkillNum; i < iLength; ++i)
		{
			var skill = unit.linkSkill[i];
			if (skill.__n4bf5122f344554c53bde2ebb == 0)
			{
				continue;
			}

			Pattern ptn = PatternSys.Get((int)skill.pattern);
			if (ptn.purpose_type == Pattern.PURPOSE_TYPE.ATTACK)
			{
				//連携合体技のCollisionをストック
				SettingCollisionToEFArtPoolForLinkSkill(unit, skill);
				SettingLinkSkillForHero(skill);
			}
		}
	}

	/// <summary>
	/// 敵ユニットのスキルと連携技のエフェクトを収集する
	/// </summary>
	protected void SettingCollision_ForEnemySkillIcon(TWUnitInstance unit)
	{
		for (int i = 0, iLength = unit.active_skill_num; i < iLength; ++i)
		{
			ActiveSkill skill = unit.GetActiveSkill(i);
			SettingCollisionToBuffEFArtPool(skill);
			SettingCollisionToSEPoolForEnemy(skill);
		}

		// On the enemy side, awakened skills are filtered only by the zero check and the ATTACK
		// check, with no activation check.
		for (int i = 0, iLength = unit.awakened_skill_num; i < iLength; ++i)
		{
			var skill = unit.GetAwakenedSkill(i);
			if (skill.__n4bf5122f344554c53bde2ebb == 0)
			{
				continue;
			}

			Pattern ptn = PatternSys.Get((int)skill.pattern);
			if (ptn.purpose_type == Pattern.PURPOSE_TYPE.ATTACK)
			{
				//連携合体技のCollisionをストック
				SettingCollisionToEFArtPoolForLinkSkill(unit, skill);
				SettingLinkSkillForEnemy(skill);
			}
		}

		for (int i = 0, iLength = unit.linkSkillNum; i < iLength; ++i)
		{
			var skill = unit.linkSkill[i];
			if (skill.__n4bf5122f344554c53bde2ebb == 0)
			{
				continue;
			}

			Pattern ptn = PatternSys.Get((int)skill.pattern);
			if (ptn.purpose_type == Pattern.PURPOSE_TYPE.ATTACK)
			{
				//連携合体技のCollisionをストック
				SettingCollisionToEFArtPoolForLinkSkill(unit, skill);
				SettingLinkSkillForEnemy(skill);
			}
		}
	}

	/// <summary>
	/// 味方側と敵側の両方に連携エフェクトを収集する
	/// </summary>
	protected void SettingLinkEffectForBoth(int effectId)
	{
		// Both calls register into category M, so the second finds the key already there and adds
		// nothing.
		SettingLinkEffectForHero(effectId);
		SettingLinkEffectForEnemy(effectId);
	}

	/// <summary>
	/// 味方の連携技の対象に応じてエフェクトを収集する
	/// </summary>
	protected void SettingLinkSkillForHero(AwakenedSkill skill)
	{
		Pattern.PATTERN pattern = skill.pattern;
		// Non-link patterns register nothing. Targeting types other than the three listed also
		// fall through without registering.
		if (!ActiveSkillSys.IsLinkPattern(pattern))
		{
			return;
		}

		switch (TargetingPattern.GetTargetingType(skill.target))
		{
		case TargetingPattern.TARGET_SQUAD.ALLY:
			SettingLinkEffectForHero(skill.effectId);
			break;
		case TargetingPattern.TARGET_SQUAD.ENEMY:
			SettingLinkEffectForEnemy(skill.effectId);
			break;
		case TargetingPattern.TARGET_SQUAD.BOTH:
			SettingLinkEffectForBoth(skill.effectId);
			break;
		}
	}

	/// <summary>
	/// 敵の連携技の対象に応じてエフェクトを収集する
	/// </summary>
	protected void SettingLinkSkillForEnemy(AwakenedSkill skill)
	{
		Pattern.PATTERN pattern = skill.pattern;
		if (!ActiveSkillSys.IsLinkPattern(pattern))
		{
			return;
		}

		// Same switch as the hero version, with ALLY and ENEMY swapped, because for the enemy its
		// allies are the enemy side and its enemies are the heroes.
		switch (TargetingPattern.GetTargetingType(skill.target))
		{
		case TargetingPattern.TARGET_SQUAD.ALLY:
			SettingLinkEffectForEnemy(skill.effectId);
			break;
		case TargetingPattern.TARGET_SQUAD.ENEMY:
			SettingLinkEffectForHero(skill.effectId);
			break;
		case TargetingPattern.TARGET_SQUAD.BOTH:
			SettingLinkEffectForBoth(skill.effectId);
			break;
		}
	}

	/// <summary>
	/// エフェクトカテゴリのプール名を取得する
	/// </summary>
	public string GetEFCategoryName(EF_CATEGORY category)
	{
		// These names match both the SE_Pool children found in SetBattleObject and the folder in
		// each effect's prefab path. For example, BUFF gives "Buff", and a value not listed gives
		// an empty string.
		string name = string.Empty;
		switch (category)
		{
		case EF_CATEGORY.A:
			name = "A";
			break;
		case EF_CATEGORY.B:
			name = "B";
			break;
		case EF_CATEGORY.M:
			name = "M";
			break;
		case EF_CATEGORY.T:
			name = "T";
			break;
		case EF_CATEGORY.BUFF:
			name = "Buff";
			break;
		}
		return name;
	}

	/// <summary>
	/// 表示中のエフェクトを終了させてプールに戻す
	/// </summary>
	public void ReturnVisibleEFToPool(EF_CATEGORY category)
	{
		// For each instance in use: finish the effect, park it under the category's pool root at
		// zero, and append it to the pool list for its ID.
		var dic = _Visible[category];
		foreach (var item in dic)
		{
			foreach (var efObject in item.Value)
			{
				if (efObject == null)
				{
					continue;
				}

				BattleEffectHandler ef_handler = efObject.GetComponent<BattleEffectHandler>();
				ef_handler.EffectFinish();

				efObject.transform.parent = null;
				efObject.transform.parent = _SE_POOL(category).transform;
				efObject.transform.localPosition = Vector3.zero;

				// Every key in _Visible was first read from _Pool by PickEFFromPool, so the key is
				// present unless ClearEFArtPool ran in between.
				_Pool[category][item.Key].Add(efObject);
			}
		}

		// The map is cleared only after the loop, because changing a dictionary while enumerating
		// it throws.
		_Visible[category].Clear();
	}

	/// <summary>
	/// プールからエフェクトを取り出して部隊スロットに配置し、表示中として登録する
	/// </summary>
	public GameObject PickEFFromPool(BattleSquadSlot battleSquadSlot, EF_CATEGORY category, int effectID)
	{
		GameObject efObject = null;
		// Indexing throws when effectID was never registered for this category. The last instance
		// in the list is taken, so the most recently returned one is reused first.
		List<GameObject> pool = _Pool[category][effectID];
		if (pool.Count > 0)
		{
			efObject = pool[pool.Count - 1];
			efObject.transform.parent = null;

			// Hero-side A and BUFF effects keep 0°, and enemy-side ones turn 180° about y. M and T
			// use the opposite turn. B is always 0°.
			bool isHero = (battleSquadSlot.teamType == BattleSquad.TYPE.HERO);
			switch (category)
			{
			case EF_CATEGORY.A:
				efObject.transform.parent = battleSquadSlot.efTransform.A_TRANS;
				efObject.transform.localRotation = isHero ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(0f, 180f, 0f);
				break;
			case EF_CATEGORY.M:
				efObject.transform.parent = battleSquadSlot.efTransform.M_TRANS;
				efObject.transform.localRotation = isHero ? Quaternion.Euler(0f, 180f, 0f) : Quaternion.Euler(0f, 0f, 0f);
				break;
			case EF_CATEGORY.T:
				efObject.transform.parent = battleSquadSlot.efTransform.T_TRANS;
				efObject.transform.localRotation = isHero ? Quaternion.Euler(0f, 180f, 0f) : Quaternion.Euler(0f, 0f, 0f);
				break;
			case EF_CATEGORY.B:
				efObject.transform.parent = battleSquadSlot.efTransform.B_TRANS;
				efObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
				break;
			case EF_CATEGORY.BUFF:
				efObject.transform.parent = battleSquadSlot.efTransform.BUFF_TRANS;
				efObject.transform.localRotation = isHero ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(0f, 180f, 0f);
				break;
			}

			// Only the parent, rotation and position change here. An instance from
			// _CreateSkillEffectForHitEffect is still inactive at this point.
			efObject.transform.localPosition = Vector3.zero;
			pool.Remove(efObject);
		}

		// The result is recorded as in use even when it is null because the pool list was empty.
		// The caller then gets null back.
		var visible = _Visible[category];
		if (visible.ContainsKey(effectID))
		{
			visible[effectID].Add(efObject);
		}
		else
		{
			List<GameObject> effects = new List<GameObject>();
			effects.Add(efObject);
			visible.Add(effectID, effects);
		}
		return efObject;
	}

	/// <summary>
	/// 表示中に持続中のエフェクトがあるか
	/// </summary>
	public bool IsExistValidParticle(EF_CATEGORY index)
	{
		// Returns true on the first non-null instance in use whose handler reports
		// IsHandlerDuration. The inner and outer breaks end both loops there.
		bool isValid = false;
		var dic = _Visible[index];
		foreach (var item in dic)
		{
			var list = item.Value;

			foreach (var item2 in list)
			{
				var efObject = item2;
				if (efObject == null)
				{
					continue;
				}
				
				BattleEffectHandler ef_handler = efObject.GetComponent<BattleEffectHandler>();
				if (ef_handler == null)
				{
					continue;
				}

				if (ef_handler.IsHandlerDuration)
				{
					isValid = true;
					break;
				}
			}

			if (isValid)
			{
				break;
			}
		}
	
		return isValid;
	}

	/// <summary>
	/// 表示中に再生中のエフェクトがあるか
	/// </summary>
	public bool IsExistValidEffect(EF_CATEGORY index)
	{
		// Same search as IsExistValidParticle, but the test is the handler's IsPlaying.
		bool isValid = false;
		var dic = _Visible[index];
		foreach (var item in dic)
		{
			var list = item.Value;

			foreach (var item2 in list)
			{
				var efObject = item2;
				if (efObject == null)
				{
					continue;
				}

				BattleEffectHandler ef_handler = efObject.GetComponent<BattleEffectHandler>();
				if (ef_handler == null)
				{
					continue;
				}

				if (ef_handler.IsPlaying)
				{
					isValid = true;
					break;
				}
			}

			if (isValid)
			{
				break;
			}
		}
	
		return isValid;
	}

	/// <summary>
	/// 飛翔中の弾があるか
	/// </summary>
	public bool isExistFlyingProjectile
	{
		get
		{
			bool isValid = false;
			// Looks only at category B, and only at instances in use that carry a
			// BattleShootingHandler whose IsExistArrivedBullet is true.
			var dic = _Visible[EF_CATEGORY.B];
			foreach (var item in dic)
			{
				var list = item.Value;

				foreach (var item2 in list)
				{
					var efObject = item2;
					if (efObject == null)
					{
						continue;
					}
					
					BattleShootingHandler shooting = efObject.GetComponent<BattleShootingHandler>();
					if (shooting == null)
					{
						continue;
					}

					if (shooting.IsExistArrivedBullet)
					{
						isValid = true;
						break;
					}
				}

				if (isValid)
				{
					break;
				}
			}
			return isValid;
		}
	}
	/// <summary>
	/// スキルアイコン用アニメーションを読み込む
	/// </summary>
	public static void CreateMaterials()
	{
		// A static array shared by every instance and rebuilt on each call. Index 0 holds the loop
		// clip, 1 the on clip and 2 the off clip.
		s_materials = null;
		s_materials = new UnityEngine.Object[3];
	
		string path = "Animation/";
		s_materials[0] = Game.contents.Load(Util.Concat(path, "SkillIcon_loop"), typeof(AnimationClip));
		s_materials[1] = Game.contents.Load(Util.Concat(path, "SkillIcon_on"), typeof(AnimationClip));
		s_materials[2] = Game.contents.Load(Util.Concat(path, "SkillIcon_off"), typeof(AnimationClip));
	}

	/// <summary>
	/// The values 0 to 4 index _oSEPool directly. Adding a value requires a larger array, a new
	/// SE_Pool child lookup, new dictionary entries in the constructor and a name in
	/// GetEFCategoryName.
	/// </summary>
	public enum EF_CATEGORY
	{
		A = 0,
		B,
		M,
		T,
		BUFF
	}

	private UnityEngine.Object m_oSquadUIForHero;
	private UnityEngine.Object m_oSquadUIForEnemy;

	/// <summary>
	/// 部隊UIスロット(BSUI)のプールを作る
	/// </summary>
	private void SettingSquadUIPool()
	{
		// Each prefab is loaded once and cached. The pools themselves are topped up on every call.
		if (m_oSquadUIForHero == null)
		{
			m_oSquadUIForHero = Game.contents.Load("Prefabs/BSUI/Hero/BSUI", typeof(GameObject));
		}
		if (m_oSquadUIForEnemy == null)
		{
			m_oSquadUIForEnemy = Game.contents.Load("Prefabs/BSUI/Enemy/BSUI", typeof(GameObject));
		}
		FillSquadUIPool(m_oSquadUIForHero, _oSquadUIPoolForHero);
		FillSquadUIPool(m_oSquadUIForEnemy, _oSquadUIPoolForEnemy);
	}

	private void FillSquadUIPool(UnityEngine.Object prefab, GameObject pool)
	{
		// Counts only children currently attached. For example, with two slots detached in use, a
		// call creates two more, so the pool holds MAX_UNIT_COUNT children beside the two out.
		for (int i = pool.transform.childCount; i < BattleSquad.MAX_UNIT_COUNT; ++i)
		{
			GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
			oObject.transform.parent = pool.transform;
			oObject.transform.localPosition = INVISIBLE_ART_POS;
			oObject.name = prefab.name;
		}
	}

	private GameObject PickHeroUISquadSlot()
	{
		return PickFirstChild(_oSquadUIPoolForHero);
	}

	private GameObject PickEnemyUISquadSlot()
	{
		return PickFirstChild(_oSquadUIPoolForEnemy);
	}

	private static GameObject PickFirstChild(GameObject pool)
	{
		// Returns null on an empty pool. SetupSlotEnvironment uses that null as its signal to
		// refill.
		if (pool.transform.childCount == 0)
		{
			return null;
		}
		GameObject pickOne = pool.transform.GetChild(0).gameObject;
		pickOne.transform.parent = null;
		return pickOne;
	}

	/// <summary>
	/// エフェクトを1つ作ってカテゴリのプールに置く
	/// </summary>
	private GameObject _CreateSkillEffectForHitEffect(EF_CATEGORY category, int effectID)
	{
		// The path is built from the category folder and the ID. For example, M and 4012 load
		// "Prefabs/EFs/M/4012". The instance is named by its ID and starts inactive under the
		// category's pool root.
		UnityEngine.Object prefab = Game.contents.Load("Prefabs/EFs/" + GetEFCategoryName(category) + "/" + effectID, typeof(GameObject));
		GameObject oObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		oObject.name = effectID.ToString();
		oObject.transform.parent = _SE_POOL(category).transform;
		oObject.transform.localPosition = Vector3.zero;
		oObject.SetActive(false);
		return oObject;
	}

	/// <summary>
	/// エフェクトIDをカテゴリのプールに1つ登録する (0は登録しない)
	/// </summary>
	private void AddEffectToPool(EF_CATEGORY category, int effectID)
	{
		// Each ID is registered once per category and starts with exactly one instance. An ID of 0
		// is never registered.
		if (effectID == 0 || _Pool[category].ContainsKey(effectID))
		{
			return;
		}
		List<GameObject> effects = new List<GameObject>();
		effects.Add(_CreateSkillEffectForHitEffect(category, effectID));
		_Pool[category].Add(effectID, effects);
	}

	/// <summary>
	/// コリジョン -> ヒットエフェクトのPrefab収集
	/// </summary>
	protected void SettingCollisionToEFArtPoolM(ActiveSkill skill)
	{
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect != null)
		{
			// The hit effect goes in category M. SettingCollisionToBuffEFArtPool uses the same
			// __HIT_EFFECT_ID for category BUFF.
			AddEffectToPool(EF_CATEGORY.M, effect.__HIT_EFFECT_ID);
		}
	}

	/// <summary>
	/// コリジョン -> 上段カットのPrefab収集
	/// </summary>
	protected void SettingCollisionToEFArtPoolT(ActiveSkill skill)
	{
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect != null)
		{
			AddEffectToPool(EF_CATEGORY.T, effect.topCut);
		}
	}

	/// <summary>
	/// 味方のスキルの発動エフェクト (A・B) のPrefab収集
	/// </summary>
	protected void SettingCollisionToSEPoolForHero(ActiveSkill skill)
	{
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect != null)
		{
			// effectA goes to category A and effectB to category B, with no magic-circle check,
			// unlike SettingCollisionToEFArtPoolForMagicCircle.
			AddEffectToPool(EF_CATEGORY.A, effect.effectA);
			AddEffectToPool(EF_CATEGORY.B, effect.effectB);
		}
	}

	/// <summary>
	/// 敵のスキルの発動エフェクト (A・B) のPrefab収集; the enemy side pools the same categories.
	/// </summary>
	protected void SettingCollisionToSEPoolForEnemy(ActiveSkill skill)
	{
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect != null)
		{
			AddEffectToPool(EF_CATEGORY.A, effect.effectA);
			AddEffectToPool(EF_CATEGORY.B, effect.effectB);
		}
	}

	/// <summary>
	/// スキルが味方にかけるバフのエフェクトのPrefab収集
	/// </summary>
	protected void SettingCollisionToBuffEFArtPool(ActiveSkill skill)
	{
		SkillEffect effect = ActiveSkillSys.GetSkillEffect(skill);
		if (effect != null)
		{
			AddEffectToPool(EF_CATEGORY.BUFF, effect.__HIT_EFFECT_ID);
		}
	}

	/// <summary>
	/// 連携技の発動エフェクトのPrefab収集
	/// </summary>
	protected void SettingCollisionToEFArtPoolForLinkSkill(TWUnitInstance unit, AwakenedSkill skill)
	{
		if (skill != null)
		{
			// A link skill's effectId is registered under category A. Its hit side is registered
			// separately through SettingLinkEffectForHero and SettingLinkEffectForEnemy.
			AddEffectToPool(EF_CATEGORY.A, skill.effectId);
		}
	}

	/// <summary>
	/// 連携技のヒットエフェクト (味方側・敵側)
	/// </summary>
	protected void SettingLinkEffectForHero(int effectId)
	{
		AddEffectToPool(EF_CATEGORY.M, effectId);
	}

	protected void SettingLinkEffectForEnemy(int effectId)
	{
		AddEffectToPool(EF_CATEGORY.M, effectId);
	}

	/// <summary>
	/// 표시 중인 이펙트를 모두 풀에 돌려놓는다 (the skill preview starts each pass from here).
	/// </summary>
	public void ResetEnvironment()
	{
		// Enum.GetValues covers every category in order, so all five in-use maps are emptied back
		// into their pools.
		foreach (EF_CATEGORY category in Enum.GetValues(typeof(EF_CATEGORY)))
		{
			ReturnVisibleEFToPool(category);
		}
	}

	/// <summary>
	/// Gives the slot a squad UI slot (BSUI) of its side from the pool; SnapSquadSlot puts it back.
	/// </summary>
	public void SetupSlotEnvironment(BattleSquadSlot battleSquadSlot, BattleSquad.TYPE type)
	{
		// Leaves a slot alone when it already holds an object.
		if (battleSquadSlot._oBSS == null)
		{
			battleSquadSlot._oBSS = PickSquadUISlot(type);
			// The skill preview runs no Restart, so its pools are filled here when first found empty.
			if (battleSquadSlot._oBSS == null)
			{
				SettingSquadUIPool();
				battleSquadSlot._oBSS = PickSquadUISlot(type);
			}
		}
	}

	// ---------------------------------------------------------------- pilots (unit models)

	/// <summary>The battle pilot image the battle hero models are built from (TWUnitInstance.MakeUnitActorBattle).</summary>
	private const int PILOT_IMAGE_ID = 999998;

	/// <summary>The most pilots made by image that are kept; InstantiateAndReuseOldest drops the oldest beyond it.</summary>
	private const int MAX_PILOT_COUNT = BattleSquad.MAX_UNIT_COUNT * 2;

	/// <summary>
	/// Cached by PreloadPilotResource and used as the source for InstantiatePilots.
	/// </summary>
	private UnityEngine.Object m_pilotPrefab;
	// Pilots of PILOT_IMAGE_ID, one per squad position, handed out in turn by GetPilotResource.
	private List<GameObject> m_pilotResources = new List<GameObject>();
	/// <summary>
	/// Count of GetPilotResource calls since the last InstantiatePilots. It wraps over the list
	/// through the modulo.
	/// </summary>
	private int m_nextPilotResource;
	// Pilots made by image, oldest first.
	private List<GameObject> m_pilots = new List<GameObject>();

	public void PreloadPilotResource()
	{
		// Loads the prefab only once. Later calls keep the cached prefab.
		if (m_pilotPrefab == null)
		{
			m_pilotPrefab = LoadPilotPrefab(PILOT_IMAGE_ID);
		}
	}

	/// <summary>Fills the pilot resources up to one per squad position; PreloadPilotResource runs first.</summary>
	public void InstantiatePilots()
	{
		// Resets the rotation and adds pilots only up to MAX_UNIT_COUNT, so calling it again
		// creates none when the list is already full.
		m_nextPilotResource = 0;
		for (int i = m_pilotResources.Count; i < BattleSquad.MAX_UNIT_COUNT; ++i)
		{
			m_pilotResources.Add(MakePilot(m_pilotPrefab, PILOT_IMAGE_ID));
		}
	}

	/// <summary>The next pilot resource, in turn.</summary>
	public GameObject GetPilotResource()
	{
		// Round robin: with six resources, calls return index 0, 1, … 5 and then 0 again. The list
		// must be filled first, because a count of zero divides by zero.
		GameObject pilot = m_pilotResources[m_nextPilotResource % m_pilotResources.Count];
		++m_nextPilotResource;
		return pilot;
	}

	/// <summary>A new pilot of the image, kept with the others.</summary>
	public GameObject InstantiatePilot(int imageId)
	{
		// Loads the prefab on every call, since this path keeps no cache per image.
		GameObject pilot = MakePilot(LoadPilotPrefab(imageId), imageId);
		m_pilots.Add(pilot);
		return pilot;
	}

	/// <summary>Like InstantiatePilot, but once MAX_PILOT_COUNT pilots are kept the oldest is destroyed first.</summary>
	public GameObject InstantiateAndReuseOldest(int imageId)
	{
		// When the kept count reaches MAX_PILOT_COUNT, the oldest pilot is removed and then
		// destroyed if it still exists, so the count stays at the limit. Pilots from
		// InstantiatePilot count toward it too.
		if (m_pilots.Count >= MAX_PILOT_COUNT)
		{
			GameObject oldest = m_pilots[0];
			m_pilots.RemoveAt(0);
			if (oldest != null)
			{
				GameObject.DestroyImmediate(oldest);
			}
		}
		return InstantiatePilot(imageId);
	}

	private static UnityEngine.Object LoadPilotPrefab(int imageId)
	{
		// For example, imageId 42 looks under "Prefabs/HeroGroup/42/" with the "model" argument.
		return Game.contents.LoadExcepted(Util.Concat("Prefabs/HeroGroup/", imageId.ToString(), "/"), "model", typeof(GameObject));
	}

	private GameObject MakePilot(UnityEngine.Object prefab, int imageId)
	{
		// The pilot is named by its image ID, which makes it findable by PickHeroUIUnit(num). It
		// is parked with the hero models, and its added UnitActor means DestroyHeroAllUIUnit
		// destroys it along with the actors.
		GameObject pilot = (GameObject)UnityEngine.Object.Instantiate(prefab);
		pilot.name = imageId.ToString();
		pilot.transform.parent = _ART_HERO_B_POOL.transform;
		pilot.transform.localPosition = ART_POS;
		pilot.AddComponent<UnitActor>();
		return pilot;
	}
}
