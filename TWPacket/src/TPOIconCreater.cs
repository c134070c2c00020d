/*
 * Keeps a static per-type registry of parsed TexturePacker frame data and materials, and uses it
 * to turn transforms into sized icon sprites. CachePool must register a TPO_TYPE before any Create
 * or SetSprite for it, because those return false or null for unregistered types. The Create
 * overloads find or add the Sprite and TPO_SMSprite_Connector components, or build a new child
 * object, and then hand off to the core SetSprite, which picks the frame and applies size and
 * camera. The animation overloads then add clips to an Animation, and InitPool empties the
 * registry.
 */
using System.Collections.Generic;
using UnityEngine;

public class TPOIconCreater
{
	/// <summary>
	/// Registry keys; each value has at most one cached entry in m_tpoDic.
	/// </summary>
	public enum TPO_TYPE
	{
		TPO_EVENT_STATUS,
		TPO_EVENT_STORY,
		TPO_GIACHA_IMAGE,
		TPO_APRIL_IMAGE,
		TPO_GIACHA_HERO,
		TPO_GIACHA_ALBUM,
		TPO_RANKING_PANEL,
		TPO_QUEST_BOSS,
		TPO_COMMON_ICON,
		TPO_ICON_BG_PARTS,
		// The pools ContentsManager registers with CachePool at start.
		ACHIEVEMENT,
		BUFF,
		EQUIP_ITEM,
		HERO,
		EMBLEM,
		JEWEL,
		RANGE,
		SKILL,
		SUMMON,
		SHOP,
		BOOSTER,
		TPO_EXTENTION_IMAGE_00
	}

	/// <summary>
	/// Numbered 1 to 4, WHITE=1 through ORANGE=4; the glow method's switch handles only these four
	/// values.
	/// </summary>
	public enum GLOW_TYPE
	{
		WHITE = 1,
		GREEN,
		BLUE,
		ORANGE
	}

	/// <summary>
	/// One loaded atlas: its parsed frame data and its material, both fetched by mgName through
	/// LoadExcepted.
	/// </summary>
	public class TPOInfo
	{
		public bool initialized;

		public TexturePackerObject tpo;

		public Material material;

		/// <summary>
		/// initialized ends true only when the frame text asset, the parsed TexturePackerObject and
		/// the material are all non-null; parsing is skipped when the text asset is missing.
		/// </summary>
		public TPOInfo(string mgName)
		{
			this.initialized = false;
			TextAsset textAsset = Game.contents.LoadExcepted(mgName, "frame", typeof(TextAsset)) as TextAsset;
			if(null != textAsset)
			{
				this.tpo = TPO_SMSprite_Connector.MakeTPO(textAsset);
			}
			this.material = (Game.contents.LoadExcepted(mgName, "material", typeof(Material)) as Material);
			if (null == textAsset || null == this.tpo || null == this.material)
			{
				this.initialized = false;
			}
			else
			{
				this.initialized = true;
			}
		}
	}

	/// <summary>
	/// Shared by every caller. Only entries whose TPOInfo initialized are ever added, so a stored
	/// entry is always usable.
	/// </summary>
	private static Dictionary<TPOIconCreater.TPO_TYPE, TPOIconCreater.TPOInfo> m_tpoDic = new Dictionary<TPOIconCreater.TPO_TYPE, TPOIconCreater.TPOInfo>();

