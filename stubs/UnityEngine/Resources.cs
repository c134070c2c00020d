// Stands in for the Unity engine: Resources, TextAsset, AssetBundle and AsyncOperation. No asset of the game is written here: a
// missing one loads as a blank placeholder, and a folder's path (ending in "/") loads null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets by path. A text asset is read from a file under Application.dataPath/Resources when
	/// one is there. Otherwise the asset isn't there and loads blank: a prefab (GameObject, or an
	/// untyped load) as a placeholder object whose children and components are created blank when asked
	/// for, any other asset as a blank object of its type (a TextAsset with empty text). A folder's
	/// path (ending in "/") names no asset and loads null.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] s_textExtensions = { "", ".txt", ".bytes", ".json", ".csv", ".xml", ".html", ".htm", ".yaml" };
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			return LoadFrom(Path.Combine(Application.dataPath, "Resources"), path, systemTypeInstance ?? typeof(Object));
		}

		/// <summary>An editor load by project path ("Assets/…/name.ext"), read from under Application.dataPath.</summary>
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			string relative = assetPath.StartsWith("Assets/", StringComparison.Ordinal) ? assetPath.Substring(7) : assetPath;
			string ext = Path.GetExtension(relative);
			if (ext.Length > 0) relative = relative.Substring(0, relative.Length - ext.Length);
			return LoadFrom(Application.dataPath, relative, type ?? typeof(Object));
		}

		internal static Object LoadFrom(string folder, string path, Type type)
		{
			if (path.EndsWith("/", StringComparison.Ordinal)) return null;
			string key = folder + "|" + path + "|" + type.FullName;
			if (s_loaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object asset = null;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in s_textExtensions)
				{
					string file = Path.Combine(folder, path + ext);
					if (File.Exists(file))
					{
						asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
						break;
					}
				}
			}
			if (asset == null) asset = Blank(path, type);
			if (asset != null) s_loaded[key] = asset;
			return asset;
		}

		internal static Object Blank(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, true);
				prefab.m_placeholder = true;
				if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return prefab.GetComponent(type);
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			if (type == typeof(TextAsset)) return new TextAsset(new byte[0]) { name = name };
			if (type == typeof(Texture2D)) return new Texture2D(0, 0, TextureFormat.ARGB32, false) { name = name };
			if (type == typeof(Material)) return new Material { name = name };
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_isDone = true, m_progress = 1f };
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		public TextAsset() : this(new byte[0]) { }

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

		public byte[] bytes { get { return m_bytes; } }

		public override string ToString() { return text; }
	}

	/// <summary>A bundle's assets are not written here: each loads blank, as Resources does for a missing one.</summary>
	public sealed class AssetBundle : Object
	{
		private readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

		/// <summary>The file's assets are not read: the bundle is blank.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null;
		}

		public Object Load(string name, Type type)
		{
			if (name.EndsWith("/", StringComparison.Ordinal)) return null;
			string key = name + "|" + (type ?? typeof(Object)).FullName;
			if (!m_assets.TryGetValue(key, out Object asset) || !asset)
				m_assets[key] = asset = Resources.Blank(name, type ?? typeof(Object));
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_assets.Values)
					o.m_destroyed = true;
			m_assets.Clear();
			m_destroyed = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;

		public bool isDone { get { return m_isDone; } }

		public float progress { get { return m_progress; } }
	}
}
