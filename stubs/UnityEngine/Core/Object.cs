// Engine stand-in: UnityEngine.Object (a destroyed object equals null and converts to false;
// Destroy/Instantiate/Find) and UnityEngine.GameObject (active state, tag, components, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool FDestroyed;
		string FName;

		public string name
		{
			get { return this is Component c ? c.gameObject.FName : FName; }
			set { if (this is Component c) c.gameObject.FName = value; else FName = value; }
		}

		internal virtual bool IsDestroyed => FDestroyed;
		internal static bool IsNull(Object o) => (object)o == null || o.IsDestroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			Engine.FPendingDestroy.Add((obj, Engine.FTime + t));
		}
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			// A child object marks its root as kept across loads here, whereas Unity accepts only
			// root objects, or components on them, and logs a warning for any other.
			go.transform.root.gameObject.FDontDestroy = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
			=> Engine.Clone(original, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, false, default, default);

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Engine.FindLive(typeof(T))) return (T)o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindLive(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> FComponents = new List<Component>();
		internal bool FActiveSelf = true;
		internal bool FAsset;          // part of a prefab: not in a scene, no lifecycle
		internal bool FDontDestroy;    // root kept across scene loads
		string FTag = "Untagged";

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.FGameObject = this;
			FComponents.Add(transform);
			Engine.OnCreated(this);
		}

		/// <summary>
		/// Any string is stored as the tag in this stub, whereas Unity throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return FTag; } set { FTag = value; } }
		public bool CompareTag(string tag) => FTag == tag;

		public bool activeSelf => FActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.FParent)
					if (!t.gameObject.FActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (FActiveSelf == value) return;
			bool was = activeInHierarchy;
			FActiveSelf = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (type == typeof(RectTransform)) return Engine.MakeRectTransform(this);
			// Only the first type of each RequireComponent is added here, while Unity also adds
			// its second and third types.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Engine.Attach(this, c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in FComponents) if (c is T t && !c.FDestroyed) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in FComponents) if (type.IsInstanceOfType(c) && !c.FDestroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in FComponents) if (c is T t && !c.FDestroyed) list.Add(t);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(transform, includeInactive || activeInHierarchy, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool parentActive, bool includeInactive, List<T> list)
		{
			bool active = parentActive && t.gameObject.FActiveSelf;
			if (!includeInactive && !active) return;
			foreach (Component c in t.gameObject.FComponents) if (c is T x && !c.FDestroyed) list.Add(x);
			foreach (Transform ch in t.FChildren.ToArray()) Collect(ch, active, includeInactive, list);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in FComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || c.FDestroyed) continue;
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
				Engine.Invoke(c, m, args);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.FObjects)
				if (!go.FDestroyed && go.activeInHierarchy && Engine.PathMatches(go, name)) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.FObjects)
				if (!go.FDestroyed && go.activeInHierarchy && go.FTag == tag) list.Add(go);
			return list.ToArray();
		}
	}
}
