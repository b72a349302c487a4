using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one engine: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: the scene objects that the scripts look up, laid out on the 640 x 960
/// screen (the camera sits at its centre, so world and screen points agree; nearer objects have lower z).
/// </summary>
static class Scene
{
	static Scene() { Host.Proxy = GameServer.Start(); }

	/// <summary>An object at a position (an offset from its parent, if any), tappable over w x h when w > 0.</summary>
	public static GameObject Make(string name, float x, float y, float z = 0, float w = 0, float h = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		if (w > 0) go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
		return go;
	}

	public static tk2dSprite Sprite(string name, string sprite, float x, float y, float z = 0, float w = 0, float h = 0, GameObject parent = null)
	{
		tk2dSprite s = Make(name, x, y, z, w, h, parent).AddComponent<tk2dSprite>();
		s.SetSprite(sprite);
		s.renderer.size = new Vector3(w, h, 0);
		return s;
	}

	public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static void Reset()
	{
		Host.Reset();
		lock (GameServer.Received) GameServer.Received.Clear();
	}

	public static string[] Posted(string file)
	{
		lock (GameServer.Received) return GameServer.Received.Where(r => r.Key == file).Select(r => string.Join("&", r.Value.Select(f => f.Key + "=" + f.Value))).ToArray();
	}

	public static GameObject Camera()
	{
		GameObject cam = Make("Camera", 320, 480, -500);
		cam.tag = "MainCamera";
		cam.Add<Camera>();
		cam.Add<UICamera>();
		return cam;
	}

	/// <summary>
	/// A stage scene "stN" with what BtnManager, UiManager, AdWebViewMenu, ItemManager and StageManager look
	/// up; the test adds its Manager script and its room's objects in <paramref name="room"/>.
	/// </summary>
	public static Stage BuildStage(int n, string[] items, Action<Stage> room)
	{
		Reset();
		var s = new Stage();
		Host.Build("st" + n, () =>
		{
			Camera();
			s.AM = Make("Ad", 0, 0).Add<AdManager>();
			s.Manager = Make("Manager", 0, 0);
			s.IM = Make("ItemManager", 0, 0).Add<ItemManager>();
			s.IM.ItemSpriteName = items;
			s.BM = Make("BtnManager", 0, 0).Add<BtnManager>();
			s.UM = Make("UiManager", 0, 0).Add<UiManager>();
			s.StageManager = Make("StageManager", 0, 0);
			s.StageManager.Add<StageManager>();

			s.Bg1 = Make("Bg1", 320, 480, 10);
			s.Bg2 = Make("Bg2", -320, 480, 10);
			s.Bg3 = Make("Bg3", 960, 480, 10);
			Make("BgCenterLeftWallOff", 0, 0);
			Make("BgCenterRightWallOff", 0, 0);
			s.Gimmic = Make("Gimmic", 0, 0);
			s.GimmicItem = Make("GimmicItem", 0, 0);

			s.Exit = Make("ClearObj", 0, 150, -1, 120, 240, s.Bg1);
			s.Exit.collider.enabled = false;
			Clear clear = s.Exit.Add<Clear>();
			clear.StageManagerObj = s.StageManager;
			s.Door = Sprite("Door", "door", 0, 150, -2, 120, 240, s.Bg1).gameObject;
			s.Door.Add<Door>().ClearObj = s.Exit;

			foreach (string close in new[] { "UpScreenCloseBtn", "ItemUpScreenCloseBtn" })
			{
				BackBtn back = Make(close, 590, close == "UpScreenCloseBtn" ? 900 : 800, -60, 80, 80).Add<BackBtn>();
				back.BM = s.BM;
				back.Manager = s.Manager;
			}
			s.Close = GameObject.Find("UpScreenCloseBtn");
			s.ItemClose = GameObject.Find("ItemUpScreenCloseBtn");
			for (int i = 1; i <= 5; i++)
			{
				Sprite("UseItemBox" + i, "item_box_off", 80 + 120 * (i - 1), 60, -50, 100, 100);
				Sprite("UseItem" + i, "", 80 + 120 * (i - 1), 60, -51, 100, 100);
			}
			Make("BtnLeft", 40, 480, -50, 80, 80).Add<UISprite>();
			Make("BtnRight", 600, 480, -50, 80, 80).Add<UISprite>();
			Make("BtnMenu", 50, 900, -50, 80, 80);
			Make("btn_hint", 150, 900, -50, 80, 80);
			Make("btn_home", 250, 900, -50, 80, 80);
			Make("btn_twitter", 350, 900, -50, 80, 80);

			GameObject menu = Make("Menu", 320, 480, -100);
			Sprite("MenuStageNum", "", 0, 300, -1, 0, 0, menu);
			Make("btn_help", 0, 100, -1, 200, 80, menu);
			Make("btn_close", 320, 200, -110, 200, 80);
			GameObject help = Make("Help", 320, 480, -120);
			Sprite("Tutorial", "tutrial_01", 0, 0, -1, 0, 0, help);
			Make("TutorialLeft", -240, 0, -2, 80, 80, help);
			Make("TutorialRight", 240, 0, -2, 80, 80, help);
			Make("TutorialCloseBtn", 240, 400, -2, 80, 80, help);

			Make("HintCloseBtn", 2000, 2000, -130, 100, 100).Add<AdWebViewMenu>();
			GameObject pop = Make("hint_review_pop", 2000, -2000, -140);
			for (int p = 1; p <= 3; p++)
			{
				GameObject page = Make("pop" + p, 0, 0, 0, 0, 0, pop);
				for (int b = 1; b <= 3; b++) Make("pop" + p + "_btn_" + b, -200 + 200 * (b - 1), -100, -1, 150, 80, page);
			}
			Make("btn_hrp_close", 250, 250, -1, 80, 80, pop);

			GameObject tweet = Make("TweetpopUp", 320, 150, -150);
			Make("tweet_btn", -100, 0, -1, 150, 80, tweet);
			Make("tweet_close_btn", 100, 0, -1, 150, 80, tweet);
			s.Joint = Make("Joint", 320, 480, -200);
			clear.JointObj = s.Joint;
			Sprite("JointStageNum", "", 0, 200, -1, 0, 0, s.Joint);
			Make("btn_next", -200, -200, -1, 150, 80, s.Joint);
			Make("btn_retry", 0, -200, -1, 150, 80, s.Joint);
			Make("btn_select", 200, -200, -1, 150, 80, s.Joint);
			tk2dSprite fade = Sprite("NewFadeinAnime", "fade", 320, 480, -300);
			fade.color = new Color(0, 0, 0, 0);
			fade.gameObject.Add<NewFadein>().StageManagerObj = s.StageManager;

			room(s);
		});
		Host.Run(0.2f);
		return s;
	}
}

