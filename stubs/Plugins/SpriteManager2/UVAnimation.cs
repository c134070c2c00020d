// Stand-in for SpriteManager 2's UVAnimation: one frame animation of a sprite.
public class UVAnimation
{
	public enum ANIM_END_ACTION
	{
		Do_Nothing,
		Revert_To_Static,
		Play_Default_Anim,
		Hide,
		Deactivate,
		Destroy
	}

	// How often the animation repeats (-1: until stopped).
	public int loopCycles;

	// What the sprite does when this animation ends.
	public ANIM_END_ACTION onAnimEnd;
}
