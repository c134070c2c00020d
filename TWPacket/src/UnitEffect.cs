/*
 * Attaches up to three aura effects, one for the body and two for weapons, to a unit's transform
 * hierarchy and controls their layer, offset, particle size and visibility. Set loads each aura
 * prefab named by its id, instantiates it and looks for its anchor under this transform. An aura
 * whose anchor is missing is destroyed, and SetPosition then parents each remaining aura to its
 * anchor. Auras start hidden after Set; SetAuraShow or the HideAura properties switch them on.
 * SetEffect applies layer, flip offset and particle scale in that order, and each step skips slots
 * that hold no aura.
 */
using UnityEngine;

public class UnitEffect : MonoBehaviour {

    /// <summary>
    /// Length of the offset SetDirection puts each aura at along its anchor's local y axis; the
    /// sign follows the flip type.
    /// </summary>
    private const float directionDepth = 3.0f;

    /// <summary>
    /// Anchor transforms found under this object; each is null when its aura has no anchor.
    /// </summary>
    private Transform auraBodyObjectTrans;
    private Transform auraWeapon1ObjectTrans;
    private Transform auraWeapon2ObjectTrans;

    /// <summary>
    /// Instantiated aura objects, one per slot; null when the id is 0, the prefab did not load or
    /// the anchor was not found.
    /// </summary>
    private GameObject auraBodyObject;
    private GameObject auraWeapon1Object;
    private GameObject auraWeapon2Object;

    public void Set(HeroMetaInfo metaInfo)
    {
        //몸체 오라
        if(metaInfo.body_id != 0)
        {
            //인스턴스화
            GameObject prefab = Game.contents.LoadExcepted("Prefabs/HeroEffect/", metaInfo.body_id.ToString(), typeof(GameObject)) as GameObject;
            // A prefab that does not load leaves this slot's fields as they were.
            if(prefab)
            {
                auraBodyObject = Object.Instantiate(prefab) as GameObject;

                //붙여질 트랜스폼 찾기. 없는 경로이면 오라 파괴
                string[] strArray = metaInfo.body_anchor.Split('/');
                // Drops the first two parts of the anchor path and searches for the rest under
                // this transform: "A/B/C/D" gives a start of 1 + 1 + 2 = 4, so "C/D". The anchor
                // needs at least three '/'-separated parts, or the index or Substring throws.
                string bodyPathRangeString = metaInfo.body_anchor.Substring(strArray[0].Length 
                                                                  + strArray[1].Length + 2);
                var findedTrans = transform.Find(bodyPathRangeString);
                if(findedTrans)
                {
                    auraBodyObjectTrans = findedTrans;
                    // The new aura is switched off at once and stays hidden until it is shown.
                    HideAuraBody = true;
                }
                else
                {
                    // The instance is destroyed and both fields are cleared, so every later method
                    // skips this slot.
                    if(auraBodyObject)
                    {
                        Object.Destroy(auraBodyObject);
                    }
                    auraBodyObject = null;
                    auraBodyObjectTrans = null;
                }
            }
        }

        //무기1 오라
        if(metaInfo.weapon_1_id != 0)
        {
            //인스턴스화
            GameObject prefab = Game.contents.LoadExcepted("Prefabs/HeroEffect/", metaInfo.weapon_1_id.ToString(), typeof(GameObject)) as GameObject;
            if(prefab)
            {
                auraWeapon1Object = Object.Instantiate(prefab) as GameObject;

                //붙여질 트랜스폼 찾기. 없는 경로이면 오라 파괴
                string[] strArray = metaInfo.weapon_1_anchor.Split('/');
                string weapon1PathRangeString = metaInfo.weapon_1_anchor.Substring(strArray[0].Length
                                                                    + strArray[1].Length + 2);
                var findedTrans = transform.Find(weapon1PathRangeString);
                if(findedTrans)
                {
                    auraWeapon1ObjectTrans = findedTrans;
                    // This setter covers both weapon slots, so an existing weapon 2 aura is hidden
                    // here too; weapon 2's own block hides its new aura again once it is created.
                    HideAuraWeapon = true;
                }
                else
                {
                    if(auraWeapon1Object)
                    {
                        Object.Destroy(auraWeapon1Object);
                    }
                    auraWeapon1Object = null;
                    auraWeapon1ObjectTrans = null;
                }
            }
        }

        //무기2 오라
        if(metaInfo.weapon_2_id != 0)
        {
            //인스턴스화
            GameObject prefab = Game.contents.LoadExcepted("Prefabs/HeroEffect/", metaInfo.weapon_2_id.ToString(), typeof(GameObject)) as GameObject;
            if(prefab)
            {
                auraWeapon2Object = Object.Instantiate(prefab) as GameObject;

                //붙여질 트랜스폼 찾기. 없는 경로이면 오라 파괴
                string[] strArray = metaInfo.weapon_2_anchor.Split('/');
                string weapon2PathRangeString = metaInfo.weapon_2_anchor.Substring(strArray[0].Length
                                                                    + strArray[1].Length + 2);
                var findedTrans = transform.Find(weapon2PathRangeString);
                if(findedTrans)
                {
                    auraWeapon2ObjectTrans = findedTrans;
                    HideAuraWeapon = true;
                }
                else
                {
                    if(auraWeapon2Object)
                    {
                        Object.Destroy(auraWeapon2Object);
                    }
                    auraWeapon2Object = null;
                    auraWeapon2ObjectTrans = null;
                }
            }
        }

        // Parenting happens only after all three slots are resolved; a slot without both an object
        // and an anchor is skipped.
        SetPosition();
    }

