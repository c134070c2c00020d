using UnityEngine;

// Stand-in for EZ GUI's EZAnimation: the base of the animations EZAnimator runs (the client's FadeAudio,
// TuneAudio and RunAnimClip). EZAnimator runs each one to its end as soon as it is added: the wait
// passes, the start delegate is called, the subject is set to its end value and the completion
// delegate is called.
public abstract class EZAnimation
{
	public enum ANIM_TYPE
	{
		AnimClip,
		FadeAudio,
		TuneAudio
	}

	public enum ANIM_MODE
	{
		To,
		By,
		FromTo
	}

	public enum EASING_TYPE
	{
		Linear,
		BackOut
	}

	// Called when an animation starts (after its delay) or ends.
	public delegate void CompletionDelegate(EZAnimation anim);

	// The value at time t of a change from start by delta over duration.
	public delegate float Interpolator(float time, float start, float delta, float duration);

	// The settings of an animation started from a transition.
	public class AnimParams
	{
		public ANIM_MODE mode;

		public float delay;

		public float duration;

		public EASING_TYPE easing;

		public bool pingPong;

		public bool restartOnRepeat;

		public float repeatDelay;

		public float floatVal;

		public float floatVal2;

		public string strVal = string.Empty;

		public EZTransition transition = new EZTransition();
	}

	public ANIM_TYPE type;

	public bool pingPong;

	public bool restartOnRepeat;

	public float repeatDelay;

	protected ANIM_MODE m_mode;

	protected Interpolator interpolator;

	// Seconds the animation runs (interval is the same span, for the interpolator).
	protected float duration;

	protected float interval;

	protected float timeElapsed;

	// The delay the animation was given, and what is left of it.
	protected float m_wait;

	protected float wait;

	protected bool running;

	protected CompletionDelegate completedDelegate;

	protected CompletionDelegate startDelegate;

	public ANIM_MODE Mode
	{
		get { return m_mode; }
	}

	public bool Running
	{
		get { return running; }
	}

	// The object the animation acts on.
	public abstract object GetSubject();

	// Starts the animation on an object from a transition's settings; false when it cannot run there.
	public abstract bool Start(GameObject sub, AnimParams parms);

	// Sets the subject to the animation's value at timeElapsed.
	protected abstract void DoAnim();

	// Resets the animation for its next start.
	protected void StartCommon()
	{
		timeElapsed = 0f;
		interval = duration;
		wait = m_wait;
		running = true;
		if (interpolator == null)
		{
			interpolator = GetInterpolator(EASING_TYPE.Linear);
		}
	}

	// Advances the animation; false once it has ended.
	public virtual bool Step(float timeDelta)
	{
		if (!running)
		{
			return false;
		}
		if (wait > 0f)
		{
			wait -= timeDelta;
			if (wait > 0f)
			{
				return true;
			}
			timeDelta = -wait;
			wait = 0f;
			WaitDone();
		}
		timeElapsed += timeDelta;
		if (timeElapsed >= interval)
		{
			timeElapsed = interval;
			DoAnim();
			if (running)
			{
				_end();
			}
			return false;
		}
		DoAnim();
		return running;
	}

	// Called when the delay has passed.
	protected virtual void WaitDone()
	{
		if (startDelegate != null)
		{
			startDelegate(this);
		}
	}

	// Called before each repeat of a looping animation.
	protected virtual void LoopReset()
	{
	}

	// Ends the animation at its end value and calls the completion delegate.
	public virtual void _end()
	{
		if (!running)
		{
			return;
		}
		running = false;
		if (completedDelegate != null)
		{
			completedDelegate(this);
		}
	}

	// Stops the animation where it is, without completion.
	public void _stop()
	{
		running = false;
	}

	public static Interpolator GetInterpolator(EASING_TYPE easing)
	{
		switch (easing)
		{
			case EASING_TYPE.BackOut:
				return BackOut;
			default:
				return Linear;
		}
	}

	protected static float Linear(float time, float start, float delta, float duration)
	{
		if (duration <= 0f)
		{
			return start + delta;
		}
		return start + delta * (time / duration);
	}

	// Overshoots a little past the end and settles back on it.
	protected static float BackOut(float time, float start, float delta, float duration)
	{
		if (duration <= 0f)
		{
			return start + delta;
		}
		const float s = 1.70158f;
		float t = time / duration - 1f;
		return delta * (t * t * ((s + 1f) * t + s) + 1f) + start;
	}
}
