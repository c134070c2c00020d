/*
 * Each frame, in edit mode too, makes the sibling SpriteRoot's hidden state follow the hide flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public sealed class ManagedSpriteExpand : MonoBehaviour
{
	public bool hide;

	private void Update()
	{
		SpriteRoot component = base.gameObject.GetComponent<SpriteRoot>();
		if (hide != component.IsHidden())
		{
			component.Hide(hide);
		}
	}
}
