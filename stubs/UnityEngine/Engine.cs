// Stand-in for Unity's engine (UnityEngine): the frame loop the driver steps (Engine), lifecycle messages,
// coroutines, destroy, Instantiate, Time and Input. Stand-in written for this project, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		public static List<string> reports = new List<string>();
		public static event Action onReset;

		internal static int frame;
		static List<Object> objects = new List<Object>();
		static List<Object> toDestroy = new List<Object>();
		static List<Coroutine> routines = new List<Coroutine>();
		internal static List<WWW> downloads = new List<WWW>();

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		public static void Reset()
		{
			foreach (Object o in objects.ToArray())
				if (o is GameObject g && (object)g.transform.parentTransform == null) DestroyNow(g);
			objects.Clear();
			toDestroy.Clear();
			routines.Clear();
			downloads.Clear();
			reports.Clear();
			Input.Clear();
			Time.time = 0;
			frame = 0;
			Random.Reseed();
			Application.ReadSettings();
			WWW.DropClient();
			if (onReset != null) onReset();
		}

		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			List<MonoBehaviour> list = FindAll<MonoBehaviour>();
			foreach (MonoBehaviour mb in list)
				if (!mb.started && Runnable(mb)) { mb.started = true; Send(mb, "Start", null, false); }
			foreach (MonoBehaviour mb in list)
				if (mb.started && Runnable(mb)) Send(mb, "Update", null, false);
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && !(c.waitFor is WaitForEndOfFrame) && c.waitFrame < frame && Ready(c)) Advance(c);
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.waitFor is WaitForEndOfFrame) Advance(c);
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			Input.EndFrame();
			objects.RemoveAll(o => o.isDestroyed);
			routines.RemoveAll(c => c.done);
		}

		public static List<T> FindAll<T>()
		{
			List<T> result = new List<T>();
			foreach (Object o in objects)
				if (!o.isDestroyed && o is T t) result.Add(t);
			return result;
		}

		public static void Broadcast(string methodName, object arg)
		{
			foreach (MonoBehaviour mb in FindAll<MonoBehaviour>())
				if (!mb.isDestroyed && mb.owner.activeInHierarchy) Send(mb, methodName, arg, true);
		}

		public static bool HasPendingWork()
		{
			downloads.RemoveAll(w => w.isDone);
			return downloads.Count > 0;
		}

		internal static void Register(Object o) { objects.Add(o); }

		static bool Runnable(MonoBehaviour mb)
		{
			return !mb.isDestroyed && mb.awoken && mb.isEnabled && (object)mb.owner != null && mb.owner.activeInHierarchy;
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methodCache.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
			methodCache[(type, name)] = found;
			return found;
		}

		internal static void Send(MonoBehaviour target, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new object[] { withArg ? arg : null } : null;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator e && (object)target.owner != null) StartCoroutine(target, e);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { LogException(ex); }
		}

		internal static void LogException(Exception ex)
		{
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		// ---- lifecycle ----

		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.isDestroyed || (object)mb.owner == null) return;
			if (!mb.awoken && mb.owner.activeInHierarchy)
			{
				mb.awoken = true;
				Send(mb, "Awake", null, false);
			}
			bool on = mb.awoken && !mb.isDestroyed && mb.isEnabled && mb.owner.activeInHierarchy;
			if (on && !mb.enabledCalled) { mb.enabledCalled = true; Send(mb, "OnEnable", null, false); }
			else if (!on && mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable", null, false); }
			if (!mb.owner.activeInHierarchy) StopRoutines(mb, null);
		}

		internal static void RefreshTree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject g in tree)
				if (!g.isDestroyed)
					foreach (Component c in g.components.ToArray()) Refresh(c);
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform child in g.transform.children) Collect(child.owner, into);
		}

		internal static void Destroy(Object o)
		{
			if ((object)o != null && !o.isDestroyed && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.isDestroyed) return;
			if (o is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(g, tree);
				foreach (GameObject each in tree)
					foreach (Component c in each.components.ToArray()) DestroyComponent(c);
				g.transform.Link(null);
				foreach (GameObject each in tree) each.isDestroyed = true;
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
			else if (o is Component c)
			{
				DestroyComponent(c);
				if ((object)c.owner != null) c.owner.components.Remove(c);
			}
			else o.isDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.isDestroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable", null, false); }
				if (mb.awoken) Send(mb, "OnDestroy", null, false);
				StopRoutines(mb, null);
			}
			c.isDestroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if ((object)owner.owner == null || owner.isDestroyed || !owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is WWW w) return w.isDone;
			if (c.waitFor is Coroutine other) return other.done;
			return true;
		}

		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); Stop(c); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.waitFrame = frame;
				return;
			}
		}

		internal static void Stop(Coroutine c)
		{
			c.done = true;
			c.stack.Clear();
		}

		internal static void StopRoutines(MonoBehaviour owner, string nameMark)
		{
			foreach (Coroutine c in routines)
				if (!c.done && ReferenceEquals(c.owner, owner) && (nameMark == null || c.root.GetType().Name.Contains(nameMark))) Stop(c);
		}

		// ---- Instantiate ----

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy = CloneTree(original, parent, map, sources);
			copy.name = original.name + "(Clone)";
			foreach (Component source in sources) CopyFields(source, (Component)map[source], map);
			RefreshTree(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name);
			copy.selfActive = source.selfActive;
			// Only localPosition and eulerAngles are carried over to the copy in this stub, while
			// Unity's Instantiate copies the whole transform.
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copy.transform.Link(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(d);
				Register(d);
				map[c] = d;
				sources.Add(c);
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.owner, copy.transform, map, sources);
			return copy;
		}

		static List<FieldInfo> FieldsOf(Type type)
		{
			List<FieldInfo> fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyInstance))
					if (!f.IsLiteral) fields.Add(f);
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			// Every non-constant instance field, private ones included, is copied in this stub,
			// while Unity's Instantiate copies only serialized fields. References to objects
			// inside the cloned tree are remapped to their copies.
			foreach (FieldInfo f in FieldsOf(source.GetType())) f.SetValue(copy, Remap(f.GetValue(source), map));
			if (source is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array array)
			{
				Array result = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
				return result;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList result = (IList)Activator.CreateInstance(type, source.Count);
				foreach (object item in source) result.Add(Remap(item, map));
				return result;
			}
			return value;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Always Engine.frameTime (1/30 unless changed) in this stub, unlike Unity, where it is
		/// the measured length of the last frame. Time.time therefore grows by exactly this amount
		/// on each Step.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime; } }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> current = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key) { pending.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return current.Contains(key); }
		/// <summary>
		/// GetKeyUp reads the same set as GetKeyDown here, so a key given to PressKey reports both
		/// down and up in the frame after it. In Unity, up is reported in the frame the key is
		/// released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }

		internal static void BeginFrame() { current.Clear(); current.UnionWith(pending); pending.Clear(); }
		internal static void EndFrame() { current.Clear(); }
		internal static void Clear() { pending.Clear(); current.Clear(); }
	}
}
