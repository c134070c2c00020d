/*
 * Sets up and switches a rig of three child cameras: a GUI camera, a field camera and a direction
 * camera with an animated root. Init finds the cameras by child name. It classifies the GUI
 * camera's aspect ratio and derives orthographic sizes and a preview FOV from that class.
 * ConfigureCam then sets up the field camera for UI, village or battle use, and Awake and
 * OnValidate call it after Init. The direction camera can be reparented onto a target object and
 * can play named clips through the root's legacy Animation component, with a coroutine that chains
 * a ready clip into a casting clip.
 */
using System;
using System.Collections;
using UnityEngine;
using GarsaTo;

[ExecuteInEditMode]
[Serializable]
public sealed class CameraConfig : MonoBehaviour
{
	public enum CAMERA_GROUP_CONFIG
	{
		UI_CONFIG,
		VILLAGE_CONFIG,
		BATTLE_CONFIG
	}

	public enum DISPLAY_ASPECT_RATIO_TYPE
	{
		_3X2,
		_4X3,
		_16X9,
		_ETC
	}

	public enum CAMERA_ANI
	{
		ENEMY_MELEE_READY = 0x0,
		ENEMY_MELEE_CASTING,
		ENEMY_RANGE_READY,
		ENEMY_RANGE_CASTING,
		ENEMY_BUFF_READY,
		ENEMY_BUFF_CASTING,
		HERO_MELEE_READY,
		HERO_MELEE_CASTING,
		HERO_RANGE_READY,
		HERO_RANGE_CASTING,
		HERO_BUFF_READY,
		HERO_BUFF_CASTING,
		CAMERA_ANI_MAX
	}

	/// <summary>
	/// Indexed by the integer value of CAMERA_ANI, so the order must match the enum. It holds 12
	/// entries, so CAMERA_ANI_MAX itself is not a valid index.
	/// </summary>
	public static string[] camAniClipName = new string[]
	{
		"DirectCam_enemy_melee_1.ready",
		"DirectCam_enemy_melee_2.casting",
		"DirectCam_enemy_range_1.ready",
		"DirectCam_enemy_range_2.casting",
		"DirectCam_enemy_buff_1.ready",
		"DirectCam_enemy_buff_2.casting",
		"DirectCam_hero_melee_1.ready",
		"DirectCam_hero_melee_2.casting",
		"DirectCam_hero_range_1.ready",
		"DirectCam_hero_range_2.casting",
		"DirectCam_hero_buff_1.ready",
		"DirectCam_hero_buff_2.casting"
	};

	/// <summary>
	/// Same order and length as camAniClipName; GetAnimationClip picks this table when
	/// GameUI.displayType is RATIO_4_3.
	/// </summary>
	public static string[] camAniClipName4X3 = new string[]
	{
		"DirectCam_enemy_melee_1.ready_4x3",
		"DirectCam_enemy_melee_2.casting_4x3",
		"DirectCam_enemy_range_1.ready_4x3",
		"DirectCam_enemy_range_2.casting_4x3",
		"DirectCam_enemy_buff_1.ready_4x3",
		"DirectCam_enemy_buff_2.casting_4x3",
		"DirectCam_hero_melee_1.ready_4x3",
		"DirectCam_hero_melee_2.casting_4x3",
		"DirectCam_hero_range_1.ready_4x3",
		"DirectCam_hero_range_2.casting_4x3",
		"DirectCam_hero_buff_1.ready_4x3",
		"DirectCam_hero_buff_2.casting_4x3"
	};

	private static CameraConfig instance;

	public CameraConfig.CAMERA_GROUP_CONFIG config;

	public CameraConfig.DISPLAY_ASPECT_RATIO_TYPE aspect;

	/// <summary>
	/// Values last applied, kept so OnValidate reconfigures only when the inspector changes config
	/// or aspect.
	/// </summary>
	private CameraConfig.CAMERA_GROUP_CONFIG prev_config;

	private CameraConfig.DISPLAY_ASPECT_RATIO_TYPE prev_aspect;

	private float m_PreviewCamFOV;

	private Camera guiCam;

	private Camera fieldCam;

	private Camera directionCam;

	private GameObject directionCamRootObj;

