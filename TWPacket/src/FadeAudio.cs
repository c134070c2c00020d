/*
 * Animates an AudioSource's volume over time as a pooled EZAnimation. FadeTo or Start gets an
 * instance from EZAnimator, and Initialize stores from, diff and end and registers the instance.
 * Each step, DoAnim writes the interpolated volume, and _end snaps the volume to end. WaitDone and
 * LoopReset recompute from, diff and end when the delay ends and on each repeat, so these three
 * fields are the state shared by all the calls.
 */
using UnityEngine;

public class FadeAudio : EZAnimation
{
	protected float from;
	protected AudioSource source;
	protected float diff;
	protected float end;
	
	public FadeAudio ()
	{
		type = ANIM_TYPE.FadeAudio;
		pingPong = false;
	}
	
	// explicit so if you have more than one animation on the object,
	// you can apply it to the proper one
	public override object GetSubject ()
	{
		return source;
	}
	
	public override void _end ()
	{
		// Setting end directly makes the final volume exact, wherever the last interpolated step
		// landed.
		if (source != null)
			source.volume = end;
		base._end ();
	}

	protected override void LoopReset ()
	{
		// In By mode without restartOnRepeat, each repeat carries on from the last end by the same
		// offset: from 0.2 with diff 0.1 ends at 0.3, and the next loop runs from 0.3 to 0.4.
		if (Mode == ANIM_MODE.By)
		{
			if (!restartOnRepeat)
			{
				from = end;
				end = from + diff;
			}
		}
	}
	
	protected override void WaitDone ()
	{
		base.WaitDone ();
		// we need to change from so that we
		// animate starting at the first start value
		// rather than the first 'unstarted' value
		if (Mode == ANIM_MODE.To || Mode == ANIM_MODE.By)
		{
			if (source != null)
			{
				from = source.volume;
				// To keeps its target and recomputes diff, while By keeps its offset and moves
				// end. FromTo is skipped, so it keeps its explicit start value.
				if (Mode == ANIM_MODE.To)
					diff = end - from;
				else
					end = from + diff;
			}
		}
	}
	
	/**
	 * Perform animation on the object for current timeElapsed.
	 */
	protected override void DoAnim ()
	{
		// A null source stops the animation instead of being written to.
		if (source == null)
		{
			_stop ();
			return;
		}
		source.volume = interpolator (timeElapsed, from, diff, interval);
	}

	public static FadeAudio FadeTo (AudioSource source, ANIM_MODE mode, float from, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		FadeAudio r = (FadeAudio)EZAnimator.instance.GetAnimation (ANIM_TYPE.FadeAudio);
		r.Initialize (source, mode, from, to, interpolation, duration, delay, start, finish);
		
		return r;		
	}
	
	public static FadeAudio FadeTo (AudioSource source, ANIM_MODE mode, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		FadeAudio r = (FadeAudio)EZAnimator.instance.GetAnimation (ANIM_TYPE.FadeAudio);
		r.Initialize (source, mode, to, interpolation, duration, delay, start, finish);
		
		return r;
	}
	
	public override bool Start (GameObject sub, AnimParams parms)
	{
		if (sub == null)
			return false;
		
		// Without an AudioSource, Start returns false and nothing is initialized or registered.
		source = (AudioSource) sub.GetComponent (typeof (AudioSource));
		
		if (source == null)
			return false;
		
		pingPong = parms.pingPong;
		restartOnRepeat = parms.restartOnRepeat;
		repeatDelay = parms.repeatDelay;
		
		// FromTo takes both endpoints from floatVal and floatVal2. The other modes start at the
		// current volume and read floatVal as the target, or as the offset in By mode.
		if (parms.mode == ANIM_MODE.FromTo)
			Initialize (source, parms.mode, parms.floatVal, parms.floatVal2, GetInterpolator (parms.easing), parms.duration, parms.delay, null, parms.transition.OnAnimEnd);
		else
			Initialize (source, parms.mode, source.volume, parms.floatVal, GetInterpolator (parms.easing), parms.duration, parms.delay, null, parms.transition.OnAnimEnd);
		
		return true;
	}

	public void Initialize (AudioSource source, ANIM_MODE mode, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		// The start value is read from the given source's current volume.
		Initialize (source, mode, source.volume, to, interpolation, duration, delay, start, finish);
	}
	
	public void Initialize (AudioSource source, ANIM_MODE mode, float from, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		this.source = source;
		this.from = from;
		this.m_mode = mode;
		
		// By reads to as an offset, while To and FromTo read it as a target. For example, from 0.5
		// with to 0.3 gives diff 0.3 and end 0.8 in By, but diff -0.2 and end 0.3 otherwise.
		if (mode == ANIM_MODE.By)
			this.diff = to;
		else
			this.diff = to - this.from;
		
		this.end = from + diff;
		
		this.interpolator = interpolation;
		this.duration = duration;
		m_wait = delay;
		
		this.completedDelegate = finish;
		this.startDelegate = start;
		
		StartCommon ();
		
		// To and By get their real start from the live volume in WaitDone, so only a FromTo with
		// no delay is written here.
		if ((mode == ANIM_MODE.FromTo) && (delay == 0))
			this.source.volume = this.from; // force to starting value to avoid flicker
		
		// Because both FadeTo overloads and Start reach this line, every path hands the animation
		// to EZAnimator without any extra call.
		EZAnimator.instance.AddAnimation (this);
	}
}
