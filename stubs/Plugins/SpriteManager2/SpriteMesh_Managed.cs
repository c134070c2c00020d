// Stand-in for SpriteManager 2's SpriteMesh_Managed: the share of a SpriteManager's mesh that one sprite uses.
public class SpriteMesh_Managed
{
	// The sprite this share belongs to.
	public SpriteRoot sprite;

	// The manager whose mesh holds it.
	public SpriteManager manager;
}
