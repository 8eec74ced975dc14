// Plain stand-in for the Unity engine's object model (a host program, not rebuilt): objects,
// game objects, components, transforms and the life-cycle messages. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Only a GameObject built with a builder can be copied in this stub; any other object
		/// throws NotSupportedException, where Unity clones any Object passed in.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var template = original as GameObject;
			if (template == null || template.builder == null)
				throw new NotSupportedException("Only prefabs registered with Host.RegisterPrefab can be instantiated here.");
			var copy = Host.Build(template.name + "(Clone)", template.builder);
			return copy;
		}

		/// <summary>
		/// The rotation argument is ignored in this stub and only the position is set, while Unity
		/// also applies the rotation to the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj) { if (obj) Host.pendingDestroy.Add(obj); }

		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.LiveComponents().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray<Object>();
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectsOfType(typeof(T)).FirstOrDefault(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool persistent;
		internal bool isTemplate;
		internal Action<GameObject> builder;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			var transformType = components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
			var t = (Transform)Activator.CreateInstance(transformType, true);
			t.gameObject = this;
			this.components.Add(t);
			Host.objects.Add(this);
			foreach (var c in components)
				if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
		}

		internal GameObject(string name, Action<GameObject> builder) : this(name)
		{
			isTemplate = true;
			this.builder = builder;
			Host.objects.Remove(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Turning an object off only clears its flag here, with no message sent, where Unity sends
		/// OnDisable to its enabled scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			if (value && activeInHierarchy) Host.OnActivated(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.OnComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

		/// <summary>
		/// The search here also reaches inactive children and their components, where Unity's call
		/// without includeInactive skips components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>
		/// Like GetComponentInChildren here, this gathers from inactive children too, which Unity
		/// leaves out unless includeInactive is true.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>(GetComponents<T>());
			foreach (var child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (!c.destroyed) Host.Send(c, methodName, value);
		}

		public static GameObject Find(string path)
		{
			bool fromRoot = path.StartsWith("/");
			var parts = path.Trim('/').Split('/');
			foreach (var go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[0]) continue;
				if (fromRoot && go.transform.parent != null) continue;
				var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object uses gives null here, while Unity throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Host.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal bool awoken, started;

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		/// <summary>
		/// Setting this only stores the flag here, where Unity also sends OnEnable or OnDisable to
		/// the script.
		/// </summary>
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isActiveAndEnabled { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object { }

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			// Rotation plays no part in the world position here, so a rotated parent moves its
			// children as if it were unrotated, unlike Unity.
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				var s = _parent.lossyScale;
				var d = value - _parent.position;
				// An axis with zero parent scale gives a local coordinate of 0 here, where Unity
				// cannot invert that scale.
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			var world = position;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if (_parent != null) _parent.children.Add(this);
			if (worldPositionStays) position = world;
			if (!wasActive && gameObject.activeInHierarchy) Host.OnActivated(gameObject);
		}

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		List<Transform> Siblings() { return _parent != null ? _parent.children : Host.objects.Where(o => o.transform._parent == null).Select(o => o.transform).ToList(); }

		public int GetSiblingIndex() { return Siblings().IndexOf(this); }

		/// <summary>
		/// Root objects are left in place here, where Unity also reorders root objects in the
		/// scene.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
		public void Translate(Vector3 v) { position = position + v; }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// This stub gives the local position unchanged, where Unity measures it from the anchors
		/// and pivot.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
		public Vector2 sizeDelta;
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
