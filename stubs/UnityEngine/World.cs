// Stand-in for the Unity player loop: the one class the example and the tests call to reset the
// world, register scene contents and prefabs, and run frames (Time advances by a fixed step).
// Nothing in src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class World
	{
		/// <summary>
		/// Every frame advances time by this fixed step, so Run(1f) runs 60 frames; in Unity the
		/// frame time follows the real frame rate and varies from frame to frame.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static readonly Scene keptScene = new Scene("DontDestroyOnLoad", -1);
		static int deferDepth;
		static readonly Queue<string> pendingScenes = new Queue<string>();
		static float fixedClock;

		class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

		/// <summary>Empties the world, the time, the scenes, the prefabs and PlayerPrefs.</summary>
		public static void Reset()
		{
			// The old objects count as destroyed, so a static that still holds one compares equal to null.
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invocations.Clear(); doomed.Clear();
			scenes.Clear(); sceneOrder.Clear(); prefabs.Clear(); Resources.cache.Clear();
			deferDepth = 0; pendingScenes.Clear(); fixedClock = 0f;
			Time.Reset();
			Random.Reset();
			Input.Reset();
			SceneManager.Reset();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			AudioListener.volume = 1f;
			Application.quitRequested = false;
			Physics2D.Reset();
			Purchasing.StandInStore.TestPurchasesPaid = false;
		}

		/// <summary>Registers a scene by name (its build index is the order of registration) and the
		/// objects it holds: build makes them, as the engine's loader would, before any Awake runs.</summary>
		public static void Scene(string name, Action build)
		{
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		/// <summary>Registers an object as the prefab at a Resources path; it takes no part in play.</summary>
		public static T Prefab<T>(string path, T prefab) where T : Object
		{
			var go = prefab as GameObject ?? (prefab as Component)?.gameObject;
			if (go != null) { go.isAsset = true; go.transform.SetParent(null); }
			prefabs[path] = go ?? (Object)prefab;
			return prefab;
		}

		/// <summary>Makes objects as a scene or prefab does: their fields are set before any Awake.</summary>
		public static void Build(Action build)
		{
			deferDepth++;
			var before = new HashSet<GameObject>(objects);
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0)
				foreach (var go in objects.Where(g => !before.Contains(g)).ToArray()) Wake(go);
		}

		/// <summary>Runs frames: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of
		/// frame, then destruction and scene loads.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until the given seconds of scaled time (or real time when the game is
		/// paused) have passed.</summary>
		public static void Run(float seconds)
		{
			Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime)));
		}

		static void Frame()
		{
			for (int n = pendingScenes.Count; n > 0; n--) LoadPending();
			Time.Advance(FrameTime);
			foreach (var mb in Behaviours()) if (mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; StartOf(mb); }
			fixedClock += Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedClock -= Time.fixedDeltaTime;
				Call("FixedUpdate");
			}
			Call("Update");
			foreach (var co in coroutines.ToArray()) if (!co.atEndOfFrame) Resume(co);
			foreach (var inv in invocations.ToArray())
			{
				if (inv.target == null) { invocations.Remove(inv); continue; }
				if (Time.time < inv.due) continue;
				if (inv.rate < 0f) invocations.Remove(inv); else inv.due += Mathf.Max(inv.rate, FrameTime);
				CallMethod(inv.target, inv.method, null);
			}
			Call("LateUpdate");
			foreach (var co in coroutines.ToArray()) if (co.atEndOfFrame) Resume(co);
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			for (int n = pendingScenes.Count; n > 0; n--) LoadPending();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return LiveObjects().ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
		}

		static void Call(string method)
		{
			foreach (var mb in Behaviours())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) CallLifecycle(mb, method);
		}

		static void StartOf(MonoBehaviour mb)
		{
			var m = FindMethod(mb.GetType(), "Start", false);
			if (m == null) return;
			var result = Invoke(mb, m, null);
			if (result is IEnumerator e) StartCoroutine(mb, e);
		}

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.isLive); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			// Like the engine, an exception thrown in Awake is logged and AddComponent still returns.
			if (deferDepth == 0 && c is MonoBehaviour mb && c.gameObject.isLive && c.gameObject.activeInHierarchy)
				try { WakeOne(mb); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (deferDepth > 0) return;
			if (go.isLive && go.activeInHierarchy) Wake(go); else Sleep(go);
		}

		internal static void EnabledChanged(Behaviour b, bool nowEnabled)
		{
			if (deferDepth > 0 || !(b is MonoBehaviour mb) || !b.gameObject.isLive) return;
			if (nowEnabled) WakeOne(mb);
			else if (mb.onEnableCalled) { mb.onEnableCalled = false; CallLifecycle(mb, "OnDisable"); }
		}

		static void Wake(GameObject go)
		{
			if (!go.isLive || !go.activeInHierarchy) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) WakeOne(mb);
			foreach (Transform child in go.transform) Wake(child.gameObject);
		}

		static void WakeOne(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
			if (mb.isActiveAndEnabled && !mb.onEnableCalled && !mb.destroyed) { mb.onEnableCalled = true; CallLifecycle(mb, "OnEnable"); }
		}

		static void Sleep(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (mb.onEnableCalled) { mb.onEnableCalled = false; CallLifecycle(mb, "OnDisable"); }
				StopAllCoroutines(mb);
			}
			foreach (Transform child in go.transform) Sleep(child.gameObject);
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.isLive) Sleep(go);
				Unmake(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform._parent = null;
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnableCalled) { mb.onEnableCalled = false; CallLifecycle(mb, "OnDisable"); }
					if (mb.awoken) CallLifecycle(mb, "OnDestroy");
					StopAllCoroutines(mb);
					CancelInvoke(mb, null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Unmake(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken && !mb.destroyed) CallLifecycle(mb, "OnDestroy");
					StopAllCoroutines(mb);
					CancelInvoke(mb, null);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform) Unmake(child.gameObject);
		}

		internal static void KeepOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.ownScene = keptScene;
		}

		// ---- scenes ----
		// Like the engine, each request is queued and loaded in turn, the next frame.
		internal static void RequestScene(string name) { pendingScenes.Enqueue(name); }

		static void LoadPending()
		{
			var name = pendingScenes.Dequeue();
			foreach (var go in LiveObjects().Where(g => g.transform.parent == null && g.ownScene != keptScene).ToArray()) DestroyNow(go);
			var scene = new Scene(name, sceneOrder.IndexOf(name));
			SceneManager.active = scene;
			scenes.TryGetValue(name, out var build);
			// A name with no registered contents still unloads the current scene, logs a plain
			// message and raises the loaded event for an empty scene; Unity instead logs an error
			// for a scene that is not in the build and loads nothing.
			if (build == null) Debug.Log("Scene '" + name + "' has no registered contents.");
			else Build(build);
			SceneManager.RaiseLoaded(scene);
		}

		// ---- instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone;
			deferDepth++;
			try
			{
				clone = CloneTree(sourceGo, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				clone.name = sourceGo.name + "(Clone)";
				if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
			}
			finally { deferDepth--; }
			if (deferDepth == 0) Wake(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			go.tag = source.tag; go.layer = source.layer;
			go.SetActive(source.activeSelf);
			var st = source.transform;
			var t = st is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
			if (st is RectTransform srt)
			{
				var rt = (RectTransform)t;
				rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta;
			}
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[st] = t;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st) CloneTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static readonly Assembly engine = typeof(World).Assembly;

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (type == typeof(Object) || type == typeof(Component) || type == typeof(MonoBehaviour) || type == typeof(Transform)) continue;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (type.Assembly != engine && !Serialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		// Like the engine's serializer, a component added at run time gets a default instance in each
		// serialized field of a serializable class (an AnimationCurve, a game's [Serializable] class).
		internal static void DefaultInstances(Component c)
		{
			for (var type = c.GetType(); type.Assembly != engine; type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var t = f.FieldType;
					if (Serialized(f) && f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t)
						&& (t.Assembly == engine || t.IsSerializable) && t.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(t));
				}
		}

		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			// Delegate fields are handed to the clone as they are; Unity's serializer does not
			// keep delegates, so a clone there gets the field's initial value.
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			var type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// Generic dictionaries are copied into the clone here, though Unity's serializer skips
			// dictionary fields and leaves a clone with the field's initial value.
			if (value is IDictionary dictionary && type.IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in dictionary) copy.Add(entry.Key, CopyValue(entry.Value, map));
				return copy;
			}
			if ((type.IsSerializable || type.Assembly == engine) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				&& !(value is IDictionary) && !(value is ICollection))
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			if (co.done) return;
			if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
			var w = co.waitingOn;
			if (w is WaitForSeconds s && Time.time < co.wakeAt) return;
			if (w is WaitForSecondsRealtime r && Time.realtimeSinceStartup < co.wakeAt) return;
			if (w is CustomYieldInstruction c && c.keepWaiting) return;
			if (w is Coroutine inner && !inner.done) return;
			if (w is AsyncOperation op && !op.isDone) return;
			if (co.resumeFrame > Time.frameCount) return;
			Advance(co);
		}

		static void Advance(Coroutine co)
		{
			co.waitingOn = null; co.atEndOfFrame = false;
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = y;
				co.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds s) co.wakeAt = Time.time + s.seconds;
				else if (y is WaitForSecondsRealtime r) co.wakeAt = Time.realtimeSinceStartup + r.waitTime;
				else if (y is WaitForEndOfFrame) { co.atEndOfFrame = true; co.resumeFrame = Time.frameCount; }
				else if (y is CustomYieldInstruction || y is Coroutine) co.resumeFrame = Time.frameCount;
				return;
			}
			Finish(co);
		}

		static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
		{
			foreach (var co in coroutines.Where(c => c.owner == owner && ((routine != null && c == routine) || (enumerator != null && c.routine == enumerator))).ToArray()) Finish(co);
		}
		internal static void StopCoroutine(MonoBehaviour owner, string methodName)
		{
			// Matches any running coroutine of that method, however it was started; Unity's string
			// overload stops only coroutines started by name.
			foreach (var co in coroutines.Where(c => c.owner == owner && c.routine.GetType().Name.Contains("<" + methodName + ">")).ToArray()) Finish(co);
		}
		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Finish(co);
		}

		// ---- Invoke and SendMessage ----
		internal static void Invoke(MonoBehaviour target, string method, float time, float rate)
		{
			invocations.Add(new Invocation { target = target, method = method, due = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invocations.Any(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// Looked up once a type and name: the frame loop asks for each behaviour's lifecycle methods every frame.
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			if (!methods.TryGetValue((type, name, withArgument), out var found))
				methods[(type, name, withArgument)] = found = SearchMethod(type, name, withArgument);
			return found;
		}

		static MethodInfo SearchMethod(Type type, string name, bool withArgument)
		{
			MethodInfo fallback = null;
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (withArgument ? 1 : 0)) return m;
					if (n <= 1 && fallback == null) fallback = m;
				}
			return fallback;
		}

		/// <summary>Calls a method by name on a behaviour, as SendMessage and Invoke do; false when it has none.</summary>
		internal static bool CallMethod(MonoBehaviour target, string name, object value)
		{
			var m = FindMethod(target.GetType(), name, value != null);
			if (m == null) return false;
			var result = Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			if (result is IEnumerator e && target.gameObject.activeInHierarchy) StartCoroutine(target, e);
			return true;
		}

		static void CallLifecycle(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, false);
			if (m != null && m.GetParameters().Length == 0) Invoke(mb, m, null);
		}

		/// <summary>
		/// An exception from any called method escapes Step and ends the frame there; Unity logs
		/// exceptions from Update and the other messages and carries on with the remaining
		/// behaviours.
		/// </summary>
		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float wakeAt;
		internal int resumeFrame;
		internal bool atEndOfFrame, done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Treated like a plain yield: the routine resumes after Update of the next frame, whereas
	/// Unity resumes it after the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	/// <summary>
	/// isDone starts true and progress is only 0 or 1, so yielding one does not block unless isDone
	/// is set false; Unity reports fractional progress while an operation runs.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } = true; public float progress { get { return isDone ? 1f : 0f; } } }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime { get; set; }
		float until = -1f;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < until) return true;
				until = -1f;
				return false;
			}
		}
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
}
