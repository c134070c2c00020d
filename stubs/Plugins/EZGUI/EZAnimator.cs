using System;
using System.Collections.Generic;
using UnityEngine;

// Stand-in for EZ GUI's EZAnimator: hands out animations by type and runs them. An added animation
// is run to its end at once (see EZAnimation).
public class EZAnimator : MonoBehaviour
{
	protected static EZAnimator s_instance;

	protected static Dictionary<EZAnimation.ANIM_TYPE, Type> s_animTypes;

	// The scene's animator; made on first use when the scene has none.
	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("EZAnimator").AddComponent<EZAnimator>();
			}
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
	}

	// A new animation of the given type. The classes are found among the loaded EZAnimation
	// subclasses by the type each one gives itself.
	public EZAnimation GetAnimation(EZAnimation.ANIM_TYPE type)
	{
		if (s_animTypes == null)
		{
			s_animTypes = new Dictionary<EZAnimation.ANIM_TYPE, Type>();
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (System.Reflection.ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || t.IsAbstract || !typeof(EZAnimation).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
					{
						continue;
					}
					EZAnimation sample = (EZAnimation)Activator.CreateInstance(t);
					if (!s_animTypes.ContainsKey(sample.type))
					{
						s_animTypes[sample.type] = t;
					}
				}
			}
		}
		Type animClass;
		if (!s_animTypes.TryGetValue(type, out animClass))
		{
			return null;
		}
		return (EZAnimation)Activator.CreateInstance(animClass);
	}

	// Runs the animation to its end at once.
	public void AddAnimation(EZAnimation anim)
	{
		if (anim == null)
		{
			return;
		}
		// An animation that waits on something else (a playing clip) gets a few steps, then is ended.
		for (int i = 0; i < 4 && anim.Step(1000000f); ++i)
		{
		}
		if (anim.Running)
		{
			anim._end();
		}
	}
}
