/*
 * Drives a shooting effect from the Bolt components under this object. AddBullet launches the
 * child Bolt at a given index and records it. The inherited effect coroutine polls the recorded
 * bolts until each reports IsArrived, then clears the playing flags. ClearBullet moves recorded
 * bolts back under this object and resets them. Awake must run before AddBullet or BulletCount,
 * because both read the child array it fills.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class BattleShootingHandler : BattleEffectHandler
{
    private Bolt[] m_ChildBullets;
    private List<Bolt> m_FiredBullets = new List<Bolt>();

    void Awake()
    {
        m_ChildBullets = GetComponentsInChildren<Bolt>();
    }

    public void AddBullet(GameObject go, float duration, float delay, float multipleDelay, bool bMultiple, int animElement, GameObject oriObject)
    {
        // An index at or past the child count is ignored silently, so nothing is fired or
        // recorded.
        if (m_ChildBullets.Length <= animElement)
            return;

        Bolt currentBullet = m_ChildBullets[animElement];
        currentBullet.Leave(go, duration, delay, multipleDelay, bMultiple, animElement ,oriObject);
        // Firing the same index twice records the same Bolt twice, so ClearBullet resets it twice.
        m_FiredBullets.Add(currentBullet);
    }

    public void ClearBullet()
    {
        foreach (Bolt firedBullet in m_FiredBullets)
        {
            if (firedBullet != null)
            {
                // The bolt is put back under this handler before its reset.
                firedBullet.gameObject.transform.parent = this.transform;
                firedBullet.ReturnOrigin();
            }
        }

        m_FiredBullets.Clear();
    }

    protected override IEnumerator EffectCoroutine()
    {
        while (true)
        {
            // With no recorded bullets nothing is found unarrived, so the effect finishes on the
            // first pass.
            bool bAllArrived = true;
            foreach (Bolt firedBullet in m_FiredBullets)
            {
                if (!firedBullet.IsArrived)
                {
                    bAllArrived = false;
                    break;
                }
            }

            if (bAllArrived == false)
            {
                // Polls again after about 0.01 seconds of scaled game time.
                yield return new WaitForSeconds(0.01f);
            }

            else
            {
                EffectFinish();
                yield break;
            }
        }
    }

    public override void EffectFinish()
    {
        // Only the three flags are cleared; fired bolts stay where they are until ClearBullet
        // runs.
        isPlaying = false;
        isHandlerDuration = false;
        isEffectDuration = false;
    }

    public int BulletCount
    {
        get { return m_ChildBullets.Length; }
    }

    #region Distructor
    void OnDestroy()
    {
        StopAllCoroutines();
    }
    #endregion

    public bool IsExistArrivedBullet
    {
        get
        {
            // 탄환이 없다.
            if (m_FiredBullets.Count < 1)
                return false;
            
            // True as soon as any recorded bullet has arrived.
            bool isExist = false;
            foreach (Bolt bullet in m_FiredBullets)
            {
                if (bullet.IsArrived)
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }
    }

}
