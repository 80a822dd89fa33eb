// Stand-in for the Unity player loop. The host (the example, or a test) registers scene builders and
// prefabs, then runs frames; this class keeps the live objects, runs the lifecycle messages, the
// coroutines, Invoke, SendMessage, Instantiate, Destroy and scene loads as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<string> userLayers = new List<string>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static int building;

		public static int frameCount { get; private set; }
		public static bool quit { get; internal set; }
		/// <summary>Called with each scene name as it loads (the example prints it).</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>Called after every frame (physics triggers and the like hook in here).</summary>
		public static event Action FrameEnded;

		class InvokeCall { public MonoBehaviour owner; public string method; public float at; }

		/// <summary>Forgets every object, scene, prefab and queued call, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in live.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			live.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			prefabs.Clear(); scenes.Clear(); pendingScene = null; building = 0;
			SceneLoaded = null; FrameEnded = null; quit = false; frameCount = 0;
			Time.Reset(); Input.Reset(); Application.loadedLevelName = "";
		}

		// ---------------------------------------------------------------- scenes and prefabs
		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Builds objects the way a scene file is loaded: no lifecycle runs until the builder is
		/// done, then Awake and OnEnable run for every active object.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0) AwakePending();
		}

		/// <summary>Makes a prefab of this object tree for Resources.Load and LoadAll under path.</summary>
		public static GameObject RegisterPrefab(string path, GameObject prefab)
		{
			MarkPrefab(prefab);
			prefabs[path] = prefab;
			return prefab;
		}

		internal static void MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			go.activeCache = false;
			live.Remove(go);
			foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
		}

		public static void LoadScene(string name) { pendingScene = name; }

		/// <summary>Host: opens a registered scene at once (the first scene of the player).</summary>
		public static void OpenScene(string name) { pendingScene = name; DoLoadScene(); }

		static void DoLoadScene()
		{
			// Unity finds a scene by its name whatever its case.
			string name = scenes.Keys.FirstOrDefault(k => k.Equals(pendingScene, StringComparison.OrdinalIgnoreCase)) ?? pendingScene;
			pendingScene = null;
			foreach (GameObject go in Roots().ToList())
				if (!go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			Action builder;
			// An unregistered name still tears the scene down and sets loadedLevelName to it,
			// leaving an empty scene, whereas Unity logs an error that the scene cannot be loaded
			// and keeps the current one.
			if (scenes.TryGetValue(name, out builder)) Build(builder);
			if (SceneLoaded != null) SceneLoaded(name);
			// OnLevelWasLoaded gets 0 as its argument here, not the loaded scene's build index as
			// in Unity.
			foreach (GameObject go in live.ToList())
				if (go.activeInHierarchy) Send(go, "OnLevelWasLoaded", 0, true, SendMessageOptions.DontRequireReceiver);
		}

		// ---------------------------------------------------------------- registry
		internal static void Register(GameObject go) { go.activeCache = building == 0; live.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return live.ToList(); }
		internal static IEnumerable<GameObject> Roots() { return live.Where(g => g.transform.parent == null).ToList(); }

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in live.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---------------------------------------------------------------- lifecycle
		internal static void OnComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (building == 0 && c.gameObject.activeInHierarchy && c.gameObject.activeCache) AwakeBehaviour(b);
		}

		static void AwakePending()
		{
			foreach (GameObject go in live.ToList()) RefreshActive(go, false);
		}

		static void AwakeBehaviour(Behaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.enabledCalled)
			{
				b.enabledCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void RefreshActive(GameObject go) { if (building == 0) RefreshActive(go, true); }

		static void RefreshActive(GameObject go, bool recurse)
		{
			if (go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.activeCache)
			{
				go.activeCache = now;
				foreach (Component c in go.components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed) continue;
					if (now)
					{
						if (!b.awoken) AwakeBehaviour(b);
						else if (b.enabled && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
					}
					else
					{
						if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
						if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
					}
					if (go.activeInHierarchy != now) return;
				}
			}
			if (recurse) foreach (Transform child in go.transform.children.ToList()) RefreshActive(child.gameObject, true);
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			if (building > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy || !b.awoken) return;
			if (b.enabled && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
			else if (!b.enabled && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
		}

		// ---------------------------------------------------------------- the frame
		/// <summary>Runs one frame: Start, Update, coroutines, Invoke, LateUpdate, then destroys and loads.</summary>
		public static void Step()
		{
			frameCount++;
			Time.Advance();
			List<MonoBehaviour> behaviours = ActiveBehaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started || !Runs(b)) continue;
				b.started = true;
				object r = Call(b, "Start");
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, "Start");
			}
			Physics.Step();
			foreach (MonoBehaviour b in behaviours) if (b.started && Runs(b)) Call(b, "Update");
			foreach (GameObject go in live.ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList()) if (c is ITick && !c.destroyed) ((ITick)c).Tick(Time.deltaTime);
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour b in behaviours) if (b.started && Runs(b)) Call(b, "LateUpdate");
			if (FrameEnded != null) FrameEnded();
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Runs frames for that much game time (frames of 1/targetFrameRate each).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * Application.targetFrameRate));
			for (int i = 0; i < frames && !quit; i++) Step();
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.awoken; }

		static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in live.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				List<Object> q = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o);
			}
			if (pendingScene != null) DoLoadScene();
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				// Destroying a Transform is silently ignored here; Unity also keeps the Transform
				// but logs an error telling the caller to destroy the game object instead.
				if (c is Transform) return;
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			bool wasActive = go.activeInHierarchy && !go.isPrefab;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToList())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					if (wasActive && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			live.Remove(go);
			invokes.RemoveAll(i => ReferenceEquals(i.owner.gameObject, go));
		}

		// ---------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName)) co.stopped = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.stopped || co.done) continue;
				if (co.readyFrame >= frameCount) continue;          // started or resumed this frame already
				if (co.resumeAt >= 0 && Time.time < co.resumeAt - 1e-4f) continue;
				if (co.waitFor != null && !co.waitFor.done && !co.waitFor.stopped) continue;
				Resume(co);
			}
			coroutines.RemoveAll(c => c.stopped || c.done);
		}

		static void Resume(Coroutine co)
		{
			co.resumeAt = -1; co.waitFor = null; co.readyFrame = frameCount;
			while (co.stack.Count > 0 && !co.stopped)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; Debug.LogException(e.InnerException ?? e); return; }
				if (co.stopped) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) co.waitFor = (Coroutine)y;
				// Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included, just
				// waits until the next frame's coroutine pass, whereas Unity resumes
				// WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
				// next physics step.
				return;
			}
			co.done = true;
		}

		// ---------------------------------------------------------------- Invoke
		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeCall i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.at - 1e-4f) continue;
				invokes.Remove(i);
				if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
			}
		}

		// ---------------------------------------------------------------- messages
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methodCache[key] = m;
			return m;
		}

		static object Call(Component c, string name) { return Invoke(c, FindMethod(c.GetType(), name), null, false); }

		static object Invoke(Component c, MethodInfo m, object value, bool hasValue)
		{
			if (m == null) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { hasValue ? value : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name);
				if (m == null) continue;
				if (hasValue && m.GetParameters().Length == 1 && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) continue;
				received = true;
				Invoke(c, m, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---------------------------------------------------------------- serialization
		static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool SerializableClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsArray
				&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		/// <summary>What Unity's serializer gives a scene or prefab component: no null strings, lists,
		/// arrays or [Serializable] class fields (array elements included), to a depth of 7.</summary>
		internal static void ApplySerializationDefaults(Component c)
		{
			if (IsEngineType(c.GetType())) return;
			FillDefaults(c, c.GetType(), typeof(MonoBehaviour), 0);
		}

		static void FillDefaults(object obj, Type type, Type stop, int depth)
		{
			// Nesting stops after depth 7 here, while Unity's serializer allows 10 levels before
			// it gives up with a depth-limit warning.
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(type, stop))
			{
				if (!Serialized(f)) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(obj);
				if (ft == typeof(string)) { if (v == null) f.SetValue(obj, ""); }
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					Type et = ft.GetElementType();
					if (v == null) { v = Array.CreateInstance(et, 0); f.SetValue(obj, v); }
					if (SerializableClass(et) || et == typeof(string))
					{
						Array a = (Array)v;
						for (int i = 0; i < a.Length; i++)
						{
							if (a.GetValue(i) == null) a.SetValue(et == typeof(string) ? "" : Activator.CreateInstance(et, true), i);
							if (et != typeof(string)) FillDefaults(a.GetValue(i), et, null, depth + 1);
						}
					}
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (v == null) f.SetValue(obj, Activator.CreateInstance(ft));
				}
				else if (SerializableClass(ft))
				{
					if (v == null) { v = Activator.CreateInstance(ft, true); f.SetValue(obj, v); }
					FillDefaults(v, ft, null, depth + 1);
				}
			}
		}

		// ---------------------------------------------------------------- Instantiate
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// An original that is neither a GameObject nor a Component throws InvalidCastException
			// here, whereas Unity's Instantiate also copies other objects such as a
			// ScriptableObject.
			GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(srcGo, null, map);
				copy.name = srcGo.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				else copy.transform.localPosition = srcGo.transform.position;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				else copy.transform.localRotation = srcGo.transform.rotation;
				foreach (KeyValuePair<object, object> p in map.ToList())
					if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			}
			finally { building--; }
			if (building == 0) RefreshActive(copy, true);
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go; map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parentT = parent; parent.children.Add(go.transform);
				go.transform.localPosition = src.transform.localPosition;
				go.transform.localRotation = src.transform.localRotation;
			}
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(go);
				go.components.Add(n);
				map[c] = n;
				if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engine = IsEngineType(from.GetType());
			Type stop = from is Behaviour ? typeof(MonoBehaviour) : typeof(Component);
			if (!(from is MonoBehaviour)) stop = typeof(Component);
			foreach (FieldInfo f in Fields(from.GetType(), stop))
			{
				if (f.IsStatic || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
				if (!engine && (!Serialized(f) || !Copyable(f.FieldType))) continue;
				if (f.IsInitOnly && !engine) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map, engine, 0));
			}
		}

		static bool Copyable(Type t)
		{
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool engine, int depth)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && !t.IsGenericType) return v;
			if (depth > 7) return v;
			if (v is Array)
			{
				Array a = (Array)v, n = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, engine, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, n = (IList)Activator.CreateInstance(t);
				foreach (object e in src) n.Add(CopyValue(e, map, engine, depth + 1));
				return n;
			}
			if (SerializableClass(t) || engine && IsEngineType(t) && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t, null))
					if (!f.IsStatic && (engine || Serialized(f))) f.SetValue(n, CopyValue(f.GetValue(v), map, engine, depth + 1));
				return n;
			}
			return engine ? v : null;
		}
	}
}
