/*
 * Configures and drives a character actor built from a model prefab. MakeSettingType first checks
 * the expected child components, then ensures a box collider exists under a fixed child path. It
 * then rebuilds the Animation components and loads clips, and finally sets layers, collider, scale
 * and movement according to SETTING_TYPE. The scale comes from the static magnifications table
 * indexed by MAGNIFICATION_TYPE, and PlayUnitActorAni uses that type to choose the actor-level
 * clip on entry. Static helpers scan the "UnitsLayer" object to refresh auras and to find actors
 * whose skinned-mesh bounds overlap on the XY plane, so those actors can step aside. Start reads
 * the stored type to bump placement counters, so MakeSettingType has to run before Unity calls
 * Start for the counts to include this actor.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public sealed class UnitActor : TWActor
{
    /// <summary>
    /// Selects how MakeSettingType configures the actor; only STORE_NULL_MOVE_LOGIC through
    /// SKILLGROW_PARTY_MEMBER have cases in its switch, so the remaining values only get
    /// verification, clip loading and the stored type.
    /// </summary>
    public enum SETTING_TYPE
    {
        STORE_NULL_MOVE_LOGIC = 0,      //무브로직이 NULL 상태
        EMPTY_NULL,                     //아무것도 상태
        BATTLE_PARTY_MEMBER,			//partyeditor battlemode [placing] - lobbay mode event
        TITLE_PARTY_MEMBER,				//partyeditor [titlemode Members]  - titlesence,lobby mode event
        VILLAGE_PARTY_MEMBER,           //partyeditor [village mode Members] - village mode event
        SKILLPREVIEWER_PARTY_MEMBER,			///skill숙련도 미리보기
        SKILLGROW_PARTY_MEMBER,
        RESULT_UI,                      //battle result screen
        SHAKED1,
        SETTING_TYPE_SMALL,                 //작은 표시용 캐릭터
        SETTING_TYPE_STANDARD,              //표시용 기본
        SETTING_TYPE_BATTLE_HERO,           //배틀 아군
        SETTING_TYPE_BATTLE_HERO_NPC,       //배틀 아군 NPC
        SETTING_TYPE_BATTLE_MONSTER,        //배틀 적
        SETTING_TYPE_BATTLE_MONSTER_NPC,    //배틀 적 NPC
        DEFAULT,                            //진화 연출의 표시용
        UNIT_DETAIL_INFO_UI3,               //강화 화면의 표시용
        FRIEND,                             //동료 정보의 표시용
        TROOP,                              //외형 탭의 표시용
    }

    /// <summary>
    /// The integer value of each member indexes magnifications, so member order must match the
    /// table order and any new member needs a matching table entry.
    /// </summary>
    public enum MAGNIFICATION_TYPE
    {
        STANID = 0,				///스탠드만 하는거
        PROCESS,				///배틀중에 캐릭
        ENEMY_ORIGIN,           ///마법석 배틀에서 적
        FRIEND_ORIGIN,          ///마법석배틀에서 동료
        VILL_FRIENDORIGIN,          ///마을에서 동료
    }
    /// <summary>
    /// DAMAGED has no case in PlayUnitActorAni, so requesting it there plays nothing.
    /// </summary>
    public enum ANI_TYPE
    {
        CHAR_ENTER_ARENA_ANI = 0,	///결전장 적을 Spawn하면서, 등장 에니메이션을 한다.
        CHAR_DISAPPEAR_ARENA_ANI,	///결전장 적을 Delete하면서, 퇴장 에니메이션을 한다.
        CHAR_ENTER_MAGICSTONE_ARENA_ANI,
        CHAR_DEFENCE_MAGICSTONE_ARENA_ANI,
        CHAR_PLAYCHEER_WIN_ARENA_ANI,
        DAMAGED,
    }

    public UnitActor() : base()
    {

    }
    /// <summary>
    /// Scale factors in MAGNIFICATION_TYPE order, e.g. STANID gives 72/100 = 0.72 and FRIEND_ORIGIN
    /// gives 200/100 = 2.0; SetMagnificationType applies them to X and Y only.
    /// </summary>
    private static float[] magnifications = new float[]
    {
        72.0f/100,     //스탠드       
		110.0f/100,		//배틀중에 캐릭   
		100.0f/100,     //마법석 배틀에서 적 
		200.0f/100,    //마법석배틀에서 동료
        120.0f/100     //마을에서 동료
    };

	/// <summary>
	/// Current X/Y scale factor; SetMagnification changes it without touching the transform until
	/// UpdateMagnification is called.
	/// </summary>
	private float size_magnification = 1f;
	/// <summary>
	/// Head UI created by CreateUnitInfoUI, which only the VILLAGE_PARTY_MEMBER setup calls;
	/// SetUnitInfoUI needs it non-null.
	/// </summary>
	private FixedSizeUI fsUI;
	/// <summary>
	/// Game data for this actor, read for aura, flip, level, name and grade; the animation paths
	/// accept null, while SetUnitInfoUI requires it to be set.
	/// </summary>
	public TWUnitInstance base_unit = null;
	/// <summary>The unit is shooting (its shots are in flight); the skill guide hides its arrow meanwhile.</summary>
	public bool m_CS_InShooting = false;
	/// <summary>The actor plays its own actions (the hero look screen turns this on).</summary>
	public bool ActionControl = false;
	/// <summary>
	/// Stored only after MakeSettingType's verification steps succeed, so until then it holds its
	/// default value 0, STORE_NULL_MOVE_LOGIC.
	/// </summary>
	private UnitActor.SETTING_TYPE type;
	private UnitActor.MAGNIFICATION_TYPE mag_type;

    /// <summary>
    /// Clips loaded by CreateActorByType for the child TPOCharAnimation's Animation; DestoryAsset
    /// unloads them.
    /// </summary>
    UnityEngine.Object[] m_normal_clip_objs = null;

    /// <summary>
    /// Cached "ui_anchor" child, looked up or created lazily by UI_ANCHOR_TRANS and also eagerly at
    /// the end of VerifyAnimations.
    /// </summary>
    Transform ui_anchorTransform = null;
    /// <summary>
    /// Set by VerifyFormat from the SpriteManager's object; it stays null when that object has no
    /// SkinnedMeshRenderer, and the overlap check then skips this actor.
    /// </summary>
    SkinnedMeshRenderer skinnedMeshrenderer;
    /// <summary>
    /// Returns the cache if set, else finds a direct child named "ui_anchor", else creates an empty
    /// one parented here, so every later call hits the cache.
    /// </summary>
    public Transform UI_ANCHOR_TRANS
    {
        get
        {
            if (null != ui_anchorTransform)
                return ui_anchorTransform;

            ui_anchorTransform = transform.Find("ui_anchor");

            if (null == ui_anchorTransform)
            {
                GameObject newGameObj = new GameObject("ui_anchor");
                newGameObj.transform.parent = transform;

                ui_anchorTransform = newGameObj.transform;

            }

            return ui_anchorTransform;
        }

    }
    public SETTING_TYPE SettingType
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Cancels any walk through CharTransition before setting the idle loop, so the clicked
    /// character halts in place instead of continuing to its target.
    /// </summary>
    public override void ResponseByClicked()
    {
        CharTransition m_char_transition;
        TPOCharAnimation m_ch_ani;


        m_char_transition = GetCT();
        m_char_transition.CancelHeroMove();
        m_ch_ani = GetCA();
        m_ch_ani.AniState = TPOCharAnimation.CHAR_ANI_STATE.IDLE_LOOP;	//기존의 캐릭이 스톱해있던 위치에 대기상태로 만들기
    }
    /// <summary>
    /// Static buffer shared by every actor and reused by SetUnitInfoUI, which clears it before each
    /// use.
    /// </summary>
    static System.Text.StringBuilder m_sb = new System.Text.StringBuilder();
	// Use this for initialization
	void Start () {
        // Counts this actor toward the battle placement total or the skill preview's loaded total;
        // a type still at its default here counts toward neither.
        if (this.type == SETTING_TYPE.BATTLE_PARTY_MEMBER || this.type == SETTING_TYPE.TITLE_PARTY_MEMBER)
		{							// 결전장의  배치, 마을의 맵에서 레벨업  패널에서 
			Battle.Instance.placedActorCount++;
		}

		if(this.type == SETTING_TYPE.SKILLPREVIEWER_PARTY_MEMBER || this.type == SETTING_TYPE.SKILLGROW_PARTY_MEMBER)
		{
            // The cast result is used without a check, so the skill preview sub-state must exist
            // when a preview or grow actor starts.
            SkillPreviewPopupState sps = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as SkillPreviewPopupState;
			sps.loadedActorCount++;
		}
	}

	/// <summary>
	/// These getters search this object and its children on each call and return the first match
	/// found.
	/// </summary>
	public TPOCharAnimation GetCA()
	{
		return this.gameObject.GetComponentInChildren<TPOCharAnimation>();
	}
	public CharTransition GetCT()
	{
		return this.gameObject.GetComponentInChildren<CharTransition>();
	}
	public UnitEffect GetUT()
	{
		return this.gameObject.GetComponentInChildren<UnitEffect>();
	}
    /// <summary>
    /// Only VerifyFormat sets this, so it is null before MakeSettingType runs.
    /// </summary>
    public SkinnedMeshRenderer GetSkinnedMeshRenderer()
    {
        return skinnedMeshrenderer;
    }
	/// <summary>
	/// Does nothing outside GAMESTATE_PLAY or without a "UnitsLayer" object; otherwise each
	/// UnitActor under that layer that has a UnitEffect and a base_unit gets its aura from legend
	/// eligibility and growth level.
	/// </summary>
	public static void RefreshAurora()
	{
		if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
			return;

		GameObject unitsLayer = GameObject.Find("UnitsLayer");
		if (null == unitsLayer)
		{
			return;
		}


		UnitActor[] objects = unitsLayer.GetComponentsInChildren<UnitActor>();
        for (int i = 0; i < objects.Length; i++)
		{
			UnitEffect uE = objects[i].gameObject.GetComponentInChildren<UnitEffect>();
			if (uE != null)
			{
                if (null != objects[i].base_unit)
                {

                    uE.SetAuraShow(objects[i].base_unit.IsCanLegendAcquisition(), objects[i].base_unit.GetGrowthLevel());
                }
			}
		}
	}

    /// <summary>
    /// Requires exactly one TPOCharAnimation, one CharTransition and one SpriteManager in the
    /// hierarchy, with the CharTransition disabled, and throws otherwise; MakeSettingType relies on
    /// these single components when it toggles movement and layers.
    /// </summary>
    public void VerifyFormat()
    {
        TPOCharAnimation[] ca_g = this.gameObject.GetComponentsInChildren<TPOCharAnimation>();
        CharTransition[] ct_g = this.gameObject.GetComponentsInChildren<CharTransition>();
        SpriteManager[] sm_g = this.gameObject.GetComponentsInChildren<SpriteManager>();
        if (1 != ca_g.Length)
        {
            throw new Exception("TPOCharAnimation Not!");
        }
        if (1 != ct_g.Length)
        {
            throw new Exception("CharTransition Not!");
        }
        if (1 != sm_g.Length)
            throw new Exception("SpriteManager Not!");

        // A CharTransition already enabled at this point throws; the per-type setup in
        // MakeSettingType decides whether it gets turned on.
        if (ct_g[0].enabled)
        {
            throw new Exception();
        }
        // With exactly one SpriteManager this loop runs once, and a missing SkinnedMeshRenderer
        // leaves the field as it was.
        for (int i = 0; i < sm_g.Length; i++)
        {
            SkinnedMeshRenderer sMr = sm_g[i].gameObject.GetComponent<SkinnedMeshRenderer>();
            if (null != sMr)
            {
                skinnedMeshrenderer = sMr;
            }
        }
    }
		/// <summary>
		/// Ensures the path ConstructionCollider/ConstructionColliderMember_0*0 exists with a
		/// BoxCollider, creating any missing part, then resets both transforms to local zero;
		/// GetCollider and GetUnitActor_AsMasterOfCollider depend on this two-level layout.
		/// </summary>
		private void VerifyCollider(SETTING_TYPE type)
		{
			bool createdNewBoxCollider = false;
			if (null == this.gameObject.transform.Find("ConstructionCollider"))
			{
				GameObject cc = new GameObject("ConstructionCollider");
				cc.transform.parent = this.gameObject.transform;
			}
			if (null == this.gameObject.transform.Find("ConstructionCollider").Find("ConstructionColliderMember_0*0"))
			{
				GameObject ccmem = new GameObject("ConstructionColliderMember_0*0");
				ccmem.transform.parent = this.gameObject.transform.Find("ConstructionCollider");
			}
			if (null == this.gameObject.transform.Find("ConstructionCollider").Find("ConstructionColliderMember_0*0").gameObject.GetComponent<BoxCollider>())
			{
				this.gameObject.transform.Find("ConstructionCollider").Find("ConstructionColliderMember_0*0").gameObject.AddComponent<BoxCollider>();
				createdNewBoxCollider = true;
			}

			// This local named transform hides Component.transform for the rest of the method and
			// refers to the ConstructionCollider child.
			Transform transform = this.transform.Find("ConstructionCollider");
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

			Transform t1 = transform.Find("ConstructionColliderMember_0*0");
			t1.localPosition = Vector3.zero;
			t1.localRotation = Quaternion.Euler(0f, 0f, 0f);

			BoxCollider bc = t1.gameObject.GetComponent<BoxCollider>();
			// For these three types an existing collider keeps its size and only a newly added one
			// gets the 90x120 box centered 35 up; every other type always gets that box.
			if (type == SETTING_TYPE.STORE_NULL_MOVE_LOGIC || type == SETTING_TYPE.EMPTY_NULL || type == SETTING_TYPE.VILLAGE_PARTY_MEMBER)
			{
				/*collider의 크기를 세팅합니다. 빌드할 때 collider를 처음 생성했을 경우 부모로부터 계승받아서 크기가 세팅되있는 경우가 있습니다.*/
				if(createdNewBoxCollider)
				{
					bc.center = new Vector3(0f, 35f, 0f);
					bc.size = new Vector3(90f, 120f, 1f);
				}
			}
			else
			{
				bc.center = new Vector3(0f, 35f, 0f);
				bc.size = new Vector3(90f, 120f, 1f);
			}
		}
    /// <summary>
    /// Gives this object a fresh Animation holding the seven actor-level clips, gives the
    /// TPOCharAnimation child a fresh one filled from CreateActorByType with clips set to Once,
    /// then switches the named clips to Loop; throws if no clips array or an empty one results.
    /// </summary>
    private void VerifyAnimations(SETTING_TYPE type)
    {
        if (null != this.gameObject.GetComponent<Animation>())          //캐릭 껍데기에 aniamtion을 제거합니다.(리소스엔 있는데 코드엔 없음)
        {
            // DestroyImmediate removes the old component at once, so the one added on the next
            // line is the only Animation left on the object.
            GameObject.DestroyImmediate(this.gameObject.GetComponent<Animation>());
        }
        Animation animation = this.gameObject.AddComponent<Animation>();        ///자신에게 animation을 생성해줍니다.
        // The legacy animation shortcut returns this object's Animation, which is the component
        // just added.
        this.animation.enabled = true;

        // Uses the first seven entries of Strings.UnitActorAnis.names; entries 0, 1 and 6 are the
        // ones PlayUnitActorAni plays, and clips already present are not added again.
        for (int i = 0; i < 7; i++)
        {
            if (null == this.animation[Strings.UnitActorAnis.names[i]])
            {
                UnityEngine.Object sai = Game.contents.LoadExcepted("UnitActorAnis/", Strings.UnitActorAnis.names[i], typeof(AnimationClip));
                this.animation.AddClip((AnimationClip)sai, Strings.UnitActorAnis.names[i]);
            }
        }

        TPOCharAnimation mTpo = this.gameObject.GetComponentInChildren<TPOCharAnimation>();
        if (null != mTpo.gameObject.GetComponent<Animation>())          //캐릭 껍데기에 aniamtion을 제거합니다.(리소스엔 있는데 코드엔 없음)
        {
            GameObject.DestroyImmediate(mTpo.gameObject.GetComponent<Animation>());
        }
        Animation aniChar = mTpo.gameObject.AddComponent<Animation>();

        // Must come after the child's Animation is re-added, because the clips it loads are added
        // to that component below.
        CreateActorByType(type);

        // Both checks throw, so a type or character that yields no clips stops MakeSettingType
        // before the type is stored.
        if (null == m_normal_clip_objs)
        {
            throw new Exception();
        }
        if (0 >= m_normal_clip_objs.Length)
        {
            throw new Exception();
        }

        // Null slots are skipped because the array can hold fewer loaded clips than it has slots;
        // every clip is set to Once here, and the block below puts the looping ones back to Loop.
        foreach (UnityEngine.Object obj in m_normal_clip_objs) 
        {
            AnimationClip anc = obj as AnimationClip;
            if (null != anc)
            {
				anc.wrapMode = WrapMode.Once;
				if (null == mTpo.gameObject.animation[anc.name])
				{
					mTpo.gameObject.animation.AddClip(anc, anc.name);
				}
            }
        }

        /// 반복재생을 시켜줍니다.
        if (mTpo.gameObject.animation["B_stun"])
        {
            // B_stun, idle, selectloop, walk and cheer loop; a clip that is absent gives a null
            // state and is skipped.
            mTpo.gameObject.animation["B_stun"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["idle"])
        {
            mTpo.gameObject.animation["idle"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["selectloop"])
        {
            mTpo.gameObject.animation["selectloop"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["walk"])
        {
            mTpo.gameObject.animation["walk"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["cheer"])
        {
            mTpo.gameObject.animation["cheer"].wrapMode = WrapMode.Loop;
        }

        // Same lookup as UI_ANCHOR_TRANS, done here so the anchor exists before CreateUnitInfoUI
        // finds it by name for VILLAGE_PARTY_MEMBER.
        ui_anchorTransform = transform.Find("ui_anchor");

        if (null == ui_anchorTransform)
        {
            GameObject newGameObj = new GameObject("ui_anchor");
            newGameObj.transform.parent = transform;

            ui_anchorTransform = newGameObj.transform;

        }
    }
    /// <summary>
    /// Reapplies only the loop settings from VerifyAnimations to the child animation without
    /// loading anything; throws UnityException when no TPOCharAnimation is found.
    /// </summary>
    public void SetAnimationsSoul()
    {
        TPOCharAnimation mTpo = this.gameObject.GetComponentInChildren<TPOCharAnimation>();

        if (null == mTpo)
        {
            throw new UnityException();
        }

        /// 반복재생을 시켜줍니다.
        if (mTpo.gameObject.animation["B_stun"])
        {
            mTpo.gameObject.animation["B_stun"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["idle"])
        {
            mTpo.gameObject.animation["idle"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["selectloop"])
        {
            mTpo.gameObject.animation["selectloop"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["walk"])
        {
            mTpo.gameObject.animation["walk"].wrapMode = WrapMode.Loop;
        }
        if (mTpo.gameObject.animation["cheer"])
        {
            mTpo.gameObject.animation["cheer"].wrapMode = WrapMode.Loop;
        }
    }
    /// <summary>
    /// Treats the first child as the model; this object needs at least one child or GetChild
    /// throws.
    /// </summary>
    public override GameObject GetModelingObject()
    {
        return transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// Loads clips from "Prefabs/HeroGroup/&lt;charImageNumber&gt;/AnimationClip/Normal/", e.g.
    /// charImageNumber 12 gives the bundle path "Prefabs/HeroGroup/12/"; the array is rebuilt on
    /// each call.
    /// </summary>
    void CreateActorByType(SETTING_TYPE type)
    {
        m_normal_clip_objs = null;
        string bundlePath = Util.Concat("Prefabs/HeroGroup/", this.GetCA().charImageNumber.ToString(), "/");

        switch (type)
        {
            case SETTING_TYPE.STORE_NULL_MOVE_LOGIC:
            case SETTING_TYPE.TITLE_PARTY_MEMBER:
            case SETTING_TYPE.SKILLPREVIEWER_PARTY_MEMBER:
                {
                    // Successful loads are packed from index 0 in clip-name order, so when some
                    // fail the later slots stay null and VerifyAnimations skips them.
                    m_normal_clip_objs = new UnityEngine.Object[TPOCharAnimation.charAniClipName.Length - 1];
                    int i = 0;
                    foreach (string charAniClipName in TPOCharAnimation.charAniClipName)
                    {
                        UnityEngine.Object obj 
                            = Game.contents.LoadExcepted(bundlePath, Util.Concat("AnimationClip/Normal/"
                                , charAniClipName)
                                , typeof(AnimationClip));
                        if (obj)
                        {
                            m_normal_clip_objs[i++] = obj;
                        }
                    }
                    break;
                }
            // Only idle is loaded, so this actor has a single standing clip.
            case SETTING_TYPE.EMPTY_NULL:
                {
                    m_normal_clip_objs = new UnityEngine.Object[1];
                    m_normal_clip_objs[0] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/idle"
                        , typeof(AnimationClip));
                    break;
                }
            // Seven fixed clips covering idle, the select down, loop and up sequence, walk, attack
            // and cheer, stored in that order.
            case SETTING_TYPE.VILLAGE_PARTY_MEMBER:
                {
                    m_normal_clip_objs = new UnityEngine.Object[7];
                    m_normal_clip_objs[0] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/idle"
                        , typeof(AnimationClip));
                    m_normal_clip_objs[1] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/selectdown"
                        , typeof(AnimationClip));
                    m_normal_clip_objs[2] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/selectloop"
                        , typeof(AnimationClip));
                    m_normal_clip_objs[3] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/selectup"
                        , typeof(AnimationClip));
                    m_normal_clip_objs[4] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/walk"
                        , typeof(AnimationClip));
                    m_normal_clip_objs[5] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/B_attack"
                        , typeof(AnimationClip));
                    m_normal_clip_objs[6] = Game.contents.LoadExcepted(bundlePath
                        , "AnimationClip/Normal/cheer"
                        , typeof(AnimationClip));

                    break;
                }
            // Same loading as the first case; the battle, result, display and other remaining
            // types land here.
            default:
                {
                     m_normal_clip_objs = new UnityEngine.Object[TPOCharAnimation.charAniClipName.Length - 1];
                     int i = 0;
                     foreach (string charAniClipName in TPOCharAnimation.charAniClipName)
                     {
                         UnityEngine.Object obj
                             = Game.contents.LoadExcepted(bundlePath, Util.Concat("AnimationClip/Normal/"
                                 , charAniClipName)
                                 , typeof(AnimationClip));
                         if (obj)
                         {
                             m_normal_clip_objs[i++] = obj;
                         }
                     }
                    break;
                }
        }
    }
    /// <summary>
    /// Walks two parents up from the collider object, matching the
    /// ConstructionCollider/ConstructionColliderMember_0*0 layout built by VerifyCollider, and
    /// returns null if that grandparent has no UnitActor.
    /// </summary>
    public static UnitActor GetUnitActor_AsMasterOfCollider(GameObject colliderObject)
    {
        return colliderObject.transform.parent.parent.gameObject.GetComponent<UnitActor>();
    }

    /// <summary>
    /// VerifyFormat must pass before the collider and animation steps, and the type is stored only
    /// after all three succeed, so a throw leaves the previous type in place.
    /// </summary>
    public void MakeSettingType(SETTING_TYPE type)
	{
        VerifyFormat();//this Object's Components's Verify

        VerifyCollider(type);

        VerifyAnimations(type);

		this.type = type;

		int layer_mask = Game.battleMapLayer;	///레이어가 protected로 되어있어서 이렇게 할수밖에 없어요!!


		switch (this.type)
		{
			case SETTING_TYPE.STORE_NULL_MOVE_LOGIC:
            case SETTING_TYPE.EMPTY_NULL:
				// FRIEND_ORIGIN scales the actor to 2.0 on X and Y.
				this.SetMagnificationType(MAGNIFICATION_TYPE.FRIEND_ORIGIN);
				break;
			// Standing party member: movement off, renderers on the battle layer, scale 0.72, and
			// the first BoxCollider found enabled and tagged tag_BattleUnit with a Z scale of
			// 0.000005*1000 = 0.005.
			case SETTING_TYPE.BATTLE_PARTY_MEMBER:
				{
					CharTransition ctt = this.gameObject.GetComponentInChildren<CharTransition>();
					ctt.enabled = false;
					MeshRenderer[] mr_g = this.gameObject.GetComponentsInChildren<MeshRenderer>();

                    foreach (MeshRenderer mr in mr_g)
                    {
                        mr.gameObject.layer = layer_mask;
                    }

					this.SetMagnificationType(MAGNIFICATION_TYPE.STANID);
					BoxCollider box = this.gameObject.GetComponentInChildren<BoxCollider>();
					box.enabled = true; box.gameObject.tag = "tag_BattleUnit";box.gameObject.transform.localScale = new Vector3(1f, 1f, 0.000005f * 1000);
					break;
				}
			// Same setup as BATTLE_PARTY_MEMBER, including the tag_BattleUnit tag.
			case SETTING_TYPE.TITLE_PARTY_MEMBER:
				{
					CharTransition ctt = this.gameObject.GetComponentInChildren<CharTransition>();
					ctt.enabled = false;
					MeshRenderer[] mr_g = this.gameObject.GetComponentsInChildren<MeshRenderer>();

                    foreach (MeshRenderer mr in mr_g)
                    {
                        mr.gameObject.layer = layer_mask;
                    }

					this.SetMagnificationType(MAGNIFICATION_TYPE.STANID);
					BoxCollider box = this.gameObject.GetComponentInChildren<BoxCollider>();
					box.enabled = true; box.gameObject.tag = "tag_BattleUnit";box.gameObject.transform.localScale = new Vector3(1f, 1f, 0.000005f * 1000);
					break;
				}
			// Village member: renderers on the Village layer, collider tagged tag_WorkingActor,
			// scale 1.2, movement enabled, and a head UI created, which needs base_unit already
			// set.
			case SETTING_TYPE.VILLAGE_PARTY_MEMBER:
				{
					int v_layer_mask = LayerMask.NameToLayer(WTLayerMaskDef.Village.MASK);
					MeshRenderer[] mr_g = this.gameObject.GetComponentsInChildren<MeshRenderer>();

                    foreach (MeshRenderer mr in mr_g)
                    {
                        mr.gameObject.layer = v_layer_mask;
                    }

					BoxCollider box = this.gameObject.GetComponentInChildren<BoxCollider>();
					box.enabled = true; box.gameObject.tag = "tag_WorkingActor";
					this.SetMagnificationType(MAGNIFICATION_TYPE.VILL_FRIENDORIGIN);

					CharTransition ctt = this.gameObject.GetComponentInChildren<CharTransition>();
					ctt.enabled = true;
					//VVV캐릭터의 머리에 뜨는 UI의 초기화VVV
					CreateUnitInfoUI();
					//^캐릭터의 머리에 뜨는 UI의 초기화^
					break;
				}
			// Both preview types stand at 0.72 on the battle layer with the collider disabled, so
			// raycasts do not hit it.
			case SETTING_TYPE.SKILLPREVIEWER_PARTY_MEMBER:
				{
					CharTransition ctt = this.gameObject.GetComponentInChildren<CharTransition>();
					ctt.enabled = false;
					MeshRenderer[] mr_g = this.gameObject.GetComponentsInChildren<MeshRenderer>();

                    foreach (MeshRenderer mr in mr_g)
                    {
                        mr.gameObject.layer = layer_mask;
                    }

					this.SetMagnificationType(MAGNIFICATION_TYPE.STANID);
					BoxCollider box = this.gameObject.GetComponentInChildren<BoxCollider>();
					box.enabled = false;
					break;
				}
			case SETTING_TYPE.SKILLGROW_PARTY_MEMBER:
				{
					CharTransition ctt = this.gameObject.GetComponentInChildren<CharTransition>();
					ctt.enabled = false;

					MeshRenderer[] mr_g = this.gameObject.GetComponentsInChildren<MeshRenderer>();

                    foreach (MeshRenderer mr in mr_g)
                    {
                        mr.gameObject.layer = layer_mask;
                    }

					this.SetMagnificationType(MAGNIFICATION_TYPE.STANID);
					BoxCollider box = this.gameObject.GetComponentInChildren<BoxCollider>();
					box.enabled = false;
					break;
				}

		}
	}

	/// <summary>
	/// Example: PROCESS has value 1, reads magnifications[1] = 1.1 and sets the scale to (1.1, 1.1,
	/// 1); Z is reset to 1 every time.
	/// </summary>
	public void SetMagnificationType(UnitActor.MAGNIFICATION_TYPE type)
	{
		this.mag_type = type;

		this.size_magnification = magnifications[(int)type];

		this.gameObject.transform.localScale = new Vector3(this.size_magnification, this.size_magnification, 1f);
	}
	/// <summary>
	/// Reapplies the stored factor; SetMagnification only stores it, so this call is needed
	/// afterwards for the change to show.
	/// </summary>
	public void UpdateMagnification()
	{
		this.gameObject.transform.localScale = new Vector3(this.size_magnification, this.size_magnification, 1f);
	}
	public float GetMagnification()
	{
		return this.size_magnification;
	}
	public void SetMagnification(float mg)
	{
		this.size_magnification = mg;
	}
	public UnitActor.MAGNIFICATION_TYPE GetMagnificationType()
	{
		return this.mag_type;
	}

    //wb 인터페이스
    public void PlayUnitActorAni_ByCoroutine(ANI_TYPE ani_type)
    {
        // Random delay between 0 and 0.5 seconds, so actors started in the same frame begin at
        // staggered times.
        float delay = UnityEngine.Random.Range(0f, 0.5f);
        StartCoroutine(AniPlayRoutine(ani_type, delay));
    }

    IEnumerator AniPlayRoutine(ANI_TYPE ani_type, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        PlayUnitActorAni(ani_type);
    }

    public void PlayUnitActorAni_Immediate(ANI_TYPE ani_type)
    {
        PlayUnitActorAni(ani_type);
    }
    /// <summary>
    /// Uses this object's parent as the holder of the EF/Summon and EF/Die particle objects, so the
    /// actor must sit under such an object for the entry and disappear cases.
    /// </summary>
    private void PlayUnitActorAni(ANI_TYPE ani_type)
    {
        TPOCharAnimation ca = GetComponentInChildren<TPOCharAnimation>();
        GameObject battle_particles = transform.parent.gameObject;
        GameObject particle = null;

        switch (ani_type)
        {
            case ANI_TYPE.CHAR_ENTER_ARENA_ANI:
                {
                    // Unflipped or data-less units play actor clip 0 or 1 for STANID or PROCESS
                    // scale (none for other scales), set B_summon to play once and show the Summon
                    // particle; flipped units take the branch below instead.
                    if (null == this.base_unit || !this.base_unit.rsc_master.is_flip)
                    {
                        if (this.mag_type == MAGNIFICATION_TYPE.STANID)
                        {
                            bool ret1 = this.animation.Play(Strings.UnitActorAnis.names[0]);
                        }
                        else if (this.mag_type == MAGNIFICATION_TYPE.PROCESS)
                        {
                            bool ret2 = this.animation.Play(Strings.UnitActorAnis.names[1]);
                        }
                        ca.animation["B_summon"].wrapMode = WrapMode.Once;
                        ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.ENTER_ARENA;

                        particle = battle_particles.transform.Find("EF").Find("Summon").gameObject;
                        Util.SetActiveForCount(particle);
                    }
                    else
                    {
                        // This branch rescales to ENEMY_ORIGIN (1.0) before choosing the entry
                        // state. Battle.Instance.currentWave of 0 selects the ordinary entry.
                        SetMagnificationType(UnitActor.MAGNIFICATION_TYPE.ENEMY_ORIGIN);

                        if (0 == Battle.Instance.currentWave)
                        {
                            ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.ENTER_ARENA;
                        }
                        else
                        {//마법석일 경우!
                            ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.ENTERARENA_ENEMY;
                        }
                    }
                    break;
                }
            // Only unflipped or data-less units show the Die particle; no clip is played here.
            case ANI_TYPE.CHAR_DISAPPEAR_ARENA_ANI:
                {
                    if (null == this.base_unit || !this.base_unit.rsc_master.is_flip)
                    {
                        particle = battle_particles.transform.Find("EF").Find("Die").gameObject;
                        Util.SetActiveForCount(particle);
                    }

                    break;
                }
            // Plays the same scale-dependent actor clip as the entry case, but without checking
            // flip or showing a particle.
            case ANI_TYPE.CHAR_ENTER_MAGICSTONE_ARENA_ANI:
                {
                    if (this.mag_type == MAGNIFICATION_TYPE.STANID)
                    {
                        bool bn = this.animation.Play(Strings.UnitActorAnis.names[0]);
                    }
                    else if (this.mag_type == MAGNIFICATION_TYPE.PROCESS)
                    {
                        bool bn = this.animation.Play(Strings.UnitActorAnis.names[1]);
                    }
                    ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.MAGICSTONEARENA_MINE;
                    break;
                }
            // Flipped units are left unchanged.
            case ANI_TYPE.CHAR_DEFENCE_MAGICSTONE_ARENA_ANI:
                {
                    if (null == this.base_unit || !this.base_unit.rsc_master.is_flip)
                    {
                        ca.AniState = TPOCharAnimation.CHAR_ANI_STATE.MAGICSTONEARENA_ENEMY;
                        ca.DieOriginColorForSoul();
                    }
                    break;
                }
            case ANI_TYPE.CHAR_PLAYCHEER_WIN_ARENA_ANI:
                {
                    // Plays on this object's Animation the clip that GetAniName returns for index
                    // 6.
                    bool bn = this.animation.Play(Strings.UnitActorAnis.GetAniName(6));//cheer애니메이션
                    break;
                }
        }
    }

    /// <summary>
    /// Relies on VerifyCollider having built the path; before that, Find returns null and this
    /// throws.
    /// </summary>
    public BoxCollider GetCollider()
    {
        return this.gameObject.transform.Find("ConstructionCollider").Find("ConstructionColliderMember_0*0").gameObject.GetComponent<BoxCollider>();
    }
    //캐릭터 머리의 UI를 만드는 메서드입니다.
    private void CreateUnitInfoUI()
    {
        // Instantiates the HeroInfo prefab and attaches a FixedSizeUI that follows this actor.
        UnityEngine.Object ip = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/HeroInfo", typeof(GameObject)));
        GameObject getAsG = ip as GameObject;
        FixedSizeUI fsUI;
        fsUI = getAsG.AddComponent<FixedSizeUI>();
        Transform temp = this.transform.Find("ui_anchor");
        // The offsets copy the anchor's world position at creation time and are not refreshed here
        // later.
        fsUI.addx = temp.position.x;
        fsUI.addy = temp.position.y;
        fsUI.addz = temp.position.z;
        fsUI.targetObject = this.gameObject;
        this.fsUI = fsUI;
        this.fsUI.UpdateUI(this.transform.localPosition);

        // All head UIs are gathered under one "UnitsInfoLayer" object, which is created at z -600
        // by the first actor that finds none.
        GameObject unitInfoLayerG = GameObject.Find("UnitsInfoLayer");
        if (null == unitInfoLayerG)
        {
            unitInfoLayerG = new GameObject("UnitsInfoLayer");
            unitInfoLayerG.transform.localPosition = new Vector3(0f, 0f, -600f);
        }
        getAsG.transform.parent = unitInfoLayerG.transform;

        SetUnitInfoUI();
    }
    //보고있는 캐릭터가 변경되거나 기타상황으로인해 UI를 다시 세팅할때 isSelectedCharacter는 변경되지 않음
    public void SetUnitInfoUI()
    {
        // Includes inactive children, so hidden name labels are updated too; e.g. level 5 and name
        // "A" give "Lv.5 A".
        SpriteText[] h_g = fsUI.gameObject.transform.Find("Name").gameObject.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText h in h_g)
        {
                m_sb.Length = 0;
                m_sb.AppendFormat("{0}{1} {2}", "Lv.", base_unit.level.ToString(), base_unit.rsc_master.name);
                h.Text = m_sb.ToString();
        }
        
        SpriteText sst = fsUI.gameObject.transform.Find("Text_Star").gameObject.GetComponent<SpriteText>();
        m_sb.Length = 0;
        sst.Text = string.Empty;

        // One symbol per grade, "+" for MONSTER units and "*" otherwise, e.g. a grade-3 hero gives
        // "***"; a grade of 0 or less gives an empty string.
        for (int i = 0; i < base_unit.grade; i++)
        {
            m_sb.Append((GarsaTo.Unit.PurposeType.MONSTER == this.base_unit.purposeType) ? "+" : "*");
        }
        sst.Text = m_sb.ToString();

    }
    public FixedSizeUI FsUI
    {
        get
        {
            return this.fsUI;
        }
    }
    void OnDestroy()
    {
    }

    /// <summary>
    /// Unloads each clip that CreateActorByType loaded and disables this object's Animation; the
    /// array itself is kept.
    /// </summary>
    public void DestoryAsset()
    {
        if (null != m_normal_clip_objs)
        {
            foreach (UnityEngine.Object m_obj in m_normal_clip_objs)
            {
                Resources.UnloadAsset(m_obj);
            }
        }

        this.animation.enabled = false;
    }
    #region staticMethodBox
    /// <summary>
    /// Finds the actors overlapping the given one and sets each of them walking aside; input that
    /// is not a UnitActor is ignored.
    /// </summary>
    public static void IsCrashWidthOherCharacterBySelectDown(TWActor actor)
    {
        UnitActor tmpUnitActor = actor as UnitActor;
        if (null == tmpUnitActor)
        {
            return;
        }
        List<UnitActor> crashList 
            = UnitActor.IsCrashWidthOther( tmpUnitActor);
        if (null != crashList && 0 < crashList.Count) 
        {
            for(int i = 0; i < crashList.Count; i++)
            {
                crashList[i].GetCT().SetCharWalkAsideAction();
            }
            crashList.Clear();
        }        
    }
    /// <summary>
    /// Resolves the UnitActor as the direct parent of a CharTransition's transform, then runs the
    /// same overlap search.
    /// </summary>
    public static List<UnitActor> IsCrashWithOtherCharacterByCharTransition(Transform trans)
    {
        UnitActor ua = UnitActor.GetUnitActor_AsCharTransition(trans);
        return IsCrashWidthOther(ua);
    }
    static UnitActor GetUnitActor_AsCharTransition(Transform charTrans)
    {
        Transform tmp = charTrans.parent;
        if(null != tmp)
            return tmp.GetComponent<UnitActor>();
        return null;
    }
    /// <summary>
    /// Returns an empty list outside GAMESTATE_PLAY, for null input or without "UnitsLayer"; only
    /// actors whose CharTransition has no destination are tested, so moving actors are never
    /// reported.
    /// </summary>
    static List<UnitActor> IsCrashWidthOther(UnitActor actor)
    {
        List<UnitActor> retVal = new List<UnitActor>();
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
            return retVal;
        
        if (null == actor)
            return retVal;

        GameObject unitsLayer = GameObject.Find("UnitsLayer");
        if (null == unitsLayer)
        {
            return retVal;
        }
        UnitActor[] fellows = unitsLayer.GetComponentsInChildren<UnitActor>();

        for (int i = 0; i < fellows.Length; i++)
        {

            if (!fellows[i].GetCT().IsExistDestination)
            {
                UnitActor colUnitActor
                    = UnitActor.IsCrashWithOtherCharacter(actor, fellows[i]);

                if (null != colUnitActor)
                {
                    retVal.Add(colUnitActor);
                }
            }
        }
        return retVal;
    }
    static UnitActor IsCrashWithOtherCharacter(UnitActor origin, UnitActor other)
    {
        // Actors are matched by object name, so this excludes the actor itself, and any other
        // actor with the same name is never reported either.
        if (origin.gameObject.name.Equals(other.gameObject.name))
            return null;

        SkinnedMeshRenderer sMrOri = origin.GetSkinnedMeshRenderer();
        SkinnedMeshRenderer sMrOth = other.GetSkinnedMeshRenderer();

        if (null == sMrOri || null == sMrOth)
            return null;
        UnitActor retVal = null;

        UnityEngine.Bounds boundsOri =
            GetBoundsBySkinnedMeshrenderer(sMrOri, origin.transform.lossyScale);
        UnityEngine.Bounds boundsOth =
            GetBoundsBySkinnedMeshrenderer(sMrOth, other.transform.lossyScale);
        if (boundsOri.Intersects(boundsOth))
        {
            retVal = other;
        }
        return retVal;
    }
    /// <summary>
    /// Builds a flat box centered on the renderer's world bounds with Z set to 0 and X/Y extents
    /// halved and multiplied by the absolute scale, e.g. extents (40, 60) with scale 0.72 give
    /// (14.4, 21.6); Z extent stays 0, so only X and Y decide intersection.
    /// </summary>
    static UnityEngine.Bounds GetBoundsBySkinnedMeshrenderer(SkinnedMeshRenderer skinnedMeshrender, Vector3 scale)
    {
        // Turned on only while the bounds are read and set back to false before returning.
        skinnedMeshrender.updateWhenOffscreen = true;
        UnityEngine.Bounds retVal = new UnityEngine.Bounds();

        Vector3 extentsReflectScale = skinnedMeshrender.bounds.extents;

        Vector3 extentReflectedScaleXY = Vector3.zero;

        extentReflectedScaleXY.x = extentsReflectScale.x * Mathf.Abs(scale.x) * 0.5f;
        extentReflectedScaleXY.y = extentsReflectScale.y * Mathf.Abs(scale.y) * 0.5f;

        Vector3 centerReflectedScaleXY = skinnedMeshrender.bounds.center;

        centerReflectedScaleXY.z = 0f;

        retVal.center = centerReflectedScaleXY;
        retVal.extents = extentReflectedScaleXY;

        skinnedMeshrender.updateWhenOffscreen = false;

        return retVal;
    }
    #endregion staticMethodBox
}
