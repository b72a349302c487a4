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

	public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>An NGUI button, as the scene sets it up: a click sends the function to the target (its own object when null).</summary>
	public static GameObject Button(this GameObject go, GameObject target, string function)
	{
		UIButtonMessage message = go.Add<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	public static void Reset()
	{
		Host.Reset();
		lock (GameServer.Received) GameServer.Received.Clear();
		GameServer.Settings = null;
	}

	public static string[] Posted(string file)
	{
		lock (GameServer.Received) return GameServer.Received.Where(r => r.Key == file).Select(r => string.Join("&", r.Value.Select(f => f.Key + "=" + f.Value))).ToArray();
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
			TitleScene.Camera();
			s.AM = Host.Make("Ad", 0, 0).Add<AdManager>();
			s.Manager = Host.Make("Manager", 0, 0);
			s.IM = Host.Make("ItemManager", 0, 0).Add<ItemManager>();
			s.IM.ItemSpriteName = items;
			s.BM = Host.Make("BtnManager", 0, 0).Add<BtnManager>();
			s.UM = Host.Make("UiManager", 0, 0).Add<UiManager>();
			s.StageManager = Host.Make("StageManager", 0, 0);
			s.StageManager.Add<StageManager>();

			s.Bg1 = Host.Make("Bg1", 320, 480, 10);
			s.Bg2 = Host.Make("Bg2", -320, 480, 10);
			s.Bg3 = Host.Make("Bg3", 960, 480, 10);
			Host.Make("BgCenterLeftWallOff", 0, 0);
			Host.Make("BgCenterRightWallOff", 0, 0);
			s.Gimmic = Host.Make("Gimmic", 0, 0);
			s.GimmicItem = Host.Make("GimmicItem", 0, 0);

			s.Exit = Host.Make("ClearObj", 0, 150, -1, 120, 240, s.Bg1);
			s.Exit.collider.enabled = false;
			Clear clear = s.Exit.Add<Clear>();
			clear.StageManagerObj = s.StageManager;
			s.Door = Host.Sprite("Door", "door", 0, 150, -2, 120, 240, s.Bg1).gameObject;
			s.Door.Add<Door>().ClearObj = s.Exit;

			foreach (string close in new[] { "UpScreenCloseBtn", "ItemUpScreenCloseBtn" })
			{
				BackBtn back = Host.Make(close, 590, close == "UpScreenCloseBtn" ? 900 : 800, -60, 80, 80).Add<BackBtn>();
				back.BM = s.BM;
				back.Manager = s.Manager;
			}
			s.Close = GameObject.Find("UpScreenCloseBtn");
			s.ItemClose = GameObject.Find("ItemUpScreenCloseBtn");
			for (int i = 1; i <= 5; i++)
			{
				Host.Sprite("UseItemBox" + i, "item_box_off", 80 + 120 * (i - 1), 60, -50, 100, 100);
				Host.Sprite("UseItem" + i, "", 80 + 120 * (i - 1), 60, -51, 100, 100);
			}
			Host.Make("BtnLeft", 40, 480, -50, 80, 80).Button(s.BM.gameObject, "LeftMove").Add<UISprite>();
			Host.Make("BtnRight", 600, 480, -50, 80, 80).Button(s.BM.gameObject, "RightMove").Add<UISprite>();
			Host.Make("BtnMenu", 50, 900, -50, 80, 80);
			Host.Make("btn_hint", 150, 900, -50, 80, 80);
			Host.Make("btn_home", 250, 900, -50, 80, 80);
			Host.Make("btn_twitter", 350, 900, -50, 80, 80);

			GameObject menu = Host.Make("Menu", 320, 480, -100);
			Host.Sprite("MenuStageNum", "", 0, 300, -1, 0, 0, menu);
			Host.Make("btn_help", 0, 100, -1, 200, 80, menu);
			Host.Make("btn_close", 320, 200, -110, 200, 80);
			GameObject help = Host.Make("Help", 320, 480, -120);
			Host.Sprite("Tutorial", "tutrial_01", 0, 0, -1, 0, 0, help);
			Host.Make("TutorialLeft", -240, 0, -2, 80, 80, help);
			Host.Make("TutorialRight", 240, 0, -2, 80, 80, help);
			Host.Make("TutorialCloseBtn", 240, 400, -2, 80, 80, help);

			Host.Make("HintCloseBtn", 2000, 2000, -130, 100, 100).Add<AdWebViewMenu>();
			GameObject pop = Host.Make("hint_review_pop", 2000, -2000, -140);
			for (int p = 1; p <= 3; p++)
			{
				GameObject page = Host.Make("pop" + p, 0, 0, 0, 0, 0, pop);
				for (int b = 1; b <= 3; b++) Host.Make("pop" + p + "_btn_" + b, -200 + 200 * (b - 1), -100, -1, 150, 80, page);
			}
			Host.Make("btn_hrp_close", 250, 250, -1, 80, 80, pop);

			GameObject tweet = Host.Make("TweetpopUp", 320, 820, -150);
			Host.Make("tweet_btn", -100, 0, -1, 150, 80, tweet);
			Host.Make("tweet_close_btn", 100, 0, -1, 150, 80, tweet);
			s.Joint = Host.Make("Joint", 320, 480, -200);
			clear.JointObj = s.Joint;
			Host.Sprite("JointStageNum", "", 0, 200, -1, 0, 0, s.Joint);
			Host.Make("btn_next", -200, -200, -1, 150, 80, s.Joint);
			Host.Make("btn_retry", 0, -200, -1, 150, 80, s.Joint);
			Host.Make("btn_select", 200, -200, -1, 150, 80, s.Joint);
			tk2dSprite fade = Host.Sprite("NewFadeinAnime", "fade", 320, 480, -300);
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
	public GameObject Wall(string name, float x, float y, float w = 80, float h = 80, GameObject wall = null)
	{
		return Host.Sprite(name, name, x, y, -3, w, h, wall ?? Bg1).gameObject;
	}

	public tk2dSprite WallSprite(string name, float x, float y, float w = 80, float h = 80)
	{
		return Wall(name, x, y, w, h).GetComponent<tk2dSprite>();
	}

	/// <summary>A gimmick: its spot on the wall and its full-screen zoomed view (off screen until zoomed), which holds the children.</summary>
	public GameObject Zoom(string name, float x = 0, float y = -200, GameObject wall = null)
	{
		Wall(name, x, y, 80, 80, wall);
		return ZoomOnly(name);
	}

	public GameObject ZoomOnly(string name)
	{
		return Host.Make(name, 2000 + 700 * Gimmic.transform.childCount, 480, -10, 640, 960, Gimmic);
	}

	/// <summary>An item's close-up view, named by its sprite (off screen until its slot is opened).</summary>
	public GameObject CloseUp(string sprite)
	{
		return Host.Make(sprite, -2000 - 700 * GimmicItem.transform.childCount, 480, -20, 0, 0, GimmicItem);
	}

	/// <summary>A child of a zoomed view or close-up, at an offset from its centre.</summary>
	public static GameObject In(GameObject view, string name, float x, float y, float w = 80, float h = 80)
	{
		return Host.Sprite(name, name, x, y, -1, w, h, view).gameObject;
	}

	public static tk2dSprite SpriteIn(GameObject view, string name, float x, float y, float w = 80, float h = 80)
	{
		return In(view, name, x, y, w, h).GetComponent<tk2dSprite>();
	}

	/// <summary>The close button of the zoomed view, or of the item close-up.</summary>
	public void Back() { Host.Tap(Close); }
	public void ItemBack() { Host.Tap(ItemClose); }

	/// <summary>An object whose animation plays where the scene's clips would.</summary>
	public static Animation Anim(string name, GameObject parent = null) { return Host.Make(name, 0, 0, 0, 0, 0, parent).Add<Animation>(); }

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
