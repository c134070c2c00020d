/*
 * Each frame, advances the particle system and its children by the base class's deltaTime through
 * Simulate, without restarting it.
 */
using UnityEngine;

/// <summary>
/// Time.timeScaleに影響を受けないパーティクル
/// </summary>
public sealed class TimeScaleIndependentParticleSystem : TimeScaleIndependentUpdate
{
	
	protected override void Update()
	{
		base.Update();

		particleSystem.Simulate(deltaTime, true, false);
	}
}
