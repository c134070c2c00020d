/*
 * Applies one named frame of a TexturePacker atlas to the Sprite on the same object: it sets the
 * pixel rectangle, refreshes the UVs and sizes the sprite as frame pixels times pixelToUnit. Frame
 * data arrives in two ways. OnValidate parses frameAsset itself, while SetSprite hands over an
 * already parsed TexturePackerObject and refreshes at once. Both paths set isConnected only on
 * success, and MakeTPO is the shared parser that other classes call.
 */
using UnityEngine;

[AddComponentMenu("TexturePacker/TPO SMSprite Connector")]
[RequireComponent(typeof(Sprite))]
[ExecuteInEditMode]
public sealed class TPO_SMSprite_Connector : MonoBehaviour
{
	/// <summary>
	/// Refresh clears it once a frame lookup has been made, whether the lookup hit or missed.
	/// </summary>
	private TexturePackerObject tpo;

	public TextAsset frameAsset;

	public string imageName;

	public Material material;

	/// <summary>
	/// Once true, OnValidate stops re-applying inspector edits; clear it to make the editor path
	/// run again.
	/// </summary>
	public bool isConnected;

	public float pixelToUnit = 1f;

	private void Start()
	{
	}

	private void OnValidate()
	{
		if(!this.isConnected)
		{
			this.RefreshOnEditor();
		}
	}

	private void RefreshOnEditor()
	{
		TextAsset textAsset = this.frameAsset;
		if(null == textAsset)
			return;
		// Any missing input leaves isConnected false, so the next validation tries again.
		if(null == this.imageName)
			return;
		if(null == this.material)
			return;
		Sprite component = base.gameObject.GetComponent<Sprite>();
		if(null == component)
			return;
		string text = new string(textAsset.text.ToCharArray());
		// Same stripping and parsing as MakeTPO, done afresh on every attempt.
		text = text.Replace("\t", string.Empty);
		text = text.Replace("\n", string.Empty);
		text = text.Replace("\\", string.Empty);
		text = text.Replace(" ", string.Empty);
		TexturePackerObject _tpo = new TexturePackerObject();
		JSONObject jSONObject = new JSONObject(text);
		_tpo.SetUp(jSONObject);
		Frame frame = _tpo.getFrame(this.imageName);
		if(null == frame)
			return;
		// Managed sprites skip the renderer and material steps; the other branch makes sure a
		// MeshRenderer with this material exists and turns its shadows off.
		if(component.Managed)
		{
			Camera fieldCam = Game.fieldCam;
			component.renderCamera = fieldCam;
			component.Anchor = SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET;
			component.SetWindingOrder(SpriteRoot.WINDING_ORDER.CW);
			// Frame positions count rows from the top, so the lower-left row is y + h - 1; a frame
			// at y 10 with height 32 gives 41.
			component.SetLowerLeftPixel(new Vector2(frame.frame.position.x, frame.frame.position.y + frame.frame.size.h - 1f));
			component.SetPixelDimensions(new Vector2(frame.frame.size.w, frame.frame.size.h));
			component.UpdateUVs();
			// Size is frame pixels times pixelToUnit, so a 64-pixel-wide frame with pixelToUnit
			// 0.01 comes out 0.64 wide.
			component.SetSize(frame.frame.size.w * this.pixelToUnit, frame.frame.size.h * this.pixelToUnit);
		}
		else
		{
			MeshRenderer meshRenderer = base.gameObject.GetComponent<MeshRenderer>();
			if(!meshRenderer)
			{
				meshRenderer = base.gameObject.AddComponent<MeshRenderer>();
			}
			meshRenderer.sharedMaterial = this.material;
			Camera fieldCam2 = Game.fieldCam;
			component.renderCamera = fieldCam2;
			component.Anchor = SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET;
			component.SetWindingOrder(SpriteRoot.WINDING_ORDER.CW);
			component.SetMaterial(meshRenderer.sharedMaterial);
			component.SetLowerLeftPixel(new Vector2(frame.frame.position.x, frame.frame.position.y + frame.frame.size.h - 1f));
			component.SetPixelDimensions(new Vector2(frame.frame.size.w, frame.frame.size.h));
			component.UpdateUVs();
			component.SetSize(frame.frame.size.w * this.pixelToUnit, frame.frame.size.h * this.pixelToUnit);
			MeshRenderer component2 = component.gameObject.GetComponent<MeshRenderer>();
			component2.castShadows = false;
			component2.receiveShadows = false;
		}
		this.isConnected = true;
	}

