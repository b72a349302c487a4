// Stand-in for the game engine's object model (UnityEngine: Object, GameObject, Component, Transform,
// MonoBehaviour, Collider, Renderer, Rigidbody, Camera, Animation): only the members the scripts call.
// The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null and tests false, as in the engine.
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) == Alive(b) && (!Alive(a) || ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			// This keeps the root of the object's hierarchy across loads even when obj sits below
			// it, whereas Unity applies DontDestroyOnLoad only to root objects.
			go.transform.Root.gameObject.persistent = true;
		}
		/// <summary>
		/// Only the object itself is cloned, with the public fields of its components. Properties
		/// such as enabled flags, and the tag, active state, scale and children, are not carried
		/// over, and the rotation argument is ignored; Unity clones the whole hierarchy with its
		/// state and applies the rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = new GameObject(source.name + "(Clone)");
			foreach (Component c in source.components.Skip(1))
			{
				Component copy = clone.components.FirstOrDefault(x => x.GetType() == c.GetType()) ?? clone.AddComponent(c.GetType());
				foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
					if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(c));
			}
			clone.transform.position = position;
			if (original is GameObject) return clone;
			return clone.components.First(c => c.GetType() == original.GetType());
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (inScene) Engine.Objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (activeInHierarchy) Engine.Activated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// Public fields are serialized: a string or an array is never null, as the engine loads them.
			foreach (var f in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				if (f.IsInitOnly || f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			components.Add(c);
			c.OnAdded();
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, false, null); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, true, value); }

		/// <summary>The first active object of that name, or null.</summary>
		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		internal virtual void OnAdded() { }
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localPosition { get { return local; } set { local = value; } }

		/// <summary>The translation of all parents added up; rotation and scale are not applied.</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting the parent keeps the world position, as the engine does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }
		internal IEnumerable<Transform> Children { get { return children; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value != null, value));
		}

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	/// <summary>A box collider: centred on its object, with the size the host gives it.</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public Vector3 size = Vector3.one;
	}

	public class BoxCollider : Collider { }

	/// <summary>Draws nothing; its bounds come from the size the host gives it.</summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Vector3 size = Vector3.zero;
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class MeshRenderer : Renderer { }

	public class Rigidbody : Component { }

	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>A pixel-perfect orthographic camera: one world unit is one screen pixel, centred on its position.</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				return Engine.Objects.Where(o => !o.destroyed && o.activeInHierarchy && o.tag == "MainCamera")
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(w.x - c.x + Screen.width / 2f, w.y - c.y + Screen.height / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }
	}

	/// <summary>There are no clips: it records what plays. Clip events are sent by the host.</summary>
	public class Animation : Behaviour
	{
		public readonly List<string> Played = new List<string>();
		public bool isPlaying { get; private set; }
		public bool Play() { return Play(""); }
		/// <summary>
		/// Any name plays and returns true here, even with no clip; Unity returns false when there
		/// is no such animation to play.
		/// </summary>
		public bool Play(string animation) { Played.Add(animation); isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal WWW waitingFor;
		internal bool done;
	}
}
