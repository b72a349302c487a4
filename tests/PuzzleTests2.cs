/*
 * Each test builds one stage with Scene.BuildStage, passing the item names it can hold and a setup
 * callback. The callback creates that stage's walls, zoomed views and sprites and hands them to
 * the stage's manager script. The test then drives the stage with host taps, item uses and timed
 * runs, checking sprites, positions, colliders and held items along the way before the door check.
 * The static helpers lay out pieces several stages share: a treasure box with its keypad, and rows
 * of keys and digit sprites. SolveMiddleRow turns the stage 24 tile layout, read off the scene,
 * into the taps that solve it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Stages 14 to 25, each played to its open door. The host's part only where the engine's is missing here:
/// the arrow's flight (the test moves it) and the arrow prefab's body.
/// </summary>
public class PuzzleTests2
{
	/// <summary>
	/// Returns the object it deactivates, so a creation call can be wrapped inline and its result
	/// still stored.
	/// </summary>
	static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }

	/// <summary>A treasure box: its zoomed view holds the lid to open its keypad, the item found inside and the cover.</summary>
	static (GameObject box, GameObject keypad) TreasureBox(Stage st, string box, string lid, string item, GameObject wall = null)
	{
		// The optional wall goes straight to Zoom; stage 25 passes its second background and the
		// other stages leave it null.
		GameObject view = st.Zoom(box, 0, -350, wall);
		Stage.In(view, lid, 0, 100, 200, 100);
		// The item inside starts inactive, so the test can pick it up only once the manager has
		// opened the box.
		Hidden(Stage.In(view, item, 0, -100));
		// The returned keypad is the view reached by zooming from the lid, so keys and digits are
		// laid out there rather than on the box view.
		return (view, st.ZoomOnly(lid));
	}

	static GameObject[] Keys(GameObject keypad, string prefix, int count)
	{
		// Keys are named prefix1 to prefixN, sized 100 by 100 on the keypad's middle row, at x =
		// -300 + 110 * i: key 1 at -190, key 2 at -80, key 6 at 360.
		return Enumerable.Range(1, count).Select(i => Stage.In(keypad, prefix + i, -300 + 110 * i, 0, 100, 100)).ToArray();
	}

	static tk2dSprite[] Digits(GameObject keypad, int count)
	{
		// The digit sprites Num1 to NumN sit 150 above the keys in the same columns, so digit i
		// shows over key i.
		return Enumerable.Range(1, count).Select(i => Stage.SpriteIn(keypad, "Num" + i, -300 + 110 * i, 150, 0, 0)).ToArray();
	}

	[Fact]
	public void Stage14TheSymbolsMakeTheFacesBlink()
	{
		Stage s = Scene.BuildStage(14, new string[0], st =>
		{
			var m = st.Script<ManagerSt14>();
			m.UpscreenCloseBtnSprite = st.Close.Add<UISprite>();
			GameObject view = st.Zoom("StatueBaseRight");
			m.BtnObj = Keys(view, "Btn", 6);
			m.SymbolSprite = m.BtnObj.Select(b => b.GetComponent<tk2dSprite>()).ToArray();
			m.StatueManSprite = st.WallSprite("StatueMan", -150, 0, 0, 0);
			m.StatueManSideObj = Hidden(st.Wall("StatueManSide", -150, 0, 0, 0));
			m.StatueManFaceObj = Hidden(st.Wall("StatueManFace", -150, 0, 0, 0));
			m.ManEyesAnime = Stage.Anim("ManEyes", st.ZoomOnly("FaceUpMan"));
			m.WomanEyesAnime = Stage.Anim("WomanEyes", st.ZoomOnly("FaceUpWoman"));
		});
		Host.Tap("StatueBaseRight");
		// The order matters: Btn2 is pressed twice in a row within the six presses.
		foreach (int b in new[] { 1, 2, 2, 3, 4, 6 }) Host.Tap("Btn" + b);
		// After that sequence the second button shows its female symbol.
		Assert.Equal("symbol_female", GameObject.Find("Btn2").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		// The reveal runs on a timer: the man's face is in place after 1.2 s, the woman's face 2 s
		// later, and the close button stays off until a further 2 s have passed.
		Host.Run(1.2f);
		Assert.Equal(320, GameObject.Find("FaceUpMan").transform.position.x);
		Assert.False(s.Close.collider.enabled);
		Host.Run(2f);
		Assert.Equal(320, GameObject.Find("FaceUpWoman").transform.position.x);
		Assert.False(s.Close.collider.enabled);
		// The door is still shut while the faces are showing.
		Assert.False(s.OpenDoor());
		Host.Run(2f);
		Assert.True(s.Close.collider.enabled);
		// The woman's eyes animation was played exactly once, with an empty clip name.
		Assert.Equal(new[] { "" }, GameObject.Find("WomanEyes").GetComponent<Animation>().Played);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage15TheVaseFillsThePoolTheStoneRaisesTheKey()
	{
		Stage s = Scene.BuildStage(15, new[] { "item_vase_04", "item_stone", "item_key" }, st =>
		{
			var m = st.Script<ManagerSt15>();
			st.Wall("Item1", -200, 250);
			m.PoolSprite = st.WallSprite("Pool", 0, -300, 0, 0);
			st.Wall("VasewUp", -150, -100, 120, 120);
			m.VaseUpWaterObj = st.Wall("VaseUpWater", -150, -100, 0, 0);
			m.VaseUpWaterSprite = st.WallSprite("VaseUpWaterSprite", -150, -100, 0, 0);
			m.VaseStoneObj = Hidden(st.Wall("VaseStone", 150, -100, 0, 0));
			// Item2, the stone, is a child of the inactive VaseStone, so it can only be tapped
			// after using the vase on VasewUp reveals it.
			Host.Sprite("Item2", "stone", 0, 0, -1, 80, 80, m.VaseStoneObj);
			m.WaterRingKeyObj = Hidden(st.Wall("WaterRingKey", 150, -250, 0, 0));
			// The key likewise sits inside the inactive WaterRingKey until the stone is dropped
			// into the vase.
			Host.Sprite("Item3", "key", 0, 0, -1, 80, 80, m.WaterRingKeyObj);
			m.KeyHoleObj = st.Wall("KeyHole", 120, 150);
		});
		Host.Tap("Item1");
		// Picking up the first item already switches the pool sprite to pool_02.
		Assert.Equal("pool_02", GameObject.Find("Pool").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		s.Use("item_vase_04");
		Host.Tap("VasewUp");
		Host.Tap("Item2");
		s.Use("item_stone");
		Host.Tap("VasewUp");
		// Dropping the stone into the vase raises its water sprite to water_02.
		Assert.Equal("water_02", GameObject.Find("VaseUpWaterSprite").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Host.Tap("Item3");
		// The stone is used up and the key is added, while the vase stays in the inventory.
		Assert.Equal(new[] { "item_vase_04", "item_key" }, s.Held());
		s.Use("item_key");
		Host.Tap("KeyHole");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage16TheBoxTheJoinedMemoTheJewelAndTheCode30()
	{
		Stage s = Scene.BuildStage(16, new[] { "item_memo_s", "item_jewel", "item_blk_paper", "item_joint_paper" }, st =>
		{
			var m = st.Script<ManagerSt16>();
			var (box, keypad) = TreasureBox(st, "TresureBox", "TresureBoxUp", "Item3");
			m.TresureBoxUpObj = GameObject.Find("TresureBoxUp");
			m.Item3Obj = box.transform.FindChild("Item3").gameObject;
			m.TresureBoxCoverUpObj = Stage.In(box, "TresureBoxCoverUp", 0, 250, 0, 0);
			m.BoxBtnObj = Keys(keypad, "TenkeyBtn", 2);
			m.BoxNumSprite = Digits(keypad, 2);
			m.BoxOkBtnObj = Stage.In(keypad, "BoxOkBtn", 0, -200);
			st.Wall("Item2", 200, 250);
			m.PotUpPaintObj = st.Wall("PotUpPaint", -150, -100, 120, 120);
			m.PotCoverUpObj = st.Wall("PotCoverUp", -150, -100, 0, 0);
			m.JewelOnObj = st.Wall("JewelOn", -150, -100, 0, 0);
			// The jewel slot is present but unrendered until the jewel is placed.
			m.JewelOnObj.renderer.enabled = false;
			// The pot's item starts inactive; it is collected after the jewel is used on
			// PotUpPaint.
			m.Item1Obj = Hidden(st.Wall("Item1", -150, -250));
			Stage.In(st.CloseUp("item_memo_s"), "MemoUp", 0, 0);
			Stage.In(st.CloseUp("item_blk_paper"), "BlkMemoUp", 0, 0);
			st.CloseUp("item_jewel");
			st.CloseUp("item_joint_paper");
			GameObject tenkey = st.Zoom("TenkeySS", 150, -250);
			m.BtnObj = Keys(tenkey, "Btn", 2);
			m.NumSprite = Digits(tenkey, 2);
			m.OkBtnObj = Stage.In(tenkey, "OkBtn", 0, -200);
		});
		Host.Tap("TresureBox");
		Host.Tap("TresureBoxUp");
		// The box opens after one tap on its first key and seven on its second, followed by OK.
		s.Taps("TenkeyBtn1", 1);
		s.Taps("TenkeyBtn2", 7);
		Host.Tap("BoxOkBtn");
		Host.Tap("Item3");
		s.Back();
		Host.Tap("Item2");
		s.Use("item_jewel");
		Host.Tap("PotUpPaint");
		Host.Tap("Item1");
		// The jewel has been consumed, leaving the black paper and the memo.
		Assert.Equal(new[] { "item_blk_paper", "item_memo_s" }, s.Held());

		// With the memo opened with 2 and the black paper then in use, tapping MemoUp joins the
		// two into item_joint_paper. That joined paper is then the only item held.
		s.Use("item_memo_s", 2);
		s.Use("item_blk_paper");
		Host.Tap("MemoUp");
		Assert.Equal(new[] { "item_joint_paper" }, s.Held());
		s.ItemBack();
		Host.Tap("TenkeySS");
		// Three taps on the wall keypad's first key. The door stays shut until OK is pressed, so
		// the entry alone is not enough.
		s.Taps("Btn1", 3);
		Assert.False(s.OpenDoor());
		Host.Tap("OkBtn");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage17TheBowAndArrowHitTheTarget()
	{
		Stage s = Scene.BuildStage(17, new[] { "item_arrow", "item_bow", "bow_and_arrow" }, st =>
		{
			var m = st.Script<ManagerSt17>();
			st.Wall("Item1", -200, 250);
			var (box, keypad) = TreasureBox(st, "BoxSS", "BoxUp", "Item2");
			m.BoxUpObj = GameObject.Find("BoxUp");
			m.Item2Obj = box.transform.FindChild("Item2").gameObject;
			m.BoxCoverObj = Stage.In(box, "BoxCover", 0, 250, 0, 0);
			m.BtnObj = Keys(keypad, "Btn", 3);
			m.NumSprite = Digits(keypad, 3);
			Stage.In(st.CloseUp("item_arrow"), "ArrowUp", 0, 0);
			Stage.In(st.CloseUp("item_bow"), "BowUp", 0, 0);
			st.CloseUp("bow_and_arrow");
			m.BowSSObj = Host.Sprite("BowSS", "bow", 0, -230, -40, 200, 200, st.Bg1).gameObject;
			// The arrow is a child of the bow and carries the animation the manager plays when the
			// bow is tapped.
			m.ArrowAnime = Host.Make("ArrowSS", 0, 0, 1, 20, 60, m.BowSSObj).Add<Animation>();
			m.ArrowAnime.gameObject.Add<Rigidbody>();
			// The bow starts hidden; it appears once bow_and_arrow is used.
			Hidden(m.BowSSObj);
			GameObject target = st.Wall("Target", -200, 150);
			// The Target component gets the stage manager, which is what lets a hit on it reach
			// the stage's logic.
			target.Add<Target>().MG17 = m;
			m.TargetAnime = target.Add<Animation>();
			st.Wall("Wall", 200, 150).Add<Wall>();
		});
		Host.Tap("Item1");
		Host.Tap("BoxSS");
		Host.Tap("BoxUp");
		// The box code is four taps on the first key and eight on the third; the second key is
		// left alone.
		s.Taps("Btn1", 4);
		s.Taps("Btn3", 8);
		Host.Tap("Item2");
		s.Back();
		s.Use("item_arrow", 2);
		s.Use("item_bow");
		Host.Tap("ArrowUp");
		Assert.Equal(new[] { "bow_and_arrow" }, s.Held());
		s.ItemBack();
		s.Use("bow_and_arrow");

		Host.Tap("BowSS");
		GameObject arrow = GameObject.Find("ArrowSS");
		Assert.Equal(new[] { "" }, arrow.GetComponent<Animation>().Played);
		// The test stands in for the flight by placing the arrow on the Wall. About 0.7 s later
		// the arrow no longer exists.
		arrow.transform.position = GameObject.Find("Wall").transform.position;
		Host.Run(0.7f);
		Assert.Null(GameObject.Find("ArrowSS"));
		// After a miss, the bow takes two taps 0.7 s apart before a fresh arrow, parented under
		// it, is played again.
		Host.Tap("BowSS");
		Host.Run(0.7f);
		Host.Tap("BowSS");
		arrow = GameObject.Find("ArrowSS");
		Assert.Equal(new[] { "" }, arrow.GetComponent<Animation>().Played);
		Assert.Equal(GameObject.Find("BowSS").transform, arrow.transform.parent);
		// The new arrow gets a 20 by 60 box collider and a rigidbody here so that contact with the
		// target can register.
		arrow.Add<BoxCollider>().size = new Vector3(20, 60, 1);
		arrow.Add<Rigidbody>();
		Assert.False(s.OpenDoor());
		arrow.transform.position = GameObject.Find("Target").transform.position;
		// A single frame after the arrow is placed on the target is enough: bow_and_arrow is
		// consumed and the door opens.
		Host.Frame();
		Assert.Empty(s.Held());
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage18TheSpearsAreTheHandsOfTheClock()
	{
		Stage s = Scene.BuildStage(18, new[] { "item_spear_short", "item_spear_long" }, st =>
		{
			var m = st.Script<ManagerSt18>();
			st.Wall("Item1", -200, 250);
			st.Wall("Item2", 200, 250);
			GameObject board = st.Zoom("ClockBoard");
			m.ClockBoardObj = board;
			// Three pairs of a stick and its shadow, at x -150, 0 and 150 on the clock board; the
			// sticks are 100 by 100 and the shadows zero-sized.
			GameObject[][] sticks = Enumerable.Range(1, 3).Select(i => new[] { Stage.In(board, "Stick" + i, -300 + 150 * i, 0, 100, 100), Stage.In(board, "StickShadow" + i, -300 + 150 * i, 0, 0, 0) }).ToArray();
			// No stick can be tapped at first.
			foreach (GameObject stick in sticks.Select(p => p[0])) stick.collider.enabled = false;
			// Only the first pair stays active; the second and third pairs are deactivated until
			// the spears are placed.
			foreach (GameObject stick in sticks.Skip(1).SelectMany(p => p)) Hidden(stick);
			m.Stick1Obj = sticks[0];
			m.Stick2Obj = sticks[1];
			m.Stick3Obj = sticks[2];
		});
		Host.Tap("Item1");
		Host.Tap("Item2");
		s.Use("item_spear_short");
		Host.Tap("ClockBoard");
		s.Use("item_spear_long");
		Host.Tap("ClockBoard");
		// Both spears are consumed by the board.
		Assert.Empty(s.Held());
		s.Taps("Stick1", 6);
		s.Taps("Stick2", 6);
		s.Taps("Stick3", 3);
		// After three taps the third shadow's euler angles read z = -90.
		Assert.Equal(new Vector3(0, 0, -90), GameObject.Find("StickShadow3").transform.eulerAngles);
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage19TheBookCoverOnTheMazeAndTheCode500()
	{
		Stage s = Scene.BuildStage(19, new[] { "item_book_close", "item_book_cover" }, st =>
		{
			var m = st.Script<ManagerSt19>();
			st.Wall("Item1", -200, 250);
			GameObject book = st.CloseUp("item_book_close");
			m.ItemBookUpObj = book;
			m.BookCloseUpObj = Stage.In(book, "BookCloseUp", 0, 0, 200, 200);
			// The cover-on view, with its BookEndRight tap target inside, starts inactive.
			m.BookCoverOnObj = Hidden(Stage.In(book, "BookCoverOn", 0, 0, 0, 0));
			Stage.In(m.BookCoverOnObj, "BookEndRight", 100, 0);
			m.BookCoverOffObj = Hidden(Stage.In(book, "BookCoverOff", 0, 0, 0, 0));
			// The page item starts inactive and untappable; it becomes collectable only after
			// BookEndRight is tapped.
			m.Item2Obj = Hidden(Stage.In(book, "Item2", -100, -150));
			m.Item2Obj.collider.enabled = false;
			// The five UseItem sprites are looked up by name in the scene the stage already built.
			m.UseItemSprite = Enumerable.Range(1, 5).Select(s2 => GameObject.Find("UseItem" + s2).GetComponent<tk2dSprite>()).ToArray();
			st.Wall("UpMaze", 150, -300, 120, 80);
			m.UpMazeCoverObj = st.Wall("UpMazeCover", 150, -300, 0, 0);
			m.MazeCoverSSObj = st.Wall("MazeCoverSS", 150, -300, 0, 0);
			// Both maze covers start unrendered.
			m.UpMazeCoverObj.renderer.enabled = m.MazeCoverSSObj.renderer.enabled = false;
			GameObject tenkey = st.Zoom("TenkeySS", -150, -300);
			m.BtnObj = Keys(tenkey, "Btn", 3);
			m.NumSprite = Digits(tenkey, 3);
			m.OkBtnObj = Stage.In(tenkey, "OkBtn", 0, -200);
		});
		Host.Tap("Item1");
		s.Use("item_book_close", 2);
		Host.Tap("BookCloseUp");
		Host.Tap("BookEndRight");
		Host.Tap("Item2");
		// The closed book has become item_book_page02, held together with the cover.
		Assert.Equal(new[] { "item_book_page02", "item_book_cover" }, s.Held());
		s.ItemBack();
		s.Use("item_book_cover");
		Host.Tap("UpMaze");
		// Using the cover on the maze makes the zoomed cover visible.
		Assert.True(GameObject.Find("UpMazeCover").renderer.enabled);
		Host.Tap("TenkeySS");
		// Five taps on the first key, then OK.
		s.Taps("Btn1", 5);
		Host.Tap("OkBtn");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage20TheChalicePutsOutTheFireAndTheSecondFillOpensTheBackWay()
	{
		GameObject chalis = null;
		Stage s = Scene.BuildStage(20, new[] { "item_chalis_s" }, st =>
		{
			var m = st.Script<ManagerSt20>();
			m.ClearObj = st.Exit;
			m.UpScreenCloseBtnObj = st.Close;
			m.BtnNextObj = GameObject.Find("btn_next");
			chalis = st.Zoom("Chalis", -150, -300);
			m.ChalisUpObj = Stage.In(chalis, "ChalisUp", 0, 0, 100, 100);
			m.MarkBtnSSObj = Stage.In(chalis, "MarkBtnSS", 0, 250);
			m.CoverObj = Stage.In(chalis, "Cover", 0, -250, 200, 80);
			m.ChalisSSObj = st.Wall("ChalisSS", -150, -300, 0, 0);
			m.ChalisWater1Sprite = new[] { Stage.SpriteIn(chalis, "Water1a", 0, 0, 0, 0), Stage.SpriteIn(chalis, "Water1b", 0, 0, 0, 0) };
			m.ChalisWater2Sprite = new[] { Stage.SpriteIn(chalis, "Water2a", 0, 0, 0, 0), Stage.SpriteIn(chalis, "Water2b", 0, 0, 0, 0) };
			// All four water sprites start fully transparent; the fill is checked by their alpha
			// reaching 1.
			foreach (tk2dSprite water in m.ChalisWater1Sprite.Concat(m.ChalisWater2Sprite)) water.color = new Color(1, 1, 1, 0);
			m.BtnSprite = Keys(st.ZoomOnly("MarkBtnSS"), "Btn", 4).Select(b => b.GetComponent<tk2dSprite>()).ToArray();
			m.FireSprite = st.WallSprite("Fire", 150, -150, 120, 120);
			m.FireAnime = m.FireSprite.gameObject.Add<tk2dSpriteAnimator>();
			m.BgLeftFillAnime = Stage.Anim("BgLeftFill");
			m.BgCameraAnime = Stage.Anim("BgCamera");
			m.UramenObj = st.Wall("Uramen", -200, 250);
			// The back-way panel exists from the start but cannot be tapped until the cover has
			// moved.
			m.UramenObj.collider.enabled = false;
		});
		// The button order that fills the chalice, used once for each fill.
		System.Action fill = () => { foreach (int b in new[] { 2, 3, 1, 1 }) Host.Tap("Btn" + b); };
		Host.Tap("Chalis");
		Host.Tap("MarkBtnSS");
		// Four presses on Btn1 leave Btn2 untappable for a while, so the fill sequence is entered
		// only after 0.6 s.
		s.Taps("Btn1", 4);
		Assert.False(GameObject.Find("Btn2").collider.enabled);
		Host.Run(0.6f);
		fill();
		Host.Run(2.2f);
		Assert.True(GameObject.Find("Water1a").GetComponent<tk2dSprite>().color.a >= 1f);
		s.Back();
		// Tapping the filled chalice close-up collects item_chalis_s, which then puts out the fire
		// about 2.2 s after use.
		Host.Tap("ChalisUp");
		s.Back();
		s.Use("item_chalis_s");
		Host.Tap("Fire");
		Host.Run(2.2f);
		Assert.True(s.OpenDoor());

		Host.Tap("Chalis");
		Host.Tap("Cover");
		// The chalice was used up on the fire, so nothing is held when the cover is tapped.
		Assert.Empty(s.Held());
		Host.Tap("MarkBtnSS");
		fill();
		// The second fill takes longer to play out: 5.2 s later the cover sits at local y -100 and
		// Uramen can be tapped.
		Host.Run(5.2f);
		Assert.Equal(-100f, GameObject.Find("Cover").transform.localPosition.y);
		Host.Tap("Uramen");
		// Tapping Uramen records the stage as cleared in PlayerPrefs.
		Assert.Equal("Clear", PlayerPrefs.GetString("ClearStage20"));
		Host.Tap("btn_next_ura");
		Host.Run(1.2f);
		// The next-ura button loads st21 within 1.2 s.
		Assert.Equal("st21", Application.loadedLevelName);
	}

	[Fact]
	public void Stage21TheBoxCode20GivesTheKey()
	{
		Stage s = Scene.BuildStage(21, new[] { "item_memo_roll", "item_key" }, st =>
		{
			var m = st.Script<ManagerSt21>();
			var (box, keypad) = TreasureBox(st, "TresureBox", "TresureBoxUp", "Item2");
			m.TresureBoxUpObj = GameObject.Find("TresureBoxUp");
			m.Item2Obj = box.transform.FindChild("Item2").gameObject;
			m.TresureBoxCoverUpObj = Stage.In(box, "TresureBoxCoverUp", 0, 250, 0, 0);
			m.BoxBtnObj = Keys(keypad, "TenkeyBtn", 2);
			m.BoxNumSprite = Digits(keypad, 2);
			m.BoxOkBtnObj = Stage.In(keypad, "BoxOkBtn", 0, -200);
			m.KeyHoleObj = st.Wall("KeyHole", 120, 150);
		});
		Host.Tap("TresureBox");
		Host.Tap("TresureBoxUp");
		// Two taps on the first key, then OK.
		s.Taps("TenkeyBtn1", 2);
		Host.Tap("BoxOkBtn");
		Host.Tap("Item2");
		s.Back();
		s.Use("item_key");
		Host.Tap("KeyHole");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage22TheLampsShowTheNumbersToPress()
	{
		Stage s = Scene.BuildStage(22, new[] { "item_btn_s" }, st =>
		{
			var m = st.Script<ManagerSt22>();
			st.Wall("Item1", -200, 250);
			m.BtnHoleObj = st.Wall("BtnHole", -150, -100);
			m.BtnOnObj = Hidden(st.Wall("BtnOn", -150, -250));
			Keys(st.ZoomOnly("BtnOn"), "WallBtn", 3);
			// Twenty-five lamps Lamp0 to Lamp24, 20 apart starting at x -200, all unrendered.
			m.LampLightSprite = Enumerable.Range(0, 25).Select(i => st.WallSprite("Lamp" + i, -200 + 20 * i, 0, 0, 0)).ToArray();
			foreach (tk2dSprite lamp in m.LampLightSprite) lamp.renderer.enabled = false;
			GameObject numbers = st.Zoom("NumberBtnS", 150, -250);
			// A 4 by 4 grid: Btn i goes in column (i - 1) % 4 and row (i - 1) / 4, so Btn6 lands
			// at x -120, y 80 and Btn16 at x 120, y -160.
			m.NumberBtnSprite = Enumerable.Range(1, 16).Select(i => Stage.SpriteIn(numbers, "Btn" + i, -240 + 120 * ((i - 1) % 4), 200 - 120 * ((i - 1) / 4), 100, 100)).ToArray();
		});
		Host.Tap("Item1");
		s.Use("item_btn_s");
		Host.Tap("BtnHole");
		Host.Tap("BtnOn");
		Host.Tap("WallBtn1");
		GameObject[] lamps = Enumerable.Range(0, 25).Select(i => GameObject.Find("Lamp" + i)).ToArray();
		// Lamp2 lights right away; 0.3 s later lamp 5 is the only one lit.
		Assert.True(lamps[2].renderer.enabled);
		Host.Run(0.3f);
		Assert.Equal(new[] { 5 }, Enumerable.Range(0, 25).Where(i => lamps[i].renderer.enabled));
		Host.Run(2.5f);
		// About 2.8 s after the press, the wall button can be tapped again.
		Assert.True(GameObject.Find("BtnOn").collider.enabled);

		Host.Tap("NumberBtnS");
		// Six presses leave the door shut even after leaving the view; one more press on Btn16
		// opens it.
		foreach (int b in new[] { 16, 2, 8, 9, 11, 14 }) Host.Tap("Btn" + b);
		s.Back();
		Assert.False(s.OpenDoor());
		Host.Tap("NumberBtnS");
		Host.Tap("Btn16");
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage23TheSwordAndMirrorsLeadTheBeamToTheCrystal()
	{
		Stage s = Scene.BuildStage(23, new[] { "item_sword2", "itm_mirror01", "itm_mirror02" }, st =>
		{
			var m = st.Script<ManagerSt23>();
			var (box, keypad) = TreasureBox(st, "TresureBox", "TresureBoxUp", "Item1");
			m.TresureBoxUpObj = GameObject.Find("TresureBoxUp");
			m.Item1Obj = box.transform.FindChild("Item1").gameObject;
			m.TresureBoxCoverUpObj = Stage.In(box, "TresureBoxCoverUp", 0, 250, 0, 0);
			m.BoxBtnObj = Keys(keypad, "TenkeyBtn", 4);
			m.BoxNumSprite = Digits(keypad, 4);
			m.BoxOkBtnObj = Stage.In(keypad, "BoxOkBtn", 0, -200);
			m.LargeMirrorUpObj = st.Wall("LargeMirrorUp", -150, -100, 120, 120);
			m.MirrorBrokenObj = Hidden(st.Wall("MirrorBroken", -150, -250, 0, 0));
			Host.Sprite("Item2", "shard", -50, 0, -1, 80, 80, m.MirrorBrokenObj);
			Host.Sprite("Item3", "shard", 50, 0, -1, 80, 80, m.MirrorBrokenObj);
			m.BrokenSSSprite = st.WallSprite("BrokenSS", -150, -100, 0, 0);
			m.MirrorBlkObj = new[] { st.Wall("MirrorBlk1", -150, -100, 0, 0), st.Wall("MirrorBlk2", -150, -100, 0, 0) };
			st.Wall("StatueMan", 150, -100);
			m.SwordObj = Hidden(st.Wall("Sword", 150, -250));
			m.LightBeamSprite = st.WallSprite("LightBeam", 0, 0, 0, 0);
			m.BeamObj = Enumerable.Range(1, 5).Select(i => st.Wall("Beam" + i, 0, 0, 0, 0)).ToArray();
			m.MirrorSSSprite = new[] { st.WallSprite("Mirror1", -220, 0), st.WallSprite("Mirror2", 220, 0) };
			m.LightCrystalObj = st.Wall("LightCrystal", 0, 300, 0, 0);
			// Every mirror, beam, broken-glass and crystal renderer starts hidden, so each one is
			// shown only by the manager.
			foreach (GameObject go in m.MirrorBlkObj.Concat(m.BeamObj).Concat(new[] { m.BrokenSSSprite.gameObject, m.LightCrystalObj })
				.Concat(m.MirrorSSSprite.Select(x => x.gameObject))) go.renderer.enabled = false;
		});
		Host.Tap("TresureBox");
		Host.Tap("TresureBoxUp");
		// The box code is two, four, twelve and thirteen taps on keys 1 to 4.
		foreach (var (key, taps) in new[] { (1, 2), (2, 4), (3, 12), (4, 13) }) s.Taps("TenkeyBtn" + key, taps);
		Host.Tap("BoxOkBtn");
		Host.Tap("Item1");
		s.Back();
		s.Use("item_sword2");
		Host.Tap("LargeMirrorUp");
		Host.Tap("Item2");
		Host.Tap("Item3");
		// Once both shards are picked up, the broken sprite shows mirror_broken_s04.
		Assert.Equal("mirror_broken_s04", GameObject.Find("BrokenSS").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Host.Tap("StatueMan");
		s.Use("itm_mirror01");
		Host.Tap("Mirror1");
		s.Use("itm_mirror02");
		Host.Tap("Mirror2");
		// Both mirrors are placed and nothing is held, but the crystal stays dark until the sword
		// is tapped.
		Assert.Empty(s.Held());
		Assert.False(GameObject.Find("LightCrystal").renderer.enabled);
		Assert.False(s.OpenDoor());
		Host.Tap("Sword");
		Assert.True(GameObject.Find("LightCrystal").renderer.enabled);

		// One more sword tap still leaves the door shut; the two after it open it, for four sword
		// taps in all.
		Host.Tap("Sword");
		Assert.False(s.OpenDoor());
		s.Taps("Sword", 2);
		Assert.True(s.OpenDoor());
	}

	/// <summary>
	/// The cells to tap (each next to the empty one) that bring tiles 5 to 9 of the 5 x 3 slide puzzle to
	/// their own cells: a breadth-first search for each tile in turn, keeping the ones already home.
	/// </summary>
	static List<int> SolveMiddleRow(int empty, int[] cellOfTile)
	{
		// Tile t sits in cells[t], and tile 0 marks the starting empty cell. Cells number row by
		// row, so cell 7 is in row 1, column 2.
		var taps = new List<int>();
		int[] cells = cellOfTile.ToArray();
		for (int last = 5; last <= 9; last++)
		{
			// The search state is the empty cell plus the comma-joined cells of tiles 5 to last.
			// On the first pass (last = 5) only tile 5 is tracked, and its goal is "5".
			var start = (empty, string.Join(",", Enumerable.Range(5, last - 4).Select(t => cells[t])));
			// Each reached state maps to the state it came from and the cell tapped to get there;
			// the start points to itself with tap -1.
			var from = new Dictionary<(int, string), ((int, string) prev, int tap)> { [start] = (start, -1) };
			var queue = new Queue<(int, string)>();
			queue.Enqueue(start);
			// The goal puts every tracked tile on its own cell, for example "5,6,7" when last = 7.
			// Tiles already home may move during the search, but they must be back by the end.
			string goal = string.Join(",", Enumerable.Range(5, last - 4));
			(int, string) found = start;
			while (queue.Count > 0)
			{
				var state = queue.Dequeue();
				if (state.Item2 == goal) { found = state; break; }
				int e = state.Item1;
				// Neighbours of the empty cell are the cells above, below, left and right. The
				// column checks stop row wrap, so empty cell 5 offers only 0, 10 and 6, and cell 9
				// offers only 4, 14 and 8.
				foreach (int n in new[] { e - 5, e + 5, e % 5 > 0 ? e - 1 : -1, e % 5 < 4 ? e + 1 : -1 }.Where(n => n >= 0 && n < 15))
				{
					// Tapping cell n swaps the empty cell with it: any tracked tile at n moves to
					// the old empty cell e, and n becomes empty.
					var next = (n, string.Join(",", state.Item2.Split(',').Select(c => int.Parse(c) == n ? e : int.Parse(c))));
					// Skipping states already reached keeps the search breadth-first, so the path
					// found is a shortest one.
					if (from.ContainsKey(next)) continue;
					from[next] = (state, n);
					queue.Enqueue(next);
				}
			}
			var path = new List<int>();
			// Walking back from found to start and inserting each tap at the front yields the taps
			// in play order.
			for (var at = found; at != start; at = from[at].prev) path.Insert(0, from[at].tap);
			// Replaying the taps updates cells and empty, so the next tile's search starts from
			// the layout these taps leave.
			foreach (int n in path)
			{
				int moved = System.Array.IndexOf(cells, n);
				if (moved >= 0) cells[moved] = empty;
				empty = n;
			}
			taps.AddRange(path);
		}
		return taps;
	}

	[Fact]
	public void Stage24TheSlidePuzzleLightsTheLampsAndTheTrianglesPart()
	{
		Stage s = Scene.BuildStage(24, new[] { "itm_tile", "itm_small_triangle" }, st =>
		{
			var m = st.Script<ManagerSt24>();
			st.Wall("Item1", -200, 250);
			st.Wall("Item2", 200, 250);
			m.ItemTileObj = st.Wall("ItemTile", 0, 0, 0, 0);
			m.PicObj = new[] { st.Wall("Eye", -200, -300), st.Wall("Nose", 0, -300), st.Wall("Mouth", 200, -300) };
			foreach (GameObject pic in m.PicObj) pic.collider.enabled = false;
			GameObject tiles = st.Zoom("Tiles", -150, -150);
			for (int i = 0; i < 15; i++)
			{
				// The fifteen tiles sit on a 5 by 3 grid, 100 apart: tile i in column i % 5 and
				// row i / 5, from (-200, 100) to (200, -100).
				Stage.In(tiles, "Pic" + i, -200 + 100 * (i % 5), 100 - 100 * (i / 5), 0, 0);
				// Each tap button covers its cell one unit in front of the tile pictures.
				Stage.In(tiles, "PBtn" + i, -200 + 100 * (i % 5), 100 - 100 * (i / 5), 90, 90).transform.localPosition += new Vector3(0, 0, -1);
			}
			m.SlidePazzuleScript = tiles.Add<SlidePazzule>();
			m.SlidePazzuleScript.Manager = st.Manager;
			m.BtnObj = new[] { st.Wall("PuzzleBtn1", -250, 0, 0, 0), st.Wall("PuzzleBtn2", 250, 0, 0, 0) };
			m.SmallTileObj = st.Wall("SmallTile", 150, -150);
			m.SmallTriangleObj = st.Wall("SmallTriangle", 150, 0);
			m.SmallTileObj.renderer.enabled = m.SmallTriangleObj.renderer.enabled = false;
			m.TriangleObj = new[] { st.Wall("TriangleLeft", -100, 300, 0, 0), st.Wall("TriangleRight", 100, 300, 0, 0) };
		});
		Host.Tap("Item1");
		Assert.True(GameObject.Find("Eye").collider.enabled);
		Host.Tap("Item2");
		s.Use("itm_tile");
		Host.Tap("SmallTile");
		s.Use("itm_small_triangle");
		Host.Tap("SmallTriangle");
		Host.Run(2.6f);
		// About 2.6 s after the triangle is used, the two triangles have slid out to x -430 and
		// 430.
		Assert.Equal(new[] { -430f, 430f }, new[] { "TriangleLeft", "TriangleRight" }.Select(t => GameObject.Find(t).transform.localPosition.x));

		Host.Tap("Tiles");
		// Adding the 1 back to z turns each button position into the position a picture has when
		// it sits in that cell.
		Vector3[] cellAt = Enumerable.Range(0, 15).Select(i => GameObject.Find("PBtn" + i).transform.localPosition + new Vector3(0, 0, 1)).ToArray();
		// cellOfTile[t] is the cell Pic t occupies, or -1 if it sits on no cell.
		int[] cellOfTile = Enumerable.Range(0, 15).Select(t => System.Array.IndexOf(cellAt, GameObject.Find("Pic" + t).transform.localPosition)).ToArray();
		// The board must start out of order, or there is nothing to solve.
		Assert.NotEqual(Enumerable.Range(0, 15), cellOfTile);
		// Tile 0's cell is the empty one the search starts from.
		foreach (int cell in SolveMiddleRow(cellOfTile[0], cellOfTile)) Host.Tap("PBtn" + cell);
		// Once the middle row is home the buttons stop taking taps, and the view switches to the
		// third background. About 2.1 s later it switches to the first.
		Assert.False(GameObject.Find("PBtn0").collider.enabled);
		Assert.Equal(new Vector3(320, 480, 10), s.Bg3.transform.position);
		Host.Run(2.1f);
		Assert.Equal(new Vector3(320, 480, 10), s.Bg1.transform.position);
		s.Back();
		Assert.True(s.OpenDoor());
	}

	[Fact]
	public void Stage25TheKeyFromTheBoxSlidesTheMoon()
	{
		Stage s = Scene.BuildStage(25, new[] { "item_key" }, st =>
		{
			var m = st.Script<ManagerSt25>();
			var (box, keypad) = TreasureBox(st, "BoxSS", "BoxUp", "Item1", st.Bg2);
			m.BoxUpObj = GameObject.Find("BoxUp");
			m.Item1Obj = box.transform.FindChild("Item1").gameObject;
			m.BoxCoverUpObj = Stage.In(box, "BoxCoverUp", 0, 250, 0, 0);
			m.BoxBtnObj = Keys(keypad, "Btn", 4);
			m.NumSprite = Digits(keypad, 4);
			m.KeyHoleObj = st.Wall("KeyHole", 120, 150);
			m.MoonObj = st.Wall("Moon", -100, 300, 0, 0);
			m.MoonLightObj = st.Wall("MoonLight", 0, 300, 0, 0);
			m.MoonLightObj.renderer.enabled = false;
			m.WallSprite = Enumerable.Range(1, 3).Select(i => st.WallSprite("WallArt" + i, -300 + 150 * i, -300, 0, 0)).ToArray();
		});
		// Stage 25 opens on its second background, which is also the wall the box is placed on.
		Assert.Equal(new Vector3(320, 480, 10), s.Bg2.transform.position);
		Host.Tap("BoxSS");
		Host.Tap("BoxUp");
		// The box code is seven, nine, nine and eight taps on keys 1 to 4.
		foreach (var (key, taps) in new[] { (1, 7), (2, 9), (3, 9), (4, 8) }) s.Taps("Btn" + key, taps);
		Host.Tap("Item1");
		s.Back();
		// Moving right brings the first background into view, where the keyhole is.
		Host.Tap("BtnRight");
		Assert.Equal(new Vector3(320, 480, 10), s.Bg1.transform.position);
		s.Use("item_key");
		Host.Tap("KeyHole");
		Host.Run(1.9f);
		// At 1.9 s after the key is used the door is still shut; 0.2 s later the moon has moved to
		// x 100, the second wall art shows wall_art_02_2, and the door is open.
		Assert.False(s.OpenDoor());
		Host.Run(0.2f);
		Assert.Equal(100f, GameObject.Find("Moon").transform.localPosition.x);
		Assert.Equal("wall_art_02_2", GameObject.Find("WallArt2").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Assert.True(s.OpenDoor());
	}
}
