using System;
using UnityEngine;

// Stand-in for the CameraFade script that comes with iTween's examples: fades the screen to or from
// a colour. Like the tweens here it ends at once: the screen is at its end colour and the callback
// is called.
public class CameraFade : MonoBehaviour
{
	// The colour over the screen now (alpha 0: none).
	public static Color currentColor = new Color(0f, 0f, 0f, 0f);

	// Fades from (isFadeIn) or to the given colour over fadeDuration after fadeDelay, then calls onFadeFinish.
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFadeFinish)
	{
		StartAlphaFade(newScreenOverlayColor, isFadeIn, fadeDuration, fadeDelay, onFadeFinish, false);
	}

	// With destroyAfterFinish the overlay is taken away once the fade has ended.
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFadeFinish, bool destroyAfterFinish)
	{
		Color end = newScreenOverlayColor;
		if (isFadeIn)
		{
			end.a = 0f;
		}
		currentColor = destroyAfterFinish ? new Color(0f, 0f, 0f, 0f) : end;
		if (onFadeFinish != null)
		{
			onFadeFinish();
		}
	}
}
