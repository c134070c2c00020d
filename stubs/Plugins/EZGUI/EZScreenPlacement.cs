using UnityEngine;

// Stand-in for EZ GUI's EZScreenPlacement: places an object relative to the screen edges as seen by a
// camera. It keeps its settings; with no screen, placing leaves the object where it is.
public class EZScreenPlacement : MonoBehaviour
{
	public enum HORIZONTAL_ALIGN
	{
		NONE,
		SCREEN_LEFT,
		SCREEN_RIGHT,
		SCREEN_CENTER,
		OBJECT
	}

	public enum VERTICAL_ALIGN
	{
		NONE,
		SCREEN_TOP,
		SCREEN_BOTTOM,
		SCREEN_CENTER,
		OBJECT
	}

	// What the object is placed relative to.
	public class RelativeTo
	{
		public HORIZONTAL_ALIGN horizontal = HORIZONTAL_ALIGN.SCREEN_LEFT;

		public VERTICAL_ALIGN vertical = VERTICAL_ALIGN.SCREEN_TOP;
	}

	public RelativeTo relativeTo = new RelativeTo();

	// Leave the object's z alone when placing it.
	public bool ignoreZ;

	protected Camera m_renderCamera;

	public Camera RenderCamera
	{
		get { return m_renderCamera; }
		set { m_renderCamera = value; }
	}

	public void SetCamera()
	{
		SetCamera(m_renderCamera);
	}

	public void SetCamera(Camera c)
	{
		m_renderCamera = c;
		PositionOnScreen();
	}

	public void PositionOnScreen()
	{
	}

	// Places this object and then every placement below it.
	public void PositionOnScreenRecursively()
	{
		foreach (EZScreenPlacement p in GetComponentsInChildren<EZScreenPlacement>(true))
		{
			p.PositionOnScreen();
		}
	}
}