	/// <summary>
	/// Child lookups are by exact name ("GUI Camera", "Field Camera", "Direction Camera" with a
	/// "Camera" child); a missing child makes Find return null and the .gameObject access throws.
	/// The lookups must come first because SetDisplayType reads guiCam.aspect, and the size and FOV
	/// setters below read the aspect it writes.
	/// </summary>
	private void Init()
	{
		if (this.guiCam == null)
		{
			this.guiCam = base.transform.Find("GUI Camera").gameObject.GetComponent<Camera>();
		}
		if (this.fieldCam == null)
		{
			this.fieldCam = base.transform.Find("Field Camera").gameObject.GetComponent<Camera>();
		}
		if (this.directionCam == null)
		{
			this.directionCamRootObj = base.transform.Find("Direction Camera").gameObject;
			this.directionCam = this.directionCamRootObj.transform.Find("Camera").gameObject.GetComponent<Camera>();
		}
		this.SetDisplayType();
		this.guiCam.clearFlags = CameraClearFlags.Depth;
		this.fieldCam.clearFlags = CameraClearFlags.Color;
		this.fieldCam.nearClipPlane = 0.3f;
		this.fieldCam.backgroundColor = new Color32(0, 0, 0, 0);
		this.fieldCam.rect = new Rect(0f, 0f, 1f, 1f);
		this.fieldCam.depth = 0f;
		this.fieldCam.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		this.directionCam.clearFlags = CameraClearFlags.Color;
		this.directionCam.nearClipPlane = 0.3f;
		this.directionCam.backgroundColor = new Color32(0, 0, 0, 0);
		this.directionCam.rect = new Rect(0f, 0f, 1f, 1f);
		this.directionCam.depth = 0f;
		this.directionCam.orthographic = false;
		this.directionCam.farClipPlane = 5000f;
		// Restricts the direction camera to the single layer named by
		// WTLayerMaskDef.Battle.WorldBG.
		this.directionCam.cullingMask = 1 << LayerMask.NameToLayer(WTLayerMaskDef.Battle.WorldBG);
		this.SetOthographicSize();
		this.SetPreviewFOV();
	}

	/// <summary>
	/// Applies the setup for one group and records it in config last. The direction camera is
	/// always detached and disabled first.
	/// </summary>
	public void ConfigureCam(CameraConfig.CAMERA_GROUP_CONFIG type)
	{
		this.GUICamSetActive(true);
		this.DirectionCamSetActive(false, null);
		switch (type)
		{
		case CameraConfig.CAMERA_GROUP_CONFIG.UI_CONFIG:
			this.FieldCamSetActive(false);
			break;
		case CameraConfig.CAMERA_GROUP_CONFIG.VILLAGE_CONFIG:
			this.FieldCamSetActive(true);
			this.fieldCam.orthographic = true;
			this.fieldCam.farClipPlane = 2000f;
			this.fieldCam.gameObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
			this.fieldCam.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			break;
		case CameraConfig.CAMERA_GROUP_CONFIG.BATTLE_CONFIG:
		{
			this.FieldCamSetActive(true);
			this.fieldCam.orthographic = false;
			this.fieldCam.farClipPlane = 5000f;
			this.fieldCam.gameObject.transform.localPosition = new Vector3(0f, 964f, -6430f);
			this.fieldCam.gameObject.transform.localRotation = Quaternion.Euler(28f, 0f, 0f);
			// With no current dungeon the field camera keeps whatever FOV it already had.
			Dungeon currentDungeon = Battle.Instance.CurrentDungeon;
			if (currentDungeon != null)
			{
				this.SetBattleFOV(currentDungeon.category);
			}
			break;
		}
		}
		this.config = type;
	}

	/// <summary>
	/// ExecuteInEditMode makes this run in the editor as well as in play mode.
	/// </summary>
	private void Awake()
	{
		this.Init();
		this.ConfigureCam(this.config);
		this.prev_config = this.config;
		this.prev_aspect = this.aspect;
	}

	private void OnValidate()
	{
		if (this.prev_config != this.config || this.prev_aspect != this.aspect)
		{
			this.ConfigureCam(this.config);
			this.prev_config = this.config;
			this.prev_aspect = this.aspect;
		}
	}

