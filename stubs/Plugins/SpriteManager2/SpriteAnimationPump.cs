using UnityEngine;

// Stand-in for SpriteManager 2's SpriteAnimationPump: drives sprite animations; the client sets its time scale.
public class SpriteAnimationPump : MonoBehaviour
{
	public static float timeScale = 1f;
}
