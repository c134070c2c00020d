using UnityEngine;

// Stand-in for EZ GUI's UIProgressBar: keeps its value, from 0 (empty) to 1 (full).
public class UIProgressBar : AutoSpriteBase
{
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
