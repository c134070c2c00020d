using System;
using System.Collections.Generic;
using System.Text;
using NordaZa;
using UnityEngine;

/// <summary>
/// UnitSprite와 UnitMark를 한꺼번에 제어하는 스크립트
/// </summary>
public sealed partial class UnitIcon : MonoBehaviour, IElementIcon, IPoolingObject
{
    /// <summary>
    /// Members line up one-to-one, in the same order, with the rows of MarkInfo; MAX equals the row
    /// count, 17.
    /// </summary>
    public enum MarkType
    {
        USING,
        EXPLORE,
        TARGET,
        MATERIAL,
        SELECT,

        POWERUP_LV,
        UNIT_LV,
        UNIT_QUALITY,
        NEW,
        FRIEND_UNIT,

        REPRESENT,
        LOCK,
        FRAGMENT,
        BLIND,
        TEAM_BUFF,

        BREAK_COUNT,
        ARENA_DEFENSE,
        MAX,
    }

    private TWUnitInstance m_unit = null;

    private bool m_blinded = false;                             // 암전 여부(어느 곳에도 선택이 불가능한 상태)

    // 유니티 오브젝트 풀링으로 아이콘 내부에 생성되는 프리팹들을 옮겨두는 곳
    // 아이콘이 GarbageCollect에 의하여 풀링에 돌아갈 때 붙어있는 프리팹들을 떼어내기 용으로 사용
    // 따라서 하나의 아이콘이 가지고 있는 프리팹들은 하나의 오브젝트에 모두 부착되어 있어야 한다
    private GameObject m_marksObj = null;
    private bool m_bInversed = false;

    private Sprite m_unitSprite;

    private bool bUseObjectPool = true;

    private void Awake()
    {
        // The portrait lives on its own child so it can be shown, hidden and scaled apart from the
        // marks. z -1 keeps it at a different depth from the marks, whose z values in MarkInfo run
        // from -2.1 to -2.6.
        GameObject unit = new GameObject("Sprite");
        unit.transform.parent = transform;
        unit.transform.localPosition = new Vector3(0, 0, -1);
        m_unitSprite = unit.AddComponent<Sprite>();
        m_unitSprite.SetSize(iconSize.x, iconSize.y);
        TPO_SMSprite_Connector sprite_connect = unit.AddComponent<TPO_SMSprite_Connector>();
        // The portrait stays hidden until RefreshSprite shows it for a unit.
        m_unitSprite.Hide(true);
        if (m_unit != null)
        {
            // SetUnit starts with Clear, which resets iconSize to 132x132, so the size is saved
            // first and reapplied afterwards.
            Vector2 previSize = iconSize;
            SetUnit(m_unit);
            SetSize(previSize.x, previSize.y);
        }
    }

