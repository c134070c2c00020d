/*
 * Runs a looping skill preview popup. OpenSkillPreview builds three kinds of unit instance: an
 * ally, a second ally used for combination attacks, and enemy dummies whose slot layout follows
 * the scopes of the ally's active skills. It then pushes the preview sub-state. The popup init
 * override sets up cameras and buttons, fills both squads from those instances and starts
 * Co_EnterPopup, which leads to StartPreview and, 1.5 seconds later, an automatic press of the
 * chosen skill button. Button presses only set afterChangeSkill; the per-frame update plays it
 * from the centre ally slot and replays it 1.5 seconds after each cast ends. Instance ids are
 * positive for allies and negative for enemies, which GetUnitInstance and FindSlotWithUnitInstance
 * rely on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarsaTo;

// 스킬 프리뷰 화면.
public class SkillPreviewPopupState : PopupState
{
	#region Constants
	
	/// <summary>
	/// Keys of the two ally instances; Init(int) and Init() store them as the literal ids 1 and 2,
	/// which the properties below also look up.
	/// </summary>
	private const int ALLY_INSTANCE_ID = 1;
	private const int AFFINITY_INSTANCE_ID = 2;
	/// <summary>
	/// Value below every valid slot index; FindSlotWithUnitInstance treats any index not above it
	/// as not found.
	/// </summary>
	private const int ID_NOTFOUND = -1;
	private const int ENEMY_PROFICIENCY = 99999;

	#endregion Constants

	#region Embedded Types

	//! 스킬 재생 상태.
	public enum SKILL_PLAY_STATE
	{
		/// <summary>
		/// Set on entering the popup and by ClearBattleSkillStage; UpdateSkillState does nothing in
		/// this state.
		/// </summary>
		FINISH,
		/// <summary>
		/// Set by PlaySkill; UpdateSkillState watches in this state for the cast to end.
		/// </summary>
		PLAYING,
		/// <summary>
		/// Between casts: a pending afterChangeSkill is started, and the delayed replays only act
		/// in this state.
		/// </summary>
		WAITING,
	}

	//! 하나의 스킬이 어느 정도의 진형에 영향을 주는지에 대한 열거형
	private enum TARGET_SCOPE
	{
		/// <summary>
		/// GetScope's result for a null skill, pattern 201 and any pattern index not listed there.
		/// </summary>
		NONE,
		FRONT,
		BACK,
		ALL,
		SNIPING,
		ALL_ALLY,
		/// <summary>
		/// In CalculateEnemy this overrides whatever the two skills' scopes merged into.
		/// </summary>
		ALL_WITH_ME
	}

	#endregion Embedded Types

	#region Fields

	public BattleLog battleLog;
	private ActiveSkill _curSkill;
	public int selectedSkillIndex;
	private UIScrollList contentsScroll;
	private TextListItemContainer contentsList;
	/// <summary>
	/// Static, so shared by every instance: 0, 1 or 2 picks the skill button to select and
	/// auto-press; any other value falls back to the first button.
	/// </summary>
	private static int skillButtonType;
	/// <summary>
	/// Static; cleared by OpenSkillPreview and set once the automatic press has run, and
	/// UpdateSkillState will not end a cast before then.
	/// </summary>
	private static bool bPlayed;
	/// <summary>
	/// Skill waiting to be played; set by the button handlers, read by UpdateSkillState and cleared
	/// by PlaySkill.
	/// </summary>
	public ActiveSkill afterChangeSkill;
	private bool showTrailer;
	private SKILL_PLAY_STATE _state;
	/// <summary>
	/// Keyed by instance id: positive ids here, negative ids in enemyInstances.
	/// </summary>
	private Dictionary<long, TWUnitInstance> allyInstances = new Dictionary<long, TWUnitInstance>();
	private Dictionary<long, TWUnitInstance> enemyInstances = new Dictionary<long, TWUnitInstance>();
	/// <summary>
	/// Reused across previews; Init(int) overwrites its fields each time instead of making a new
	/// object.
	/// </summary>
	private TWUnitInstance _allyUnitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
	private TWUnitInstance _enemyUnitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
	public BattleSquad allySquad = new BattleSquad(BattleSquad.TYPE.HERO, BattleSquad.USE_TYPE.HELPER, false);
	public BattleSquad enemySquad = new BattleSquad(BattleSquad.TYPE.ENEMY, BattleSquad.USE_TYPE.HELPER, false);
	/// <summary>
	/// Skill icon objects made by SetupSkillIcons, destroyed in OnDestroyPopup.
	/// </summary>
	private List<GameObject> _additionalEquip = new List<GameObject>();
	/// <summary>
	/// Local offset of each icon under its radio button.
	/// </summary>
	private Vector3 iconOffset = new Vector3(0f, 0f, 0.5f);
	public BattleBundle bundle = new PreviewBundle();
	/// <summary>
	/// Counts the unit actors made for the preview (UnitActor adds one per preview or skill-grow actor).
	/// </summary>
	public int loadedActorCount;
	/// <summary>
	/// Enemy slot indices for each merged target scope; every list contains 4, so the centre enemy
	/// slot that DummyEnemy reads always gets an instance.
	/// </summary>
	private int[] _idList4 = new int[] { 4 };
	private int[] _idList345 = new int[] { 3, 4, 5 };
	private int[] _idList147 = new int[] { 1, 4, 7 };
	private int[] _idList13457 = new int[] { 1, 3, 4, 5, 7 };
	private int[] _idList3457 = new int[] { 3, 4, 5, 7 };
	private int[] _idList012345 = new int[] { 0, 1, 2, 3, 4, 5 };

	#endregion Fields
	
	#region  Properties

	public ActiveSkill CurSkill
	{
		get {
			return _curSkill;
		}
	}

	/// <returns>아군/적군 구분 없이 인스턴스 id로 찾음.</returns>
	public TWUnitInstance GetUnitInstance(long id)
	{
		// Id 0 means no unit; the sign of the id picks which dictionary is searched.
		if (id == 0)
		{
			return null;
		}
		else if (id > 0)
		{
			if (allyInstances.ContainsKey(id))
				return allyInstances[id];
			return null;
		}

		if (enemyInstances.ContainsKey(id))
			return enemyInstances[id];
		return null;
	}

	/// <summary>
	/// Null until OpenSkillPreview has run Init(int), so every use below needs that order.
	/// </summary>
	public TWUnitInstance allyUnitInstance
	{
		get { return GetUnitInstance(1L); }
	}

	/// <summary>
	/// Returns the instance made by Init(), which is stored under id 2 among the allies and fills
	/// the combination-attack slot.
	/// </summary>
	public TWUnitInstance affinityAllyInstance
	{
		get { return GetUnitInstance(2L); }
	}

	/// <summary>
	/// Enemy of slot 0 (id -1); it exists only when the merged scope is ALL_WITH_ME, the one slot
	/// list that holds 0.
	/// </summary>
	public TWUnitInstance firstEnemyInstance
	{
		get { return GetUnitInstance(-1L); }
	}

	public TWUnitInstance FindUnitInstance(int id)
	{
		return GetUnitInstance((long)id);
	}

	#endregion

	#region Member Functions

	/// <summary>
	/// Resets the shared ally instance for the given unit resource and registers it as id 1.
	/// Dictionary.Add throws if id 1 is still present, hence the Clear in OpenSkillPreview.
	/// isLeadByPilot copies showTrailer, so that field must be set first.
	/// </summary>
	private void Init(int unitRscId)
	{
		var ally = _allyUnitInstance;
		ally.id = 1;
		ally.rsc_id = unitRscId;
		ally.curHp = 0;
		ally.proficiency = 1;
		ally.curSp = 0;
		ally.chargedSlot = 0;
		ally.currentChargedSp = 0;
		ally.bLastDamaged = false;
		ally._damageInfo = null;
		ally._mountedUnits = null;
		ally._mountInfo = null;
		ally.isLeadByPilot = showTrailer;
		allyInstances.Add(ally.id, ally);
	}

	/// <summary>
	/// Prepares the second instance with a fixed unit resource and registers it under id 2 in
	/// allyInstances, where affinityAllyInstance finds it.
	/// </summary>
	private void Init()
	{
		var enemy = _enemyUnitInstance;
		enemy.id = 2;
		enemy.rsc_id = 999999;	// 기체 리소스는 고정값.
		enemy.curHp = 0;
		enemy.proficiency = 1;
		enemy.curSp = 0;
		enemy.chargedSlot = 0;
		enemy.currentChargedSp = 0;
		enemy.bLastDamaged = false;
		enemy._damageInfo = null;
		enemy._mountedUnits = null;
		enemy._mountInfo = null;
		allyInstances.Add(enemy.id, enemy);
	}

	/// <summary>
	/// Maps the skill's pattern index to how much of the enemy formation it reaches; a null skill
	/// and any index not listed give NONE.
	/// </summary>
	private TARGET_SCOPE GetScope(ActiveSkill skill)
	{
		if (skill == null)
		{
			return TARGET_SCOPE.NONE;
		}

		switch (skill.active_skill_pattern_info_Index)
		{
			case 202:
			case 203:
			case 204:
			case 205:
				return TARGET_SCOPE.ALL_ALLY;
			case 213:
			case 214:
				return TARGET_SCOPE.ALL;
			case 215:
				return TARGET_SCOPE.ALL_WITH_ME;
			case 207:
			case 211:
			case 212:
				return TARGET_SCOPE.FRONT;
			case 206:
				return TARGET_SCOPE.BACK;
			case 209:
				return TARGET_SCOPE.SNIPING;
			case 208:
			case 210:
				return TARGET_SCOPE.ALL;
			case 201:
			default:
				return TARGET_SCOPE.NONE;
		}
	}


	/// <summary>
	/// Merges the scopes of the ally's two active skills into one and rebuilds enemyInstances with
	/// one dummy per slot of that scope. With both skills, equal scopes stay as they are, except
	/// ALL_ALLY, which becomes FRONT. Otherwise the order is SNIPING, then ALL, then FRONT with
	/// BACK as ALL, then FRONT, BACK, and ALL_ALLY as FRONT. ALL_WITH_ME from either skill
	/// overrides all.
	/// </summary>
	private void CalculateEnemy()
	{
		ActiveSkill skill1 = _allyUnitInstance.GetActiveSkill(0);
		ActiveSkill skill2 = _allyUnitInstance.GetActiveSkill(1);

		// 대상을 타겟팅하는 것
		TARGET_SCOPE scope1 = GetScope(skill1);
		TARGET_SCOPE scope2 = GetScope(skill2);
		TARGET_SCOPE finalScope = TARGET_SCOPE.NONE;
		// Example: FRONT and BACK merge to ALL, so slots 1, 3, 4, 5 and 7 get enemies.
		if (skill2 != null)
		{
			if (scope1 == scope2)
			{
				if (scope1 == TARGET_SCOPE.ALL_ALLY)
					finalScope = TARGET_SCOPE.FRONT;
				else
					finalScope = scope1;
			}
			else
			{
				if (scope1 == TARGET_SCOPE.SNIPING || scope2 == TARGET_SCOPE.SNIPING)
				{
					finalScope = TARGET_SCOPE.SNIPING;
				}
				else if (scope1 == TARGET_SCOPE.ALL || scope2 == TARGET_SCOPE.ALL)
				{
					finalScope = TARGET_SCOPE.ALL;
				}
				else if ((scope1 == TARGET_SCOPE.FRONT && scope2 == TARGET_SCOPE.BACK) || (scope1 == TARGET_SCOPE.BACK && scope2 == TARGET_SCOPE.FRONT))
				{
					finalScope = TARGET_SCOPE.ALL;
				}
				else if (scope1 == TARGET_SCOPE.FRONT || scope2 == TARGET_SCOPE.FRONT)
				{
					finalScope = TARGET_SCOPE.FRONT;
				}
				else if (scope1 == TARGET_SCOPE.BACK || scope2 == TARGET_SCOPE.BACK)
				{
					finalScope = TARGET_SCOPE.BACK;
				}
				else if (scope1 == TARGET_SCOPE.ALL_ALLY || scope2 == TARGET_SCOPE.ALL_ALLY)
				{
					finalScope = TARGET_SCOPE.FRONT;
				}
				else
				{
					finalScope = TARGET_SCOPE.NONE;
				}
			}
		}
		else if (scope1 == TARGET_SCOPE.ALL_ALLY || scope2 == TARGET_SCOPE.ALL_ALLY)
		{
			// Without a second skill only ALL_ALLY counts; a lone FRONT, BACK, ALL or SNIPING
			// skill leaves NONE, so only the centre slot is filled.
			finalScope = TARGET_SCOPE.FRONT;
		}

		if (scope1 == TARGET_SCOPE.ALL_WITH_ME || scope2 == TARGET_SCOPE.ALL_WITH_ME)
		{
			finalScope = TARGET_SCOPE.ALL_WITH_ME;
		}

		// The default also covers NONE and any scope not listed below.
		int[] idList = _idList4;
		switch (finalScope)
		{
			case TARGET_SCOPE.NONE:
				idList = _idList4;
				break;
			case TARGET_SCOPE.FRONT:
				idList = _idList345;
				break;
			case TARGET_SCOPE.BACK:
				idList = _idList147;
				break;
			case TARGET_SCOPE.ALL:
				idList = _idList13457;
				break;
			case TARGET_SCOPE.SNIPING:
				idList = _idList3457;
				break;
			case TARGET_SCOPE.ALL_WITH_ME:
				idList = _idList012345;
				break;
		}

		// 오브젝트들 제거.
		enemyInstances.Clear();

		// 오브젝트 다시 형성
		for (int i = 0; i < idList.Length; ++i)
		{
			// A new object per enemy on each call; the Clear above only drops the old ones from
			// the dictionary.
			var enemy = ScriptableObject.CreateInstance<TWUnitInstance>();
			// Slot index i becomes id -(i + 1): slot 3 is -4, and SetupEnemySlots, looking up -(i
			// + 1) for each slot i, puts each dummy back in its slot.
			enemy.id = (idList[i] + 1) * -1;
			enemy.rsc_id = 999999;	// 적 기체 리소스는 고정값.
			enemy.curHp = 0;
			enemy.proficiency = 1;
			enemy.curSp = 0;
			enemy.chargedSlot = 0;
			enemy.currentChargedSp = 0;
			enemy.bLastDamaged = false;
			enemy._damageInfo = null;
			enemy._mountedUnits = null;
			enemy._mountInfo = null;
			enemyInstances.Add(enemy.id, enemy);
		}
	}

	/// <summary>
	/// Slot 4 is the centre slot: the ally there casts every skill and the enemy there is always
	/// present.
	/// </summary>
	private BattleSquadSlot DummyAlly { get { return allySquad.squadSlots[4]; } }
	private BattleSquadSlot DummyEnemy { get { return enemySquad.squadSlots[4]; } }

	/// <summary>팝업 초기화.</summary>
	public override void __n4bf5122f344554c53bde2ebb () {
		// Popup setup; it needs OpenSkillPreview to have built the unit instances, since the slot
		// setup below reads allyUnitInstance and the enemy dictionary.
		isShadowVisible = true;

		// 로컬 카메라 컬링 마스크
		var guiCam = contents.transform.Find("Popup/GUI Camera").GetComponent<Camera>();
		guiCam.orthographicSize = Game.guiCam.orthographicSize;

		// Each popup camera renders only its own layer; depth 5 over 4 draws the GUI above the
		// battle map.
		guiCam.cullingMask = (1 << LayerMask.NameToLayer(WTLayerMaskDef.Battle.POPUP));
		guiCam.depth = 5;

		var mapCam = contents.transform.Find("Popup/Battle Map Camera").GetComponent<Camera>();
		mapCam.cullingMask = (1 << LayerMask.NameToLayer(WTLayerMaskDef.Battle.POPUP_FOR_MAP));
		mapCam.fieldOfView = CameraConfig.Instance.PreviewCamFOV;
		mapCam.depth = 4;

		contentsScroll = contents.transform.Find("Popup/ScrollList_Contents").gameObject.GetComponent<UIScrollList>();
		contentsList = contents.transform.Find("Popup/ScrollList_Contents/TextListItemContainer").gameObject.GetComponent<TextListItemContainer>();

		var closeBtn = contents.transform.Find("Popup/Button_Close").gameObject.GetComponent<UIButton>();
		closeBtn.SetInputDelegate(OnClosePopup);
		// Close and skill buttons stay disabled until StartPreview calls OnAcceptedCloseBtn.
		closeBtn.controlIsEnabled = false;
		
		var skillBtn1 = contents.transform.Find("Popup/RadioBtn_SkillIcon1").gameObject.GetComponent<UIRadioBtn>();
		skillBtn1.SetInputDelegate(OnClick_Skill1);
		skillBtn1.controlIsEnabled = false;
		var skillBtn2 = contents.transform.Find("Popup/RadioBtn_SkillIcon2").gameObject.GetComponent<UIRadioBtn>();
		skillBtn2.SetInputDelegate(OnClick_Skill2);
		skillBtn2.controlIsEnabled = false;
		var skillBtn3 = contents.transform.Find("Popup/RadioBtn_SkillIcon3").gameObject.GetComponent<UIRadioBtn>();
		skillBtn3.SetInputDelegate(OnClick_Skill3);
		skillBtn3.controlIsEnabled = false;

		var soundDevBtn = contents.transform.Find("Popup/SoundDevBtn").gameObject;
		soundDevBtn.SetActive(false);


		// Slots are filled before the icons and before Co_EnterPopup loads the pilot actors that
		// the slot refreshes attach.
		bundle.SetBattleObject();
		SetupAllySlot();
		SetupEnemySlots();

		BattleBundle.CreateMaterials();

		SetupSkillIcons();

		GameUI.SetVisibleInfoUI(false, true);

		// The coroutine runs on Game.Instance, not on this popup.
		Coroutine co = Game.Instance.StartCoroutine(Co_EnterPopup());
	}

	/// <summary> 팝업 진입 처리 </summary>
	private IEnumerator Co_EnterPopup()
	{
		// Resources are loaded first, and one frame passes before buttons, map and actors are set
		// up.
		LoadPilotResources();
		yield return null;

		OnSelectedSkill();

		// 맵 세팅
		Battle.Instance.batMapObjects.ChangeStageOne(allySquad, enemySquad);
		
		// 초기 상태
		_state = SKILL_PLAY_STATE.FINISH;

		// FINISH makes UpdateSkillState ignore frames until the automatic press sets WAITING.
		StartPreview();
	}

	/// <summary> 아군 슬롯 데이터 초기화 </summary>
	private void SetupAllySlot()
	{
		// The hero goes into centre slot 4 with 99999 HP and SP; the squad's origin info is taken
		// only after the slot is set.
		allySquad.AsBattle(true);

		var slot = allySquad.squadSlots[4];
		bundle.SetupSlotEnvironment(slot, BattleSquad.TYPE.HERO);
		slot.unitInstanceId = allyUnitInstance.id;
		slot.squadMemberType = BattleSquadSlot.MEMBER_TYPE.SQUAD;
		slot.rsc_id = allyUnitInstance.rsc_master.resource;
		slot.spValue.Set(99999);
		slot.hpValue.Set(99999);
		slot.maxHpValue.Set(slot.hpValue.Get());
		slot.status = BattleSquadSlot.STATUS_TYPE.WAIT;
		slot.SetBattleSlot();

		allySquad.originSquadInfo = allySquad.currentSquadInfo;
	}

	/// <summary> 협동 공격용 아군 슬롯 구성 </summary>
	private void SetupAffinitySlot()
	{
		// Fills slot 1 with the id 2 instance and a pilot actor, ACTIVE with no SP, for
		// combination attacks; ClearAffinitySlot resets it with InitLocal.
		var allyAffSlot = allySquad.squadSlots[1];
		bundle.SetupSlotEnvironment(allyAffSlot, BattleSquad.TYPE.HERO);
		allyAffSlot.InitLocal();
		allyAffSlot.ReleasePilotActor();
		allyAffSlot.unitInstanceId = affinityAllyInstance.id;
		allyAffSlot.squadMemberType = BattleSquadSlot.MEMBER_TYPE.SQUAD;
		allyAffSlot.rsc_id = affinityAllyInstance.rsc_master.resource;
		allyAffSlot.spValue.Set(0);
		allyAffSlot.hpValue.Set(99999);
		allyAffSlot.maxHpValue.Set(allyAffSlot.hpValue.Get());
		allyAffSlot.status = BattleSquadSlot.STATUS_TYPE.ACTIVE;
		allyAffSlot.SetBattleSlot();

		allySquad.originSquadInfo = allySquad.currentSquadInfo;

		// The standby animation state is set before the standby and pilot animations run.
		allyAffSlot.unitActor = bundle.GetPilotResource().GetComponent<UnitActor>();
		allyAffSlot.SetShownActor(true);
		allyAffSlot.unitActor.GetCA().AniState = TPOCharAnimation.CHAR_ANI_STATE.STANDBY;
		allyAffSlot.DoStandbyAnimation();
		allyAffSlot.RefreshDurabilityBar();
		allyAffSlot.DoOriginalPilotAnimation();
	}

	/// <summary> 아군 중앙 슬롯 복원 </summary>
	private void RestoreAllySlot()
	{
		// Rebuilds the centre actor from the unit's image at scale 0.72, after a combination
		// attack or before a replay whose last cast left hpChangedLastTime at 0.
		var slot = allySquad.squadSlots[4];
		slot.SetShownActor(false);
		slot.ReleasePilotActor();

		slot.unitActor = bundle.InstantiateAndReuseOldest(allyUnitInstance.rsc_master.img_id).GetComponent<UnitActor>();
		slot.status = BattleSquadSlot.STATUS_TYPE.WAIT;
		slot.SetShownActor(true);
		slot.RefreshDurabilityBar();
		slot.hpValue.Set(99999);
		slot.maxHpValue.Set(slot.hpValue.Get());

		slot.unitActor.transform.localScale = new Vector3(0.72f, 0.72f, 1f);
	}

	/// <summary> 적 슬롯 데이터 초기화 </summary>
	private void SetupEnemySlots()
	{
		enemySquad.AsBattle(true);
		// All nine enemy slots are checked; only those with an instance of id -(i + 1) are filled,
		// the rest keep their state.
		for (int i = 0; i < 9; ++i)
		{
			var enemySlot = enemySquad.squadSlots[i];

			TWUnitInstance unitInstance = FindUnitInstance(-(i + 1));
			if (unitInstance != null)
			{
				enemySlot.unitInstanceId = unitInstance.id;
				enemySlot.squadMemberType = BattleSquadSlot.MEMBER_TYPE.SQUAD;
				enemySlot.rsc_id = unitInstance.rsc_master.resource;
				enemySlot.spValue.Set(99999);
				enemySlot.hpValue.Set(99999);
				enemySlot.maxHpValue.Set(enemySlot.hpValue.Get());
				enemySlot.status = BattleSquadSlot.STATUS_TYPE.WAIT;
				enemySlot.SetBattleSlot();
			}
		}

		enemySquad.originSquadInfo = enemySquad.currentSquadInfo;
	}

	//! 협동 공격용 아군 슬롯을 비운다.
	private void ClearAffinitySlot()
	{
		// InitLocal resets slot 1 so a skill other than a combination attack plays without the
		// partner.
		var slot = allySquad.squadSlots[1];
		slot.InitLocal();
	}

	/// <summary> 매 프레임 스킬 재생 상태 갱신 </summary>
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// The play state is advanced before the logs are processed.
		UpdateSkillState();
		// No battle runs under the preview, so its battle logs are played from here.
		Battle.Instance.logManager.bxq();
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	/// <summary> 팝업 파괴 </summary>
	public override void OnDestroyPopup()
	{
		// 로컬 카메라 컬링 마스크 복원
		Game.guiCam.cullingMask |= (1 << LayerMask.NameToLayer(WTLayerMaskDef.UI.CONTENTS));

		// 생성한 스킬 아이콘들을 해제.
		foreach (GameObject equip in _additionalEquip)
		{
			// Each icon is detached before DestroyImmediate; the list is emptied afterwards.
			equip.transform.parent = null;
			GameObject.DestroyImmediate(equip);
		}
		_additionalEquip.Clear();

		Battle.Instance.batMapObjects.ShowDefaultBGOne();

		Game.contents.UnloadUnusedAssets();
	}

	void OnSelectedSkill()
	{
		// Only marks the radio button; the press that starts playback comes from
		// Co_AutoSelectSkill.
		switch(skillButtonType)
		{
			case 0:
				var skillBtn1 = contents.transform.Find("Popup/RadioBtn_SkillIcon1").gameObject.GetComponent<UIRadioBtn>();
				skillBtn1.Value = true;
				break;
			case 1:
				var skillBtn2 = contents.transform.Find("Popup/RadioBtn_SkillIcon2").gameObject.GetComponent<UIRadioBtn>();
				skillBtn2.Value = true;
				break;	
			case 2:
				var skillBtn3 = contents.transform.Find("Popup/RadioBtn_SkillIcon3").gameObject.GetComponent<UIRadioBtn>();
				skillBtn3.Value = true;
				break;	
			default:
				var skillBtn0 = contents.transform.Find("Popup/RadioBtn_SkillIcon1").gameObject.GetComponent<UIRadioBtn>();
				skillBtn0.Value = true;
				break;	
		}
	}

	/// <summary> 버튼들 활성화 </summary>
	void OnAcceptedCloseBtn()
	{
		// 닫기 버튼
		UIButton closeBtn = contents.transform.Find("Popup/Button_Close").gameObject.GetComponent<UIButton>();
		// Close and first skill buttons are always enabled; the other two only when the ally has
		// active skill 0 (button 2) or 1 (button 3).
		closeBtn.controlIsEnabled = true;

		// 스킬 버튼1
		UIRadioBtn skillBtn1 = contents.transform.Find("Popup/RadioBtn_SkillIcon1").gameObject.GetComponent<UIRadioBtn>();
		skillBtn1.controlIsEnabled = true;

		// 스킬 버튼2
		UIRadioBtn skillBtn2 = contents.transform.Find("Popup/RadioBtn_SkillIcon2").gameObject.GetComponent<UIRadioBtn>();
		ActiveSkill activeSkill2 = allyUnitInstance.GetActiveSkill(0);
		if (activeSkill2 != null)
			skillBtn2.controlIsEnabled = true;
		else
			skillBtn2.controlIsEnabled = false;

		// 스킬 버튼3
		UIRadioBtn skillBtn3 = contents.transform.Find("Popup/RadioBtn_SkillIcon3").gameObject.GetComponent<UIRadioBtn>();
		ActiveSkill activeSkill3 = allyUnitInstance.GetActiveSkill(1);
		if (activeSkill3 != null)
			skillBtn3.controlIsEnabled = true;
		else
			skillBtn3.controlIsEnabled = false;
	}

	#region Input Handler

	void OnClosePopup(ref POINTER_INFO ptr)
	{
		// Acts only on release.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		// Undoes the current skill's slot and buff changes before the popup is popped.
		ClearBattleSkillStage();

		// 팝업 닫기
		Game.PopSubGameState(false);
	}


	void OnClick_Skill1(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}

		// Button 1 plays the weapon skill, while buttons 2 and 3 use active skills 0 and 1.
		var skillInfo = allyUnitInstance.GetWeapon();

		if (skillInfo == null) { return; }
		// A null skill or the one already playing leaves afterChangeSkill unchanged; otherwise
		// UpdateSkillState switches to it on its next WAITING frame.
		if (_curSkill == skillInfo) { return; }

		afterChangeSkill = skillInfo;
	}

	void OnClick_Skill2(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		ActiveSkill skillInfo = this.allyUnitInstance.GetActiveSkill(0);
		if (skillInfo == null) { return; }
		if (_curSkill == skillInfo) { return; }

		this.afterChangeSkill = skillInfo;
	}

	void OnClick_Skill3(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		ActiveSkill skillInfo = this.allyUnitInstance.GetActiveSkill(1);
		if (skillInfo == null) { return; }
		if (_curSkill == skillInfo) { return; }

		this.afterChangeSkill = skillInfo;
	}
	#endregion
	
	private void ResetToOrigin()
	{
		BattleSquadSlot slot = allySquad.squadSlots[4];
		// Puts the centre actor and its _oBSS back at the local origin, as a cast may have moved
		// them.
		slot.unitActor.gameObject.transform.localPosition = Vector3.zero;
		slot._oBSS.gameObject.transform.localPosition = Vector3.zero;
		slot.ResetPilotAnimation(true, false);
	}

	#region Skill_Event

	public void LoadPilotResources()
	{
		bundle.PreloadPilotResource();
		bundle.InstantiatePilots();

		// Cut-in resources load only for combination attacks; the cast needs bundle, a public
		// field, to still hold a PreviewBundle.
		if (allyUnitInstance.HasActiveSkill(SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_COMBINATION_ATTACK)
			|| allyUnitInstance.HasActiveSkill(SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_COMBINATION_ATTACK_2))
		{
			((PreviewBundle)bundle).LoadCutInResource();
		}
	}

	/// <summary> 스킬 버튼에 아이콘 배치 </summary>
	public void SetupSkillIcons()
	{
		// Each icon made is recorded in _additionalEquip for OnDestroyPopup to destroy; icon 1
		// uses the weapon skill of the unit resource, icons 2 and 3 active skills 0 and 1.
		_additionalEquip.Clear();

		Transform iconRoot1 = contents.transform.Find("Popup/RadioBtn_SkillIcon1");
		GameObject icon1 = ActiveSkillSys.CreateSkillIcon(UnitSys.GetWeaponSkill(allyUnitInstance.rsc_master), 132f, 132f, Game.modelessLayer, Game.guiCam, false);
		// A unit without a weapon skill, or a skill whose icon is not in the sheet, gets no icon.
		if (icon1 != null)
		{
			icon1.transform.parent = iconRoot1;
			icon1.transform.localPosition = iconOffset;
			icon1.layer = Game.modelessUILayer;
			_additionalEquip.Add(icon1);
		}

		Transform iconRoot2 = contents.transform.Find("Popup/RadioBtn_SkillIcon2");
		// No icon for an active skill the ally lacks, matching the button OnAcceptedCloseBtn
		// leaves disabled.
		if (allyUnitInstance.GetActiveSkill(0) != null)
		{
			GameObject icon2 = ActiveSkillSys.CreateSkillIcon(allyUnitInstance.GetActiveSkill(0), 132f, 132f, Game.modelessLayer, Game.guiCam, false);
			if (icon2 != null)
			{
				icon2.transform.parent = iconRoot2;
				icon2.transform.localPosition = iconOffset;
				icon2.layer = Game.modelessUILayer;
				_additionalEquip.Add(icon2);
			}
		}

		Transform iconRoot3 = contents.transform.Find("Popup/RadioBtn_SkillIcon3");
		if (allyUnitInstance.GetActiveSkill(1) != null)
		{
			GameObject icon3 = ActiveSkillSys.CreateSkillIcon(allyUnitInstance.GetActiveSkill(1), 132f, 132f, Game.modelessLayer, Game.guiCam, false);
			if (icon3 != null)
			{
				icon3.transform.parent = iconRoot3;
				icon3.transform.localPosition = iconOffset;
				icon3.layer = Game.modelessUILayer;
				_additionalEquip.Add(icon3);
			}
		}
	}

	/// <summary> 잠시 입력을 막은 뒤 지정된 스킬 버튼을 눌러 재생을 시작 </summary>
	private IEnumerator Co_AutoSelectSkill()
	{
		// Input is locked for 1.5 seconds so no click lands before the automatic press.
		GameUI.Instance.LockInput();
		yield return new WaitForSeconds(1.5f);

		// A synthetic release goes through the same handler a click uses; since StartPreview
		// cleared _curSkill, any non-null skill becomes afterChangeSkill.
		POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.RELEASE, null);
		switch (skillButtonType)
		{
			case 0:
				OnClick_Skill1(ref ptr);
				break;
			case 1:
				OnClick_Skill2(ref ptr);
				break;
			case 2:
				OnClick_Skill3(ref ptr);
				break;
			default:
				OnClick_Skill1(ref ptr);
				break;
		}

		// WAITING lets the next UpdateSkillState start the chosen skill; if that button had no
		// skill, nothing plays until the user picks one.
		bPlayed = true;
		_state = SKILL_PLAY_STATE.WAITING;
		GameUI.Instance.UnlockInput();
		yield return null;
	}

	public void StartPreview()
	{
		OnAcceptedCloseBtn();
		bundle.SetBattleObject();
		// Runs on every entry, after the map is set.
		bundle.ResetEnvironment();
		// The skill's effects play through the battle's effect handler, which no battle may have made yet.
		if (Battle.Instance.m_BattleEffectHandler == null)
		{
			Battle.Instance.m_BattleEffectHandler = new GameObject("BattleEffectHandler").AddComponent<BattleEffectHandler>();
		}
		RefreshAllySlot();
		RefreshEnemySlot();
		PlayActorAnimation(1, 0f, 0f, 1f);
		PlayDummyAnimation(1, 0f, 0f, 1f);
		// Cleared so the automatic press is never ignored as the skill already playing.
		_curSkill = null;

		Coroutine co = Game.instance.StartCoroutine(Co_AutoSelectSkill());
	}

	/// <summary>
	/// Casts _curSkill from the centre slot. Clearing afterChangeSkill keeps UpdateSkillState from
	/// starting it again. Status-effect skills get fixed buff ids on both centre slots.
	/// </summary>
	private void PlaySkill()
	{
		_state = SKILL_PLAY_STATE.PLAYING;
		afterChangeSkill = null;
		DummyAlly.m_buff.CLEAR();

		if (ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_COMBINATION_ATTACK)
			|| ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_COMBINATION_ATTACK_2))
		{
			SetupAffinitySlot();
		}
		else if (ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_STATUS_EFFECT)
			|| ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_STATUS_EFFECT_2))
		{
			DummyAlly.m_buff.AddBuff(8015001, 0, 0);
			DummyEnemy.m_buff.CLEAR();
			DummyEnemy.m_buff.AddBuff(7013001, 0, 0);
		}
		else
		{
			ClearAffinitySlot();
		}

		// Cast targets get 99999 HP again before every cast.
		DummyAlly.battleHealthPoint = 99999;
		for (int i = 0; i < 9; ++i)
		{
			enemySquad.squadSlots[i].battleHealthPoint = 99999;
		}

		DummyAlly.DoActiveSkill();
	}

	private void ClearBattleSkillStage()
	{
		// Nothing to undo before the first skill has played.
		if (_curSkill == null)
			return;

		if (ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_COMBINATION_ATTACK)
			|| ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_COMBINATION_ATTACK_2))
		{
			RestoreAllySlot();
			ClearAffinitySlot();
		}

		if (ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_STATUS_EFFECT)
			|| ActiveSkillSys.HasPattern(_curSkill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.PP_STATUS_EFFECT_2))
		{
			DummyAlly.m_buff.CLEAR();
			DummyEnemy.m_buff.CLEAR();
		}

		// Ends in FINISH with the centre actor back at the origin and clip 1 on every actor;
		// callers that keep playing set the next state afterwards.
		_state = SKILL_PLAY_STATE.FINISH;
		Battle.Instance.batUI.HideStandbyUI();
		ResetToOrigin();
		PlayActorAnimation(1, 0f, 0f, 1f);
		PlayDummyAnimation(1, 0f, 0f, 1f);
	}

	private void RegisterNextSkill(ActiveSkill skill)
	{
		_curSkill = skill;
		// Shows the skill description and scrolls the list back to position 0.
		contentsList.Init(_curSkill.description, 840, 34f);
		contentsList.ScanChildren();
		contentsScroll.ScrollListTo(0f);
		contentsScroll.UpdateCamera();
	}

	private void UpdateSkillState()
	{
		// In WAITING a newly chosen skill replaces the current one at once, which also voids any
		// scheduled replay since that only acts in WAITING.
		if (_state == SKILL_PLAY_STATE.WAITING)
		{
			if (afterChangeSkill != null)
			{
				if (afterChangeSkill != CurSkill)
				{
					ClearBattleSkillStage();
					RegisterNextSkill(afterChangeSkill);
					PlaySkill();
				}
			}
		}
		else if (_state == SKILL_PLAY_STATE.PLAYING)
		{
			// A cast ends once the standby UI is done, the automatic press has run and no T or M
			// effects remain; a dodging centre ally, or an active one not yet back in standby,
			// keeps it going.
			if (Battle.Instance.batUI.isStandbyFinish && bPlayed
				&& !bundle.IsExistValidEffect(BattleBundle.EF_CATEGORY.T)
				&& !bundle.IsExistValidEffect(BattleBundle.EF_CATEGORY.M))
			{
				if (DummyAlly.status == BattleSquadSlot.STATUS_TYPE.DODGE)
					return;
				else if (DummyAlly.status == BattleSquadSlot.STATUS_TYPE.ACTIVE)
				{
					if (DummyAlly.unitActor.GetCA().AniState != TPOCharAnimation.CHAR_ANI_STATE.STANDBY)
						return;
				}

				// Replays in 1.5 seconds, rebuilding the centre actor first when hpChangedLastTime
				// is 0; WAITING holds until then, so a new skill click in between takes over.
				if (DummyAlly.hpChangedLastTime == 0)
				{
					System.Action aCtrl = new System.Action(ReplaySkillWithReset);
					GameUI.Instance.DelayedAction(aCtrl, 1.5f);
					_state = SKILL_PLAY_STATE.WAITING;
				}
				else
				{
					System.Action aCtrl = new System.Action(ReplaySkill);
					GameUI.Instance.DelayedAction(aCtrl, 1.5f);
					_state = SKILL_PLAY_STATE.WAITING;
				}
				return;
			}

			// Shown each frame while the cast is still going.
			Battle.Instance.batUI.ShowStandbyUI();
		}
	}

	private void RefreshAllySlot()
	{
		// 아군 슬롯을 초기화
		foreach (var slot in allySquad.squadSlots)
		{
			// Slots without unit data are skipped; a dummy slot gets the bundle's pilot resource,
			// any other a reused instance of its unit's image.
			if (!slot.IsUnitDataPossible)
				continue;
			GameObject resource = null;
			if (slot.isDummy)
				resource = bundle.GetPilotResource();
			else
				resource = bundle.InstantiateAndReuseOldest(slot.unitInstance.rsc_master.img_id);
			slot.unitActor = resource.GetComponent<UnitActor>();
			slot.DoOriginalPilotAnimation();
			slot.DoStandbyAnimation();
		}
	}

	private void RefreshEnemySlot()
	{
		foreach (var slot in enemySquad.squadSlots)
		{
			if (!slot.IsUnitDataPossible)
				continue;
			// Enemies get a freshly instantiated pilot actor for their unit's image.
			var actor = bundle.InstantiatePilot(slot.unitInstance.rsc_master.img_id);
			slot.unitActor = actor.GetComponent<UnitActor>();
			slot.DoOriginalPilotAnimation();
			slot.DoStandbyAnimation();
		}
	}

	public void PlayActorAnimation(int aniNo, float normalizedTime, float targetWeight, float reverseTime)
	{
		// Clip numbers of 24 and up throw UnityException; actors without a TPOCharAnimation among
		// their children are skipped.
		if (aniNo >= 24)
			throw new UnityException();

		foreach (var slot in allySquad.squadSlots)
		{
			if (!slot.IsUnitDataPossible)
				continue;

			UnitActor actor = slot.unitActor;
			// 현재 모든 baked 된 애니메이션은 하위 오브젝트로 존재하기에 실제 애니메이션을 실행할 cmp를 하위 오브젝트에서 찾음.
			TPOCharAnimation anim = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();

			if (anim != null)
				anim.PlayAnimation(TPOCharAnimation.charAniClipName[aniNo], normalizedTime, targetWeight, reverseTime);
		}
	}

	private void PlayDummyAnimation(int aniNo, float normalizedTime, float targetWeight, float reverseTime)
	{
		// Same rules as PlayActorAnimation, applied to the enemy squad.
		if (aniNo >= 24)
			throw new UnityException();

		foreach (var slot in enemySquad.squadSlots)
		{
			if (!slot.IsUnitDataPossible)
				continue;

			UnitActor actor = slot.unitActor;
			// 현재 모든 baked 된 애니메이션은 하위 오브젝트로 존재하기에 실제 애니메이션을 실행할 cmp를 하위 오브젝트에서 찾음.
			TPOCharAnimation anim = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();

			if (anim != null)
				anim.PlayAnimation(TPOCharAnimation.charAniClipName[aniNo], normalizedTime, targetWeight, reverseTime);
		}
	}

	#endregion Skill_Event
	/// <summary>슬롯id 번호로 검색이 아닌 인스턴스id 값으로 검색해서 최초 등장하는 슬롯 반환.</summary>
    public BattleSquadSlot FindSlotWithUnitInstance (long instid)
    {
        // The sign of instid picks the squad: positive for allies, negative for enemies, and 0
        // returns null.
        BattleSquadSlot res = null;
        BattleSquad target = null;
		int pos = ID_NOTFOUND;
        if (instid == 0)
            return res;
        else if (instid > 0)
		{
			target = allySquad;
			pos = target.GetIndexSquadSlot(instid);
		}
        else
		{
			target = enemySquad;
			pos = target.GetIndexSquadSlot(instid);
		}
        // Any index not above ID_NOTFOUND means no slot holds the instance.
        if (pos > ID_NOTFOUND)
            res = target.squadSlots[pos];
        else
            return null;
        return res;
    }

	/// <summary>
	/// From the hero screens: the preview of the given skill of the unit at its level, without the
	/// pilot trailer.
	/// </summary>
	public void ShowSkillPreview(int unitRscId, int skillType, int level)
	{
		// Level is set first because Init(int) leaves level as it is on the reused ally instance.
		_allyUnitInstance.level = level;
		OpenSkillPreview(unitRscId, skillType, false);
	}

	/// <summary>스킬 프리뷰가 필요할 때 호출되는 함수.</summary>
	public void OpenSkillPreview(int unitRscId, int skillType, bool showTrailer)
	{
		// 변수 초기화.
		bPlayed = false;
		// Static, so it is shared by every instance and read later by OnSelectedSkill and
		// Co_AutoSelectSkill.
		SkillPreviewPopupState.skillButtonType = skillType;
		// Must be set before Init(int), which copies it into isLeadByPilot.
		this.showTrailer = showTrailer;
		
		// Cleared first because Dictionary.Add throws on the ids 1 and 2 left by an earlier
		// preview.
		allyInstances.Clear();
		enemyInstances.Clear();

		Init(unitRscId);
		Init();

		// Needs the ally's skills, so it follows Init(int); the sub-state is pushed only once all
		// instances are ready.
		CalculateEnemy();

		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI);
	}

	/// <summary>팝업종료 콜백메소드</summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		// GUI 카메라 컬링 마스크에서 컨텐츠 레이어 제외.
		Game.guiCam.cullingMask &= ~(1 << LayerMask.NameToLayer(WTLayerMaskDef.UI.CONTENTS));
	}

	#region Hook_Function

	private void ReplaySkillWithReset()
	{
		// Runs from GameUI.DelayedAction after 1.5 seconds; if another skill started meanwhile the
		// state is no longer WAITING and nothing happens.
		if (_state == SKILL_PLAY_STATE.WAITING)
		{
			RestoreAllySlot();
			PlaySkill();
		}
	}

	private void ReplaySkill()
	{
		// Replays without rebuilding the centre actor, under the same WAITING check.
		if (_state == SKILL_PLAY_STATE.WAITING)
		{
			PlaySkill();
		}
	}

	#endregion

	#endregion
}
