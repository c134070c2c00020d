/*
 * Drives a legacy Animation state by hand, using the deltaTime of its base class. Play resets a
 * state to its start and arms it. Each Update advances the elapsed time and sets normalizedTime
 * from it. When the state's length is reached, a looping state restarts and any other state calls
 * its completion handler once. With playOnStart set, Start plays the named state.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
/// <summary>
/// Time.timeScaleに影響を受けないAnimation
/// </summary>
public sealed class TimeScaleIndependentAnimation : TimeScaleIndependentUpdate
{
	public bool	playOnStart;
	public string	playOnStartStateName;

	AnimationState	currentState = null;
	System.Action	currentCompletionHandler = null;
	float		elapsedTime;
	bool		playing = false;
	
	void Start()
	{
		if (playOnStart)
			Play(playOnStartStateName) ;
	}

	protected override void Update()
	{
		base.Update();

		if (playing == true) {
			elapsedTime += deltaTime;
			// For example, a 2-second state after 0.5 seconds has normalizedTime 0.25.
			currentState.normalizedTime = elapsedTime/currentState.length;
			if (elapsedTime >= currentState.length) {
				playing = false;
				if (currentState.wrapMode == WrapMode.Loop) {
					// Restarting through Play passes no handler, so a looping state never calls
					// one.
					Play(currentState.name);
				}
				else if (currentCompletionHandler != null) {
					currentCompletionHandler();
				}
			}
		}
	}
	
	/// <summary>
	/// stateName must name a state of the Animation component. Any earlier handler is replaced, not
	/// called.
	/// </summary>
	public void Play(string stateName, System.Action completionHandler=null)
	{
		elapsedTime = 0.0f;
		currentState = animation[stateName];
		currentState.normalizedTime = 0.0f; 
		currentState.enabled		= true;
		currentState.weight			= 1.0f; 
		currentCompletionHandler = completionHandler;
		playing = true ;
	}
}
