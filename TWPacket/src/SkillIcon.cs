/*
 * A UI icon for a skill object, either ActiveSkill or AwakenedSkill. Awake builds a hidden child
 * sprite, and SetSkill stores the skill and draws its image. Optional overlay marks (lock, select,
 * awaken, equipment condition, blind) are created on demand as children and removed when turned
 * off. All parts are built for a 132 base and scaled by SetSize. Clear hides the sprite, removes
 * every mark and forgets the skill so the icon can be reused. bUseObjectPool decides whether the
 * awaken and condition marks come from TWObjectPoolManager or are instantiated and destroyed; the
 * blind mark always uses the pool, while the lock and select marks never do.
 */
using System;
using GarsaTo;
using UnityEngine;


public sealed partial class SkillIcon : MonoBehaviour
{
    /// <summary>
    /// Typed as object; anything other than ActiveSkill or AwakenedSkill gives an empty IconName,
    /// so no image is shown.
    /// </summary>
    object m_skill_element = null;

    /// <summary>
    /// Target size that marks created later are scaled to; Clear resets it to 132.
    /// </summary>
    Vector2 iconSize = new Vector2(132, 132);
    bool m_blinded = false;

    /// <summary>
    /// Also decides how Clear and SetUseObjectPool dispose of the awaken and condition marks; it
    /// starts as true.
    /// </summary>
    bool bUseObjectPool = true;

    GameObject m_skillSprite = null;
    GameObject m_selectMark = null;
    Transform m_transform = null;
    GameObject m_lockMark = null;
    GameObject m_conditionEquipMark = null;

    GameObject m_awakenMark = null;

    GameObject m_blindMark = null;


    /// <summary>
    /// Does nothing when pooling is off; otherwise Clear hands the pooled marks back.
    /// </summary>
    public void ReleaseObject()
    {
        if (false == bUseObjectPool)
            return;

        Clear();
    }
    
    public Transform TRANS
    {
        get { return m_transform; }
        set { m_transform = value; }
    }

    /// <summary>
    /// AddComponent on the new active object runs Awake at once, so m_skillSprite exists before
    /// SetSkill tries to draw it.
    /// </summary>
    public static SkillIcon Create(ActiveSkill skillData)
    {
        GameObject go = new GameObject("Skill Icon");
        SkillIcon icon = go.AddComponent<SkillIcon>();
        icon.SetSkill(skillData);
        return icon;
    }

    /// <summary>
    /// Clearing before the switch sends pooled marks back to the pool they came from; after the
    /// switch, they would go to Destroy instead. Marks made while pooling was off are not cleared
    /// here.
    /// </summary>
    public void SetUseObjectPool(bool onoff)
    {
        //변경 전 해제
        if (bUseObjectPool)
            Clear();

        bUseObjectPool = onoff;
    }

    void Awake()
    {

        // The sprite sits at local z -1, and the marks at -3 to -5, which keeps the layers stacked
        // in a fixed order.
        m_skillSprite = new GameObject("icon");
        m_skillSprite.transform.parent = transform;
        m_skillSprite.transform.localPosition = new Vector3(0, 0, -1);
        Sprite skillSprite = m_skillSprite.AddComponent<Sprite>();
        skillSprite.SetSize(iconSize.x, iconSize.y);
        TPO_SMSprite_Connector skillSpriteAccesser = m_skillSprite.AddComponent<TPO_SMSprite_Connector>();
        m_skillSprite.SetActive(false);
    }

    /// <summary>
    /// A dimmed grey tint (150) means off. MarkLock passes the opposite of its flag, so a locked
    /// icon is grey and unlocking restores full colour.
    /// </summary>
    public void SetIconOn(bool on)
    {
        if (m_skillSprite != null)
        {
            if (on)
                m_skillSprite.GetComponent<SpriteRoot>().SetColor(new Color32(255, 255, 255, 255));
            else
                m_skillSprite.GetComponent<SpriteRoot>().SetColor(new Color32(150, 150, 150, 255));
        }
    }

    public void SetSize(float x, float y)
    {
        iconSize = new Vector2(x, y);
        if (m_skillSprite != null)
        {
            // The scale factor is the size over 132; SetSize(66, 66) gives 0.5 on every part that
            // exists.
            m_skillSprite.transform.localScale = new Vector3(x/132.0f, y/132.0f, 1.0f);
        }
        if (m_selectMark != null)
        {
            m_selectMark.transform.localScale = new Vector3(x / 132.0f, y / 132.0f, 1.0f);
        }
        if (m_lockMark != null)
        {
            m_lockMark.transform.localScale = new Vector3(x / 132.0f, y / 132.0f, 1.0f);
        }
        if (m_conditionEquipMark != null)
        {
            m_conditionEquipMark.transform.localScale = new Vector3(x / 132.0f, y / 132.0f, 1.0f);
        }
        if (m_awakenMark != null)
        {
            m_awakenMark.transform.localScale = new Vector3(x / 132.0f, y / 132.0f, 1.0f);
        }
        if (m_blindMark != null)
        {
            m_blindMark.transform.localScale = new Vector3(x / 132.0f, y / 132.0f, 1.0f);
        }
    }

