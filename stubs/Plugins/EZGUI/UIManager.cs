using System.Collections.Generic;
using UnityEngine;

// Stand-in for EZ GUI's UIManager: the scene's one input manager (UIManager.instance). It keeps the
// cameras it hit-tests through, whether input is blocked, the client's ray-priority state and the
// fonts. Input itself reaches controls through their Tap()/OnInput.
public class UIManager : MonoBehaviour
{
	// The client's priority of the current input ray (see UIActionBtn).
	public enum RAY_ACTIVE_STATE
	{
		None,
		Active,
		PassAble,
		Momentary
	}

	public enum FONT_TYPE
	{
		DEFAULT
	}

	// A camera input is hit-tested through, with its layer mask and ray length.
	public class CameraInfo
	{
		public Camera camera;

		public int mask;

		public float rayDepth;
	}

	public static UIManager instance;

	public CameraInfo[] uiCameras = new CameraInfo[0];

	// While true no control receives input.
	public bool blockInput;

	public RAY_ACTIVE_STATE RayActive = RAY_ACTIVE_STATE.None;

	// The font dynamic labels use.
	public Font dynamicFontAsset;

	// Bitmap font definition per font type; the client loads them per language.
	public TextAsset[] defaultFontAssets = new TextAsset[0];

	protected string m_fontLanguage = string.Empty;

	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void AddCamera(Camera cam, int mask, float depth, int index)
	{
		List<CameraInfo> list = new List<CameraInfo>(uiCameras);
		CameraInfo info = new CameraInfo();
		info.camera = cam;
		info.mask = mask;
		info.rayDepth = depth;
		list.Insert(Mathf.Clamp(index, 0, list.Count), info);
		uiCameras = list.ToArray();
	}

	public void RemoveCamera(int index)
	{
		if (index < 0 || index >= uiCameras.Length)
		{
			return;
		}
		List<CameraInfo> list = new List<CameraInfo>(uiCameras);
		list.RemoveAt(index);
		uiCameras = list.ToArray();
	}

	// Whether the last pointer event hit a control; there is no pointer here.
	public bool DidAnyPointerHitUI()
	{
		return false;
	}

	// Selects the fonts of a language (empty: the default ones).
	public void InitFontInfo(string langCode)
	{
		m_fontLanguage = langCode ?? string.Empty;
	}

	public TextAsset GetDefaultFontAsset(FONT_TYPE type)
	{
		int index = (int)type;
		return index < defaultFontAssets.Length ? defaultFontAssets[index] : null;
	}
}
