// Stand-in for SpriteManager 2's CSpriteFrame: the source data of one sprite frame (editor tooling).
public class CSpriteFrame
{
}
