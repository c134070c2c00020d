using UnityEngine;

// Stand-in for the TimeScaleIndependentUpdate script (Unify wiki): a base whose Update measures the
// real time since its last frame in deltaTime, whatever Time.timeScale is.
public class TimeScaleIndependentUpdate : MonoBehaviour
{
	// Real seconds since the previous Update.
	protected float deltaTime;

	protected float previousTimeSinceStartup;

	protected virtual void Awake()
	{
		previousTimeSinceStartup = Time.realtimeSinceStartup;
	}

	protected virtual void Update()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		deltaTime = realtimeSinceStartup - previousTimeSinceStartup;
		previousTimeSinceStartup = realtimeSinceStartup;
		if (deltaTime < 0f)
		{
			deltaTime = 0f;
		}
	}
}
