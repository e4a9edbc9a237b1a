// Stand-in for Unity's engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject, Transform,
// Coroutine. Stand-in written for this project (lifecycle and coroutines run by Engine.cs), not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int instanceId = ++lastId;
		internal bool isDestroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		/// <summary>
		/// Does nothing in this stub; in Unity, the target object is kept alive when a new scene
		/// loads instead of being destroyed with the old scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static GameObject Instantiate(GameObject original, Transform parent) { return Engine.Clone(original, parent); }

		static bool IsNull(Object o) { return (object)o == null || o.isDestroyed; }

		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null || (object)y == null) return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			if (other == null) return isDestroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return instanceId; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return (object)owner == null ? null : owner.transform; } }

		public override string name
		{
			get { return (object)owner == null ? null : owner.name; }
			set { if ((object)owner != null) owner.name = value; }
		}

		public T GetComponent<T>() { return (object)owner == null ? default(T) : owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; Engine.Refresh(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledCalled, started;

		public MonoBehaviour() { }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Engine.Stop(routine); }

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, "<" + methodName + ">"); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool selfActive = true;
		readonly Transform myTransform;

		public GameObject(string name)
		{
			this.name = name;
			myTransform = new Transform();
			Attach(myTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return myTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = myTransform.parentTransform;
				return selfActive && !isDestroyed && ((object)p == null || p.owner.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Engine.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.Register(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.isDestroyed && c is T found) return found;
			return default(T);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.isDestroyed) Engine.Send(mb, methodName, value, true);
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		/// <summary>
		/// These angles belong to this transform alone and are never combined with a parent's
		/// rotation, unlike Unity, where eulerAngles gives the rotation in world space.
		/// </summary>
		Vector3 angles;
		/// <summary>Read back in 0..360 as in Unity (the spin wheel's stop test relies on it).</summary>
		public Vector3 eulerAngles { get { return angles; } set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); } }

		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

		public Transform parent { get { return parentTransform; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only relinks the hierarchy and leaves localPosition unchanged, unlike Unity, whose
		/// SetParent(parent) keeps the world position by adjusting the local one.
		/// </summary>
		public void SetParent(Transform parent)
		{
			if (ReferenceEquals(parent, parentTransform)) return;
			for (Transform t = parent; (object)t != null; t = t.parentTransform)
				if (ReferenceEquals(t, this)) throw new InvalidOperationException("SetParent would make a loop");
			Link(parent);
			Engine.RefreshTree(owner);
		}

		internal void Link(Transform parent)
		{
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent;
			if ((object)parent != null) parent.children.Add(this);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int waitFrame;
		internal bool done;
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