    /// <summary>
    /// Passing the same reference again returns without redrawing. Passing null clears the icon and
    /// skips the layer setup. Clear also resets iconSize to 132 and TRANS to null before the new
    /// skill is stored.
    /// </summary>
    public void SetSkill(object skillData)
    {
        
        if (m_skill_element != null)
        {
            if (m_skill_element == skillData)
                return;
        }

        Clear();

        m_skill_element = skillData;

        if (m_skill_element == null)
            return;

        RefreshSprite();

        // The layers are set only once a skill is stored: the sprite layer across the object, then
        // the object's own layer.
        Util.SetSpriteLayer(gameObject, Game.modelessLayer);
        gameObject.layer = Game.modelessUILayer;
    }
    public object GetSkill()
    {
        return m_skill_element;
    }

    /// <summary>
    /// Moves only the skill image; the marks keep their own z.
    /// </summary>
    public void SetSpriteZ(float z)
    {
        if (m_skillSprite == null)
            return;

        Vector3 pos = m_skillSprite.transform.localPosition;
        pos.z = z;
        m_skillSprite.transform.localPosition = pos;
    }


    /// <summary>
    /// Each Mark call with false destroys or returns its mark, and MarkLock(false) also restores
    /// full colour through SetIconOn.
    /// </summary>
    public void Clear()
    {
        if (m_skillSprite != null)
        {
            m_skillSprite.SetActive(false);
        }

        MarkLock(false);
        MarkSelect(false);
        MarkConditionEquip(false);
        MarkAwaken(false);
        SetBlind(false);

        m_skill_element = null;
        iconSize = new Vector2(132, 132);
        TRANS = null;

    }

    /// <summary>
    /// Removal detaches the mark and moves it 10000 units away before Destroy, because Unity only
    /// destroys objects at the end of the frame. Until then the mark is out of the icon's children
    /// and out of view.
    /// </summary>
    public void MarkLock(bool val)
    {
        SetIconOn(!val);

        if (val == true &&
            m_lockMark == null)
        {
            m_lockMark = Instantiate(Game.contents.Load("Prefabs/SkillLockMark", typeof(GameObject))) as GameObject;
            m_lockMark.transform.parent = transform;
            m_lockMark.transform.localPosition = new Vector3(0, 0, -3);
            // Rescales the new mark, along with every other part, to the current iconSize.
            SetSize(iconSize.x, iconSize.y);
        }
        else if( val == false && m_lockMark != null)
        {
            m_lockMark.transform.parent = null;
            m_lockMark.transform.localPosition = new Vector3(10000, 0, 0);
            Destroy(m_lockMark);
            m_lockMark = null;
        }
    }

    public void MarkSelect(bool val)
    {
        if (val == true &&
            m_selectMark == null)
        {
            m_selectMark = Instantiate(Game.contents.Load("Prefabs/IconSelect", typeof(GameObject))) as GameObject;
            m_selectMark.transform.parent = transform;
            m_selectMark.transform.localPosition = new Vector3(0, 0, -5);
            SetSize(iconSize.x, iconSize.y);
        }
        else if (val == false && m_selectMark != null)
        {
            m_selectMark.transform.parent = null;
            m_selectMark.transform.localPosition = new Vector3(10000, 0, 0);
            Destroy(m_selectMark);
            m_selectMark = null;
        }
    }

    public void MarkConditionEquip(bool val)
    {
        if (val == true &&
            m_conditionEquipMark == null)
        {
            // The condition mark exists only for an AwakenedSkill; for any other skill the call
            // does nothing and the mark stays null.
            AwakenedSkill skill = m_skill_element as AwakenedSkill;
            if (skill == null)
                return;

            if (bUseObjectPool)
            {
                m_conditionEquipMark = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/ConditionEquipMark");
            }
            else
            {
                m_conditionEquipMark = Instantiate(Game.contents.Load("Prefabs/ConditionEquipMark", typeof(GameObject))) as GameObject;
            }

            m_conditionEquipMark.transform.parent = transform;
            m_conditionEquipMark.transform.localPosition = new Vector3(0, 0, -4);
            SetSize(iconSize.x, iconSize.y);

            SpriteRoot[] spriteList = m_conditionEquipMark.GetComponentsInChildren<SpriteRoot>(true);

            // Picks the child sprite by name: "weapon" for the weapon type, "armor" for
            // ACCESSORY_A, and "accessory" for every other type. Only the sprite with that name
            // stays active.
            String type = String.Empty;
            if (skill.equipment_type == Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON)
                type = "weapon";
            else if (skill.equipment_type == Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A)
                type = "armor";
            else
                type = "accessory";

            foreach (SpriteRoot sprite in spriteList)
            {
                if (sprite.name.CompareTo(type) == 0)
                    sprite.gameObject.SetActive(true);
                else
                    sprite.gameObject.SetActive(false);
            }
        }
        else if (val == false && m_conditionEquipMark != null)
        {
            if (bUseObjectPool)
            {
                // Returned under the same key it was fetched with.
                TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/ConditionEquipMark", m_conditionEquipMark, false);
            }
            else
            {
                m_conditionEquipMark.transform.parent = null;
                m_conditionEquipMark.transform.localPosition = new Vector3(10000, 0, 0);
                Destroy(m_conditionEquipMark);
            }
            
            m_conditionEquipMark = null;
        }
    }

