// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour: a real object
// hierarchy with components, lifecycle calls, coroutines, Invoke and SendMessage, run by World.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// Unity gives each object its own ID. The runtime hash code used here is not guaranteed to
		/// be unique, so two objects can share an ID.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
		public override int GetHashCode() { return GetInstanceID(); }
		/// <summary>
		/// Gives the short type name, as "Cube (GameObject)", where Unity prints the full name, as
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)World.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)World.Clone(original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)World.Clone(original, parent, false, position, rotation);
		}
		public static Object Instantiate(Object original) { return World.Clone(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return World.Clone(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return World.Clone(original, parent, worldPositionStays); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Clone(original, null, false, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) World.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj != null) World.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target) { World.KeepOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in World.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal SceneManagement.Scene ownScene;
		bool _active = true;

		/// <summary>
		/// Any string can be set here. Unity throws when the tag is not defined in the project's
		/// tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here. Unity accepts only layers 0 to 31 and reports an error for others.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			this.components.Add(t);
			ownScene = SceneManagement.SceneManager.GetActiveScene();
			World.Register(this);
			foreach (var type in components) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public SceneManagement.Scene scene { get { return transform.root.gameObject.ownScene; } }
		internal bool isLive { get { return !destroyed && !transform.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) World.ActivationChanged(this, !was);
		}

		/// <summary>
		/// An undefined tag simply gives false here, while Unity reports an error for a tag that is
		/// not defined.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { req.m_Type0, req.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			// Any Transform type, Transform itself included, swaps the object's transform for a
			// RectTransform. Unity does that only for RectTransform.
			if (type == typeof(RectTransform) || typeof(Transform).IsAssignableFrom(type))
			{
				if (transform is RectTransform) return transform;
				var rt = new RectTransform();
				rt.TakeOver(transform);
				components[0] = rt;
				return rt;
			}
			// DisallowMultipleComponent is not checked, so a second copy of such a component is
			// added where Unity refuses it.
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			World.DefaultInstances(c);
			components.Add(c);
			World.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		// The object itself is searched even while inactive; its children only while active, unless includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)(GetComponent(typeof(T)) ?? GetComponentsInChildren(typeof(T), includeInactive).FirstOrDefault()); }
		public Component GetComponentInChildren(Type type) { return GetComponent(type) ?? GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform) Collect(child.gameObject, type, includeInactive, found);
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			// Parents are searched whether active or not. Unity's GetComponentInParent skips
			// inactive objects unless asked to include them.
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			// includeInactive is ignored, so inactive parents always count. Unity leaves them out
			// when it is false.
			for (var t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToArray())
				received |= World.CallMethod(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				// A leading '/' starts at a root object; otherwise the path may start anywhere.
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in World.LiveObjects().Where(g => (!name.StartsWith("/") || g.transform.parent == null) && g.name == parts[0] && g.activeInHierarchy))
				{
					var t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return World.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return gameObject.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				bool was = isActiveAndEnabled;
				_enabled = value;
				if (was != isActiveAndEnabled) World.EnabledChanged(this, !was);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = World.FindMethod(GetType(), methodName, value != null);
			return StartCoroutine((IEnumerator)m.Invoke(this, value != null ? new[] { value } : null));
		}
		public void StopCoroutine(Coroutine routine) { World.StopCoroutine(this, routine, null); }
		public void StopCoroutine(IEnumerator routine) { World.StopCoroutine(this, null, routine); }
		public void StopCoroutine(string methodName) { World.StopCoroutine(this, methodName); }
		public void StopAllCoroutines() { World.StopAllCoroutines(this); }

		public void Invoke(string methodName, float time) { World.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { World.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { World.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { World.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return World.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return World.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