	private void Refresh()
	{
		if(null == this.tpo)
			return;
		if(null == this.imageName)
			return;
		if(null == this.material)
			return;
		Sprite component = base.gameObject.GetComponent<Sprite>();
		if(null == component)
			return;
		Frame frame = this.tpo.getFrame(this.imageName);
		if(null == frame)
		{
			// An image name missing from the atlas drops the reference and leaves isConnected
			// unchanged.
			this.tpo = null;
			return;
		}
		if(component.Managed)
		{
			Camera fieldCam = Game.fieldCam;
			component.renderCamera = fieldCam;
			component.Anchor = SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET;
			component.SetWindingOrder(SpriteRoot.WINDING_ORDER.CW);
			component.SetPixelDimensions(new Vector2(frame.frame.size.w, frame.frame.size.h));
			component.SetLowerLeftPixel(new Vector2(frame.frame.position.x, frame.frame.position.y + frame.frame.size.h - 1f));
			component.UpdateUVs();
			component.SetSize(frame.frame.size.w * this.pixelToUnit, frame.frame.size.h * this.pixelToUnit);
		}
		else
		{
			MeshRenderer meshRenderer = base.gameObject.GetComponent<MeshRenderer>();
			if(!meshRenderer)
			{
				meshRenderer = base.gameObject.AddComponent<MeshRenderer>();
			}
			meshRenderer.sharedMaterial = this.material;
			Camera fieldCam2 = Game.fieldCam;
			component.renderCamera = fieldCam2;
			component.Anchor = SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET;
			component.SetWindingOrder(SpriteRoot.WINDING_ORDER.CW);
			component.SetPixelDimensions(new Vector2(frame.frame.size.w, frame.frame.size.h));
			component.SetMaterial(meshRenderer.sharedMaterial);
			component.SetLowerLeftPixel(new Vector2(frame.frame.position.x, frame.frame.position.y + frame.frame.size.h - 1f));
			component.UpdateUVs();
			component.SetSize(frame.frame.size.w * this.pixelToUnit, frame.frame.size.h * this.pixelToUnit);
			MeshRenderer component2 = component.gameObject.GetComponent<MeshRenderer>();
			component2.castShadows = false;
			component2.receiveShadows = false;
		}
		this.isConnected = true;
		// The parsed atlas is not kept after it has been applied.
		this.tpo = null;
	}

	/// <summary>
	/// Stores the inputs and applies them at once, so the atlas must already be parsed, for example
	/// by MakeTPO.
	/// </summary>
	public void SetSprite(TexturePackerObject _tpo, string _imageName, Material _material, float _pixelToUnit = 1f)
	{
		this.tpo = _tpo;
		this.imageName = _imageName;
		this.material = _material;
		this.pixelToUnit = _pixelToUnit;
		this.Refresh();
	}

	public static TexturePackerObject MakeTPO(TextAsset frameAsset)
	{
		// Tabs, newlines, backslashes and spaces are stripped everywhere, inside string values
		// too, so a frame name that contains spaces is stored without them and lookups must use
		// that form.
		string text = new string(frameAsset.text.ToCharArray());
		text = text.Replace("\t", string.Empty);
		text = text.Replace("\n", string.Empty);
		text = text.Replace("\\", string.Empty);
		text = text.Replace(" ", string.Empty);
		TexturePackerObject texturePackerObject = new TexturePackerObject();
		JSONObject json = new JSONObject(text);
		texturePackerObject.SetUp(json);
		return texturePackerObject;
	}
}