    public void MarkAwaken(bool val)
    {
        if (val == true &&
            m_awakenMark == null)
        {
            if (bUseObjectPool)
            {
                m_awakenMark = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/AwakenMark");
            }
            else
            {
                m_awakenMark = Instantiate(Game.contents.Load("Prefabs/AwakenMark", typeof(GameObject))) as GameObject;
            }
            m_awakenMark.transform.parent = transform;
            m_awakenMark.transform.localPosition = new Vector3(0, 0, -5);
            SetSize(iconSize.x, iconSize.y);

            // The prefab needs "on" and "off" children, or Find returns null and .gameObject
            // throws.
            GameObject awakenOn = m_awakenMark.transform.Find("on").gameObject;
            GameObject awakenOff = m_awakenMark.transform.Find("off").gameObject;

            // The blind state is read only when the mark is created. SetBlind does not update an
            // existing awaken mark, so set the blind state first to get the "off" look.
            AwakenedSkill skill = m_skill_element as AwakenedSkill;
            if (skill != null)
            {
                if (IsBlinded())
                {
                    awakenOn.SetActive(false);
                    awakenOff.SetActive(true);
                }
                else
                {
                    awakenOn.SetActive(true);
                    awakenOff.SetActive(false);
                }
            }
            else
            {
                awakenOn.SetActive(true);
                awakenOff.SetActive(false);
            }
        }
        else if (val == false && m_awakenMark != null)
        {
            if (bUseObjectPool)
            {
                TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/AwakenMark", m_awakenMark, false);
            }
            else
            {
                m_awakenMark.transform.parent = null;
                m_awakenMark.transform.localPosition = new Vector3(10000, 0, 0);
                Destroy(m_awakenMark);
            }
            m_awakenMark = null;
        }
    }


    public void SetLayer(int layer)
    {
        gameObject.layer = layer;

        // The true argument includes inactive children, so hidden marks get the layer as well.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in children)
        {
            t.gameObject.layer = layer;
        }
    }

    public void SetLayer(string layerName)
    {
        // Looks the name up with LayerMask.NameToLayer and gives every child the same result as
        // the int overload would.
        gameObject.layer = LayerMask.NameToLayer(layerName);

        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in children)
        {
            t.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
    }

    public void SetBlind(bool blind)
    {
        // The flag is stored even when no mark changes, and IsBlinded and MarkAwaken read it.
        m_blinded = blind;

        if (m_blinded != false &&
            m_blindMark == null)
        {
            // Taken from the pool even when bUseObjectPool is false; Hide(false) makes the pooled
            // sprite visible.
            m_blindMark = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/HeroBlack");
            m_blindMark.transform.parent = transform;
            m_blindMark.transform.localPosition = new Vector3(0, 0, -3);
            m_blindMark.GetComponent<PackedSprite>().Hide(false);
            SetSize(iconSize.x, iconSize.y);
        }
        else if (m_blinded == false && m_blindMark != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/HeroBlack", m_blindMark, false);
            m_blindMark = null;
        }
    }

    public bool IsBlinded()
    {
        return m_blinded;
    }

    /// <summary>
    /// Reports only whether the awaken mark exists, not any state of the skill.
    /// </summary>
    public bool IsAwakend()
    {
        if (m_awakenMark == null)
            return false;

        return true;
    }

    /// <summary>
    /// The image name of the skill in the skill atlas: an active skill's id, an awakened skill's
    /// effect id, and empty for anything else.
    /// </summary>
    public string IconName
    {
        get
        {
            if (m_skill_element is ActiveSkill)
                return (m_skill_element as ActiveSkill).skillId.ToString();
            if (m_skill_element is AwakenedSkill)
                return (m_skill_element as AwakenedSkill).effectId.ToString();
            return string.Empty;
        }
    }

    /// <summary>
    /// Draws the skill's image at the 132 base size (SetSize scales it) and shows it; with no image
    /// name the sprite stays hidden.
    /// </summary>
    void RefreshSprite()
    {
        if (m_skillSprite == null)
            return;

        string iconName = IconName;
        if (string.IsNullOrEmpty(iconName))
        {
            m_skillSprite.SetActive(false);
            return;
        }

        TPOIconCreater.SetSprite(TPOIconCreater.TPO_TYPE.SKILL, m_skillSprite.transform, iconName, 132, 132);
        m_skillSprite.SetActive(true);
    }

    /// <summary>
    /// True while the select mark is shown.
    /// </summary>
    public bool IsSelected
    {
        get { return m_selectMark != null && m_selectMark.activeSelf; }
    }
}
