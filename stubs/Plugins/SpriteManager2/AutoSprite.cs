// Stand-in for SpriteManager 2's AutoSprite: a sprite built from source textures.
public class AutoSprite : AutoSpriteBase
{
}