    /// <summary>
    /// Moves the portrait between sm's shared drawing and its own renderer. A null sm turns
    /// management off; calling again with the manager already in use does nothing.
    /// </summary>
    public void SetManagerIcon(SpriteManager sm)
    {
        SpriteRoot m_unitManaged = m_unitSprite.GetComponent<SpriteRoot>();
        if (sm)
        {
            if (m_unitManaged.Managed)
            {
                if (m_unitManaged.manager == sm)
                {
                    return;
                }
            }
            // Once sm holds the sprite, its own MeshRenderer and MeshFilter are destroyed. The
            // null checks cover a sprite that was managed before and already lost them.
            MeshRenderer mr = m_unitManaged.gameObject.GetComponent<MeshRenderer>();
            MeshFilter mf = m_unitManaged.gameObject.GetComponent<MeshFilter>();
            m_unitManaged.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.HERO));
            m_unitManaged.manager = sm;
            m_unitManaged.Managed = true;
            SpriteMesh_Managed submesh = sm.AddSprite(m_unitSprite.gameObject);
            if (mr) DestroyImmediate(mr);
            if (mf) DestroyImmediate(mf);
        }
        else
        {
            // Returns only when the sprite is neither managed nor tied to a manager; otherwise it
            // is switched back to unmanaged with a fresh material.
            if (!m_unitManaged.Managed)
            {
                if (m_unitManaged.manager == null)
                {
                    return;
                }
            }
            m_unitManaged.Managed = false;
            m_unitManaged.SetMaterial(TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.HERO));
        }
    }

    // 단위 : 픽셀
    public void SetSize(float x, float y)
    {
        // 132 is the base pixel size, so scale is size/132; SetSize(66, 66) gives a scale of 0.5.
        // Only marks already in tMarkDic are rescaled here.
        iconSize = new Vector2(x, y);

        foreach (GameObject mark in tMarkDic.Values)
        {
            if (mark != null)
            {
                mark.transform.transform.localScale = new Vector3(x / 132f, y / 132f, 1);
            }
        }

        if (m_unitSprite != null)
        {
            m_unitSprite.transform.localScale = new Vector3(x / 132f, y / 132f, 1);
        }
    }

    public void SetUseObjectPool(bool onoff)
    {
        // Releases under the old setting before switching, because ReleaseObject does nothing
        // while pooling is off.
        if (bUseObjectPool)
        {
            if (m_marksObj)
            {
                ReleaseObject();
            }
        }
        bUseObjectPool = onoff;
    }

	//----------------------------------------------------------------

    // 이펙트에 출력하기 위한 스프라이트 이미지만을 가져오기 위한 작업
    public GameObject UnitSprite { get { return m_unitSprite.gameObject; } }

	//----------------------------------------------------------------

	public static UnitIcon Create(TWUnitInstance unit, Action callback = null)
	{
		GameObject unitIconObj = new GameObject("UnitIcon");
        UnitIcon unitIcon = unitIconObj.AddComponent<UnitIcon>();
		unitIcon.SetUnit(unit);

		return unitIcon;
	}

    //= UnitIconMark와 UnitIconSprite 관리 함수 =============================================

    private Vector2 iconSize = new Vector2(132.0f, 132.0f);

    #region Mark 붙이기 관련
    /// <summary>
    /// 마크 프리팹 경로와 z 위치
    /// </summary>
    private NordaZa.Tuple<string, float>[] MarkInfo = new NordaZa.Tuple<string, float>[]
    {
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Using", -2.2f),            // 파티원이거나 행동력에 출전한 유닛
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Explore", -2.2f),          //탐색 전용        
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Target", -2.6f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Material", -2.6f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Select", -2.4f),           // 무장 선택을 할(해야 하는) 경우

        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Powerup", -2.1f),          // 각성 레벨 오른쪽 상단에 +증가한 레벨 표시
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Lv", -2.1f),               // 레벨 오른쪽 하단에 Lv.레벨 표시
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Quality", -2.1f),          // 유닛 능력 오른쪽 하단에 별갯수 표시  
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_New", -2.2f),              // 한 번도 편성하지 않은 것 표시

        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Friend", -2.2f),           // 친구(고용)
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Represent", -2.5f),        // 게임 접속 시 배치되어있는 유닛 왼쪽 하단에 출력
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Lock", -2.2f),             // 잠금 표시
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Fragment", -2.2f),         // 영웅 조각   

        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Blind", -2.3f),            // 암전 걸린 상태
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_TeamBuff", -2.2f),         // 팀버프 파티에 이마크가 있는 것은 팀버프 효과 있음을 나타냄

        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_BreakCnt", -2.1f),         // 정배 횟수백
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_ArenaDefense", -2.2f),     // 아레나 방어덱
    };
    // 한 번에 출력해야 하는 마크 개체 목록
    private Dictionary<MarkType, GameObject> tMarkDic = new Dictionary<MarkType, GameObject>();

    #endregion

    // Sprite 이외의 마크는 모두 사용하고, 사용이 끝나면 해제되고, 이 오브젝트는 최종적으로 유니티의 오브젝트 풀링에 가게되므로
    // GarbageCollect에 의하여 이 오브젝트가 해제될 때 Sprite 이외의 마크를 먼저 해제시켜주어야 한다

    public void ReleaseObject()
    {
        // With pooling off, the marks stay on the icon.
        if (bUseObjectPool == false) return;

        if (m_marksObj != null)
        {
            // 유닛 오브젝트 풀링으로 GarbageCollect에 의하여 해제되는 곳
            InitMarkDic();
            // Dropping the reference lets MarkObj pick up the icon's own object again on next use.
            m_marksObj = null;
        }
    }

    private static StringBuilder m_sb = new StringBuilder();
    /// <summary>
    /// Falls back to the icon's own object, so every mark prefab ends up under one parent, as the
    /// field comment requires.
    /// </summary>
    private GameObject MarkObj { get { if (m_marksObj == null) { m_marksObj = gameObject; } return m_marksObj; } }
    /// <summary>
    /// A mark's prefab is made under MarkObj the first time it is set, at the depth MarkInfo gives it, and is only
    /// shown or hidden after that.
    /// </summary>
    private void SetMark(MarkType type)
    {
        GameObject mark;
        if (!tMarkDic.TryGetValue(type, out mark) || mark == null)
        {
            NordaZa.Tuple<string, float> info = MarkInfo[(int)type];
            mark = UnityEngine.Object.Instantiate(Game.contents.Load(info.Item1, typeof(GameObject))) as GameObject;
            mark.transform.parent = MarkObj.transform;
            mark.transform.localPosition = new Vector3(0f, 0f, info.Item2);
            mark.transform.localScale = Vector3.one;
            mark.layer = MarkObj.layer;
            tMarkDic[type] = mark;
        }
        mark.SetActive(true);
    }

    private void UnSetMark(MarkType type)
    {
        GameObject mark;
        if (tMarkDic.TryGetValue(type, out mark) && mark != null)
        {
            mark.SetActive(false);
        }
    }

    // Destroys every mark made so far, so a pooled icon comes back without them.
    private void InitMarkDic()
    {
        foreach (GameObject mark in tMarkDic.Values)
        {
            if (mark != null)
            {
                UnityEngine.Object.Destroy(mark);
            }
        }
        tMarkDic.Clear();
    }


    /// <summary>
    /// 유저에게 보여지는 정보 갱신
    /// </summary>
	public void RefreshSpec()
	{
        // Needs m_unit set and the UNIT_LV, POWERUP_LV and UNIT_QUALITY entries present, otherwise
        // the indexer throws KeyNotFoundException. SetUnit adds all three before calling this.
        SpriteText lv = tMarkDic[MarkType.UNIT_LV].transform.Find("LevelMark").GetComponent<SpriteText>();
        // A level of zero or below shows as blank text.
        if (m_unit.level <= 0)
        {
            lv.Text = string.Empty;
        }
        else
        {
            lv.Text = m_unit.level.ToString();
        }
        lv.Hide(false);

        SpriteText powerUpLv = tMarkDic[MarkType.POWERUP_LV].transform.Find("PowerUpLv").GetComponent<SpriteText>();
        // Power-up level 3 shows as "+3"; zero or less clears the text.
        if (m_unit.powerup_lv > 0)
        {
            Util.SetLocalizeText( powerUpLv, "+" + m_unit.powerup_lv.ToString() );
        }
        else
        {        
            Util.SetLocalizeText( powerUpLv,string.Empty );
        }
        powerUpLv.Hide(false);

        m_sb.Length = 0;
        SpriteText star = tMarkDic[MarkType.UNIT_QUALITY].transform.Find("Star").GetComponent<SpriteText>();
        string starOne = string.Empty;
        // One character per star: '+' for attack and attack-point units, '*' for the rest. So 3
        // stars on an attack unit give "+++", and zero stars give an empty string.
        for(int s=0; s < m_unit.grade; ++s)
        {
            string starNext = starOne;
            string star_c = ( m_unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.PURPOSE_ATK || 
                m_unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.PURPOSE_ATK_POINT ) ? "+"
                : "*";
            starOne = starNext + star_c;
        }
        Util.SetLocalizeText( star, starOne );
        star.Hide(false);
	}

	#region UnitSprite 관리

	/// <summary>
	/// 유닛 이미지를 셋팅한다.
	/// </summary>
	public void RefreshSprite()
	{
        if (m_unitSprite == null)
        {
            return;
        }

        // 스프라이트는 갈아끼워줄 유닛이 없는 경우도 있으므로 각각 비활성화/활성화 해준다
        m_unitSprite.Hide(true);
        m_unitSprite.gameObject.SetActive(false);

		if (m_unit != null)
        {
            m_unitSprite.gameObject.SetActive(true);
            m_unitSprite.Hide(false);
            // The portrait id is passed as a string resource key and drawn at the current
            // iconSize.
            bool bSelform = TPOIconCreater.Create( TPOIconCreater.TPO_TYPE.HERO, m_unitSprite.transform, m_unit.rsc_master.img_id.ToString(), iconSize.x, iconSize.y, false );
        }
	}

    public void Clear()
    {
        if (m_unitSprite != null)
        {
            m_unitSprite.Hide(true);
            m_unitSprite.gameObject.SetActive(false);
        }
        InitMarkDic();
        // Inversion is undone while the sprite still exists, so a reused icon comes back
        // unmirrored.
        if (m_bInversed)
            SetInverse(false);

        m_unit = null;

        // Any size set before SetUnit is lost here, so callers must call SetSize after SetUnit.
        iconSize = new Vector2(132f, 132f);
    }
	#endregion

	#region UnitIconMark 관리

	// 마크를 모두 끄고 unit을 넣어준다
	public void SetUnit(TWUnitInstance unit)
	{
        // A null unit leaves the icon cleared and returns before any mark is added.
        Clear();

		m_unit = unit;

		if (m_unit == null) 
        {
            return;
        }

        // These three marks must exist before RefreshSpec, which reads their children.
        MarkPowerupLv(true);
        MarkUnitLv(true);
        MarkUnitQuality(true);

		RefreshSprite();
		RefreshSpec();

        // Layers are set after the marks and sprite exist. SetLayer then puts the icon and all its
        // children, inactive ones included, on modelessUILayer.
        Util.SetSpriteLayer(gameObject, Game.modelessLayer);
        gameObject.layer = Game.modelessUILayer;    // 오브젝트 소팅(우선순위)을 신경쓰지 않아도 항상 이팩트보다 위에 나타날 수 있도록 GUI 레이어에 넣는다
        SetLayer( gameObject.layer );
        SetSize(iconSize.x, iconSize.y);
	}

    // 액션슬롯에서의 필요함
    public TWUnitInstance GetUnit()
	{
		return m_unit;
	}
	#endregion
    
    public void MarkArenaDefense(bool val)          // 아레나 방어덱
    {
        if (val)
        {
            SetMark(MarkType.ARENA_DEFENSE);
        }
        else
        {
            UnSetMark(MarkType.ARENA_DEFENSE);            
        }
    }

    public void MarkPowerupLv(bool val)         // 유닛은 있으나 각성이 없으면 마크가 꺼짐
    {
        if (val)
        {
            SetMark(MarkType.POWERUP_LV);
        }
        else
        {
            UnSetMark(MarkType.POWERUP_LV);
        }  
    }

    public void MarkUnitLv(bool val)                // 유닛 레벨
    {
        if (val)
        {
            SetMark(MarkType.UNIT_LV);
        }
        else
        {
            UnSetMark(MarkType.UNIT_LV);
        }  
    }

    public void MarkUnitQuality(bool val)           // 별 갯수
    {
        if (val)
        {
            SetMark(MarkType.UNIT_QUALITY);
        }
        else
        {
            UnSetMark(MarkType.UNIT_QUALITY);
        }  
    }

    public void MarkBreakCnt(bool val)              // 정배열 표시
    {
        if (val)
        {
            SetMark(MarkType.BREAK_COUNT);
        }
        else
        {
            UnSetMark(MarkType.BREAK_COUNT);
        }
    }

    public void MarkNew(bool val)
    {
        if (val)
        {
            SetMark(MarkType.NEW);
        }
        else
        {
            UnSetMark(MarkType.NEW);
        }  
    }

    /// <summary>
    /// Arena defense hides the party mark but not the explore mark. (true, false, true) shows
    /// ARENA_DEFENSE alone; (true, true, false) shows USING and EXPLORE.
    /// </summary>
    public void MarkUsing(bool bParty, bool bExplore, bool bArenaDefense)       // 파티멤버이거나 탐색(행동력에 출전시킨)유닛 두가지에 모두 속하는 마크
    {
        MarkArenaDefense(bArenaDefense);
        if (bArenaDefense == true)
        {
            MarkUsing(false);
            MarkExplore(bExplore);
        }
        else
        {
            MarkUsing(bParty);
            MarkExplore(bExplore);
        }
    }

    public void MarkUsing(bool val)                 // 파티멤버든 탐색(행동력에 출전시킨)유닛이든 모두 보여지는 마크
    {
        if (val)
        {
            SetMark(MarkType.USING);
        }
        else
        {
            UnSetMark(MarkType.USING);
        }  
    }

    public void MarkExplore(bool val)               // 탐색 전용 출전(행동력에 출전시킨)유닛
    {
        if (val)
        {
            SetMark(MarkType.EXPLORE);
        }
        else
        {
            UnSetMark(MarkType.EXPLORE);
        }  
    }

    public void MarkTarget(bool val)
    {
        if (val)
        {
            SetMark(MarkType.TARGET);
            // The label is set after SetMark so the TARGET entry exists.
            Util.SetLocalize( tMarkDic[MarkType.TARGET].transform, "TEXT", "Common_Target", new object[0]);
        }
        else
        {
            UnSetMark(MarkType.TARGET);
        }  
    }

    public void MarkMaterial(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MATERIAL);
            Util.SetLocalize( tMarkDic[MarkType.MATERIAL].transform, "TEXT", "Common_Material", new object[0]);
        }
        else
        {
            UnSetMark(MarkType.MATERIAL);
        }  
    }

    public void MarkSelect(bool val)
    {
        if (val)
        {
            SetMark(MarkType.SELECT);
        }
        else
        {
            UnSetMark(MarkType.SELECT);
        }  
    }

    public void MarkRepresent(bool val)             // 유저 대표 출력용
    {
        if (val)
        {
            SetMark(MarkType.REPRESENT);
        }
        else
        {
            UnSetMark(MarkType.REPRESENT);
        }
    }

    public void MarkFriend(bool val)                // 친구 유닛 출력용
    {
        if (val)
        {
            SetMark(MarkType.FRIEND_UNIT);
        }
        else
        {
            UnSetMark(MarkType.FRIEND_UNIT);
        }
    }

    public void MarkLock(bool val)
    {
        if (val)
        {
            SetMark(MarkType.LOCK);
        }
        else
        {
            UnSetMark(MarkType.LOCK);
        }  
    }

    public void MarkFragment(bool val)
    {
        if (val)
        {
            SetMark(MarkType.FRAGMENT);
        }
        else
        {
            UnSetMark(MarkType.FRAGMENT);
        }
    }

    // 진용 버프
    public void MarkTeamBuff(bool val)
    {
        if (val)
        {
            SetMark(MarkType.TEAM_BUFF);
        }
        else
        {
            UnSetMark(MarkType.TEAM_BUFF);
        }  
    }

    //= 공통화 ========================================================
    public bool IsUsing()
    {
        return tMarkDic.ContainsKey(MarkType.USING);
    }

    public bool IsTarget()
    {
        return tMarkDic.ContainsKey(MarkType.TARGET);
    }

    public bool IsMaterial()
    {
        return tMarkDic.ContainsKey(MarkType.MATERIAL);
    }

    public bool IsBlinded()
    {
        return m_blinded;
    }

    public void SetBlind(bool blind)
    {
        // The flag is kept apart from the mark, and IsBlinded reads only the flag.
        m_blinded = blind;
        if (blind)
        {
            SetMark(MarkType.BLIND);
        }
        else
        {
            UnSetMark(MarkType.BLIND);
        }
    }

	//----------------------------------------------------------------

    /// <summary>
    /// 유닛의 레이어를 설정합니다.
    /// </summary>
    public void SetLayer(int layer)
    {
        gameObject.layer = layer;

        //각 mesh에 레이어 설정
        Transform[] trs = gameObject.GetComponentsInChildren<Transform>(true);
        // The array includes inactive children and the icon itself, so marks switched off now keep
        // the right layer when shown.
        foreach (Transform tr in trs)
        {
            tr.gameObject.layer = layer;
        }
    }

    public void SetLayer(string layerName)
    {
        gameObject.layer = LayerMask.NameToLayer(layerName);
        Transform[] trs = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform tr in trs)
        {
            tr.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
    }

    /// <summary>
    /// 이펙트가 시작되기까지 화면에 구현되지 않도록 함
    /// </summary>
    public void SetHidden(bool bHide)
    {
        // Inactive children are included, so sprites activated later keep this hidden state.
        SpriteRoot[] arrSprite = gameObject.GetComponentsInChildren<SpriteRoot>(true);
        foreach (SpriteRoot sprite in arrSprite)
        {
            sprite.Hide(bHide);
        }

        SpriteText[] arrSpriteText = gameObject.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText spriteText in arrSpriteText)
        {
            spriteText.Hide(bHide);
        }
    }

    // 프로그레스 바에 들어갈 때 nGUI로 바꾸기 귀찮아서 만든 표시
    public void SetInverse(bool bInverse)
    {
        m_bInversed = bInverse;
        if (m_bInversed)
        {
            // A negative width mirrors the portrait horizontally. Abs keeps repeated calls stable:
            // width 132 becomes -132 and stays -132 on a second call.
            m_unitSprite.SetSize(-Mathf.Abs(m_unitSprite.width), m_unitSprite.height);
        }
        else
        {
            m_unitSprite.SetSize(Mathf.Abs(m_unitSprite.width), m_unitSprite.height);
        }
    }

    /// <summary>
    /// The blind mark: while it is up the icon cannot be picked anywhere. Null when the icon was
    /// never blinded.
    /// </summary>
    public GameObject blockComponent
    {
        get
        {
            GameObject mark = null;
            tMarkDic.TryGetValue(MarkType.BLIND, out mark);
            return mark;
        }
    }
}
