// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): not Unity's code, written from what the scripts call, keeping the semantics they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class Object
	{
		internal bool _destroyed;
		private string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && _destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a._destroyed;
			bool bNull = ReferenceEquals(b, null) || b._destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj, float t = 0) { if (obj != null) EngineLoop.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, copy =>
			{
				copy.transform.localPosition = position;
				copy.transform.localRotation = rotation;
			});
		}

		/// <summary>Copies the object's GameObject, places the copy, then wakes it.</summary>
		private static Object Instantiate(Object original, Action<GameObject> place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.CloneTree(null);
			if (place != null) place(copy);
			copy.Wake();
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _keepOnLoad;
		internal bool _template;
		private bool _active = true;
		private Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool template)
		{
			this.name = name;
			_template = template;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (!template) EngineLoop.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !_destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(className) ?? a.GetType("UnityEngine." + className))
				.FirstOrDefault(t => t != null);
			return type == null ? null : AddComponent(type);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (!(_transform is RectTransform) && type == typeof(RectTransform)) ReplaceTransform(new RectTransform());
				return _transform;
			}
			Component c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			_components.Add(c);
			if (!_template && activeInHierarchy) EngineLoop.WakeComponent(c);
			return c;
		}

		private void ReplaceTransform(Transform t)
		{
			Transform old = _transform;
			t._gameObject = this;
			t.CopyFrom(old);
			_components[_components.IndexOf(old)] = t;
			_transform = t;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			object own = GetComponent(typeof(T));
			if (own != null) return (T)own;
			foreach (Transform child in _transform)
			{
				if (!child.gameObject.activeInHierarchy) continue;
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool wasActive = activeInHierarchy;
			_active = value;
			if (_template) return;
			if (wasActive && !activeInHierarchy) EngineLoop.Deactivate(this);
			else if (!wasActive && activeInHierarchy) Wake();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed) received |= ((MonoBehaviour)c).Call(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject Find(string name)
		{
			return EngineLoop.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		/// <summary>Awake and OnEnable every component of this active hierarchy that needs it.</summary>
		internal void Wake()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in _components.ToArray()) EngineLoop.WakeComponent(c);
			foreach (Transform child in _transform.Children()) child.gameObject.Wake();
		}

		internal GameObject CloneTree(Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneInto(parent, map);
			foreach (Component c in map.Values.OfType<Component>()) c.RemapReferences(map);
			return copy;
		}

		private GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name.EndsWith("(Clone)") || parent != null ? name : name + "(Clone)");
			copy.tag = tag;
			copy.layer = layer;
			copy._active = _active;
			map[this] = copy;
			if (_transform is RectTransform) copy.ReplaceTransform(new RectTransform());
			copy._transform.CopyFrom(_transform);
			map[_transform] = copy._transform;
			foreach (Component c in _components)
			{
				if (c is Transform || c._destroyed) continue;
				Component cc = c.CloneFor(copy);
				copy._components.Add(cc);
				map[c] = cc;
			}
			if (parent != null) copy._transform.SetParent(parent, false);
			foreach (Transform child in _transform.Children()) child.gameObject.CloneInto(copy._transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			_gameObject.SendMessage(methodName, value, options);
		}

		internal virtual Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c._gameObject = owner;
			c._awoken = false;
			c._destroyed = false;
			if (c is MonoBehaviour) ((MonoBehaviour)c)._started = false;
			return c;
		}

		/// <summary>Fields pointing into the copied template point at the copy, as in Unity.</summary>
		internal void RemapReferences(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object value = f.GetValue(this) as Object;
					if (!ReferenceEquals(value, null) && map.TryGetValue(value, out Object mapped)) f.SetValue(this, mapped);
				}
			}
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour && _awoken && gameObject.activeInHierarchy)
					((MonoBehaviour)this).Call(value ? "OnEnable" : "OnDisable", null);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool _started;

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null) break;
			}
			_methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message by name whatever its access; false when this class has no such method.</summary>
		internal bool Call(string name, object arg)
		{
			MethodInfo m = FindMethod(GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
				return true;
			}
			if (result is IEnumerator) StartCoroutine((IEnumerator)result);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = FindMethod(GetType(), methodName);
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.MethodName == methodName); }

	}
}
