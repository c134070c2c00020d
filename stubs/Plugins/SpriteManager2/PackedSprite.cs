// Stand-in for SpriteManager 2's PackedSprite: a sprite taken from a packed atlas.
public class PackedSprite : AutoSpriteBase
{
	// Applies the size set directly in width and height.
	public void Final()
	{
		SetSize(width, height);
	}

	// Takes the sprite out of the shared packing so that it is drawn on its own.
	public void CancelPack()
	{
		Managed = false;
	}
}
