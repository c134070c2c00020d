using UnityEngine;

/// <summary>
/// The info UI shown over a village unit. It follows the unit (targetObject); addx/addy/addz is where the unit's
/// ui_anchor stood when the UI was made.
/// </summary>
public class FixedSizeUI : MonoBehaviour
{
	public float addx;
	public float addy;
	public float addz;
	public GameObject targetObject;

	/// <summary>
	/// Moves the UI over the unit at position; the UI keeps its own depth in the info layer.
	/// </summary>
	public void UpdateUI(Vector3 position)
	{
		transform.localPosition = new Vector3(position.x + addx, position.y + addy, transform.localPosition.z);
	}
}
