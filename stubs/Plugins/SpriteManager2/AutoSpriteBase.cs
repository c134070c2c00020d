// Stand-in for SpriteManager 2's AutoSpriteBase: a sprite whose frames and animations come from packed atlases.
// An animation that does not repeat forever ends as soon as it is played, doing its onAnimEnd.
public class AutoSpriteBase : SpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];

	protected UVAnimation m_curAnim;

	public void PlayAnim(int index)
	{
		if (index < 0 || index >= animations.Length)
		{
			return;
		}
		m_curAnim = animations[index];
		if (m_curAnim.loopCycles != -1)
		{
			EndAnim();
		}
	}

	public void StopAnim()
	{
		m_curAnim = null;
	}

	protected void EndAnim()
	{
		UVAnimation anim = m_curAnim;
		m_curAnim = null;
		switch (anim.onAnimEnd)
		{
			case UVAnimation.ANIM_END_ACTION.Hide:
				Hide(true);
				break;
			case UVAnimation.ANIM_END_ACTION.Deactivate:
				gameObject.SetActive(false);
				break;
			case UVAnimation.ANIM_END_ACTION.Destroy:
				Destroy(gameObject);
				break;
		}
	}
}
