// Stands in for the Unity engine: the legacy Animation component, its states, clips and events. Nothing is animated here: playing completes at once.
// Clips are art, so on a placeholder (a prefab that isn't written) a clip asked for, by name or as Animation.clip, is made blank.
// A blank clip ends with the event OnCompleted (the call the client's AniEvent receiver takes from its clips), sent to the
// object's scripts, and with its object back at the local position the placeholder was made with (its prefab's pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_states = new List<AnimationState>();
		private AnimationClip m_clip;

		/// <summary>The default clip; on a placeholder a blank one is made when there is none.</summary>
		public AnimationClip clip
		{
			get
			{
				if (m_clip == null && gameObject != null && gameObject.m_placeholder) AddClip(AnimationClip.Blank(string.Empty), string.Empty);
				return m_clip;
			}
			set { m_clip = value; }
		}

		public bool playAutomatically { get; set; } = true;

		public WrapMode wrapMode { get; set; }

		/// <summary>Playing completes at once, so nothing is ever still playing.</summary>
		public bool isPlaying { get { return false; } }

		/// <summary>
		/// The state of a clip, or null when there is none. On a placeholder object (a prefab that isn't
		/// written) the state of a clip asked for is created blank.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = m_states.Find(x => x.name == name);
				if (s == null && gameObject != null && gameObject.m_placeholder)
				{
					AddClip(AnimationClip.Blank(name), name);
					s = m_states.Find(x => x.name == name);
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState(clip, newName));
			if (m_clip == null) m_clip = clip;
		}

		private void RemoveClip(string clipName) { m_states.RemoveAll(x => x.name == clipName); }

		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public bool IsPlaying(string name) { return false; }

		public bool Play() { return clip != null && Play(clip.name, PlayMode.StopSameLayer); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			s.time = s.length;
			if (s.clip != null && s.clip.m_blank) transform.localPosition = transform.m_madePosition;
			// The clip has played to its end by the next frame, so its events are sent then.
			if (s.clip != null && s.clip.m_events.Count > 0)
			{
				AnimationEvent[] events = s.clip.m_events.ToArray();
				Engine.NextFrame(() =>
				{
					if (!this || !gameObject.activeInHierarchy) return;
					foreach (AnimationEvent e in events)
						gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				});
			}
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			Play(animation, mode);
			return this[animation];
		}

		public void Blend(string animation, float targetWeight, float fadeLength) { Play(animation); }

		public void Stop() { }

		public void Stop(string name) { }

		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		/// <summary>True for a state that exists, as the engine's tracked references convert.</summary>
		public static implicit operator bool(AnimationState exists) { return exists != null; }

		internal AnimationState Copy()
		{
			return new AnimationState(clip, name) { enabled = enabled, weight = weight, wrapMode = wrapMode, time = time, speed = speed };
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		internal bool m_blank;

		/// <summary>A blank clip for a placeholder: no curves, and the event OnCompleted at its end.</summary>
		internal static AnimationClip Blank(string name)
		{
			AnimationClip c = new AnimationClip { name = name, m_blank = true };
			c.AddEvent(new AnimationEvent { functionName = "OnCompleted" });
			return c;
		}

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	/// <summary>A call, by method name, that a clip makes on its object when it reaches the time.</summary>
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}
}
