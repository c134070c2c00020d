using System.Collections;
using UnityEngine;

/// <summary>
/// Plays one battle effect object (a skill's action or hit effect): its particles and animation
/// start with EffectStart and the effect counts as playing until EffectCoroutine ends it.
/// Subclasses (BattleShootingHandler) decide when the effect is over.
/// </summary>
public class BattleEffectHandler : MonoBehaviour
{
    protected bool isPlaying;
    protected bool isHandlerDuration;
    protected bool isEffectDuration;

    public bool IsPlaying
    {
        get { return isPlaying; }
    }

    public bool IsHandlerDuration
    {
        get { return isHandlerDuration; }
    }

    /// <summary>Starts the effect; patternId is the skill effect pattern it shows, target the object it aims at.</summary>
    public virtual void EffectStart(int patternId = 0, GameObject target = null)
    {
        isPlaying = true;
        isHandlerDuration = true;
        isEffectDuration = true;

        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
        {
            particle.Stop();
            particle.Clear();
            particle.Play();
        }
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
        StopAllCoroutines();
        StartCoroutine(EffectCoroutine());
    }

    /// <summary>The effect plays until its particles and animation have stopped.</summary>
    protected virtual IEnumerator EffectCoroutine()
    {
        while (true)
        {
            bool playing = false;
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
            {
                if (particle.isPlaying)
                {
                    playing = true;
                    break;
                }
            }
            Animation anim = GetComponent<Animation>();
            if (anim != null && anim.isPlaying)
            {
                playing = true;
            }
            if (!playing)
            {
                EffectFinish();
                yield break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>Stops the effect in progress, if any, so the next one starts clean.</summary>
    public void ResetEffectExec()
    {
        StopAllCoroutines();
        EffectFinish();
    }

    public virtual void EffectFinish()
    {
        isPlaying = false;
        isHandlerDuration = false;
        isEffectDuration = false;
    }
}
