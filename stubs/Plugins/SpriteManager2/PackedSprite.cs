// Stand-in for SpriteManager 2's PackedSprite: a sprite taken from a packed atlas.
public class PackedSprite : AutoSpriteBase
{
}
