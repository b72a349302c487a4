// Stand-in for the game engine's frame loop (messages by name, coroutines, Invoke, Destroy, input events,
// collisions, level loading), and the host side that the example and the tests use to play the engine's
// part: build a scene, run frames, tap, drag, tilt, and read what happened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> Invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly List<Tuple<Object, float>> Destroys = new List<Tuple<Object, float>>();
		internal static readonly List<Action> Tickers = new List<Action>();
		internal static readonly HashSet<Tuple<Collider, Collider>> Touching = new HashSet<Tuple<Collider, Collider>>();
		internal static string PendingLevel;
		internal static bool Building;
		internal static GameObject MouseTarget;

		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();

		/// <summary>The method a message of that name reaches, looked up once per type (every frame asks for Start and Update).</summary>
		internal static MethodInfo Find(Type type, string name, bool withValue)
		{
			var key = Tuple.Create(type, name, withValue);
			if (!methods.TryGetValue(key, out MethodInfo found)) methods[key] = found = Lookup(type, name, withValue);
			return found;
		}

		static MethodInfo Lookup(Type type, string name, bool withValue)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var candidates = t.GetMethods(Any | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
				MethodInfo m1 = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0));
				if (m1 != null) return m1;
				if (withValue && candidates.Any(m => m.GetParameters().Length == 0)) return candidates.First(m => m.GetParameters().Length == 0);
			}
			return null;
		}

		/// <summary>Calls the method; an exception is logged and the frame goes on, as in the engine.</summary>
		internal static object Call(MonoBehaviour target, string name, bool withValue, object value)
		{
			MethodInfo m = Find(target.GetType(), name, withValue);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			Host.Errors.Add(e.GetType().Name + ": " + e.Message);
			Host.Log.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void SendMessage(GameObject go, string name, bool withValue, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (Find(b.GetType(), name, withValue) == null) continue;
				received = true;
				if (Call(b, name, withValue, value) is IEnumerator routine) b.StartCoroutine(routine);
			}
			if (!received) Host.Errors.Add("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static void Broadcast(GameObject go, string name, object value = null)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled && Find(b.GetType(), name, value != null) != null) Call(b, name, value != null, value);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b && !Building && c.gameObject.activeInHierarchy && Objects.Contains(c.gameObject)) Awake(b);
		}

		internal static void Activated(GameObject go)
		{
			if (Building || !Objects.Contains(go)) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Awake(b);
			foreach (Transform child in go.transform.Children.ToList())
				if (child.gameObject.activeSelf) Activated(child.gameObject);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", false, null);
		}

		internal static void EndBuilding()
		{
			Building = false;
			foreach (GameObject go in Objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Awake(b);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Host.Errors.Add("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			Step(co);
			if (!co.done) Coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { co.done = true; return; }
			object current = co.routine.Current;
			co.waitingFor = current as WWW;
			co.resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		internal static void Invoke(MonoBehaviour b, string name, float delay)
		{
			Invokes.Add(Tuple.Create(b, name, Time.time + delay));
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) Destroys.Add(Tuple.Create(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				Objects.Remove(go);
				if (go.transform.parent != null) go.transform.parent = null;
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return Objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList();
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Frame()
		{
			Time.deltaTime = Host.FrameTime;
			Time.time += Host.FrameTime;

			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.started && Live(b)) { b.started = true; Call(b, "Start", false, null); }

			Collisions();
			MouseEvents();

			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b)) Call(b, "Update", false, null);

			foreach (var inv in Invokes.Where(i => i.Item3 <= Time.time + 1e-5f).ToList())
			{
				Invokes.Remove(inv);
				if (!inv.Item1.destroyed) Call(inv.Item1, inv.Item2, false, null);
			}

			foreach (Coroutine co in Coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; Coroutines.Remove(co); continue; }
				if (co.resumeAt > Time.time + 1e-5f || (co.waitingFor != null && !co.waitingFor.isDone)) continue;
				Step(co);
				if (co.done) Coroutines.Remove(co);
			}

			foreach (Action tick in Tickers.ToList()) tick();

			foreach (var d in Destroys.Where(d => d.Item2 <= Time.time + 1e-5f).ToList())
			{
				Destroys.Remove(d);
				DestroyNow(d.Item1);
			}

			if (PendingLevel != null)
			{
				string level = PendingLevel;
				PendingLevel = null;
				foreach (GameObject go in Objects.Where(o => !o.transform.Root.gameObject.persistent).ToList()) DestroyNow(go);
				Coroutines.RemoveAll(c => c.owner.destroyed);
				Invokes.RemoveAll(i => i.Item1.destroyed);
				if (Host.SceneBuilder != null) Host.Build(level, () => Host.SceneBuilder(level));
				else Application.loadedLevelName = level;
			}

			Input.mouseDown = Input.mouseUp = Input.moved = false;
			if (Input.phase == TouchPhase.Ended) Input.touching = false;
			else if (Input.touching) Input.phase = TouchPhase.Stationary;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
		}

		/// <summary>Two enabled boxes that start to overlap, one of them with a Rigidbody, both get OnCollisionEnter.</summary>
		static void Collisions()
		{
			List<Collider> all = Colliders().ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Overlap(a, b)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (Touching.Contains(pair)) continue;
					Broadcast(a.gameObject, "OnCollisionEnter", new Collision(b));
					Broadcast(b.gameObject, "OnCollisionEnter", new Collision(a));
				}
			Touching.Clear();
			Touching.UnionWith(now);
		}

		static void MouseEvents()
		{
			if (Input.mouseDown)
			{
				Camera cam = Camera.main;
				MouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
				if (MouseTarget != null) Broadcast(MouseTarget, "OnMouseDown");
			}
			else if (Input.moved && MouseTarget != null && !MouseTarget.destroyed)
			{
				Broadcast(MouseTarget, "OnMouseDrag");
			}
			if (Input.mouseUp && MouseTarget != null)
			{
				if (!MouseTarget.destroyed) Broadcast(MouseTarget, "OnMouseUp");
				MouseTarget = null;
			}
		}
	}

	/// <summary>
	/// The host's side of the engine, for the example and the tests: build scenes, run frames, play the
	/// player's taps, drags and tilt, and read the log, the errors and the addresses opened.
	/// </summary>
	public static class Host
	{
		public static float FrameTime = 1f / 60f;
		/// <summary>The proxy that every WWW request goes through: the game-server stand-in.</summary>
		public static string Proxy = Environment.GetEnvironmentVariable("GAME_SERVER_PROXY") ?? "http://127.0.0.1:8780";
		/// <summary>Builds the named level when a script loads it; without one only the level name changes.</summary>
		public static Action<string> SceneBuilder;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>Forgets every object, timer, saved value, record and setting of a previous run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.Objects.ToList()) Engine.DestroyNow(go);
			Engine.Coroutines.Clear();
			Engine.Invokes.Clear();
			Engine.Destroys.Clear();
			Engine.Tickers.Clear();
			Engine.Touching.Clear();
			Engine.PendingLevel = null;
			Engine.MouseTarget = null;
			Resources.Reset();
			PlayerPrefs.DeleteAll();
			Log.Clear();
			Errors.Clear();
			OpenedUrls.Clear();
			SceneBuilder = null;
			Time.time = 0;
			Input.touching = Input.mouseDown = Input.mouseUp = Input.moved = false;
			Input.acceleration = Vector3.zero;
			Random.seed = 0;
			Go.Reset();
			AudioController.Played.Clear();
			NativeAlertObject.Shown.Clear();
			InstallCheckPlugin.Installed.Clear();
		}

		/// <summary>Builds a scene under a level name; what it made is awakened together at the end, after its fields are set.</summary>
		public static void Build(string level, Action build)
		{
			Application.loadedLevelName = level;
			Engine.Building = true;
			try { build(); }
			finally { Engine.EndBuilding(); }
		}

		/// <summary>An object at a position (an offset from its parent, if any), tappable over w x h when w > 0.</summary>
		public static GameObject Make(string name, float x, float y, float z = 0, float w = 0, float h = 0, GameObject parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			if (w > 0) go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
			return go;
		}

		/// <summary>A 2D Toolkit sprite showing the named sprite, drawn (and tappable, when w > 0) over w x h.</summary>
		public static tk2dSprite Sprite(string name, string sprite, float x, float y, float z = 0, float w = 0, float h = 0, GameObject parent = null)
		{
			tk2dSprite s = Make(name, x, y, z, w, h, parent).AddComponent<tk2dSprite>();
			s.SetSprite(sprite);
			s.renderer.size = new Vector3(w, h, 0);
			return s;
		}

		/// <summary>Every live component of that type in the scene.</summary>
		public static IEnumerable<T> All<T>() where T : Component
		{
			return Engine.Objects.SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToList();
		}

		public static void Frame() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		/// <summary>The screen point over the object's collider (or its position).</summary>
		public static Vector2 ScreenPoint(GameObject go)
		{
			return Camera.main.WorldToScreenPoint(go.transform.position);
		}

		public static void Tap(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) throw new InvalidOperationException("no active object named " + name);
			Tap(go);
		}

		public static void Tap(GameObject go) { Tap(ScreenPoint(go)); }

		/// <summary>A touch that begins and ends, mirrored to the mouse, one frame each.</summary>
		public static void Tap(Vector2 point)
		{
			Press(point);
			Frame();
			Release();
			Frame();
		}

		public static void Press(Vector2 point)
		{
			Input.touching = true;
			Input.phase = TouchPhase.Began;
			Input.pointer = point;
			Input.mouseDown = true;
		}

		/// <summary>Moves the held pointer; the next frame sees it.</summary>
		public static void Drag(Vector2 point)
		{
			Input.phase = TouchPhase.Moved;
			Input.pointer = point;
			Input.moved = true;
		}

		/// <summary>Ends the touch where the pointer is; the next frame sees it.</summary>
		public static void Release()
		{
			Input.phase = TouchPhase.Ended;
			Input.mouseUp = true;
		}

		/// <summary>Swipes from one screen point to another: press, move, release, a frame each.</summary>
		public static void Swipe(Vector2 from, Vector2 to)
		{
			Press(from);
			Frame();
			Drag(to);
			Frame();
			Release();
			Frame();
		}

		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		/// <summary>The application going to the background (true) or coming back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (GameObject go in Engine.Objects.ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (Engine.Find(b.GetType(), "OnApplicationPause", true) != null) Engine.Call(b, "OnApplicationPause", true, paused);
		}
	}
}
