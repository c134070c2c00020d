/*
 * Shows and hides the "Target_Effect" child on battle slot objects. OpenScope collects that child
 * for each of the 9 slot indices of the caster and defender squads into static lists indexed by
 * slot. AddScopingUnit records which slot indices are in scope on each side, and AddScopingSelf
 * turns the renderers of those effects on or off. DoCloseScope hides them; CloseScope hides them
 * and forgets the scope. The lists are static and shared by every instance, while the cache flag
 * belongs to each instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TargettingScope
{
    private const string TARGET_EFFECT_OBJ_NAME = "Target_Effect";

    /// <summary>
    /// While true, AddScopingUnit ignores new units and the current scope set stays fixed;
    /// CloseScope turns it off.
    /// </summary>
    private bool m_cache;

    public TargettingScope()
    {
    }

    private static List<int> gScopedFriends = new List<int>();
    private static List<int> gScopedFoes = new List<int>();

    private static List<GameObject> gEffectsFriend = new List<GameObject>();
    private static List<GameObject> gEffectsFoe = new List<GameObject>();

    private static bool gScopedSelf = false;

    public void OpenScope(BattleSquad casterSquad, BattleSquad defenderSquad)
    {
        // Effects shown under an earlier scope are not hidden here; only CloseScope or
        // DoCloseScope hides them.
        gScopedFriends.Clear();
        gScopedFoes.Clear();
        gEffectsFriend.Clear();
        gEffectsFoe.Clear();
        gScopedSelf = false;

        // Each squad must provide a slot object for all 9 indices; a missing one throws
        // UnityException.
        for (int i = 0; i < (9); i++)
        {
            GameObject go = casterSquad.Function_GameObject(i);
            if (go == null)
            {
                throw new UnityException();
            }

            GameObject effect = go.transform.Find(TARGET_EFFECT_OBJ_NAME).gameObject;
            if (effect == null)
            {
                throw new UnityException();
            }

            gEffectsFriend.Add(effect);
        }

        for (int i = 0; i < (9); i++)
        {
            GameObject go = defenderSquad.Function_GameObject(i);
            if (go == null)
            {
                throw new UnityException();
            }

            GameObject effect = go.transform.Find(TARGET_EFFECT_OBJ_NAME).gameObject;
            if (effect == null)
            {
                throw new UnityException();
            }

            gEffectsFoe.Add(effect);
        }
    }

    public void CacheOn()
    {
        m_cache = true;
    }

    public void CacheOff()
    {
        m_cache = false;
    }

    public void CloseScope()
    {
        // This must run before the lists are cleared, because it uses them to find which effects
        // to hide.
        DoCloseScope();

        CacheOff();

        gScopedFriends.Clear();
        gScopedFoes.Clear();
        gScopedSelf = false;
    }

    public void AddScopingUnit(BattleSquadSlot slot)
    {
        if (m_cache)
        {
            return;
        }

        BattleSquad.TYPE battleSquadType = slot.teamType;
        int slotIndex = slot.GetSquadIndex();
        // The index is later used to index the effect lists, so it has to fall within 0 to 8; a
        // negative value throws here.
        if (slotIndex < 0)
        {
            throw new UnityException();
        }

        // HERO slots index the caster squad's effects and every other team type indexes the
        // defender's. A slot already in scope is not added twice.
        if (battleSquadType == BattleSquad.TYPE.HERO)
        {
            if (gScopedFriends.Contains(slotIndex) == false)
            {
                gScopedFriends.Add(slotIndex);
            }
        }
        else
        {
            if (gScopedFoes.Contains(slotIndex) == false)
            {
                gScopedFoes.Add(slotIndex);
            }
        }
    }

    /// <summary>
    /// The flag applies to every scoped effect on both sides. With friends [0, 4], foes [2] and
    /// true, three renderers are enabled.
    /// </summary>
    public void AddScopingSelf(bool self)
    {
        gScopedSelf = self;

        GameObject go;

        for (int i = 0; i < gScopedFriends.Count; ++i)
        {
            // Relies on OpenScope having filled gEffectsFriend; before that, any scoped index is
            // out of range.
            go = gEffectsFriend[ gScopedFriends[i] ];
            if (go == null)
            {
                throw new UnityException();
            }

            Util.SetObjectRendererEnabled(go, gScopedSelf);
        }

        for (int i = 0; i < gScopedFoes.Count; ++i)
        {
            go = gEffectsFoe[ gScopedFoes[i] ];
            if (go == null)
            {
                throw new UnityException();
            }

            Util.SetObjectRendererEnabled(go, gScopedSelf);
        }
    }

    /// <summary>
    /// Hides the effects but keeps the scoped indices, so a later AddScopingSelf(true) shows the
    /// same set again; CloseScope is the call that clears them.
    /// </summary>
    public void DoCloseScope()
    {
        GameObject go;

        for (int i = 0; i < gScopedFriends.Count; ++i)
        {
            go = gEffectsFriend[ gScopedFriends[i] ];
            if (go == null)
            {
                throw new UnityException();
            }

            Util.SetObjectRendererEnabled(go, false);
        }

        for (int i = 0; i < gScopedFoes.Count; ++i)
        {
            go = gEffectsFoe[ gScopedFoes[i] ];
            if (go == null)
            {
                throw new UnityException();
            }

            Util.SetObjectRendererEnabled(go, false);
        }


        gScopedSelf = false;
    }

}
