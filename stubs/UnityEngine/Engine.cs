// Stands in for the Unity engine: the frame loop (messages, coroutines, Invoke, destruction), scene loading and object copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the engine's part for a program that has no engine: a program builds its first scene with
	/// LoadScene (or registers builders in Scenes for Application.LoadLevel), then calls Step once a
	/// frame. Components added outside a scene build get Awake/OnEnable at once, as in the engine;
	/// Start runs at the next Step, before the first Update.
	/// </summary>
	public static class Engine
	{
		/// <summary>Scene builders by scene name, run when the code loads that scene. A scene not here loads empty.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Set by Application.Quit; a program's frame loop stops on it.</summary>
		public static bool QuitRequested { get; private set; }

		internal static bool PlaceholderScene;

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<Action> s_pendingLoads = new List<Action>();
		private static readonly List<Action> s_nextFrame = new List<Action>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static List<MonoBehaviour> s_deferred;
		private static int s_sceneBuild;

		private sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		// ---- the frame ----

		/// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			RunPendingLoads();
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_destroyed || b.m_started || !b.m_awoken || !b.isActiveAndEnabled) continue;
				b.m_started = true;
				object r = CallMessage(b, "Start");
				if (r is IEnumerator e) StartCoroutine(b, e, null);
			}
			// Unity runs FixedUpdate zero or more times a frame on its fixed timestep. Here it
			// runs exactly once per Step, whatever deltaTime is.
			SendToActive("FixedUpdate");
			ResumeCoroutines(Coroutine.Phase.FixedUpdate);
			SendToActive("Update");
			RunNextFrame();
			RunInvokes();
			ResumeCoroutines(Coroutine.Phase.Update);
			SendToActive("LateUpdate");
			ResumeCoroutines(Coroutine.Phase.EndOfFrame);
			RunDestroys();
		}

		/// <summary>
		/// Loads a scene as the engine does: the roots not kept by DontDestroyOnLoad are destroyed, build
		/// creates the scene's objects, and only then do they get Awake and OnEnable. A scene is not
		/// written here, so its objects are placeholders: a child or component asked of them is created
		/// blank, and GameObject.Find creates a missing object blank.
		/// </summary>
		public static void LoadScene(string name, Action build)
		{
			LoadScene(name, build, false);
		}

		/// <summary>Sends OnApplicationPause(paused) to every active script, as the engine does when the app goes to the background.</summary>
		public static void Pause(bool paused)
		{
			SendToAll("OnApplicationPause", paused);
		}

		internal static void LoadScene(string name, Action build, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in s_objects.ToArray())
					if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad && !go.m_destroyed)
						DestroyNow(go);
			}
			bool first = !PlaceholderScene;
			Application.loadedLevelName = name;
			PlaceholderScene = true;
			List<MonoBehaviour> outer = s_deferred;
			List<MonoBehaviour> deferred = new List<MonoBehaviour>();
			s_deferred = deferred;
			s_sceneBuild++;
			try
			{
				build?.Invoke();
			}
			finally
			{
				s_sceneBuild--;
				s_deferred = outer;
			}
			foreach (MonoBehaviour b in deferred)
				Refresh(b);
			// Unity passes the loaded scene's build index to OnLevelWasLoaded. Here the argument
			// is always 0.
			if (!additive && !first) SendToAll("OnLevelWasLoaded", 0);
		}

		/// <summary>
		/// Unity loads over several frames and reports progress along the way. Here isDone stays
		/// false and progress stays at its initial value until the next Step's RunPendingLoads
		/// builds the whole scene in one go; the operation then becomes done and progress is set to
		/// 1.
		/// </summary>
		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			s_pendingLoads.Add(() =>
			{
				Action build;
				Scenes.TryGetValue(name, out build);
				LoadScene(name, build, additive);
				op.m_isDone = true;
				op.m_progress = 1f;
			});
			return op;
		}

		private static void RunPendingLoads()
		{
			while (s_pendingLoads.Count > 0)
			{
				Action load = s_pendingLoads[0];
				s_pendingLoads.RemoveAt(0);
				load();
			}
		}

		/// <summary>Runs an action in the next frame, after Update.</summary>
		internal static void NextFrame(Action action)
		{
			s_nextFrame.Add(action);
		}

		private static void RunNextFrame()
		{
			Action[] due = s_nextFrame.ToArray();
			s_nextFrame.Clear();
			foreach (Action a in due)
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		internal static void RequestQuit()
		{
			SendToAll("OnApplicationQuit", null);
			QuitRequested = true;
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
			if (s_sceneBuild > 0) go.m_placeholder = true;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed)
					yield return go;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.m_components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
						yield return c;
			}
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b && !c.m_gameObject.m_isAsset)
			{
				s_behaviours.Add(b);
				if (s_deferred != null) s_deferred.Add(b);
				else Refresh(b);
			}
		}

		/// <summary>Sends Awake, OnEnable or OnDisable as the script's object became active, enabled or not.</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.m_gameObject;
			if (go == null || go.m_isAsset) return;
			if (s_deferred != null && s_deferred.Contains(b)) return;
			bool live = go.activeInHierarchy && !b.m_destroyed;
			if (live && !b.m_awoken)
			{
				b.m_awoken = true;
				CallMessage(b, "Awake");
				live = go.activeInHierarchy && !b.m_destroyed;
			}
			bool want = live && b.m_enabled && b.m_awoken;
			if (want && !b.m_enableSent)
			{
				b.m_enableSent = true;
				CallMessage(b, "OnEnable");
			}
			else if (!want && b.m_enableSent)
			{
				b.m_enableSent = false;
				CallMessage(b, "OnDisable");
			}
			if (!live) StopCoroutines(b, c => true);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			if (go.m_isAsset) return;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
				Refresh(b);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		private static void RunDestroys()
		{
			if (s_destroys.Count == 0) return;
			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_destroys.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray())
					if (!(c is Transform)) DestroyNow(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				go.transform.m_destroyed = true;
				go.m_destroyed = true;
				s_objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour b)
				{
					if (b.m_enableSent)
					{
						b.m_enableSent = false;
						CallMessage(b, "OnDisable");
					}
					if (b.m_awoken) CallMessage(b, "OnDestroy");
					StopCoroutines(b, x => true);
					CancelInvoke(b, null);
					s_behaviours.Remove(b);
				}
				c.m_destroyed = true;
				c.m_gameObject?.m_components.Remove(c);
			}
			else if (obj != null)
			{
				obj.m_destroyed = true;
			}
		}

		/// <summary>
		/// Copies an object. A GameObject is copied with its children and components: script fields the
		/// engine saves (public or [SerializeField]) are copied, and references into the copied hierarchy
		/// point at the copies. The copy then gets Awake/OnEnable.
		/// </summary>
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				// Unity's Instantiate gives a copied asset its own data. Here MemberwiseClone
				// shares the reference fields, so a copied Material keeps the same property
				// dictionary, and a color set on one shows on both.
				Object copy = (Object)CloneShallow(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<MonoBehaviour> deferred = new List<MonoBehaviour>();
			List<MonoBehaviour> outer = s_deferred;
			s_deferred = deferred;
			GameObject root;
			try
			{
				root = CopyHierarchy(sourceGo, map);
				root.name = sourceGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally
			{
				s_deferred = outer;
			}
			if (parent != null) root.transform.SetParent(parent, false);
			if (outer != null) outer.AddRange(deferred);
			else
				foreach (MonoBehaviour b in deferred)
					Refresh(b);
			return map[original];
		}

		private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.m_placeholder = source.m_placeholder;
			copy.m_activeSelf = source.m_activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.m_madePosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[st] = ct;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_gameObject = copy;
				if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
				copy.m_components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_children)
			{
				if (child.m_destroyed) continue;
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.m_parent = ct;
				ct.m_children.Add(cc.transform);
			}
			foreach (Component c in copy.m_components)
				if (c is MonoBehaviour mb)
				{
					s_behaviours.Add(mb);
					s_deferred.Add(mb);
				}
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || (f.IsInitOnly && !engineType)) continue;
					if (!engineType && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (!engineType && !Saved(f.FieldType)) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// A new script's saved string fields (public or [SerializeField]) hold "" rather than null, as the
		/// engine's serializer gives them.
		/// </summary>
		internal static void InitSavedStrings(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType == typeof(string) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& !f.IsDefined(typeof(NonSerializedAttribute), false) && f.GetValue(c) == null)
					{
						f.SetValue(c, "");
					}
				}
			}
		}

		// The placeholder a blank script is being made on (GameObject.CreateBlank), else null.
		internal static GameObject s_blankOn;

		/// <summary>
		/// A script made blank on a placeholder holds, in each saved GameObject field (public or [SerializeField])
		/// the prefab would fill, a blank placeholder child named after the field: the prefab's parts are missing art.
		/// </summary>
		internal static void InitSavedObjects(Component c, GameObject host)
		{
			for (Type t = c.GetType(); host != null && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType == typeof(GameObject) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& !f.IsDefined(typeof(NonSerializedAttribute), false) && f.GetValue(c) == null)
					{
						f.SetValue(c, host.transform.Find(f.Name).gameObject);
					}
				}
			}
		}

		/// <summary>The field types the engine saves with a script, so a copy gets their values.</summary>
		private static bool Saved(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Saved(t.GetElementType());
			// Unity does not save nested containers such as a list of lists or a jagged array.
			// This check recurses into element types, so such fields are copied here.
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Saved(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (value is AnimationState state)
				return state.Copy();
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Unity saves a serializable class's fields recursively, so a copy gets its own nested
			// objects. Here MemberwiseClone copies only the top level, so arrays, lists and
			// objects inside it stay shared between the original and the copy.
			if (value != null && !value.GetType().IsValueType && !(value is string) && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
				return CloneShallow(value);
			return value;
		}

		private static object CloneShallow(object original)
		{
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return clone.Invoke(original, null);
		}

		// ---- messages ----

		private static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			lock (s_methods)
			{
				if (s_methods.TryGetValue(key, out MethodInfo cached)) return cached;
				MethodInfo found = null;
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
						{
							found = m;
							break;
						}
					}
				}
				s_methods[key] = found;
				return found;
			}
		}

		/// <summary>Calls a message by name if the object has it (an exception is logged, as the engine does).</summary>
		internal static object CallMessage(object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			return m == null ? null : Invoke(target, m, null);
		}

		/// <summary>Calls a method by name with one argument, or none if it takes none.</summary>
		internal static object CallMethod(object target, string name, object arg, out bool found)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 1);
			if (m != null)
			{
				found = true;
				return Invoke(target, m, new object[] { arg });
			}
			m = FindMethod(target.GetType(), name, 0);
			found = m != null;
			return m == null ? null : Invoke(target, m, null);
		}

		internal static bool SendMessageTo(Component c, string name, object arg)
		{
			CallMethod(c, name, arg, out bool found);
			return found;
		}

		private static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		private static void SendToActive(string message)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled)
					CallMessage(b, message);
		}

		private static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_awoken && b.m_gameObject.activeInHierarchy)
				{
					if (arg == null) CallMessage(b, message);
					else CallMethod(b, message, arg, out bool found);
				}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i) || i.time > Time.time) continue;
				if (!i.owner)
				{
					s_invokes.Remove(i);
					continue;
				}
				if (i.repeat > 0f) i.time += i.repeat;
				else s_invokes.Remove(i);
				CallMessage(i.owner, i.method);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy || owner.m_gameObject.m_isAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == (object)owner && match(c))
				{
					c.m_done = true;
					s_coroutines.Remove(c);
				}
		}

		private static void ResumeCoroutines(Coroutine.Phase phase)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done)
				{
					s_coroutines.Remove(c);
					continue;
				}
				if (!c.m_owner)
				{
					c.m_done = true;
					s_coroutines.Remove(c);
					continue;
				}
				if (c.Ready(phase)) Advance(c);
				if (c.m_done) s_coroutines.Remove(c);
			}
		}

		/// <summary>Runs a coroutine to its next yield; a yielded IEnumerator runs nested, as the engine does.</summary>
		private static void Advance(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0)
				{
					c.m_done = true;
					return;
				}
				IEnumerator e = c.m_stack.Peek();
				bool moved;
				try
				{
					moved = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					c.m_done = true;
					return;
				}
				if (c.m_done) return;
				if (!moved)
				{
					c.m_stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested)
				{
					c.m_stack.Push(nested);
					continue;
				}
				c.Wait(y);
				return;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// The stopwatch starts when Time is first used, so realtimeSinceStartup counts from that
		/// moment, not from the program's start as in Unity.
		/// </summary>
		private static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
		private static float s_timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			frameCount++;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { FixedUpdate, Update, EndOfFrame }

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		private object m_wait;
		private float m_resumeAt;
		private int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		internal void Wait(object instruction)
		{
			m_wait = instruction;
			m_frame = Time.frameCount;
			if (instruction is WaitForSeconds w) m_resumeAt = Time.time + w.m_seconds;
		}

		internal bool Ready(Phase phase)
		{
			object w = m_wait;
			if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (w is WaitForFixedUpdate) return phase == Phase.FixedUpdate && Time.frameCount > m_frame;
			if (phase != Phase.Update) return false;
			if (w is WaitForSeconds) return Time.time >= m_resumeAt && Time.frameCount > m_frame;
			if (w is Coroutine c) return c.m_done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return Time.frameCount > m_frame;
		}
	}
}
