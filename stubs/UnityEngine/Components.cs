// Stands in for the Unity engine: cameras, renderers, meshes, materials, textures, fonts, colliders, particles and audio. They hold the state their callers set and read; nothing is drawn or heard. A font has every character half its size wide; a TextMesh on a placeholder has a blank font.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }
		private float pixelWidth { get { return Screen.width * rect.width; } }
		private float pixelHeight { get { return Screen.height * rect.height; } }
		private Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }

		private float HalfHeightAt(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		/// <summary>Screen pixels (x, y) and distance z from the camera to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect px = pixelRect;
			float nx = px.height > 0f ? (position.x - px.x - px.width * 0.5f) / (px.height * 0.5f) : 0f;
			float ny = px.height > 0f ? (position.y - px.y - px.height * 0.5f) / (px.height * 0.5f) : 0f;
			float h = HalfHeightAt(position.z);
			return transform.TransformPoint(new Vector3(nx * h, ny * h, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float h = HalfHeightAt(local.z);
			Rect px = pixelRect;
			float nx = h != 0f ? local.x / h : 0f;
			float ny = h != 0f ? local.y / h : 0f;
			return new Vector3(px.x + px.width * 0.5f + nx * px.height * 0.5f, px.y + px.height * 0.5f + ny * px.height * 0.5f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 origin = orthographic ? near : transform.position;
			Vector3 dir = orthographic ? transform.forward : near - origin;
			return new Ray(origin, dir);
		}
	}

	public class Renderer : Component
	{
		private Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		/// <summary>
		/// The bounds are a box of zero size at the object's position, whatever the mesh is, unlike
		/// Unity, which gives the world-space box around what the renderer draws.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}

		public Material material
		{
			get
			{
				// The shared material itself is handed out, and a blank one is made when there is
				// none. Unity instead gives this renderer its own copy of the shared material, so
				// in this stub a change made through material also reaches every user of
				// sharedMaterial.
				if (sharedMaterial == null) sharedMaterial = new Material();
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public sealed class TrailRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_mesh;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }

		public Mesh mesh
		{
			get
			{
				if (m_mesh == null) m_mesh = new Mesh();
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }

		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; triangles = new int[0]; }

		/// <summary>
		/// Every normal is left as the zero vector, unlike Unity, which works them out from the
		/// triangles and vertices.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		internal Material() { }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Texture mainTexture { get; set; }

		public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }

		public Color GetColor(string propertyName) { return m_properties.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white; }

		public float GetFloat(string propertyName) { return m_properties.TryGetValue(propertyName, out object v) && v is float f ? f : 0f; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		/// <summary>
		/// The format and mipmap arguments are ignored here. Unity builds the texture with them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Image bytes are kept as given; they are not decoded here.</summary>
		private byte[] rawData { get; set; }

		/// <summary>Keeps the bytes and reads the size from a PNG or JPEG header; the pixels are not decoded.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					int marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + length;
				}
			}
			else
			{
				return false;
			}
			rawData = data;
			return true;
		}

		/// <summary>
		/// The bytes last given to LoadImage are handed back as they came, so a JPEG stays JPEG
		/// bytes, and a texture with none gives an empty array. Unity encodes the texture's pixels
		/// as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return rawData ?? new byte[0]; }
	}

	public sealed class Font : Object
	{
		/// <summary>No font texture is ever rebuilt here, so this never fires.</summary>
		public static event System.Action<Font> textureRebuilt { add { } remove { } }

		public Material material { get; set; }

		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

		/// <summary>Every character is half the size wide (size 0: the font's own size, 16).</summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			float height = size > 0 ? size : 16f;
			info = new CharacterInfo { width = height * 0.5f, vert = new Rect(0f, 0f, height * 0.5f, -height) };
			// Any character is found, with no call to RequestCharactersInTexture needed. In Unity,
			// a character that is not in the font texture gives false.
			return true;
		}
	}

	public struct CharacterInfo
	{
		public Rect uv;
		public Rect vert;
		public float width;
		public bool flipped;
	}

	public sealed class TextMesh : Component
	{
		private Font m_font;

		public string text { get; set; } = string.Empty;

		/// <summary>The font the prefab sets; on a placeholder, a blank one.</summary>
		public Font font
		{
			get
			{
				if (m_font == null && gameObject != null && gameObject.m_placeholder) m_font = new Font();
				return m_font;
			}
			set { m_font = value; }
		}

		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	/// <summary>Ray casts against box colliders (axis-aligned in their own transform's space).</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = default(RaycastHit);
			if (hits.Length == 0) return false;
			hitInfo = hits[0];
			foreach (RaycastHit h in hits)
				if (h.distance < hitInfo.distance) hitInfo = h;
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Engine.FindObjects(typeof(BoxCollider)))
			{
				BoxCollider box = (BoxCollider)o;
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Transform t = box.transform;
				Vector3 origin = t.InverseTransformPoint(ray.origin) - box.center;
				Vector3 dir = t.InverseTransformDirection(ray.direction);
				Vector3 s = t.lossyScale;
				dir = new Vector3(s.x != 0f ? dir.x / s.x : dir.x, s.y != 0f ? dir.y / s.y : dir.y, s.z != 0f ? dir.z / s.z : dir.z);
				Vector3 half = box.size * 0.5f;
				float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(dir[i]) < 1E-9f)
					{
						if (origin[i] < -half[i] || origin[i] > half[i]) miss = true;
						continue;
					}
					float t1 = (-half[i] - origin[i]) / dir[i];
					float t2 = (half[i] - origin[i]) / dir[i];
					tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
					tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				}
				if (miss || tMax < Mathf.Max(tMin, 0f)) continue;
				Vector3 local = origin + dir * Mathf.Max(tMin, 0f) + box.center;
				Vector3 point = t.TransformPoint(local);
				float d = Vector3.Distance(ray.origin, point);
				if (d > distance) continue;
				hits.Add(new RaycastHit { point = point, distance = d, collider = box });
			}
			return hits.ToArray();
		}
	}

	public sealed class ParticleSystem : Component
	{
		private bool m_playing;

		public bool loop { get; set; } = true;
		public float startDelay { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public bool isPlaying { get { return m_playing; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren)) ps.m_playing = true;
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren)) ps.m_playing = false;
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren) { }

		/// <summary>Nothing is simulated here.</summary>
		public void Simulate(float t, bool withChildren, bool restart) { }

		private ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		private bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		/// <summary>Nothing is heard here: a looping clip plays until stopped, others end at once.</summary>
		public bool isPlaying { get { return m_playing && loop; } }

		public void Play() { m_playing = clip != null; }

		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity, which starts it once the
		/// delay has passed.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }

		public void Stop() { m_playing = false; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn here and no button is ever pressed.</summary>
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return false; }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }

		public static void EndHorizontal() { }
	}

	public sealed class GUILayoutOption
	{
	}
}
