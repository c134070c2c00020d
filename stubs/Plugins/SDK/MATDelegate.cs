// Stand-in for the MobileAppTracker (MAT) SDK's delegate component, which receives the SDK's replies.
// The stand-in SDK sends none.
using UnityEngine;

namespace MATSDK
{
	public class MATDelegate : MonoBehaviour
	{
	}
}
