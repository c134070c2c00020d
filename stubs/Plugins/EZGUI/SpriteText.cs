using UnityEngine;

// Stand-in for EZ GUI's SpriteText: a text drawn with a bitmap font. It keeps its text, colour,
// layout settings and visibility; widths are measured as if every character were characterSize/2 wide.
// A text made on a placeholder (a prefab that isn't written) wraps at the screen's width.
public class SpriteText : MonoBehaviour
{
	public enum Alignment_Type
	{
		Left,
		Center,
		Right
	}

	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	// Key of the localized text shown here, if any.
	public string localizedTextKey = string.Empty;

	public bool multiline = true;

	// Width beyond which lines wrap (0: no limit).
	public float maxWidth;

	public int drawLayer;

	public Camera renderCamera;

	protected float characterSize = 1f;

	protected float lineSpacing = 1.1f;

	// Whether a text cut at maxWidth ends in "...".
	public bool apend3spot = true;

	protected Color m_color = Color.white;

	protected string m_text = string.Empty;

	protected bool m_hidden;

	protected Alignment_Type m_alignment = Alignment_Type.Left;

	protected Anchor_Pos m_anchor = Anchor_Pos.Upper_Left;

	protected TextAsset m_font;

	protected Material m_fontMaterial;

	protected float m_outlineAlpha = 1f;

	protected float m_characterSpacing = 1f;

	protected bool m_clipped;

	protected bool m_started;

	public string Text
	{
		get { return m_text; }
		set { m_text = value ?? string.Empty; }
	}

	public Color Color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public Anchor_Pos Anchor
	{
		get { return m_anchor; }
		set { m_anchor = value; }
	}

	// Scale of the space each character takes.
	public float CharacterSpacing
	{
		get { return m_characterSpacing; }
		set { m_characterSpacing = value; }
	}

	// The lower right corner of the text relative to its position, from its anchor, widest line and line count.
	public Vector2 BottomRight
	{
		get
		{
			float w = TotalWidth;
			float h = GetDisplayLineCount() * characterSize * lineSpacing;
			float left = 0f;
			float top = 0f;
			switch (m_anchor)
			{
				case Anchor_Pos.Upper_Center:
				case Anchor_Pos.Middle_Center:
				case Anchor_Pos.Lower_Center:
					left = -w * 0.5f;
					break;
				case Anchor_Pos.Upper_Right:
				case Anchor_Pos.Middle_Right:
				case Anchor_Pos.Lower_Right:
					left = -w;
					break;
			}
			switch (m_anchor)
			{
				case Anchor_Pos.Middle_Left:
				case Anchor_Pos.Middle_Center:
				case Anchor_Pos.Middle_Right:
					top = h * 0.5f;
					break;
				case Anchor_Pos.Lower_Left:
				case Anchor_Pos.Lower_Center:
				case Anchor_Pos.Lower_Right:
					top = h;
					break;
			}
			return new Vector2(left + w, top - h);
		}
	}

	// Width of the widest line of the text.
	public float TotalWidth
	{
		get
		{
			float widest = 0f;
			foreach (string line in m_text.Split('\n'))
			{
				widest = Mathf.Max(widest, GetWidth(line));
			}
			return widest;
		}
	}

	// Height of one line.
	public float BaseHeight
	{
		get { return characterSize; }
	}

	public float GetWidth(string str)
	{
		return str == null ? 0f : str.Length * characterSize * 0.5f * m_characterSpacing;
	}

	// Lines the text takes: its line breaks plus the wrapping at maxWidth.
	public int GetDisplayLineCount()
	{
		int count = 0;
		foreach (string line in m_text.Split('\n'))
		{
			int wrapped = 1;
			if (multiline && maxWidth > 0f)
			{
				wrapped = Mathf.Max(1, Mathf.CeilToInt(GetWidth(line) / maxWidth));
			}
			count += wrapped;
		}
		return count;
	}

	protected void Awake()
	{
		if (gameObject.m_placeholder && maxWidth == 0f)
		{
			maxWidth = Screen.width;
		}
	}

	public void Start()
	{
		m_started = true;
	}

	// Shows the text again after the language changed; the client sets the text of the new
	// language itself, so it stays as it is.
	public void ResetLocalizedText()
	{
	}

	// Applies the text colour's alpha to its outline; the outline is not drawn here.
	public void UpdateOutLineColor()
	{
		m_outlineAlpha = m_color.a;
	}

	public void Unclip()
	{
		m_clipped = false;
	}

	public void SetColor(Color c)
	{
		m_color = c;
	}

	// Sets the alpha of the text's outline.
	public void SetOutLineColorA(float a)
	{
		m_outlineAlpha = a;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public void SetLineSpacing(float spacing)
	{
		lineSpacing = spacing;
	}

	public void SetAlignment(Alignment_Type a)
	{
		m_alignment = a;
	}

	public void SetFont(TextAsset font, Material fontMaterial)
	{
		m_font = font;
		m_fontMaterial = fontMaterial;
	}

	public void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void UpdateCamera()
	{
	}
}
