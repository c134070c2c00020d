using UnityEngine;

/// <summary>
/// A unit-fragment tile of FragmentUIItemList.
/// </summary>
public sealed class FragmentUIItem : MonoBehaviour
{
}
