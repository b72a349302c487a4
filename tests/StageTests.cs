/*
 * Tests of what every room shares: picking, selecting, opening and combining items in the five
 * slots; walking between the three walls; zoomed views and their close buttons; the clear and the
 * scenes it leads to; and the hint's review prompt. Each test builds a stage with
 * Scene.BuildStage, adds the room's Manager script and objects, then checks slot sprites, view
 * positions and saved prefs after taps and timed runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What every stage shares: walking, items, zooming, the menu, the hint and the clear.</summary>
public class StageTests
{
	/// <summary>
	/// Sprite name of the frame behind slot n: item_box_on while its item is selected, item_box_off
	/// otherwise.
	/// </summary>
	static string Box(int n) { return GameObject.Find("UseItemBox" + n).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name; }

	static Stage Stage1()
	{
		return Scene.BuildStage(1, new[] { "item_knife", "item_branch_01", "item_vine", "item_branch_02" }, s =>
		{
			var m = s.Script<ManagerSt1>();
			s.Wall("Item1", -200, 200);
			s.Wall("Item2", 200, 200);
			m.VineKnifeSprite = s.Wall("BgVineKnife", -200, -100, 100, 100).GetComponent<tk2dSprite>();
			m.KnifeEffectSprite = Host.Sprite("KnifeEffect", "effect", -200, -100, -4, 0, 0, s.Bg1);
			s.Wall("Branch1", 200, -100);
			m.BtnSprite = s.Wall("Btn", 0, -300).GetComponent<tk2dSprite>();
			// One close-up per item sprite, so a second tap on any held item has a view to open.
			foreach (string item in s.IM.ItemSpriteName) s.CloseUp(item);
		});
	}

	[Fact]
	public void ItemsArePickedSelectedLookedAtUsedAndUsedUp()
	{
		Stage s = Stage1();
		Assert.Empty(s.Held());

		Host.Tap("Item1");
		Assert.Equal(new[] { "item_knife" }, s.Held());
		Assert.False(GameObject.Find("Item1").renderer.enabled);

		s.Use("item_knife");
		Assert.Equal("item_box_on", Box(1));
		s.Use("item_knife");
		// The second tap on a selected item centres its close-up at x 320 and shows the item close
		// button.
		Assert.Equal(320, GameObject.Find("item_knife").transform.position.x);
		Assert.True(GameObject.Find("ItemUpScreenCloseBtn").activeSelf);

		Host.Tap("BgVineKnife");
		// Cutting the vine is timed: one second in, the vine is not yet held; by two seconds it
		// is.
		Host.Run(1f);
		Assert.Equal(new[] { "item_knife" }, s.Held());
		Host.Run(1f);
		Assert.Equal(new[] { "item_knife", "item_vine" }, s.Held());

		s.Use("item_knife");
		Assert.Equal("item_box_off", Box(1));
		Host.Tap("Item2");
		s.Use("item_vine");
		Host.Tap("Branch1");
		// The vine and the first branch are both used up in making the second branch, and the
		// freed second slot goes back to item_box_off.
		Assert.Equal(new[] { "item_knife", "item_branch_02" }, s.Held());
		Assert.Equal("item_box_off", Box(2));

		Assert.False(s.OpenDoor());
		s.Use("item_branch_02");
		Host.Tap("Btn");
		// The door opens only after the second branch is used on Btn. No error was logged along
		// the way.
		Assert.True(s.OpenDoor());
		Assert.Equal(new string[0], Host.Errors.Distinct());
	}

	[Fact]
	public void ArrowsWalkBetweenTheWallsAndHideAtEachEnd()
	{
		Stage s = Scene.BuildStage(21, new string[0], st => st.Script<ManagerSt21>());
		Vector3 centre = s.Bg1.transform.position, left = s.Bg2.transform.position, right = s.Bg3.transform.position;
		GameObject leftArrow = GameObject.Find("BtnLeft"), rightArrow = GameObject.Find("BtnRight");

		Host.Tap(rightArrow);
		// One tap right brings the third wall to the centre and moves the first wall to where the
		// third wall was; the arrow toward the end wall is hidden.
		Assert.Equal(centre, s.Bg3.transform.position);
		Assert.Equal(right, s.Bg1.transform.position);
		Assert.False(rightArrow.activeSelf);
		Assert.True(leftArrow.activeSelf);

		Host.Tap(leftArrow);
		Assert.Equal(centre, s.Bg1.transform.position);
		Assert.True(rightArrow.activeSelf);

		Host.Tap(leftArrow);
		Assert.Equal(centre, s.Bg2.transform.position);
		Assert.Equal(left, s.Bg1.transform.position);
		Assert.False(leftArrow.activeSelf);
		Assert.True(rightArrow.activeSelf);
	}
}

public class ClearTests
{
	static Stage Unlocked(int n, System.Type script)
	{
		Stage s = Scene.BuildStage(n, new string[0], st => st.Script(script));
		// Sends Flg true to the door to unlock it without solving the room.
		s.Door.SendMessage("Flg", true);
		Assert.True(s.OpenDoor());
		return s;
	}

	[Fact]
	public void ALockedDoorStaysShutAndTheExitSavesTheClearOnce()
	{
		Stage s = Scene.BuildStage(4, new string[0], st => st.Script<ManagerSt4>());
		PlayerPrefs.SetInt("MyScore", 9);
		PlayerPrefs.SetInt("myHash", 123456789);
		PlayerPrefs.SetInt("os", 1);
		Assert.False(s.OpenDoor());
		Assert.True(s.Door.renderer.enabled);
		// While the door is locked the exit's collider is still off, so tapping it saves no clear.
		Host.Tap(s.Exit);
		Assert.False(PlayerPrefs.HasKey("StageNo4"));

		s.Door.SendMessage("Flg", true);
		Assert.True(s.OpenDoor());
		Host.Tap(s.Exit);
		// The second exit tap adds no second post to clear_update.php.
		Host.Tap(s.Exit);

		Assert.Equal(4, PlayerPrefs.GetInt("StageNo"));
		Assert.Equal(4, PlayerPrefs.GetInt("StageNo4"));
		Assert.Equal("Clear", PlayerPrefs.GetString("ClearStage4"));
		Assert.Equal(9, PlayerPrefs.GetInt("MyScore"));
		Assert.Equal(new[] { "myHash=123456789&MyScore=9&os=1&clearstage=4" }, Scene.Posted("clear_update.php"));
		Assert.True(s.Joint.activeSelf);
	}

	[Theory]
	[InlineData(4, typeof(ManagerSt4), "btn_next", "st5")]
	[InlineData(4, typeof(ManagerSt4), "btn_retry", "st4")]
	[InlineData(20, typeof(ManagerSt20), "btn_next", "Result")]
	[InlineData(25, typeof(ManagerSt25), "btn_next", "TrueResult")]
	public void ThePopUpLeavesAfterTheFade(int n, System.Type script, string button, string level)
	{
		Stage s = Unlocked(n, script);
		Host.Tap(s.Exit);
		// Clearing stage n saves MyScore as n; without myHash and os saved, as in the locked-door
		// test, nothing is posted.
		Assert.Equal(n, PlayerPrefs.GetInt("MyScore"));
		Assert.Empty(Scene.Posted("clear_update.php"));

		Host.Tap(button);
		// The level changes only after the fade: still st{n} at 0.5 s, the target by 1.5 s, with
		// no ad left showing.
		Host.Run(0.5f);
		Assert.Equal("st" + n, Application.loadedLevelName);
		Host.Run(1f);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Empty(s.AM.Showing);
	}

	[Fact]
	public void SelectGoesToStageSelect()
	{
		Stage s = Unlocked(4, typeof(ManagerSt4));
		Host.Tap(s.Exit);
		Host.Tap("btn_select");
		Assert.Equal("StageSelect", Application.loadedLevelName);
	}

	[Fact]
	public void CloseButtonsPutTheViewsBackAndTellTheStage()
	{
		GameObject boxSS = null, boxUp = null, boxUpView = null;
		Stage s = Scene.BuildStage(11, new[] { "item_cloth" }, st =>
		{
			st.Script<ManagerSt11>();
			st.Wall("Item1", 200, 200);
			boxSS = st.Zoom("BoxSS");
			boxUp = Stage.In(boxSS, "BoxUp", 0, 0, 200, 200);
			boxUpView = st.ZoomOnly("BoxUp");
			st.CloseUp("item_cloth");
		});
		Vector3 home = boxSS.transform.position, upHome = boxUpView.transform.position;
		GameObject close = s.Close, arrow = GameObject.Find("BtnLeft");

		Host.Tap("BoxSS");
		// Opening the box's zoom moves it to the centre and hides the walking arrow.
		Assert.Equal(320, boxSS.transform.position.x);
		Assert.False(arrow.activeSelf);
		Host.Tap(boxUp);
		Assert.Equal(home, boxSS.transform.position);
		Assert.Equal(320, boxUpView.transform.position.x);

		// The first close steps back from BoxUp to BoxSS. The second one returns BoxSS home,
		// brings the arrow back and hides itself.
		Host.Tap(close);
		Assert.Equal(upHome, boxUpView.transform.position);
		Assert.Equal(320, boxSS.transform.position.x);
		Host.Tap(close);
		Assert.Equal(home, boxSS.transform.position);
		Assert.True(arrow.activeSelf);
		Assert.False(close.activeSelf);

		Host.Tap("Item1");
		s.Use("item_cloth", 2);
		GameObject cloth = GameObject.Find("item_cloth"), itemClose = s.ItemClose;
		Assert.Equal(320, cloth.transform.position.x);
		Assert.False(arrow.activeSelf);
		Host.Tap(itemClose);
		Assert.NotEqual(320, cloth.transform.position.x);
		Assert.False(itemClose.activeSelf);
		Assert.True(arrow.activeSelf);
	}

	[Fact]
	public void DecliningTheHintsReviewPromptClosesTheMenu()
	{
		Stage s = Scene.BuildStage(21, new string[0], st => st.Script<ManagerSt21>());
		PlayerPrefs.SetString("adEnable", "adon");
		PlayerPrefs.SetString("hintreview", "On");
		Host.Tap("BtnMenu");
		GameObject menu = GameObject.Find("Menu");
		Assert.NotNull(menu);

		Host.Tap("btn_hint");
		// Taking the decline path through all three prompt pages saves its answer, closes the menu
		// and shows the Banner ad.
		Host.Tap("pop1_btn_2");
		Host.Tap("pop2_btn_3");
		Host.Tap("pop3_btn_1");
		Assert.Equal("NoReviw", PlayerPrefs.GetString("AnswerReview"));
		Assert.False(menu.activeSelf);
		Assert.Contains("Banner", s.AM.Showing);
	}
}
