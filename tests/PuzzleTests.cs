using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Stages 2 to 13, each played to its open door (stage 1 is StageTests' item test). The host's part only
/// where the engine's is missing here: clip events and the tilt.
/// </summary>
public class PuzzleTests
{
	[Fact]
	public void Stage2TheKnifeCutsTheTreeAndWorksTheLever()
	{
		Stage s = Scene.BuildStage(2, new[] { "item_knife" }, st =>
		{
			var m = st.Script<ManagerSt2>();
			m.TreeSprite = st.WallSprite("Tree2", -150, -100, 120, 200);
			m.KnifeEffectSprite = Host.Sprite("KnifeEffect", "effect", -150, -100, -4, 0, 0, st.Bg1);
			m.LeverHoleObj = st.Wall("LeverHole", 150, -100);
			m.LeverObj = st.Wall("Lever", 150, -250, 80, 160);
			m.LeverKnifeObj = st.Wall("LeverKnife", 150, -100, 0, 0);
			m.LeverKnifeObj.renderer.enabled = false;
			m.LeverHoleObj.collider.enabled = m.LeverObj.collider.enabled = false;
			m.LeverHoleAnime = Stage.Anim("LeverHoleAnime");
			m.LeverKnifeAnime = Stage.Anim("LeverKnifeAnime");
		});
		Assert.Equal(new[] { "item_knife" }, s.Held());
		s.Use("item_knife");
		// LeverHole's collider is still off from the build, so this tap comes before the hole can
		// take the knife. Only after Tree2 is cut and 1.3 s pass does the next tap use it up.
		Host.Tap("LeverHole");
		Host.Tap("Tree2");
		Host.Run(1.3f);
		Host.Tap("LeverHole");
		Assert.Empty(s.Held());
		Assert.True(GameObject.Find("LeverKnife").renderer.enabled);

		Vector2 lever = Host.ScreenPoint(GameObject.Find("Lever"));
		// An upward swipe alone leaves the door shut; the downward one after it is what works the
		// lever.
		Host.Swipe(new Vector2(lever.x, lever.y - 30), new Vector2(lever.x, lever.y + 30));
		Host.Run(2f);
		Assert.False(s.OpenDoor());
		Host.Swipe(new Vector2(lever.x, lever.y + 30), new Vector2(lever.x, lever.y - 30));
		// Play() with no clip name records "", so this checks the hole animation started exactly
		// once.
		Assert.Equal(new[] { "" }, GameObject.Find("LeverHoleAnime").GetComponent<Animation>().Played);
		// The door opens only after the 1.6 s that follow the downward swipe.
		Host.Run(1.6f);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage3TheSwordsGoInTheirShadowsAndTheDialsTurn()
	{
		Stage s = Scene.BuildStage(3, new[] { "item_sword1", "item_sword2" }, st =>
		{
			var m = st.Script<ManagerSt3>();
			st.Wall("Item1", -200, 250);
			st.Wall("Item2", 200, 250);
			m.SwordShadowObj = new[] { st.Wall("SwordShadow1", -150, -100), st.Wall("SwordShadow2", 0, -100), st.Wall("SwordShadow3", 150, -100) };
			m.SwordObj = new[] { st.Wall("Sword2", 0, -100, 0, 0), st.Wall("Sword3", 150, -100, 0, 0) };
			foreach (GameObject sword in m.SwordObj) sword.renderer.enabled = false;
			m.CircleObj = new[] { st.Wall("Circle1", -150, -250), st.Wall("Circle2", 0, -250), st.Wall("Circle3", 150, -250) };
			m.CircleObj[1].collider.enabled = m.CircleObj[2].collider.enabled = false;
			m.HelpObj = GameObject.Find("Help");
			m.HelpCloseBtnSprite = GameObject.Find("TutorialCloseBtn").Add<tk2dSprite>();
			m.MenuCloseBtnObj = GameObject.Find("btn_close");
		});
		Assert.True(GameObject.Find("Help").activeSelf);
		// The tutorial's close button starts without a collider and takes taps only after two
		// pages forward.
		Assert.False(GameObject.Find("TutorialCloseBtn").collider.enabled);
		s.Taps("TutorialRight", 2);
		Host.Tap("TutorialCloseBtn");
		Assert.Null(GameObject.Find("Help"));
		Host.Tap("btn_close");

		Host.Tap("Item1");
		Host.Tap("Item2");
		s.Use("item_sword1");
		Host.Tap("SwordShadow2");
		s.Use("item_sword2");
		Host.Tap("SwordShadow3");
		Assert.Empty(s.Held());
		// The door waits for 6, 3 and 7 taps on the three circles. The Assert.False below proves
		// 6, 3, 6 is one short.
		s.Taps("Circle1", 6);
		s.Taps("Circle2", 3);
		s.Taps("Circle3", 6);
		Assert.False(s.OpenDoor());
		Host.Tap("Circle3");
		Assert.Equal(new Vector3(0, 0, 315), GameObject.Find("SwordShadow3").transform.eulerAngles);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage4TheColourButtonsTapped1356Times()
	{
		Stage s = Scene.BuildStage(4, new string[0], st =>
		{
			var m = st.Script<ManagerSt4>();
			GameObject view = st.Zoom("BtnSS");
			m.BtnSSSprite = GameObject.Find("BtnSS").GetComponent<tk2dSprite>();
			m.BtnSprite = Enumerable.Range(1, 4).Select(i => Stage.SpriteIn(view, "Btn" + i, -240 + 120 * i, 0)).ToArray();
		});
		Host.Tap("BtnSS");
		// The code is 1, 3, 5, 6 taps. Btn4 stops at 5 so the door can be checked shut before the
		// last tap.
		s.Taps("Btn1", 1);
		s.Taps("Btn2", 3);
		s.Taps("Btn3", 5);
		s.Taps("Btn4", 5);
		Assert.False(s.OpenDoor());
		Host.Tap("Btn4");
		Assert.Equal("btn_s02", GameObject.Find("BtnSS").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Assert.True(GameObject.Find("BtnLeft").activeSelf);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage5TheBeetlesRunTheirButtonsAndTheLightDrags()
	{
		SkalabeAction beetle = null, beetle2 = null;
		Stage s = Scene.BuildStage(5, new[] { "item_light" }, st =>
		{
			var m = st.Script<ManagerSt5>();
			m.BtnSprite = Enumerable.Range(1, 9).Select(i => Host.Sprite("Btn" + i, "btn", -240 + 50 * i, -200, -3, 40, 40, st.Bg2)).ToArray();
			m.SkalabeAmime = Stage.Anim("Skalabe", st.Bg2);
			m.Skalabe2Anime = Stage.Anim("Skalabe2", st.Bg2);
			beetle = m.SkalabeAmime.gameObject.Add<SkalabeAction>();
			beetle2 = m.Skalabe2Anime.gameObject.Add<SkalabeAction>();
			beetle.MG5 = beetle2.MG5 = m;
			m.Skalabe3obj = Host.Sprite("Skalabe3", "beetle", 0, 100, -3, 0, 0, st.Bg2).gameObject;
			m.Skalabe3obj.renderer.enabled = false;
			m.LightMoveObj = Host.Sprite("LightMove", "light", 0, 0, -30, 100, 100, st.Bg2).gameObject;
			m.LightMoveObj.Add<LightMove>();
			m.LightMoveObj.SetActive(false);
			st.Wall("Item1", 200, 250, 80, 80, st.Bg2);
		});
		// Bg2 is the view that starts in place; after BtnRight, Bg1 takes the same position.
		Assert.Equal(new Vector3(320, 480, 10), s.Bg2.transform.position);
		// Btn3 out of order starts no beetle animation.
		Host.Tap("Btn3");
		Assert.Empty(s.Manager.GetComponent<ManagerSt5>().SkalabeAmime.Played);

		Host.Tap("Btn1");
		// Clip events are sent by hand here, in the order the beetle's clips would end. Btn2 gets
		// its collider back only after Reset.
		beetle.SendMessage("Reset");
		Assert.True(GameObject.Find("Btn2").collider.enabled);
		Host.Tap("Btn2");
		beetle.SendMessage("Clear1");
		Host.Tap("Btn4");
		beetle2.SendMessage("Clear3");
		Host.Tap("Btn7");
		Assert.Equal(new[] { "St5Skalabe1", "St5Skalabe2" }, s.Manager.GetComponent<ManagerSt5>().SkalabeAmime.Played);
		Assert.Equal(new[] { "St5Skalabe4", "St5Skalabe9" }, GameObject.Find("Skalabe2").GetComponent<Animation>().Played);
		beetle2.SendMessage("ClearOk");
		Assert.True(GameObject.Find("Skalabe3").renderer.enabled);

		Host.Tap("Item1");
		s.Use("item_light");
		GameObject light = GameObject.Find("LightMove");
		Vector2 at = Host.ScreenPoint(light);
		// The light is grabbed 20 px right of its centre and dragged by (50, 30). It ends at its
		// centre plus (50, 30), so it moves by the drag and keeps the grab offset rather than
		// jumping to the finger.
		Host.Press(new Vector2(at.x + 20, at.y));
		Host.Frame();
		Host.Drag(new Vector2(at.x + 70, at.y + 30));
		Host.Frame();
		Host.Release();
		Host.Frame();
		Assert.Equal(new Vector2(at.x + 50, at.y + 30), Host.ScreenPoint(light));

		Host.Tap("BtnRight");
		Assert.Equal(new Vector3(320, 480, 10), s.Bg1.transform.position);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage6TheStoneRollsOntoTheSwitchAndTheStatuesTurn()
	{
		Stage s = Scene.BuildStage(6, new string[0], st =>
		{
			var m = st.Script<ManagerSt6>();
			m.StatueBaseObj = Enumerable.Range(1, 4).Select(i => st.Wall("StatueBase" + i, -300 + 120 * i, -150)).ToArray();
			m.StatueFrontSprite = Enumerable.Range(1, 4).Select(i => Host.Sprite("StatueFront" + i, "statue", -300 + 120 * i, -50, -3, 0, 0, st.Bg1)).ToArray();
			m.StatueSideObj = Enumerable.Range(1, 4).Select(i => Host.Sprite("StatueSide" + i, "statue_side", -300 + 120 * i, -50, -3, 0, 0, st.Bg1).gameObject).ToArray();
			foreach (var i in Enumerable.Range(0, 4))
			{
				m.StatueBaseObj[i].collider.enabled = m.StatueSideObj[i].renderer.enabled = false;
				m.StatueFrontSprite[i].color = new Color(0, 0, 0, 1);
			}
			GameObject stone = st.Wall("Stone", 0, -320, 40, 40);
			stone.Add<Rigidbody>();
			stone.Add<StoneCollision>().MG6 = m;
			st.Wall("FloorBtn", -200, -320, 40, 20);
		});
		// StatueBase1's collider starts off, so this tap comes before the statues can be turned.
		Host.Tap("StatueBase1");
		// Tilting left rolls the stone. While it is under way StatueBase1 takes no taps, and its
		// collider returns once the tilt is level again.
		Host.Tilt(new Vector3(-1, 0, 0));
		Host.Run(1f);
		Assert.False(GameObject.Find("StatueBase1").collider.enabled);
		Host.Run(1f);
		Host.Tilt(Vector3.zero);
		Assert.True(GameObject.Find("StatueBase1").collider.enabled);
		// StatueFront1 started black (0, 0, 0); two seconds later its red has reached full.
		Host.Run(2f);
		Assert.True(GameObject.Find("StatueFront1").GetComponent<tk2dSprite>().color.r >= 1f);

		// The code is 2, 1, 1, 2 taps. StatueBase4 is held at 1 so the door can be checked shut
		// first. A scale x of -1 on StatueSide4 is the turned statue.
		s.Taps("StatueBase1", 2);
		s.Taps("StatueBase2", 1);
		s.Taps("StatueBase3", 1);
		s.Taps("StatueBase4", 1);
		Assert.False(s.OpenDoor());
		Host.Tap("StatueBase4");
		Assert.Equal(-1f, GameObject.Find("StatueSide4").transform.localScale.x);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage7AllThreeFlamesOutOpenTheDoorAndTheExitFollowsThem()
	{
		ManagerSt7 m = null;
		Stage s = Scene.BuildStage(7, new string[0], st =>
		{
			m = st.Script<ManagerSt7>();
			m.FireAnime = Enumerable.Range(1, 3).Select(i => Host.Sprite("Fire" + i, "fire", -300 + 150 * i, -150, -3, 0, 0, st.Bg1).gameObject.Add<tk2dSpriteAnimator>()).ToArray();
			m.FireLightObj = st.Wall("FireLight", 0, -250, 0, 0);
			m.FireLightTopObj = st.Wall("FireLightTop", 150, -250, 0, 0);
			m.LeverObj = st.Wall("Lever", 200, 0, 0, 0);
			m.LeverBaseObj = st.Wall("LeverBase", 200, -50);
			m.ClearObj = st.Exit;
		});
		System.Func<bool> allOut = () => m.FireAnime.All(f => !f.gameObject.activeSelf);
		// Capped at 3000 frames so a flame cycle that never reaches the state ends the test
		// instead of hanging it.
		System.Action<bool> waitFor = (state) => { for (int i = 0; i < 3000 && allOut() != state; i++) Host.Frame(); };

		Host.Tap("LeverBase");
		Host.Run(1.1f);
		Assert.False(GameObject.Find("FireLightTop").renderer.enabled);
		waitFor(true);
		Assert.True(allOut());
		waitFor(false);
		// The flames cycle. The door is shut while they burn and open once all three are out
		// together, and the exit's collider follows the same cycle.
		Assert.False(s.OpenDoor());
		waitFor(true);
		Assert.True(s.OpenDoor());

		waitFor(false);
		Assert.False(s.Exit.collider.enabled);
		waitFor(true);
		Assert.True(s.Exit.collider.enabled);
	}

	[Fact]
	public void Stage8TheChaliceFilledAtTheWellPoursWhenTilted()
	{
		Stage s = Scene.BuildStage(8, new[] { "item_chalice_s01", "item_chalice_s02" }, st =>
		{
			var m = st.Script<ManagerSt8>();
			m.Item1Obj = st.Wall("Item1", -200, -100);
			m.SetSpaceLeftObj = st.Wall("SetSpaceLeft", -200, -250);
			m.SetSpaceLeftObj.collider.enabled = false;
			m.ChaliceLeftObj = st.Wall("ChaliceLeft", -200, -250, 0, 0);
			m.ChaliceLeftObj.SetActive(false);
			m.ChaliceWaterObj = new[] { st.Wall("Water1", -200, -250, 0, 0), st.Wall("Water2", -200, -250, 0, 0) };
			st.Wall("Ido", 180, -200, 120, 120);
		});
		Host.Tap("Item1");
		s.Use("item_chalice_s01");
		Host.Tap("Ido");
		Assert.Equal(new[] { "item_chalice_s02" }, s.Held());
		s.Use("item_chalice_s02");
		Host.Tap("SetSpaceLeft");
		Assert.Empty(s.Held());
		Assert.True(GameObject.Find("ChaliceLeft").activeSelf);

		Host.Tilt(new Vector3(1, 0, 0));
		// 0.2 s of tilt is not enough to pour; at 0.3 s the door is open.
		Host.Run(0.2f);
		Assert.False(s.OpenDoor());
		Host.Run(0.1f);
		Host.Tilt(Vector3.zero);
		Assert.Equal(15f, GameObject.Find("Water1").transform.eulerAngles.z);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage9ThePictureSwipedRightLeftUpUpAndTheGearInTheClock()
	{
		Stage s = Scene.BuildStage(9, new[] { "item_pocket_watch_01_s", "item_pocket_watch_02_s" }, st =>
		{
			var m = st.Script<ManagerSt9>();
			GameObject view = st.Zoom("WallPictureRight", -150, -100);
			m.PictureUpSprite = Stage.SpriteIn(view, "PictureUp", 0, 0, 400, 400);
			m.PictureUpSprite.collider.enabled = false;
			m.PictureAnime = m.PictureUpSprite.gameObject.Add<Animation>();
			m.HoleUpObj = Stage.In(view, "HoleUp", 0, 0, 0, 0);
			Host.Sprite("Item1", "watch", 0, 0, -1, 80, 80, m.HoleUpObj);
			m.HoleUpObj.SetActive(false);
			Stage.In(st.CloseUp("item_pocket_watch_01_s"), "WatchSwitch", 0, 0);
			st.CloseUp("item_pocket_watch_02_s");
			m.ClockGearObj = st.Wall("ClockGear", 150, -100);
			m.ClockGearObj.renderer.enabled = false;
			m.ClockGearAnime = new[] { Stage.Anim("Gear1"), Stage.Anim("Gear2") };
		});
		Host.Tap("WallPictureRight");
		Vector2 c = Host.ScreenPoint(GameObject.Find("PictureUp"));
		Vector2 right = new Vector2(c.x + 150, c.y), left = new Vector2(c.x - 150, c.y), up = new Vector2(c.x, c.y + 150), down = new Vector2(c.x, c.y - 150);
		// Each swipe gets 1.1 s for the picture's move to finish before the next one counts.
		System.Action<Vector2, Vector2> swipe = (from, to) => { Host.Swipe(from, to); Host.Run(1.1f); };
		swipe(left, right);
		swipe(right, left);
		swipe(down, up);
		swipe(up, down);
		// Right, left, up, down is a wrong order. After the extra 0.6 s the picture is still
		// there; right, left, up, up then removes it.
		Host.Run(0.6f);
		Assert.NotNull(GameObject.Find("PictureUp"));
		swipe(left, right);
		swipe(right, left);
		swipe(down, up);
		swipe(down, up);
		Assert.Null(GameObject.Find("PictureUp"));

		Host.Tap("Item1");
		s.Use("item_pocket_watch_01_s", 2);
		Host.Tap("WatchSwitch");
		Assert.Equal(new[] { "item_pocket_watch_02_s" }, s.Held());
		s.ItemBack();
		s.Back();
		s.Use("item_pocket_watch_02_s");
		Host.Tap("ClockGear");
		// The gear needs more than 5 s. At 5.6 s Gear1 has played once and the door is open.
		Host.Run(5f);
		Assert.False(s.OpenDoor());
		Host.Run(0.6f);
		Assert.Equal(new[] { "" }, GameObject.Find("Gear1").GetComponent<Animation>().Played);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage10TheCatAndMoonTilesAndTheCode14()
	{
		Stage s = Scene.BuildStage(10, new[] { "item_compass", "item_tile_moon" }, st =>
		{
			var m = st.Script<ManagerSt10>();
			m.PotCoverObj = st.Wall("PotCoverUp", -150, -250);
			m.Item1Obj = st.Wall("Item1", -150, -250);
			m.Item1Obj.SetActive(false);
			st.Wall("Item2", 150, 250);
			m.CompasUpSprite = Stage.SpriteIn(st.CloseUp("item_compass"), "CompassUp", 0, 0, 200, 200);
			st.CloseUp("item_tile_moon");
			st.Wall("Siki1", -200, 0);
			st.Wall("Siki2", 200, 0);
			m.SikiSprite = new[] { st.WallSprite("SikiLight1", -200, 0, 0, 0), st.WallSprite("SikiLight2", 200, 0, 0, 0) };
			m.CatObj = st.Wall("Cat", 200, 0, 0, 0);
			m.MoonObj = st.Wall("Moon", -200, 0, 0, 0);
			m.CatObj.renderer.enabled = m.MoonObj.renderer.enabled = false;
			GameObject view = st.Zoom("TenkeySS", 150, -250);
			m.BtnObj = new[] { Stage.In(view, "Btn1", -100, 0), Stage.In(view, "Btn2", 0, 0) };
			m.NumSprite = new[] { Stage.SpriteIn(view, "Num1", -100, 100, 0, 0), Stage.SpriteIn(view, "Num2", 0, 100, 0, 0) };
			m.OkBtnObj = Stage.In(view, "OkBtn", 100, 0);
		});
		Host.Tap("PotCoverUp");
		Host.Tap("Item1");
		Host.Tap("Item2");
		s.Use("item_compass");
		Host.Tap("Siki2");
		// The compass is not used up by Siki2, so two items are still held.
		Assert.Equal(2, s.Held().Length);
		s.Use("item_compass");
		Host.Tap("CompassUp");
		Assert.Equal("item_compass_back", GameObject.Find("CompassUp").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Host.Tap("Siki2");
		s.ItemBack();
		s.Use("item_tile_moon");
		Host.Tap("Siki1");
		Assert.Empty(s.Held());
		Assert.True(GameObject.Find("Moon").renderer.enabled && GameObject.Find("Cat").renderer.enabled);

		Host.Tap("TenkeySS");
		// The code is 1 and 4. Entering the digits alone leaves the door shut; OkBtn opens it.
		s.Taps("Btn1", 1);
		s.Taps("Btn2", 4);
		Assert.False(s.OpenDoor());
		Host.Tap("OkBtn");
		Assert.Equal("4", GameObject.Find("Num2").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage11TheClothShowsTheCodesAndTheBoxGivesTheKey()
	{
		Stage s = Scene.BuildStage(11, new[] { "item_cloth", "item_cloth", "item_cloth", "item_key" }, st =>
		{
			var m = st.Script<ManagerSt11>();
			st.Wall("Item1", -200, 250);
			m.ArtPaternUpObj = st.Wall("ArtPaternUp", -150, -100, 120, 120);
			m.ArtPaternClothObj = new[] { st.Wall("ArtCloth1", -150, -100, 0, 0), st.Wall("ArtCloth2", -150, -100, 0, 0) };
			m.Item2Obj = st.Wall("Item2", -150, -250);
			m.BoxCoverUpObj = st.Wall("BoxCoverUp", 150, -100, 120, 120);
			m.BoxCloth = new[] { st.Wall("BoxCloth1", 150, -100, 0, 0), st.Wall("BoxCloth2", 150, -100, 0, 0) };
			m.Item3Obj = st.Wall("Item3", 150, -250);
			foreach (GameObject cloth in m.ArtPaternClothObj.Concat(m.BoxCloth)) cloth.SetActive(false);
			m.Item2Obj.collider.enabled = m.Item3Obj.collider.enabled = false;
			GameObject box = st.Zoom("BoxSS", 0, -350);
			m.BoxUpObj = Stage.In(box, "BoxUp", 0, 100, 200, 100);
			m.Item4Obj = Stage.In(box, "Item4", 0, -100);
			m.Item4Obj.SetActive(false);
			GameObject boxUp = st.ZoomOnly("BoxUp");
			m.BoxBtnObj = Enumerable.Range(1, 3).Select(i => Stage.In(boxUp, "Btn" + i, -200 + 100 * i, 0)).ToArray();
			m.NumSprite = Enumerable.Range(1, 3).Select(i => Stage.SpriteIn(boxUp, "Num" + i, -200 + 100 * i, 100, 0, 0)).ToArray();
			m.KeyHoleObj = st.Wall("KeyHole", 100, 150);
		});
		Host.Tap("Item1");
		s.Use("item_cloth");
		Host.Tap("ArtPaternUp");
		Assert.Empty(s.Held());
		Host.Tap("Item2");
		s.Use("item_cloth");
		Host.Tap("BoxCoverUp");
		Host.Tap("Item3");
		Assert.Equal(new[] { "item_cloth" }, s.Held());
		Assert.Null(GameObject.Find("BoxCloth1"));

		Host.Tap("BoxSS");
		Host.Tap("BoxUp");
		// Btn1 six times and Btn2 three times open the box, with Btn3 left untouched. Item4 then
		// gives the key beside the remaining cloth.
		s.Taps("Btn1", 6);
		s.Taps("Btn2", 3);
		Host.Tap("Item4");
		Assert.Equal(new[] { "item_cloth", "item_key" }, s.Held());
		s.Back();
		s.Use("item_key");
		Assert.False(s.OpenDoor());
		Host.Tap("KeyHole");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage12TheVasesBalanceSixAndSix()
	{
		Stage s = Scene.BuildStage(12, new[] { "item_vase_01", "item_vase_02", "item_vase_03", "item_vase_04", "item_vase_05", "item_key" }, st =>
		{
			var m = st.Script<ManagerSt12>();
			for (int i = 1; i <= 5; i++) st.Wall("Item" + i, -240 + 80 * i, 250);
			m.PlateObj = new[] { st.WallSprite("PlateLeft", -150, -100, 150, 80), st.WallSprite("PlateRight", 150, -100, 150, 80) };
			m.VaseLeftSprite = Enumerable.Range(1, 3).Select(i => st.WallSprite("VaseLeft" + i, -150, -50, 0, 0)).ToArray();
			m.VaseRightSprite = Enumerable.Range(1, 3).Select(i => st.WallSprite("VaseRight" + i, 150, -50, 0, 0)).ToArray();
			foreach (tk2dSprite vase in m.VaseLeftSprite.Concat(m.VaseRightSprite)) vase.renderer.enabled = false;
			m.BalanceBarObj = new[] { st.Wall("BarLeft", -100, 0, 0, 0), st.Wall("BarRight", 100, 0, 0, 0) };
			m.FloorBaseObj = st.Wall("FloorBase", 0, -250, 0, 0);
			m.SmallBaseObj = st.Wall("SmallBase", 0, -200, 0, 0);
			m.Item6Obj = st.Wall("Item6", 0, -300);
			m.Item6Obj.collider.enabled = false;
			m.KeyHoleObj = st.Wall("KeyHole", 120, 150);
		});
		System.Action<string, string> put = (vase, plate) => { s.Use(vase); Host.Tap(plate); Host.Run(0.6f); };
		for (int i = 1; i <= 5; i++) Host.Tap("Item" + i);

		// Vases 4 and 3 against 1, 2 and 5 do not balance. All five come back, and VaseLeft1 stays
		// hidden.
		put("item_vase_04", "PlateLeft");
		put("item_vase_03", "PlateLeft");
		put("item_vase_01", "PlateRight");
		put("item_vase_02", "PlateRight");
		put("item_vase_05", "PlateRight");
		Assert.Equal(5, s.Held().Length);
		Assert.False(GameObject.Find("VaseLeft1").renderer.enabled);

		// Vases 4 and 1 against 2, 3 and 5 balance. After 3 s the floor has dropped to y -360 and
		// Item6 can be tapped.
		put("item_vase_04", "PlateLeft");
		put("item_vase_01", "PlateLeft");
		put("item_vase_02", "PlateRight");
		put("item_vase_03", "PlateRight");
		put("item_vase_05", "PlateRight");
		Assert.Empty(s.Held());
		Host.Run(3f);
		Assert.Equal(-360f, GameObject.Find("FloorBase").transform.localPosition.y);
		Host.Tap("Item6");
		s.Use("item_key");
		Host.Tap("KeyHole");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage13TheStatuesRaiseTheirHandsInOrder()
	{
		Stage s = Scene.BuildStage(13, new[] { "item_key" }, st =>
		{
			var m = st.Script<ManagerSt13>();
			m.StatueBodyObj = Enumerable.Range(1, 5).Select(i => st.Wall("StatueBody" + i, -300 + 100 * i, -150)).ToArray();
			m.HandSprite = Enumerable.Range(1, 5).Select(i => st.WallSprite("Hand" + i, -300 + 100 * i, -50, 0, 0)).ToArray();
			m.Item1Obj = st.Wall("Item1", 0, -300);
			m.Item1Obj.SetActive(false);
			m.KeyLightAnime = Stage.Anim("KeyLight", st.Bg1);
			m.KeyHoleObj = st.Wall("KeyHole", 120, 150);
		});
		// Tapping the statues 1 to 5 is wrong. After 0.6 s the hands are back to statue_right_01
		// and Item1 has not appeared.
		foreach (int i in new[] { 1, 2, 3, 4, 5 }) Host.Tap("StatueBody" + i);
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("Item1"));
		Assert.Equal("statue_right_01", GameObject.Find("Hand1").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);

		// The order 3, 4, 5, 1, 2 raises all hands. After 1.1 s Item1 can be taken, and KeyLight
		// goes with it.
		foreach (int i in new[] { 3, 4, 5, 1, 2 }) Host.Tap("StatueBody" + i);
		Host.Run(1.1f);
		Host.Tap("Item1");
		Assert.Null(GameObject.Find("KeyLight"));
		s.Use("item_key");
		Host.Tap("KeyHole");
		Assert.True(s.OpenDoor());
	}
}
