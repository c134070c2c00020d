// Stand-in for SpriteManager 2's Sprite component (not the engine's sprite asset): a sprite set up by pixel rectangle.
public class Sprite : SpriteBase
{
}
