using UnityEngine;

// Stand-in for EZ GUI's Rect3D: a rectangle in 3D space given by three corners (top-left,
// bottom-left, top-right), used for clipping.
public struct Rect3D
{
	public Vector3 topLeft;

	public Vector3 bottomLeft;

	public Vector3 topRight;

	public Rect3D(Vector3 tl, Vector3 bl, Vector3 tr)
	{
		topLeft = tl;
		bottomLeft = bl;
		topRight = tr;
	}

	// The rectangle moved by a matrix.
	public static Rect3D Multiply(Rect3D r, Matrix4x4 m)
	{
		return new Rect3D(m.MultiplyPoint3x4(r.topLeft), m.MultiplyPoint3x4(r.bottomLeft), m.MultiplyPoint3x4(r.topRight));
	}

	// The rectangle in the xy plane.
	public Rect ToRect()
	{
		float xMin = Mathf.Min(bottomLeft.x, topRight.x);
		float yMin = Mathf.Min(bottomLeft.y, topLeft.y);
		return new Rect(xMin, yMin, Mathf.Abs(topRight.x - topLeft.x), Mathf.Abs(topLeft.y - bottomLeft.y));
	}
}
