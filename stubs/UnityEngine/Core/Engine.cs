// Engine stand-in: the stand-in-only Engine class (not a Unity API). It owns the scene objects, scenes,
// prefabs, time and the frame loop (Start, FixedUpdate steps with Physics2D.Simulate, Update, coroutines,
// LateUpdate, end of frame, pending Destroy, pending scene load), Instantiate's copy, and is what the
// stand-in player and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static bool QuitRequested;

		// --- state -------------------------------------------------------------------------------------
		internal static readonly List<GameObject> FObjects = new List<GameObject>();          // live scene objects, in creation order
		internal static readonly List<MonoBehaviour> FBehaviours = new List<MonoBehaviour>(); // live behaviours, in creation order
		internal static readonly List<Coroutine> FCoroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double at)> FPendingDestroy = new List<(Object, double)>();
		internal static readonly List<(double at, Animator anim, string method)> FAnimEvents = new List<(double, Animator, string)>();
		static readonly List<(string name, Action build)> FScenes = new List<(string, Action)>();
		static readonly Dictionary<string, Func<GameObject>> FPrefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> FPrefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<(string, Type), Object> FPlaceholders = new Dictionary<(string, Type), Object>();
		internal static readonly Dictionary<KeyCode, (int first, int last)> FKeys = new Dictionary<KeyCode, (int, int)>();

		internal static int FActiveScene = -1;
		static int FPendingScene = -1;
		static int FSceneBuildDepth, FPrefabDepth, FSuspendAwake;
		static List<GameObject> FSceneBuilt;

		internal static double FTime, FUnscaledTime, FFixedTime, FFixedAccum;
		internal static float FDeltaTime, FTimeScale = 1f, FFixedDeltaTime = 0.02f;
		internal static int FFrameCount;
		internal static bool FInFixed;
		const float FrameTime = 1f / 60f;

		// --- public API (stand-in only) ------------------------------------------------------------

		/// <summary>Registers a scene builder; its build index is the order added.</summary>
		public static void AddScene(string name, Action build) => FScenes.Add((name, build));

		/// <summary>Registers a prefab builder for Resources.Load; built once, lazily; its objects are assets.</summary>
		public static void AddPrefab(string path, Func<GameObject> build) => FPrefabBuilders[path] = build;

		/// <summary>Loads a scene now (replacing every object not kept by DontDestroyOnLoad).</summary>
		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) throw new ArgumentException("no scene " + name);
			DoLoadScene(i);
		}

		/// <summary>Runs frames of 1/60 s unscaled each (scaled by Time.timeScale).</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Destroys everything and forgets scenes, prefabs, held keys; time 0, timeScale 1.</summary>
		public static void Reset()
		{
			foreach (GameObject go in FObjects.ToArray())
				if (!go.FDestroyed && go.transform.FParent == null) DestroyNow(go);
			FObjects.Clear(); FBehaviours.Clear(); FCoroutines.Clear(); FPendingDestroy.Clear(); FAnimEvents.Clear();
			FScenes.Clear(); FPrefabBuilders.Clear(); FPrefabs.Clear(); FPlaceholders.Clear(); FKeys.Clear();
			FActiveScene = -1; FPendingScene = -1;
			FSceneBuildDepth = FPrefabDepth = FSuspendAwake = 0; FSceneBuilt = null;
			FTime = FUnscaledTime = FFixedTime = FFixedAccum = 0; FDeltaTime = 0; FTimeScale = 1f; FFixedDeltaTime = 0.02f;
			FFrameCount = 0; FInFixed = false;
			QuitRequested = false;
			PlayerPrefs.Forget();
		}

		/// <summary>A line on standard output.</summary>
		public static void Print(string line) => Console.Out.WriteLine(line);

		/// <summary>Input.GetKey is true for the next N frames, GetKeyDown on the first of them.</summary>
		public static void HoldKey(KeyCode key, int frames) => FKeys[key] = (FFrameCount + 1, FFrameCount + frames);

		// --- objects -----------------------------------------------------------------------------------

		internal static void OnCreated(GameObject go)
		{
			if (FPrefabDepth > 0) { go.FAsset = true; return; }
			FObjects.Add(go);
			if (FSceneBuildDepth > 0) FSceneBuilt.Add(go);
		}

		internal static bool AwakeDeferred => FSceneBuildDepth > 0 || FSuspendAwake > 0;

		internal static void Attach(GameObject go, Component c)
		{
			c.FGameObject = go;
			go.FComponents.Add(c);
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c.gameObject.FAsset || !(c is MonoBehaviour mb)) return;
			FBehaviours.Add(mb);
			if (!AwakeDeferred && c.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static RectTransform MakeRectTransform(GameObject go)
		{
			if (go.transform is RectTransform r) return r;
			Transform old = go.transform;
			var rt = new RectTransform();
			rt.FGameObject = go;
			rt.FLocalPosition = old.FLocalPosition; rt.FLocalRotation = old.FLocalRotation; rt.FLocalScale = old.FLocalScale;
			rt.FParent = old.FParent;
			if (old.FParent != null) old.FParent.FChildren[old.FParent.FChildren.IndexOf(old)] = rt;
			rt.FChildren = old.FChildren;
			foreach (Transform c in rt.FChildren) c.FParent = rt;
			old.FDestroyed = true;
			go.FComponents[go.FComponents.IndexOf(old)] = rt;
			go.transform = rt;
			return rt;
		}

		// Awake (once) and OnEnable for a behaviour whose object is active.
		static void Wake(MonoBehaviour mb)
		{
			if (mb.IsDestroyed || mb.gameObject.FAsset || !mb.gameObject.activeInHierarchy) return;
			if (!mb.FAwoken)
			{
				mb.FAwoken = true;
				Call(mb, "Awake");
			}
			if (mb.FEnabled && !mb.FOnEnableCalled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
			{
				mb.FOnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.FOnEnableCalled) return;
			mb.FOnEnableCalled = false;
			Call(mb, "OnDisable");
		}

		static List<MonoBehaviour> BehavioursIn(GameObject root)
		{
			var list = new List<MonoBehaviour>();
			var order = new List<Transform>();
			Walk(root.transform, order);
			foreach (Transform t in order)
				foreach (Component c in t.gameObject.FComponents)
					if (c is MonoBehaviour mb && !c.FDestroyed) list.Add(mb);
			return list;
		}

		static void Walk(Transform t, List<Transform> order)
		{
			order.Add(t);
			foreach (Transform c in t.FChildren.ToArray()) Walk(c, order);
		}

		// After SetActive or re-parenting: wake what became active, disable what became inactive.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.FAsset || go.FDestroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now)
			{
				if (AwakeDeferred) return;
				foreach (MonoBehaviour mb in BehavioursIn(go))
					if (mb.gameObject.activeInHierarchy) Wake(mb);
			}
			else
			{
				foreach (MonoBehaviour mb in BehavioursIn(go))
				{
					Disable(mb);
					StopCoroutines(mb);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.gameObject.FAsset || mb.IsDestroyed || !mb.FAwoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.FEnabled) Wake(mb); else Disable(mb);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.IsDestroyed) return;
			if (obj is GameObject go)
			{
				var order = new List<Transform>();
				Walk(go.transform, order);
				foreach (Transform t in order)
					foreach (Component c in t.gameObject.FComponents.ToArray())
						if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); }
				foreach (Transform t in order)
					foreach (Component c in t.gameObject.FComponents.ToArray())
						if (c is MonoBehaviour mb && mb.FAwoken && !mb.FDestroyed) { mb.FAwoken = false; Call(mb, "OnDestroy"); }
				foreach (Transform t in order)
				{
					t.gameObject.FDestroyed = true;
					foreach (Component c in t.gameObject.FComponents) c.FDestroyed = true;
				}
				if (go.transform.FParent != null) go.transform.FParent.FChildren.Remove(go.transform);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (comp is MonoBehaviour mb)
				{
					Disable(mb);
					StopCoroutines(mb);
					if (mb.FAwoken) Call(mb, "OnDestroy");
				}
				comp.FDestroyed = true;
				comp.gameObject.FComponents.Remove(comp);
			}
			else obj.FDestroyed = true;
		}

		static void Cleanup()
		{
			FObjects.RemoveAll(o => o.FDestroyed);
			FBehaviours.RemoveAll(b => b.IsDestroyed);
			FCoroutines.RemoveAll(c => c.FDone);
		}

		// Live components (or objects) of the given type on active scene objects, in creation order.
		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in FObjects.ToArray())
			{
				if (go.FDestroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.FComponents.ToArray())
					if (!c.FDestroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static bool PathMatches(GameObject go, string path)
		{
			if (path.IndexOf('/') < 0) return go.name == path;
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i]) return false;
				t = t.FParent;
			}
			return !rooted || t == null;
		}

		// --- reflection calls --------------------------------------------------------------------------

		static readonly Dictionary<(Type, string), MethodInfo> FMethods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo> FMessages = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo FindMethod(Type type, string name)
		{
			if (FMethods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(AnyInstance))
					if (mi.Name == name && mi.GetParameters().Length == 0) { m = mi; break; }
				if (m != null) break;
			}
			FMethods[(type, name)] = m;
			return m;
		}

		// A method for SendMessage: any access level, no parameter or one.
		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (FMessages.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(AnyInstance))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				if (m != null) break;
			}
			FMessages[(type, name)] = m;
			return m;
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			return m == null ? null : Invoke(mb, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e) => Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);

		// --- frame ---------------------------------------------------------------------------------------

		static void Frame()
		{
			FFrameCount++;
			FDeltaTime = FrameTime * FTimeScale;
			FTime += FDeltaTime;
			FUnscaledTime += FrameTime;

			RunStarts();
			FFixedAccum += FDeltaTime;
			while (FFixedAccum >= FFixedDeltaTime - 1e-6)
			{
				FFixedAccum -= FFixedDeltaTime;
				FFixedTime += FFixedDeltaTime;
				FInFixed = true;
				CallAll("FixedUpdate");
				try { Physics2D.Simulate(FFixedDeltaTime); } catch (Exception e) { LogException(e); }
				Resume(Phase.Fixed);
				FInFixed = false;
			}
			RunStarts();
			CallAll("Update");
			Resume(Phase.Update);
			RunAnimEvents();
			CallAll("LateUpdate");
			Resume(Phase.EndOfFrame);

			var due = FPendingDestroy.FindAll(d => d.at <= FTime + 1e-6);
			FPendingDestroy.RemoveAll(d => d.at <= FTime + 1e-6);
			foreach (var d in due) DestroyNow(d.obj);
			if (FPendingScene >= 0)
			{
				int s = FPendingScene;
				FPendingScene = -1;
				DoLoadScene(s);
			}
			Cleanup();
		}

		static bool Runs(MonoBehaviour mb) => !mb.IsDestroyed && mb.FEnabled && mb.FAwoken && mb.gameObject.activeInHierarchy;

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in FBehaviours.ToArray())
				{
					if (mb.FStarted || !Runs(mb)) continue;
					mb.FStarted = true;
					any = true;
					if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
				}
			}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in FBehaviours.ToArray())
			{
				if (!mb.FStarted || !Runs(mb)) continue;
				MethodInfo m = FindMethod(mb.GetType(), name);
				if (m != null) Invoke(mb, m, null);
			}
		}

		static void RunAnimEvents()
		{
			var due = FAnimEvents.FindAll(ev => ev.at <= FUnscaledTime + 1e-6);
			FAnimEvents.RemoveAll(ev => ev.at <= FUnscaledTime + 1e-6);
			foreach (var ev in due)
			{
				if (!ev.anim.IsDestroyed && ev.anim.gameObject.activeInHierarchy) ev.anim.gameObject.SendMessage(ev.method);
			}
		}

		// --- coroutines --------------------------------------------------------------------------------

		enum Phase { Fixed, Update, EndOfFrame }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { FOwner = owner };
			co.FStack.Push(routine);
			FCoroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in FCoroutines) if (c.FOwner == mb) c.FDone = true;
		}

		// Runs the coroutine until it waits or ends.
		static void Advance(Coroutine co)
		{
			while (!co.FDone)
			{
				IEnumerator top = co.FStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.FDone = true; return; }
				if (co.FDone) return;
				if (!moved)
				{
					co.FStack.Pop();
					if (co.FStack.Count == 0) { co.FDone = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.FStack.Push(nested); continue; }
				if (y is CustomYieldInstruction cy && !cy.keepWaiting) continue;
				if (y is Coroutine other && other.FDone) continue;
				co.FWait = y;
				co.FWaitFrame = FFrameCount;
				if (y is WaitForSeconds ws) co.FResumeAt = (FInFixed ? FFixedTime : FTime) + ws.FSeconds;
				return;
			}
		}

		static void Resume(Phase phase)
		{
			foreach (Coroutine co in FCoroutines.ToArray())
			{
				if (co.FDone) continue;
				if (co.FOwner.IsDestroyed || !co.FOwner.gameObject.activeInHierarchy) { co.FDone = true; continue; }
				object w = co.FWait;
				bool go;
				switch (phase)
				{
				case Phase.Fixed: go = w is WaitForFixedUpdate; break;
				case Phase.EndOfFrame: go = w is WaitForEndOfFrame; break;
				default:
					if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) go = false;
					else if (w is CustomYieldInstruction cy) go = !cy.keepWaiting;
					else if (w is Coroutine other) go = other.FDone;
					else if (w is WaitForSeconds) go = co.FWaitFrame < FFrameCount && FTime >= co.FResumeAt - 1e-6;
					else go = co.FWaitFrame < FFrameCount;
					break;
				}
				if (go) Advance(co);
			}
		}

		// --- scenes and prefabs ------------------------------------------------------------------------

		internal static int SceneIndex(string name) => FScenes.FindIndex(s => s.name == name);
		internal static string SceneName(int i) => i >= 0 && i < FScenes.Count ? FScenes[i].name : null;

		internal static void RequestScene(int index)
		{
			if (index < 0 || index >= FScenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings"); return; }
			FPendingScene = index;
		}

		internal static void RequestScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			FPendingScene = i;
		}

		static void DoLoadScene(int index)
		{
			foreach (GameObject go in FObjects.ToArray())
				if (!go.FDestroyed && go.transform.FParent == null && !go.FDontDestroy) DestroyNow(go);
			FPendingDestroy.RemoveAll(d => d.obj.IsDestroyed);
			Cleanup();
			FActiveScene = index;
			var built = new List<GameObject>();
			List<GameObject> outer = FSceneBuilt;
			FSceneBuilt = built;
			FSceneBuildDepth++;
			try { FScenes[index].build(); }
			catch (Exception e) { LogException(e); }
			finally { FSceneBuildDepth--; FSceneBuilt = outer; }
			if (AwakeDeferred) return;
			foreach (GameObject go in built)
				foreach (Component c in go.FComponents.ToArray())
					if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
		}

		internal static GameObject Prefab(string path)
		{
			if (FPrefabs.TryGetValue(path, out GameObject go)) return go;
			if (!FPrefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
			FPrefabDepth++;
			try { go = build(); }
			catch (Exception e) { LogException(e); go = null; }
			finally { FPrefabDepth--; }
			FPrefabs[path] = go;
			return go;
		}

		// --- Instantiate ---------------------------------------------------------------------------------

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) return CloneAsset(original);

			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component src, Component dst)>();
			GameObject root;
			FSuspendAwake++;
			try
			{
				root = CloneObject(srcRoot, null, map, pairs);
				root.name = srcRoot.name + "(Clone)";
				var copier = new FieldCopier(map);
				foreach (var p in pairs) copier.CopyFields(p.src, p.dst);
				if (!placed && srcRoot.transform.FParent != null)
				{
					// A copy of a child object starts at the original's place in the world.
					placed = true;
					position = srcRoot.transform.position;
					rotation = srcRoot.transform.rotation;
				}
				if (placed) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally { FSuspendAwake--; }
			if (!root.FAsset && !AwakeDeferred && root.activeInHierarchy)
				foreach (MonoBehaviour mb in BehavioursIn(root))
					if (mb.gameObject.activeInHierarchy) Wake(mb);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneObject(GameObject src, GameObject dstParent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var dst = new GameObject(src.name);
			dst.FActiveSelf = src.FActiveSelf;
			dst.tag = src.tag;
			if (src.transform is RectTransform srt)
			{
				var drt = MakeRectTransform(dst);
				drt.anchorMin = srt.anchorMin; drt.anchorMax = srt.anchorMax;
				drt.offsetMin = srt.offsetMin; drt.offsetMax = srt.offsetMax;
				drt.anchoredPosition = srt.anchoredPosition;
			}
			Transform st = src.transform, dt = dst.transform;
			dt.FLocalPosition = st.FLocalPosition; dt.FLocalRotation = st.FLocalRotation; dt.FLocalScale = st.FLocalScale;
			if (dstParent != null) { dt.FParent = dstParent.transform; dstParent.transform.FChildren.Add(dt); }
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.FComponents)
			{
				if (c is Transform || c.FDestroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(dst, copy);
				if (c is Behaviour b) ((Behaviour)copy).FEnabled = b.FEnabled;
				OnComponentAdded(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in st.FChildren) CloneObject(child.gameObject, dst, map, pairs);
			return dst;
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			new FieldCopier(new Dictionary<Object, Object>()).CopyFields(original, copy);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Copies serialized fields by value, as the engine's serializer does. Scripts: public and
		// [SerializeField] fields whose type the serializer handles (primitives, strings, structs, object
		// references, arrays and lists of these, [Serializable] classes); other fields keep the new
		// instance's initializer. The engine's own stand-in types: all their fields (they stand for native
		// state), delegates re-bound (persistent listeners), other references kept. References to objects
		// inside the copied hierarchy are remapped to the copies.
		sealed class FieldCopier
		{
			readonly Dictionary<Object, Object> FMap;
			readonly Dictionary<object, object> FPlain = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			public FieldCopier(Dictionary<Object, Object> map) { FMap = map; }

			static readonly Dictionary<Type, List<FieldInfo>> FFields = new Dictionary<Type, List<FieldInfo>>();

			static bool IsCore(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
				|| t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);

			static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

			static List<FieldInfo> Fields(Type type)
			{
				if (FFields.TryGetValue(type, out var list)) return list;
				list = new List<FieldInfo>();
				for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(AnyInstance))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsEngineType(t)) list.Add(f);
					}
				FFields[type] = list;
				return list;
			}

			public void CopyFields(object src, object dst)
			{
				foreach (FieldInfo f in Fields(src.GetType()))
				{
					try
					{
						if (TryCopy(f.GetValue(src), IsEngineType(f.DeclaringType), out object v)) f.SetValue(dst, v);
					}
					catch (Exception e) { LogException(e); }
				}
			}

			bool TryCopy(object v, bool engine, out object result)
			{
				result = v;
				// A null field of a [Serializable] class type stays null in the copy, whereas
				// Unity's serializer gives such a field a new default instance.
				if (v == null) return true;
				if (v is Object o) { result = FMap.TryGetValue(o, out Object m) ? m : o; return true; }
				Type t = v.GetType();
				// Any struct is copied whole, private fields included, whether or not it is
				// [Serializable], whereas Unity's serializer copies a script's custom struct only
				// when it is [Serializable], and then only its serialized fields.
				if (t.IsValueType || v is string) return true;
				if (v is Delegate d) { result = CopyDelegate(d); return engine; }
				// Two fields that point at one plain object still share a single copy here,
				// whereas Unity's serializer gives each field its own copy unless
				// SerializeReference is used.
				if (FPlain.TryGetValue(v, out object done)) { result = done; return true; }
				if (v is Array a)
				{
					var na = Array.CreateInstance(t.GetElementType(), a.Length);
					FPlain[v] = na;
					for (int i = 0; i < a.Length; i++)
					{
						if (!TryCopy(a.GetValue(i), engine, out object e)) return false;
						na.SetValue(e, i);
					}
					result = na;
					return true;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					var nl = (IList)Activator.CreateInstance(t);
					FPlain[v] = nl;
					foreach (object e in (IList)v)
					{
						if (!TryCopy(e, engine, out object c)) return false;
						nl.Add(c);
					}
					result = nl;
					return true;
				}
				if (engine && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				{
					var nd = (IDictionary)Activator.CreateInstance(t);
					FPlain[v] = nd;
					foreach (DictionaryEntry e in (IDictionary)v)
					{
						TryCopy(e.Key, true, out object k);
						TryCopy(e.Value, true, out object x);
						nd[k] = x;
					}
					result = nd;
					return true;
				}
				// The copy is built with the object's runtime type, so a subclass held in a
				// base-typed field stays a subclass, whereas Unity's serializer copies by the
				// field's declared type.
				bool serializable = (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")) || IsEngineType(t);
				if (!serializable) return engine;
				object n;
				try { n = Activator.CreateInstance(t, true); }
				catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
				FPlain[v] = n;
				CopyFields(v, n);
				result = n;
				return true;
			}

			// A delegate whose targets are objects of the copied hierarchy is re-bound to the copies.
			Delegate CopyDelegate(Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					Delegate p = part;
					if (part.Target is Object o && FMap.TryGetValue(o, out Object m))
						p = Delegate.CreateDelegate(part.GetType(), m, part.Method);
					result = Delegate.Combine(result, p);
				}
				return result;
			}
		}
	}
}
