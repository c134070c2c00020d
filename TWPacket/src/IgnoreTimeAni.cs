using UnityEngine;

/// <summary>
/// Lets a clip of this object's Animation play in real time, whatever Time.timeScale is (banners and toasts
/// shown while a battle runs fast or is paused).
/// </summary>
public class IgnoreTimeAni : MonoBehaviour
{
	public void SetAniSpeedByName(string clipName)
	{
		Animation ani = GetComponent<Animation>();
		if (ani == null || ani[clipName] == null)
			return;

		// At a time scale of 0 the clip cannot be sped up to real time, so it keeps its own speed.
		ani[clipName].speed = Time.timeScale > 0f ? 1f / Time.timeScale : 1f;
	}
}