class Stage
{
	public AdManager AM;
	public GameObject Manager, StageManager, Bg1, Bg2, Bg3, Gimmic, GimmicItem, Door, Exit, Joint, Close, ItemClose;
	public ItemManager IM;
	public BtnManager BM;
	public UiManager UM;

	/// <summary>The stage's Manager script, joined to BtnManager, UiManager, ItemManager and the door as the scene joins them.</summary>
	public T Script<T>() where T : MonoBehaviour { return (T)Script(typeof(T)); }

	public Component Script(System.Type type)
	{
		Component m = Manager.AddComponent(type);
		foreach (var (field, value) in new (string, object)[] { ("BM", BM), ("UM", UM), ("IM", IM), ("DoorObj", Door) })
			type.GetField(field).SetValue(m, value);
		return m;
	}

	/// <summary>Something on the first wall, at an offset from the room's centre.</summary>
	public GameObject Wall(string name, float x, float y, float w = 80, float h = 80)
	{
		return Scene.Sprite(name, name, x, y, -3, w, h, Bg1).gameObject;
	}

	/// <summary>A gimmick: its spot on the wall and its full-screen zoomed view (off screen until zoomed), which holds the children.</summary>
	public GameObject Zoom(string name, float x = 0, float y = -200)
	{
		Wall(name, x, y);
		return ZoomOnly(name);
	}

	public GameObject ZoomOnly(string name)
	{
		return Scene.Make(name, 2000 + 700 * Gimmic.transform.childCount, 480, -10, 640, 960, Gimmic);
	}

	/// <summary>An item's close-up view, named by its sprite (off screen until its slot is opened).</summary>
	public GameObject CloseUp(string sprite)
	{
		return Scene.Make(sprite, -2000 - 700 * GimmicItem.transform.childCount, 480, -20, 0, 0, GimmicItem);
	}

	/// <summary>A child of a zoomed view or close-up, at an offset from its centre.</summary>
	public static GameObject In(GameObject view, string name, float x, float y, float w = 80, float h = 80)
	{
		return Scene.Make(name, x, y, -1, w, h, view);
	}

	public tk2dSprite Slot(int n) { return GameObject.Find("UseItem" + n).GetComponent<tk2dSprite>(); }

	public string[] Held()
	{
		return Enumerable.Range(1, 5).Select(Slot).Where(s => s.renderer.enabled).Select(s => s.GetCurrentSpriteDef().name).ToArray();
	}

	/// <summary>Taps the slot holding that item: once selects it, twice opens its close-up.</summary>
	public void Use(string sprite, int taps = 1)
	{
		tk2dSprite slot = Enumerable.Range(1, 5).Select(Slot).First(s => s.renderer.enabled && s.GetCurrentSpriteDef().name == sprite);
		for (int i = 0; i < taps; i++) Host.Tap(slot.gameObject);
	}

	public void Taps(string name, int times)
	{
		for (int i = 0; i < times; i++) Host.Tap(name);
	}

	/// <summary>Taps the door: it opens only when unlocked.</summary>
	public bool OpenDoor()
	{
		if (Door.renderer.enabled) Host.Tap(Door);
		return !Door.renderer.enabled && Exit.collider.enabled;
	}
}
