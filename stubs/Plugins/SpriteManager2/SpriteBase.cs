// Stand-in for SpriteManager 2's SpriteBase: a sprite that can play UV animations.
public class SpriteBase : SpriteRoot
{
}
