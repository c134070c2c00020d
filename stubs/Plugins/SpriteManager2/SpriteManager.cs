using System.Collections.Generic;
using UnityEngine;

// Stand-in for SpriteManager 2's SpriteManager: draws many sprites through one mesh. It keeps which
// sprites it holds; nothing is drawn.
public class SpriteManager : MonoBehaviour
{
	protected List<SpriteMesh_Managed> m_sprites = new List<SpriteMesh_Managed>();

	// Takes over the sprite on the given object; null when it has none.
	public SpriteMesh_Managed AddSprite(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		SpriteRoot sprite = go.GetComponent<SpriteRoot>();
		if (sprite == null)
		{
			return null;
		}
		SpriteMesh_Managed mesh = new SpriteMesh_Managed();
		mesh.sprite = sprite;
		mesh.manager = this;
		m_sprites.Add(mesh);
		sprite.manager = this;
		return mesh;
	}

	// Puts every sprite below root on the given draw layer.
	public void ChangeLayer(GameObject root, int layer)
	{
		if (root == null)
		{
			return;
		}
		foreach (SpriteRoot sprite in root.GetComponentsInChildren<SpriteRoot>(true))
		{
			sprite.SetDrawLayer(layer);
		}
	}

	public void RemoveSprite(SpriteRoot sprite)
	{
		if (sprite == null)
		{
			return;
		}
		m_sprites.RemoveAll(m => m.sprite == sprite);
		if (sprite.manager == this)
		{
			sprite.manager = null;
		}
	}
}
