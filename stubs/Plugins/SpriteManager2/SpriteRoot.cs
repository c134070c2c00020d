using UnityEngine;

// Stand-in for SpriteManager 2's SpriteRoot: the base of every sprite (and of EZ GUI's controls).
// It keeps the values the client sets and reads; nothing is drawn. On Awake it gets the MeshFilter and
// MeshRenderer that a sprite draws with, when its object has none.
public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_CENTER,
		MIDDLE_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
		TEXTURE_OFFSET
	}

	public enum WINDING_ORDER
	{
		CCW,
		CW
	}

	public float width;

	public float height;

	public int drawLayer;

	public bool autoResize = true;

	public Camera renderCamera;

	// Set by SpriteManager.AddSprite when the sprite is drawn through a manager.
	public SpriteManager manager;

	protected bool m_hidden;

	protected bool m_managed;

	protected Color m_color = Color.white;

	protected ANCHOR_METHOD m_anchor = ANCHOR_METHOD.MIDDLE_CENTER;

	protected WINDING_ORDER m_winding = WINDING_ORDER.CW;

	protected Material m_material;

	protected Vector2 m_lowerLeftPixel;

	protected Vector2 m_pixelDimensions;

	protected float m_truncateBottom = 1f;

	protected bool m_started;

	protected bool m_clipped;

	public bool Managed
	{
		get { return m_managed; }
		set
		{
			m_managed = value;
			if (!value && manager != null)
			{
				manager.RemoveSprite(this);
			}
		}
	}

	public Color Color
	{
		get { return m_color; }
		set { SetColor(value); }
	}

	public ANCHOR_METHOD Anchor
	{
		get { return m_anchor; }
		set { m_anchor = value; }
	}

	// Whether Start has run.
	public bool Started
	{
		get { return m_started; }
	}

	// Whether the sprite is cut by a clipping rectangle.
	public bool Clipped
	{
		get { return m_clipped; }
	}

	protected virtual void Awake()
	{
		if (GetComponent<MeshFilter>() == null)
		{
			gameObject.AddComponent<MeshFilter>();
		}
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
	}

	public virtual void Start()
	{
		m_started = true;
	}

	public void Unclip()
	{
		m_clipped = false;
	}

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public virtual void SetColor(Color c)
	{
		m_color = c;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetDrawLayer(int layer)
	{
		drawLayer = layer;
	}

	public void SetMaterial(Material mat)
	{
		m_material = mat;
	}

	public void SetWindingOrder(WINDING_ORDER order)
	{
		m_winding = order;
	}

	public void SetLowerLeftPixel(Vector2 lowerLeft)
	{
		m_lowerLeftPixel = lowerLeft;
	}

	public void SetPixelDimensions(Vector2 size)
	{
		m_pixelDimensions = size;
	}

	// The UVs follow from the pixel rectangle; there is no mesh to write them to.
	public void UpdateUVs()
	{
	}

	// Keeps only the given top fraction (0..1) of the sprite.
	public void TruncateBottom(float pct)
	{
		m_truncateBottom = Mathf.Clamp01(pct);
	}

	public void Untruncate()
	{
		m_truncateBottom = 1f;
	}

	// Copies the sprite settings of another sprite.
	public virtual void Copy(SpriteRoot s)
	{
		if (s == null)
		{
			return;
		}
		width = s.width;
		height = s.height;
		drawLayer = s.drawLayer;
		autoResize = s.autoResize;
		renderCamera = s.renderCamera;
		m_color = s.m_color;
		m_anchor = s.m_anchor;
		m_winding = s.m_winding;
		m_material = s.m_material;
		m_lowerLeftPixel = s.m_lowerLeftPixel;
		m_pixelDimensions = s.m_pixelDimensions;
		m_truncateBottom = s.m_truncateBottom;
		m_hidden = s.m_hidden;
	}
}