    /// <summary>
    /// Puts each aura at (0, 1, 0) on its anchor with no rotation and unit scale; parent is set
    /// first, so these local values are relative to the anchor.
    /// </summary>
    private void SetPosition()
    {
        if(auraBodyObject != null)
        {
            if(auraBodyObjectTrans != null)
            {
                auraBodyObject.transform.parent = auraBodyObjectTrans;
                auraBodyObject.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
                auraBodyObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                auraBodyObject.transform.localScale = Vector3.one;
            }
        }

        if(auraWeapon1Object != null)
        {
            if(auraWeapon1ObjectTrans != null)
            {
                auraWeapon1Object.transform.parent = auraWeapon1ObjectTrans;
                auraWeapon1Object.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
                auraWeapon1Object.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                auraWeapon1Object.transform.localScale = Vector3.one;
            }
        }

        if(auraWeapon2Object != null)
        {
            if(auraWeapon2ObjectTrans != null)
            {
                auraWeapon2Object.transform.parent = auraWeapon2ObjectTrans;
                auraWeapon2Object.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
                auraWeapon2Object.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                auraWeapon2Object.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// SetMagnification scales the particle systems of every aura, whether shown or hidden at
    /// call time.
    /// </summary>
    public void SetEffect(int layer, TPOCharAnimation.FLIP_TYPE flipType, float magnification)
    {
        SetLayer(layer);
        // Runs after SetLayer and before scaling, and replaces the offset that SetPosition gave.
        SetDirection(flipType);
        SetMagnification(magnification);
    }

    public void SetLayer(int layer)
    {
        if(auraBodyObject != null)
        {
            // includeInactive is true and the result includes the aura's root, so hidden auras and
            // every child move to the layer too.
            Transform[] array = auraBodyObject.transform.GetComponentsInChildren<Transform>(true);
            foreach(var t in array)
            {
                if(t != null)
                    t.gameObject.layer = layer;
            }
        }

        if(auraWeapon1Object != null)
        {
            Transform[] array = auraWeapon1Object.transform.GetComponentsInChildren<Transform>(true);
            foreach(var t in array)
            {
                if(t != null)
                    t.gameObject.layer = layer;
            }
        }

        if(auraWeapon2Object != null)
        {
            Transform[] array = auraWeapon2Object.transform.GetComponentsInChildren<Transform>(true);
            foreach(var t in array)
            {
                if(t != null)
                    t.gameObject.layer = layer;
            }
        }
    }

    public void SetDirection(TPOCharAnimation.FLIP_TYPE flipType)
    {
        // NONE gives (0, 3, 0) and every other flip type gives (0, -3, 0); the value is named z
        // but goes into the y component.
        float z = flipType == TPOCharAnimation.FLIP_TYPE.NONE ? directionDepth : -directionDepth;
        Vector3 position = new Vector3(0.0f, z, 0.0f);

        if(auraBodyObject != null)
        {
            auraBodyObject.transform.localPosition = position;
        }
        if(auraWeapon1Object != null)
        {
            auraWeapon1Object.transform.localPosition = position;
        }
        if(auraWeapon2Object != null)
        {
            auraWeapon2Object.transform.localPosition = position;
        }
    }

    public void SetMagnification(float ma)
    {
        if(auraBodyObject != null)
        {
            // includeInactive is true, so particle systems under a deactivated aura are also
            // scaled.
            ParticleSystem[] array = auraBodyObject.transform.GetComponentsInChildren<ParticleSystem>(true);
            foreach(var t in array)
            {
                if(t != null)
                {
                    // Multiplies the current values, so repeated calls add up: a start size of 0.5
                    // scaled by 2 twice becomes 2.0, and start speed grows the same way.
                    t.startSize = t.startSize * ma;
                    t.startSpeed = t.startSpeed * ma;
                }
            }
        }
        if(auraWeapon1Object != null)
        {
            ParticleSystem[] array = auraWeapon1Object.transform.GetComponentsInChildren<ParticleSystem>(true);
            foreach(var t in array)
            {
                if(t != null)
                {
                    t.startSize = t.startSize * ma;
                    t.startSpeed = t.startSpeed * ma;
                }
            }
        }
        if(auraWeapon2Object != null)
        {
            ParticleSystem[] array = auraWeapon2Object.transform.GetComponentsInChildren<ParticleSystem>(true);
            foreach(var t in array)
            {
                if(t != null)
                {
                    t.startSize = t.startSize * ma;
                    t.startSpeed = t.startSpeed * ma;
                }
            }
        }
    }

    /// <summary>
    /// true shows an aura; the weapon flag applies to both weapon slots at once.
    /// </summary>
    public void SetAuraShow(bool bBody, bool bWeapon)
    {
        HideAuraBody = !bBody;
        HideAuraWeapon = !bWeapon;
    }

    /// <summary>
    /// Write-only: true deactivates the body aura and false activates it; nothing happens when
    /// there is no body aura.
    /// </summary>
    public bool HideAuraBody
    {
        set
        {
            if(auraBodyObject != null)
            {
                auraBodyObject.SetActive(!value);
            }
        }
    }

    /// <summary>
    /// Write-only and shared by both weapon slots; a slot with no aura is skipped.
    /// </summary>
    public bool HideAuraWeapon
    {
        set
        {
            if(auraWeapon1Object != null)
            {
                auraWeapon1Object.SetActive(!value);
            }

            if(auraWeapon2Object != null)
            {
                auraWeapon2Object.SetActive(!value);
            }
        }
    }

    private void PlayEffect(GameObject obj)
    {
        // Without includeInactive only particle systems active in the hierarchy restart; those
        // under a hidden aura are left as they are.
        ParticleSystem[] array = obj.transform.GetComponentsInChildren<ParticleSystem>();
        foreach(var t in array)
        {
            if(t != null)
            {
                //돌떄는 다시 초기 상태로
                t.Stop();
                t.Clear();
                t.Play();
            }
        }
    }
}