	/// <summary>
	/// Lazily finds the first CameraConfig in the scene and caches it; returns null if none exists.
	/// </summary>
	public static CameraConfig Instance
	{
		get
		{
			if (CameraConfig.instance == null)
			{
				CameraConfig.instance = UnityEngine.Object.FindObjectOfType<CameraConfig>();
			}
			return CameraConfig.instance;
		}
	}

	/// <summary>
	/// Overwrites any inspector value of aspect. The ratio is scaled by 10 and truncated: 1024x768
	/// gives 1.333 → 13 → _4X3, 960x640 gives 1.5 → 15 → _3X2, and 1920x1080 gives 1.777 → 17 →
	/// _16X9. A 5:3 screen gives 1.666 → 16, which stays _ETC and leaves GameUI.displayType
	/// untouched.
	/// </summary>
	private void SetDisplayType()
	{
		this.aspect = CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._ETC;
		int num = 13;
		int num2 = 15;
		int num3 = 17;
		int num4 = 14;
		int val = (int)(10f * this.guiCam.aspect);
		if (num == val || num4 == val)
		{
			this.aspect = CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3;
			GameUI.displayType = GameUI.DISPLAY_ASPECT_RATIO_TYPE.RATIO_4_3;
		}
		if (num2 == val)
		{
			this.aspect = CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._3X2;
			GameUI.displayType = GameUI.DISPLAY_ASPECT_RATIO_TYPE.RATIO_5_3;
		}
		if (num3 == val)
		{
			this.aspect = CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._16X9;
			GameUI.displayType = GameUI.DISPLAY_ASPECT_RATIO_TYPE.RATIO_16_09;
		}
	}

	/// <summary>
	/// Only _4X3 differs, using 536 instead of 480 for both cameras.
	/// </summary>
	private void SetOthographicSize()
	{
		switch (this.aspect)
		{
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._3X2:
			this.guiCam.orthographicSize = 480f;
			this.fieldCam.orthographicSize = 480f;
			break;
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3:
			this.guiCam.orthographicSize = 536f;
			this.fieldCam.orthographicSize = 536f;
			break;
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._16X9:
			this.guiCam.orthographicSize = 480f;
			this.fieldCam.orthographicSize = 480f;
			break;
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._ETC:
			this.guiCam.orthographicSize = 480f;
			this.fieldCam.orthographicSize = 480f;
			break;
		}
	}

	/// <summary>
	/// Only _4X3 differs, using 17 instead of 15; the value is exposed through PreviewCamFOV.
	/// </summary>
	private void SetPreviewFOV()
	{
		switch (this.aspect)
		{
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._3X2:
			this.m_PreviewCamFOV = 15f;
			break;
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3:
			this.m_PreviewCamFOV = 17f;
			break;
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._16X9:
			this.m_PreviewCamFOV = 15f;
			break;
		case CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._ETC:
			this.m_PreviewCamFOV = 15f;
			break;
		}
	}

	/// <summary>
	/// Each category gets a wider FOV on _4X3 than on other aspects, for example story 19 versus
	/// 17. Unlisted categories use the story values.
	/// </summary>
	private void SetBattleFOV(Dungeon.DUNGEON_CATEGORY category)
	{
		switch (category)
		{
		case Dungeon.DUNGEON_CATEGORY.DC_STORY:
			this.fieldCam.fieldOfView = ((this.aspect != CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3) ? 17f : 19f);
			break;
		case Dungeon.DUNGEON_CATEGORY.DC_GUILDBOSS:
			this.fieldCam.fieldOfView = ((this.aspect != CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3) ? 22f : 26f);
			break;
		case Dungeon.DUNGEON_CATEGORY.DC_ELITE:
			this.fieldCam.fieldOfView = ((this.aspect != CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3) ? 18f : 20f);
			break;
		case Dungeon.DUNGEON_CATEGORY.DC_RAID:
		case Dungeon.DUNGEON_CATEGORY.DC_FIXED_NEW:
		case Dungeon.DUNGEON_CATEGORY.DC_NORMAL_RAID_NEW:
			this.fieldCam.fieldOfView = ((this.aspect != CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3) ? 18f : 20f);
			break;
		default:
			this.fieldCam.fieldOfView = ((this.aspect != CameraConfig.DISPLAY_ASPECT_RATIO_TYPE._4X3) ? 17f : 19f);
			break;
		}
	}

	public Camera FieldCam
	{
		get
		{
			return this.fieldCam;
		}
	}

