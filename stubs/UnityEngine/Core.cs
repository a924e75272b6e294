// Stand-in for the Unity engine (UnityEngine): the object/component hierarchy, the MonoBehaviour
// lifecycle, coroutines and the frame loop. It draws nothing; it only keeps state for the game's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// Comes from the default hash code, which is not guaranteed to be unique, unlike Unity's
		/// instance IDs.
		/// </summary>
		public int GetInstanceID() { return GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = ReferenceEquals(a, null) || a.destroyed, bIsNull = ReferenceEquals(b, null) || b.destroyed;
			if (aIsNull || bIsNull) return aIsNull && bIsNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// t is ignored and the object is destroyed at once, unlike Unity, which destroys it after
		/// the current Update loop or after t seconds.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}
		public static void DestroyImmediate(Object obj) { Destroy(obj); }
		public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.scene = Scene.DontDestroy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			var o = Instantiate(original);
			var go = o is Component c ? c.gameObject : o as GameObject;
			// The copy is awoken and enabled before it gets its parent, so its Awake and OnEnable
			// run even under an inactive parent, unlike Unity, which instantiates under the parent
			// first.
			if (go != null && parent != null) go.transform.SetParent(parent, worldPositionStays);
			return o;
		}
		/// <summary>
		/// position and rotation are ignored here, unlike Unity, which places the copy there.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original); }
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.Clone(null);
			if (original is Component c) { var copy = c.gameObject.Clone(null); return copy.GetComponent(c.GetType()); }
			// Any other Object is returned as itself, not copied, unlike Unity, which makes a new
			// instance of assets such as ScriptableObjects.
			return original;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in GameObject.All.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				list.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)));
			}
			return list.ToArray();
		}
	}

	public struct Scene
	{
		internal static readonly Scene DontDestroy = new Scene { name = "DontDestroyOnLoad" };
		public string name { get; internal set; }
		public bool IsValid() { return name != null; }
		public bool isLoaded { get { return IsValid() && SceneManagement.SceneManager.loaded.Contains(name); } }
		public GameObject[] GetRootGameObjects() { var n = name; return GameObject.All.Where(g => g.transform.parent == null && g.scene.name == n).ToArray(); }
		public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
		public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
		public override bool Equals(object o) { return o is Scene s && s.name == name; }
		public override int GetHashCode() { return (name ?? "").GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool _active = true;
		internal Scene scene;
		public string tag = "Untagged";
		/// <summary>A prefab kept inactive by the host: its copies start active.</summary>
		public bool isPrefab;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			scene = SceneManagement.SceneManager.creating;
			All.Add(this);
			AddComponent(typeof(Transform));
			foreach (var t in types) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return !destroyed && _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Scene sceneOf { get { return transform.root.gameObject.scene; } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			bool now = activeInHierarchy;
			if (was != now) PropagateActive(now);
		}

		internal void PropagateActive(bool now)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb) { if (now) mb.Activate(); else mb.Deactivate(); }
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.PropagateActive(now);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// DisallowMultipleComponent is not checked here, unlike Unity, which refuses a second
			// component of such a type.
			components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { req.m_Type0, req.m_Type1 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			if (type == typeof(RectTransform) && components[0] != c && !(components[0] is RectTransform))
			{
				// a RectTransform replaces the plain Transform in place
				var old = (Transform)components[0];
				components.Remove(c); components[0] = c;
				((Transform)c).TakeOver(old);
			}
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) mb.Teardown();
			components.Remove(c);
			c.destroyed = true;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (var ch in go.transform.children) Collect(ch.gameObject, inactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// options are ignored and a missing receiver is silent, unlike Unity, which logs an
			// error under RequireReceiver.
			foreach (var c in components.ToArray())
			{
				var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, value, options);
			foreach (var ch in transform.children.ToArray()) ch.gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				var root = All.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
				var t = root == null ? null : root.transform.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return All.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public bool CompareTag(string t) { return tag == t; }

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (var ch in transform.children.ToArray()) ch.gameObject.DestroyNow();
			if (activeInHierarchy) PropagateActive(false);
			foreach (var c in components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.Teardown();
				c.destroyed = true;
			}
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = true;
			All.Remove(this);
		}

		internal GameObject Clone(Transform parent)
		{
			// "(Clone)" is skipped when the name already ends with it, unlike Unity, which appends
			// it to every instantiated root, so copying "A(Clone)" there gives "A(Clone)(Clone)".
			var copy = new GameObject(name.EndsWith("(Clone)") || parent != null ? name : name + "(Clone)");
			copy._active = false;
			copy.scene = SceneManagement.SceneManager.creating;
			if (transform is RectTransform) copy.AddComponent<RectTransform>();
			copy.transform.CopyFrom(transform);
			if (parent != null) copy.transform.SetParent(parent, false);
			var map = new Dictionary<object, object> { { this, copy }, { transform, copy.transform } };
			CloneInto(copy, map);
			FixReferences(copy, map);
			copy._active = _active || isPrefab;
			if (copy.activeInHierarchy) copy.PropagateActive(true);
			return copy;
		}

		void CloneInto(GameObject copy, Dictionary<object, object> map)
		{
			foreach (var c in components.Skip(1))
			{
				// Every non-readonly instance field is copied, private and non-serialized ones
				// too, and a reference such as a List of ints is shared with the original, unlike
				// Unity, which deep-copies only serialized fields.
				var componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				componentCopy.gameObject = copy;
				copy.components.Add(componentCopy);
				map[c] = componentCopy;
				// delegates are not serialized: a copy keeps its own initial value
				foreach (var f in Fields(c.GetType())) if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(componentCopy, f.GetValue(c));
			}
			foreach (var ch in transform.children)
			{
				var g = ch.gameObject;
				var childCopy = new GameObject(g.name);
				childCopy._active = g._active;
				childCopy.scene = copy.scene;
				if (ch is RectTransform) childCopy.AddComponent<RectTransform>();
				childCopy.transform.CopyFrom(ch);
				childCopy.transform.SetParent(copy.transform, false);
				map[g] = childCopy; map[ch] = childCopy.transform;
				g.CloneInto(childCopy, map);
			}
		}

		static void FixReferences(GameObject root, Dictionary<object, object> map)
		{
			foreach (var componentCopy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				foreach (var f in Fields(componentCopy.GetType()))
				{
					var v = f.GetValue(componentCopy);
					if (v == null) continue;
					if (map.TryGetValue(v, out var valueCopy)) f.SetValue(componentCopy, valueCopy);
					else if (v is IList list && !(v is string))
					{
						var elem = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
						if (elem == null || !typeof(Object).IsAssignableFrom(elem)) continue;
						IList listCopy = f.FieldType.IsArray ? Array.CreateInstance(elem, list.Count) : (IList)Activator.CreateInstance(f.FieldType);
						for (int i = 0; i < list.Count; i++)
						{
							var e = list[i];
							var elementCopy = e != null && map.TryGetValue(e, out var m) ? m : e;
							if (f.FieldType.IsArray) listCopy[i] = elementCopy; else listCopy.Add(elementCopy);
						}
						f.SetValue(componentCopy, listCopy);
					}
					else if (v is Events.UnityEventBase ev) f.SetValue(componentCopy, ev.CopyPersistent(map));
				}
			}
		}

		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.Name != "_gameObject" && !f.IsInitOnly) yield return f;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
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
				_enabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy) { if (value) mb.Activate(); else mb.Deactivate(); }
			}
		}
		public bool isActiveAndEnabled { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> f;
		public WaitUntil(Func<bool> predicate) { f = predicate; }
		public override bool keepWaiting { get { return !f(); } }
	}
	public class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> f;
		public WaitWhile(Func<bool> predicate) { f = predicate; }
		public override bool keepWaiting { get { return f(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
		internal bool endOfFrame, done;
		internal Func<bool> waiting;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal bool Call(string method, params object[] args)
		{
			var key = (GetType(), method);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
				methods[key] = m;
			}
			if (m == null) return false;
			object r;
			// as the engine does, an exception in a message is logged and the frame goes on
			try { r = m.Invoke(this, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return true; }
			if (r is IEnumerator e) StartCoroutine(e);
			return true;
		}

		internal void Activate()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && !destroyed && gameObject.activeInHierarchy)
			{
				Call("OnEnable");
				Frame.behaviours.Add(this);
			}
		}
		internal void Deactivate()
		{
			if (!Frame.behaviours.Contains(this)) return;
			Frame.behaviours.Remove(this);
			StopAllCoroutines();
			Call("OnDisable");
		}
		internal void Teardown()
		{
			if (destroyed) return;
			Deactivate();
			if (awoken) Call("OnDestroy");
			destroyed = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Starts even when the object is inactive, unlike Unity, which refuses with an error
			// in that case.
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			coroutines.Add(co);
			Frame.Advance(co);
			return co;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
		public void StopCoroutine(IEnumerator routine) { foreach (var co in coroutines.Where(c => c.stack.Contains(routine)).ToArray()) StopCoroutine(co); }
		public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) StopCoroutine(co); }

		/// <summary>
		/// Invoke runs as a coroutine here, so StopCoroutine, StopAllCoroutines and disabling the
		/// behaviour cancel it, unlike Unity, where Invoke is kept apart from coroutines.
		/// </summary>
		public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }
		IEnumerator InvokeLater(string methodName, float time) { yield return new WaitForSeconds(time); Call(methodName); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which cancels the pending Invoke calls.
		/// </summary>
		public void CancelInvoke() { }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>The frame loop that the engine runs: Start, Update, coroutines, LateUpdate.</summary>
	public static class Frame
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Action> endOfFrame = new List<Action>();

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt = 1f / 30f)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.unscaledTime += dt;
			Time.frameCount++;
			foreach (var mb in behaviours.ToArray())
				if (behaviours.Contains(mb) && !mb.started) { mb.started = true; mb.Call("Start"); }
			foreach (var mb in behaviours.ToArray())
				if (behaviours.Contains(mb)) mb.Call("Update");
			foreach (var mb in behaviours.ToArray())
				foreach (var co in mb.coroutines.ToArray())
					if (!co.endOfFrame && !co.done) Advance(co);
			foreach (var mb in behaviours.ToArray())
				if (behaviours.Contains(mb)) mb.Call("LateUpdate");
			foreach (var mb in behaviours.ToArray())
				foreach (var co in mb.coroutines.ToArray())
					if (co.endOfFrame && !co.done) { co.endOfFrame = false; Advance(co); }
			Input.EndFrame();
			EndOfFrame?.Invoke();
			SceneManagement.SceneManager.Process();
		}

		/// <summary>Raised after each frame (the UniRx stand-in's clock).</summary>
		public static event Action EndOfFrame;

		/// <summary>Runs frames until the time has passed.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0; t < seconds; t += dt) Step(dt);
		}

		/// <summary>Sends OnApplicationQuit to every running behaviour.</summary>
		public static void Quit()
		{
			foreach (var mb in behaviours.ToArray()) mb.Call("OnApplicationQuit");
		}

		/// <summary>Sends OnApplicationPause to every running behaviour.</summary>
		public static void Pause(bool paused)
		{
			foreach (var mb in behaviours.ToArray()) mb.Call("OnApplicationPause", paused);
		}

		internal static void Advance(Coroutine co)
		{
			if (co.waiting != null) { if (!co.waiting()) return; co.waiting = null; }
			if (co.waitUntil > Time.time) return;
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				var y = top.Current;
				if (y == null) return;
				if (y is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; return; }
				if (y is WaitForEndOfFrame) { co.endOfFrame = true; return; }
				if (y is Coroutine other) { co.waiting = () => other.done || other.owner.destroyed; return; }
				if (y is AsyncOperation op) { co.waiting = () => op.isDone; return; }
				if (y is WWW www) { co.waiting = () => www.isDone; return; }
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				return;
			}
			co.done = true;
			co.owner.coroutines.Remove(co);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		/// <summary>
		/// Both unscaledDeltaTime and realtimeSinceStartup follow the stepped game clock here, not
		/// real time as in Unity.
		/// </summary>
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Nothing here reads timeScale, so time and deltaTime advance unscaled, unlike Unity.
		/// </summary>
		public static float timeScale = 1f;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only 0 or 1 here, not a running fraction as in Unity.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation = true;
		public event Action<AsyncOperation> completed;
		internal void Complete() { isDone = true; completed?.Invoke(this); }
	}
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		/// <summary>
		/// This stub takes at most two types, while Unity's RequireComponent also has a constructor
		/// for three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