	/// <summary>
	/// TPOIconCreatorにアセット名を登録
	/// LoadExceptedを使うため、AssetBundleに入ってないといけない
	/// </summary>
	public static void CachePool(TPOIconCreater.TPO_TYPE type, string mgName)
	{
		// The first registration for a type wins, and a later call with another mgName is ignored
		// until InitPool clears the entry.
		if(TPOIconCreater.m_tpoDic.ContainsKey(type))
			return;
		TPOIconCreater.TPOInfo infoData = new TPOIconCreater.TPOInfo(mgName);
		// A failed load is not stored, so calling CachePool again for the same type retries the
		// load.
		if(!infoData.initialized)
			return;
		TPOIconCreater.m_tpoDic.Add(type, infoData);
	}
	/// <summary>
	/// TPOIconCreaterで使うマテリアルを取るためのメソッド
	/// 使い勝手はあれだけど、クラスに変更くわえる人が少なくなるメリットがあると信じて
	/// </summary>
	public static Material GetMaterial(TPOIconCreater.TPO_TYPE type)
	{
		TPOIconCreater.TPOInfo infoData = TPOIconCreater.GetInfo(type);
		if(infoData == null)
			return null;
		return infoData.material;
	}
	public static TexturePackerObject GetTPO(TPOIconCreater.TPO_TYPE type)
	{
		TPOIconCreater.TPOInfo infoData = TPOIconCreater.GetInfo(type);
		if(null == infoData)
			return null;
		return infoData.tpo;
	}
	public static bool IsInitialized(TPOIconCreater.TPO_TYPE type)
	{
		TPOIconCreater.TPOInfo infoData = TPOIconCreater.GetInfo(type);
		if(null == infoData)
			return false;
		return infoData.initialized;
	}
	/// <summary>
	/// Returns null for a type that was never registered or was cleared by InitPool; the getters
	/// above turn that into null or false.
	/// </summary>
	private static TPOIconCreater.TPOInfo GetInfo(TPOIconCreater.TPO_TYPE type)
	{
		if(TPOIconCreater.m_tpoDic.ContainsKey(type))
			return TPOIconCreater.m_tpoDic[type];
		return null;
	}
	/// <summary>
	/// 全部読み込んだことない用のTPOIconCreatorも登録されてるので、それを消す用
	/// 壊れたくなかったら、必要無くなったら消すような実装入れといてください
	/// </summary>
	public static void InitPool()
	{
		TPOIconCreater.m_tpoDic.Clear();
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool Create(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, bool hide = false)
	{
		return TPOIconCreater.Create(type, parent, name, imageName, width, height, (Camera)null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool Create(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, Camera renderCamera, bool hide = false)
	{
		// Looks up a child called name under parent and returns false when the lookup finds none,
		// without creating it.
		Transform transform = Util.GetChild<Transform>(parent, name);
		if(null == transform)
			return false;
		return TPOIconCreater.Create(type, transform, imageName, width, height, renderCamera, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool Create(TPOIconCreater.TPO_TYPE type, Transform parent, string imageName, float width, float height, bool hide = false)
	{
		return TPOIconCreater.Create(type, parent, imageName, width, height, null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool Create(TPOIconCreater.TPO_TYPE type, Transform parent, string imageName, float width, float height, Camera renderCamera, bool hide = false)
	{
		if(null == parent)
			return false;
		// Adds whatever components SetSprite needs, so this overload works on a bare transform.
		Sprite sprite = parent.GetComponent<Sprite>();
		if(null == sprite)
		{
			sprite = parent.gameObject.AddComponent<Sprite>();
			// Start is called directly on a freshly added Sprite so its setup has run before
			// SetSprite sizes it, instead of waiting for Unity's own Start call.
			sprite.Start();
		}
		TPO_SMSprite_Connector tpo_SMSprite_Connector = parent.GetComponent<TPO_SMSprite_Connector>();
		if(null == tpo_SMSprite_Connector)
		{
			TPO_SMSprite_Connector tpo_SMSprite_Connector2 = parent.gameObject.AddComponent<TPO_SMSprite_Connector>();
		}
		return TPOIconCreater.SetSprite(type, parent, imageName, width, height, renderCamera, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool SetSprite(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, bool hide = false)
	{
		return TPOIconCreater.SetSprite(type, parent, name, imageName, width, height, (Camera)null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool SetSprite(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, Camera renderCamera, bool hide = false)
	{
		// A missing child reaches the core overload as null and yields false there.
		Transform parent2 = Util.GetChild<Transform>(parent, name);
		return TPOIconCreater.SetSprite(type, parent2, imageName, width, height, renderCamera, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool SetSprite(TPOIconCreater.TPO_TYPE type, Transform parent, string imageName, float width, float height, bool hide = false)
	{
		return TPOIconCreater.SetSprite(type, parent, imageName, width, height, null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool SetSprite(TPOIconCreater.TPO_TYPE type, Transform parent, string imageName, float width, float height, Camera renderCamera, bool hide = false)
	{
		if(null == parent)
			return false;
		// Both components must already exist; unlike Create, this path never adds them.
		TPO_SMSprite_Connector component = parent.GetComponent<TPO_SMSprite_Connector>();
		if(null == component)
			return false;
		Sprite component2 = parent.GetComponent<Sprite>();
		if(null == component2)
			return false;
		// Hide is applied before the registration check, so the hide state changes even when the
		// call then returns false.
		component2.Hide(hide);
		bool flag = TPOIconCreater.IsInitialized(type);
		if(!flag)
			return false;
		// The frame key is imageName plus .png; for example, icon_01 looks up frame icon_01.png.
		// The pixel-to-unit scale is 1.
		component.SetSprite(TPOIconCreater.GetTPO(type), imageName + ".png", TPOIconCreater.GetMaterial(type), 1f);
		// The connector has just sized the sprite to the frame's pixel size, and this replaces
		// that with the requested width and height.
		component2.SetSize(width, height);
		// After a successful connector refresh the camera is Game.fieldCam, so a null renderCamera
		// leaves that camera in place.
		if(null != renderCamera)
		{
			component2.renderCamera = renderCamera;
		}
		return true;
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static GameObject Create(TPOIconCreater.TPO_TYPE type, Transform parent, float width, float height, int layer, string name, bool hide = false)
	{
		return TPOIconCreater.Create(type, parent, width, height, layer, name, (Camera)null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static GameObject Create(TPOIconCreater.TPO_TYPE type, Transform parent, float width, float height, int layer, string name, Camera renderCamera, bool hide = false)
	{
		// Checked first so that no object is built for an unregistered type.
		bool flag = TPOIconCreater.IsInitialized(type);
		if(!flag)
			return null;
		GameObject gameObject = new GameObject(name);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.rotation = Quaternion.identity;
		if(null != parent)
		{
			// Local position and scale are reset again because assigning a parent keeps the world
			// transform, which changes the local values.
			gameObject.transform.parent = parent;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
		}
		Sprite sprite = gameObject.AddComponent<Sprite>();
		TPO_SMSprite_Connector tpo_SMSprite_Connector = gameObject.AddComponent<TPO_SMSprite_Connector>();
		sprite.gameObject.layer = layer;
		// The object's name doubles as the image name: hero_01 selects frame hero_01.png.
		flag = TPOIconCreater.SetSprite(type, gameObject.transform, name, width, height, renderCamera, hide);
		if(!flag)
		{
			// Destroyed at once so a failed call leaves no half-built child under parent.
			UnityEngine.Object.DestroyImmediate(gameObject);
			return null;
		}
		return gameObject;
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool Create(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, Object[] setAnimationClips, bool hide = false)
	{
		return TPOIconCreater.Create(type, parent, name, imageName, width, height, setAnimationClips, null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool Create(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, Object[] setAnimationClips, Camera renderCamera, bool hide = false)
	{
		// This path adds no Animation or AniEvent, so the child must already carry both; otherwise
		// CreateAnimation returns false after the sprite is already set.
		bool flag = TPOIconCreater.Create(type, parent, name, imageName, width, height, renderCamera, hide);
		if(!flag)
			return false;
		// Looked up again by name because the bool overload does not return the child.
		Transform transform = Util.GetChild<Transform>(parent, name);
		return TPOIconCreater.CreateAnimation(transform, setAnimationClips);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool SetSprite(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, Object[] setAnimationClips, bool hide = false)
	{
		return TPOIconCreater.SetSprite(type, parent, name, imageName, width, height, setAnimationClips, null, hide);
	}
	/// <summary>
	/// TPOアイコン生成FuncEx
	/// </summary>
	public static bool SetSprite(TPOIconCreater.TPO_TYPE type, Transform parent, string name, string imageName, float width, float height, Object[] setAnimationClips, Camera renderCamera, bool hide = false)
	{
		bool flag = TPOIconCreater.SetSprite(type, parent, name, imageName, width, height, renderCamera, hide);
		if(!flag)
			return false;
		Transform transform = Util.GetChild<Transform>(parent, name);
		return TPOIconCreater.CreateAnimation(transform, setAnimationClips);
	}
	/// <summary>
	/// TPOアイコンのアニメーション生成FuncEx
	/// </summary>
	public static bool CreateAnimation(Transform parent, Object[] setAnimationClips)
	{
		// Returns false and adds nothing when parent, its Animation, the clip array or an AniEvent
		// component is missing.
		if(null == parent)
			return false;
		Animation component = parent.GetComponent<Animation>();
		if(null == component)
			return false;
		if(null == setAnimationClips)
			return false;
		if(null == parent.GetComponent<AniEvent>())
			return false;
		AnimationClip animationClip = null;
		Object[] array = setAnimationClips;
		for(int i = 0; i < array.Length; i++)
		{
			Object @object = array[i];
			// Entries that are not AnimationClip are skipped, and a clip whose name the Animation
			// already has is not added again, so repeated calls add no duplicates.
			animationClip = (@object as AnimationClip);
			if(null != animationClip)
			{
				if(null == component[animationClip.name])
				{
					component.AddClip(animationClip, animationClip.name);
				}
			}
		}
		// Set so that no added clip starts playing on its own; the method returns true even when
		// no clip was added.
		component.playAutomatically = false;
		return true;
	}
	/// <summary>
	/// AnimationClipのセットつきTPOアイコン生成FuncEx
	/// </summary>
	public static GameObject Create(TPOIconCreater.TPO_TYPE type, Transform parent, float width, float height, int layer, string name, Object[] setAnimationClips, bool hide = false)
	{
		return TPOIconCreater.Create(type, parent, width, height, layer, name, setAnimationClips, null, hide);
	}
	/// <summary>
	/// AnimationClipのセットつきTPOアイコン生成FuncEx
	/// </summary>
	public static GameObject Create(TPOIconCreater.TPO_TYPE type, Transform parent, float width, float height, int layer, string name, Object[] setAnimationClips, Camera renderCamera, bool hide = false)
	{
		GameObject gameObject = TPOIconCreater.Create(type, parent, width, height, layer, name, renderCamera, hide);
		if(null == gameObject)
			return null;
		// Added so the component checks in CreateAnimation pass for the freshly built object.
		if(null == gameObject.GetComponent<AniEvent>())
		{
			AniEvent aniEvent = gameObject.AddComponent<AniEvent>();
		}
		if(null == gameObject.GetComponent<Animation>())
		{
			Animation animation = gameObject.AddComponent<Animation>();
		}
		// With a null clip array this fails and the method returns null.
		bool flag = TPOIconCreater.CreateAnimation(gameObject.transform, setAnimationClips);
		if(!flag)
		{
			return null;
		}
		return gameObject;
	}
	/// <summary>
	/// Puts a glow sprite under parent, tinted by glowType; a kind that GLOW_TYPE does not name
	/// (the ticket kind 0) hides it.
	/// </summary>
	public static void miniCreateEffectGlowSprite(TPOIconCreater.GLOW_TYPE glowType, Transform parent)
	{
		if(null == parent)
			return;
		// Reuses an existing EffectGlow child, so repeated calls tint one glow instead of stacking
		// new ones.
		Transform glow = parent.Find("EffectGlow");
		if(null == glow)
		{
			GameObject gameObject = new GameObject("EffectGlow");
			// The new glow takes the parent's layer so that camera culling treats both alike.
			gameObject.layer = parent.gameObject.layer;
			glow = gameObject.transform;
			glow.parent = parent;
			glow.localPosition = Vector3.zero;
			glow.localScale = Vector3.one;
			gameObject.AddComponent<Sprite>();
		}
		Color color;
		switch(glowType)
		{
		case TPOIconCreater.GLOW_TYPE.WHITE:
			color = Color.white;
			break;
		case TPOIconCreater.GLOW_TYPE.GREEN:
			color = Color.green;
			break;
		case TPOIconCreater.GLOW_TYPE.BLUE:
			color = Color.blue;
			break;
		case TPOIconCreater.GLOW_TYPE.ORANGE:
			// Orange is built by hand: full red, half green, no blue, fully opaque.
			color = new Color(1f, 0.5f, 0f, 1f);
			break;
		default:
			glow.gameObject.SetActive(false);
			return;
		}
		// Reactivated for every known type because an earlier call with an unknown value may have
		// switched it off.
		glow.gameObject.SetActive(true);
		// The tint is skipped when an existing EffectGlow child has no Sprite.
		Sprite sprite = glow.GetComponent<Sprite>();
		if(null != sprite)
			sprite.SetColor(color);
	}
}