	public Camera GUICam
	{
		get
		{
			return this.guiCam;
		}
	}

	public Camera DirectionCam
	{
		get
		{
			return this.directionCam;
		}
	}

	/// <summary>
	/// Returns the same camera as FieldCam.
	/// </summary>
	public Camera MapCam
	{
		get
		{
			return this.fieldCam;
		}
	}

	public float PreviewCamFOV
	{
		get
		{
			return this.m_PreviewCamFOV;
		}
	}

	/// <summary>
	/// index must be 0–11, or the array access throws.
	/// </summary>
	private string GetAnimationClip(int index)
	{
		if (GameUI.displayType == GameUI.DISPLAY_ASPECT_RATIO_TYPE.RATIO_4_3)
		{
			return CameraConfig.camAniClipName4X3[index];
		}
		return CameraConfig.camAniClipName[index];
	}

	/// <summary>
	/// Polls every 0.01 s until the ready clip stops playing, then starts the casting clip.
	/// </summary>
	private IEnumerator DirectionCamAnimationProc(CameraConfig.CAMERA_ANI readyIndex, CameraConfig.CAMERA_ANI castingIndex)
	{
		if (this.directionCamRootObj == null)
		{
			throw new UnityException();
		}
		while (this.directionCamRootObj.animation.IsPlaying(this.GetAnimationClip((int)readyIndex)))
		{
			yield return new WaitForSeconds(0.01f);
		}
		bool isPlay = this.directionCamRootObj.animation.Play(this.GetAnimationClip((int)castingIndex));
		yield break;
	}

	/// <summary>
	/// The ready clip is started before the coroutine because StartCoroutine runs the routine up to
	/// its first yield at once. If the order were swapped, IsPlaying would be false and the casting
	/// clip would start immediately.
	/// </summary>
	public void DirectionCamAnimationPlay(CameraConfig.CAMERA_ANI readyIndex, CameraConfig.CAMERA_ANI castingIndex)
	{
		if (this.directionCamRootObj == null)
		{
			throw new UnityException();
		}
		bool isPlay = this.directionCamRootObj.animation.Play(this.GetAnimationClip((int)readyIndex));
		Coroutine routine = base.StartCoroutine(this.DirectionCamAnimationProc(readyIndex, castingIndex));
	}

	public void DirectionCamAnimationPlay(CameraConfig.CAMERA_ANI inndex)
	{
		if (this.directionCamRootObj == null)
		{
			throw new UnityException();
		}
		bool isPlay = this.directionCamRootObj.animation.Play(this.GetAnimationClip((int)inndex));
	}

	public void DirectionCamAnimationPlay(string aniName)
	{
		if (this.directionCamRootObj == null)
		{
			throw new UnityException();
		}
		bool isPlay = this.directionCamRootObj.animation.Play(aniName);
	}

	/// <summary>
	/// Stops every clip on the root's Animation component, not just one.
	/// </summary>
	public void DirectionCamAnimationStop()
	{
		if (this.directionCamRootObj == null)
		{
			throw new UnityException();
		}
		this.directionCamRootObj.animation.Stop();
	}

	/// <summary>
	/// When bActive is true, obj must be non-null because its transform is dereferenced. The rig is
	/// moved onto obj's origin and takes the field camera's current FOV. Deactivating reparents the
	/// root back under this object without resetting its local position.
	/// </summary>
	public void DirectionCamSetActive(bool bActive, GameObject obj = null)
	{
		if (this.directionCamRootObj != null)
		{
			this.directionCam.enabled = bActive;
			if (bActive)
			{
				this.directionCamRootObj.transform.parent = obj.transform;
				this.directionCamRootObj.transform.localPosition = Vector3.zero;
				this.directionCamRootObj.transform.localScale = Vector3.one;
				this.directionCam.fieldOfView = this.fieldCam.fieldOfView;
			}
			else
			{
				this.directionCamRootObj.transform.parent = base.transform;
			}
		}
	}

	public void FieldCamSetActive(bool bActive)
	{
		if (this.fieldCam != null)
		{
			this.fieldCam.enabled = bActive;
		}
	}

	private void GUICamSetActive(bool bActive)
	{
		if (this.fieldCam != null)
		{
			this.fieldCam.enabled = bActive;
		}
	}
}
