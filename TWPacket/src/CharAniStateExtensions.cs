using UnityEngine;

/// <summary>
/// Plays a TPOCharAnimation.CHAR_ANI_STATE on a unit actor's character animation.
/// </summary>
public static class CharAniStateExtensions
{
	/// <summary>
	/// Queues the state's clip on the actor's character animation and returns that animation, whose
	/// wrapMode then applies to the clip just queued.
	/// </summary>
	public static TPOCharAnimation PlayCharAni( this TPOCharAnimation.CHAR_ANI_STATE state, UnitActor actor, QueueMode queueMode, PlayMode playMode )
	{
		return actor.GetCA().PlayQueued( state, queueMode, playMode );
	}
}
