// Stand-in for EZ GUI's transition: a set of animations a control plays on a state change. The
// animations it starts report their end to it; nothing here waits on that.
public class EZTransition
{
	// Called when one of the transition's animations ends.
	public void OnAnimEnd(EZAnimation anim)
	{
	}
}
