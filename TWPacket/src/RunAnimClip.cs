using UnityEngine;

/// <summary>
/// Plays or blends an animation clip on an object after an optional delay, and reports completion
/// once the clip has stopped playing.
/// </summary>
public class RunAnimClip : EZAnimation
{
	protected GameObject sub;
	protected string clipName;
	protected bool play = false;
	protected float blendTime;
	protected bool useFade = true;
	
	public RunAnimClip ()
	{
		type = ANIM_TYPE.AnimClip;
		pingPong = false;
	}
	
	// explicit so if you have more than one animation on the object,
	// you can apply it to the proper one
	public override object GetSubject ()
	{
		return sub;
	}
	
	/**
	 * Step the animation's time if delay has elapsed
	 * returns true if still animating
	 */
	public override bool Step (float timeDelta)
	{
		// wait for delay to pass before we start
		if (wait > 0)
		{
			wait -= timeDelta;
			if (wait < 0)
			{
				// fix the timeDelta for the amount we are too late
				timeDelta -= timeDelta + wait; // timeDelta + -wait
			}
			else
				return true;
		}
		
		// The first step after the delay only starts the clip and returns true, so completion is
		// checked no earlier than the next step.
		if (!play)
		{
			// first time here only
			if (duration == 0 && blendTime == 0)
			{
				sub.animation.Play (clipName);
			}
			else
			{
				sub.animation.Blend (clipName, blendTime, duration);
			}
			play = true;
			return true;
		}
		else
		{
			if (sub.animation.IsPlaying (clipName))
			return true;
		}
		
		// Reached once the clip is no longer playing. Returning false tells the animator this
		// animation is finished.
		_end ();
		return false;
	}
	
	protected override void DoAnim ()
	{
	}

	public static RunAnimClip RunAnim (GameObject objectToAnimate, string clip, float blend, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		RunAnimClip r = (RunAnimClip)EZAnimator.instance.GetAnimation (ANIM_TYPE.AnimClip);
		r.Initialize (objectToAnimate, clip, blend, duration, delay, start, finish);
		
		return r;		
	}
	
	public override bool Start (GameObject sub, AnimParams parms)
	{
		if (sub == null)
			return false;
		
		if (sub.animation == null)
			return false;
				
		pingPong = parms.pingPong;
		restartOnRepeat = parms.restartOnRepeat;
		repeatDelay = parms.repeatDelay;
		
		Initialize (sub, parms.strVal, parms.floatVal, parms.duration, parms.delay, null, parms.transition.OnAnimEnd);
		
		return true;
	}
		

	public void Initialize (GameObject objectToAnimate, string clip, float blend, float clipDuration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		// Returns without registering when the object or its Animation component is missing, so
		// this animation never steps.
		if (objectToAnimate == null)
			return;
		
		if (objectToAnimate.animation == null)
			return;
						
		// Cleared so the clip is started again even if this instance has run before.
		play = false;
		sub = objectToAnimate;
		clipName = clip;
		blendTime = blend;
		
		duration = clipDuration;
		m_wait = delay;
		completedDelegate = finish;
		startDelegate = start;
		
		StartCommon ();
		EZAnimator.instance.AddAnimation (this);
	}
}
