/*
 * Animates an AudioSource's pitch over time as a pooled EZAnimation. TuneTo or Start gets an
 * instance from EZAnimator, and Initialize computes from, diff and end and registers the instance.
 * DoAnim applies the interpolated pitch on each step, and _end sets the pitch to end. WaitDone and
 * LoopReset rebase these fields when the delay ends and on each repeat.
 */
using UnityEngine;

public class TuneAudio : EZAnimation
{
	protected float from;
	protected AudioSource source;
	protected float diff;
	protected float end;
	
	public TuneAudio ()
	{
		type = ANIM_TYPE.TuneAudio;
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
		// Writing end directly makes the last pitch exact, whatever the final interpolated step
		// gave.
		if (source != null)
			source.pitch = end;
		base._end ();
	}

	protected override void LoopReset ()
	{
		// By mode without restartOnRepeat keeps climbing on each repeat: pitch 1.0 with diff 0.5
		// ends at 1.5, and the next loop goes from 1.5 to 2.0.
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
				from = source.pitch;
				// Once the delay ends, To recomputes diff so the same target is reached from the
				// live pitch, while By keeps its offset and shifts end. FromTo keeps its given
				// start.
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
		// The animation stops itself once its source is null.
		if (source == null)
		{
			_stop ();
			return;
		}
		source.pitch = interpolator (timeElapsed, from, diff, interval);
	}

	public static TuneAudio TuneTo (AudioSource sub, ANIM_MODE mode, float from, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		TuneAudio r = (TuneAudio)EZAnimator.instance.GetAnimation (ANIM_TYPE.TuneAudio);
		r.Initialize (sub, mode, from, to, interpolation, duration, delay, start, finish);
		
		return r;		
	}
	
	public static TuneAudio TuneTo (AudioSource sub, ANIM_MODE mode, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		TuneAudio r = (TuneAudio)EZAnimator.instance.GetAnimation (ANIM_TYPE.TuneAudio);
		r.Initialize (sub, mode, to, interpolation, duration, delay, start, finish);
		
		return r;
	}
	
	public override bool Start (GameObject sub, AnimParams parms)
	{
		if (sub == null)
			return false;
		
		// If the object has no AudioSource, Start returns false and does not initialize.
		source = (AudioSource) sub.GetComponent (typeof (AudioSource));
		
		if (source == null)
			return false;
		
		pingPong = parms.pingPong;
		restartOnRepeat = parms.restartOnRepeat;
		repeatDelay = parms.repeatDelay;
		
		// In FromTo, floatVal and floatVal2 give the start and target. The other modes begin at
		// the current pitch and use floatVal as the target, or as the offset in By mode.
		if (parms.mode == ANIM_MODE.FromTo)
			Initialize (source, parms.mode, parms.floatVal, parms.floatVal2, GetInterpolator (parms.easing), parms.duration, parms.delay, null, parms.transition.OnAnimEnd);
		else
			Initialize (source, parms.mode, source.pitch, parms.floatVal, GetInterpolator (parms.easing), parms.duration, parms.delay, null, parms.transition.OnAnimEnd);
		
		return true;
	}

	public void Initialize (AudioSource sub, ANIM_MODE mode, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		// The given source's current pitch becomes the start value.
		Initialize (sub, mode, sub.pitch, to, interpolation, duration, delay, start, finish);
	}
	
	public void Initialize (AudioSource sub, ANIM_MODE mode, float from, float to, Interpolator interpolation, float duration, float delay, CompletionDelegate start, CompletionDelegate finish)
	{
		this.source = sub;
		this.from = from;
		this.m_mode = mode;
		
		// For example, from 1.0 with to 0.5 gives diff 0.5 and end 1.5 in By, but diff -0.5 and
		// end 0.5 in To or FromTo.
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
		
		// To and By take their start from the live pitch later in WaitDone, so only an undelayed
		// FromTo is set here.
		if ((mode == ANIM_MODE.FromTo) && (delay == 0))
			this.source.pitch = this.from; // force to starting value to avoid flicker
		
		// Every TuneTo and Start path registers through this line, so callers never add the
		// animation themselves.
		EZAnimator.instance.AddAnimation (this);
	}
}
