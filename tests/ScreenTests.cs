/*
 * Tests for the screens outside a room's puzzles: stage select, the medal collection, the toolbar
 * managers and the one-button scripts, plus the buttons, hint page and menu that every stage
 * carries. Each test resets the shared engine and server, saves the PlayerPrefs the scripts read,
 * builds a scene with Host.Build and then drives it with taps, frames and timed runs. Each test
 * then checks sprite names, active flags and positions, and also the URLs the scripts open, the
 * posts they send and the level they load. Scene.Reset at the start of each build clears the
 * prefs, server log and opened URLs that later assertions count.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Stage select, the medal collection, the shared buttons, the hint, the menu and the small scripts.</summary>
public class ScreenTests
{
	/// <summary>
	/// A stage button counts as open only when it can be tapped and its red channel is full; a
	/// greyed button fails at least one of these.
	/// </summary>
	static bool Open(tk2dSprite s) { return s.collider.enabled && s.color.r == 1f; }

	/// <summary>
	/// Saves StageNo1..StageNo{cleared} as cleared before the build, so StageSelect's start-up
	/// reads them.
	/// </summary>
	static StageSelect StageSelectScene(int cleared)
	{
		Scene.Reset();
		for (int k = 1; k <= cleared; k++) PlayerPrefs.SetInt("StageNo" + k, k);
		StageSelect select = null;
		Host.Build("StageSelect", () =>
		{
			TitleScene.Camera();
			Host.Make("Ad", 0, 0).Add<AdManager>();
			Host.Make("UiManager", 0, 0).Add<UiManager>();
			select = Host.Make("StageSelect", 0, 0).Add<StageSelect>();
			// Three pages at the screen centre; only the first starts active, so paging is visible
			// through activeSelf.
			select.Stage = Enumerable.Range(1, 3).Select(p => Host.Make("Page" + p, 320, 480, 0)).ToArray();
			// Ten buttons per page in two rows of five. For i = 17: page 17 / 10 = 1, x = -220 +
			// 110 * 2 = 0, and row 17 % 10 / 5 = 1 gives y = 0.
			select.StageSprite = Enumerable.Range(0, 25).Select(i => Host.Sprite("stage" + (i + 1), "stage_btn_01",
				-220 + 110 * (i % 5), 150 - 150 * (i % 10 / 5), -1, 100, 100, select.Stage[i / 10])).ToArray();
			select.DirBtn = new[] { Host.Sprite("btn_right", "arrow", 600, 100, -1, 80, 80), Host.Sprite("btn_left", "arrow", 40, 100, -1, 80, 80) };
			select.DirBtn[1].gameObject.SetActive(false);
			select.Stage[1].SetActive(false);
			select.Stage[2].SetActive(false);
			Host.Make("btn_home", 320, 900, -1, 100, 80);
		});
		// Lets the scene's start-up code run before the test looks at the buttons.
		Host.Run(0.1f);
		return select;
	}

	[Fact]
	public void StageSelectOpensEachClearedStageAndTheNextAndGreysTheRest()
	{
		// With stages 1 to 3 cleared, stage 3 shows the cleared sprite and stage 4 is open but
		// plain. Stage 5 stays greyed, the right arrow does not leave the first page, and tapping
		// stage 5 loads nothing.
		StageSelect select = StageSelectScene(3);
		Assert.True(Open(select.StageSprite[0]));
		Assert.Equal("stage_btn_02", select.StageSprite[2].GetCurrentSpriteDef().name);
		Assert.True(Open(select.StageSprite[3]));
		Assert.Equal("stage_btn_01", select.StageSprite[3].GetCurrentSpriteDef().name);
		Assert.False(Open(select.StageSprite[4]));
		Host.Tap("btn_right");
		Assert.True(select.Stage[0].activeSelf);
		Host.Tap("stage5");
		Assert.Equal("StageSelect", Application.loadedLevelName);
		Host.Tap("btn_home");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void StageSelectPagesOnceStages10And21AreCleared()
	{
		// With 11 cleared, the second page opens but its right arrow's collider is off. With 21
		// cleared, the third page opens and that arrow is deactivated.
		StageSelect select = StageSelectScene(11);
		Host.Tap("btn_right");
		Assert.True(select.Stage[1].activeSelf);
		Assert.False(select.Stage[0].activeSelf);
		Assert.False(select.DirBtn[0].collider.enabled);

		select = StageSelectScene(21);
		Host.Tap("btn_right");
		Host.Tap("btn_right");
		Assert.True(select.Stage[2].activeSelf);
		Assert.False(select.DirBtn[0].gameObject.activeSelf);
		Host.Tap("btn_left");
		Assert.True(select.Stage[1].activeSelf);
		Host.Tap("stage12");
		Assert.Equal("st12", Application.loadedLevelName);
	}

	[Fact]
	public void CollectionShowsTheMedalsItsDetailAndPages()
	{
		Scene.Reset();
		// Four clears, so exactly those four medals show among the 30, ten per page; the next
		// assertion expects the first three of the six detail medals to show.
		foreach (int k in new[] { 3, 5, 10, 15 }) PlayerPrefs.SetInt("StageNo" + k, k);
		Collection c = null;
		Host.Build("Collection", () =>
		{
			TitleScene.Camera();
			c = Host.Make("Collection", 0, 0).Add<Collection>();
			c.SelectObj = Enumerable.Range(1, 3).Select(p => Host.Make("Page" + p, 320, 480, 0)).ToArray();
			c.DirBtnObj = new[] { Host.Make("btn_left", 40, 100, -1, 80, 80).Button(c.gameObject, "LeftMove"), Host.Make("btn_right", 600, 100, -1, 80, 80).Button(c.gameObject, "RightMove") };
			Host.Make("btn_home", 60, 900, -1, 80, 80).Button(c.gameObject, "HomeMove");
			// Every medal starts hidden, so any renderer that is on was turned on by Collection.
			c.ClearMedalObj = Enumerable.Range(1, 30).Select(k => Host.Sprite("ClearMedal" + k, "medal1", 0, 0, -1, 40, 40, c.SelectObj[(k - 1) / 10]).gameObject).ToArray();
			foreach (GameObject medal in c.ClearMedalObj) medal.renderer.enabled = false;
			c.TanteiMedalObj = Enumerable.Range(1, 6).Select(k => Host.Make("TenteiMedal" + k, -250 + 100 * k, 700, -1, 80, 80)).ToArray();
			foreach (GameObject medal in c.TanteiMedalObj) medal.SetActive(false);
			c.MedalUpObj = Host.Make("MedalUp", 320, 480, -10);
			c.MedalUpFontSprite = Host.Sprite("MedalUpFont", "", 0, 0, -1, 0, 0, c.MedalUpObj);
			c.GetMedalUpSprite = Host.Sprite("GetMedalUp", "", 0, 0, -1, 0, 0, c.MedalUpObj);
			c.JinanUpSprite = Host.Sprite("JinanUp", "", 0, 0, -1, 0, 0, c.MedalUpObj);
			c.MedalUpTitleSprite = Host.Sprite("MedalUpTitle", "", 0, 0, -1, 0, 0, c.MedalUpObj);
			c.JinanSerifuSprite = Host.Sprite("JinanSerifu", "", 0, 0, -1, 0, 0, c.MedalUpObj);
			Host.Make("MedalUpClose", 250, 350, -2, 80, 80, c.MedalUpObj).Button(c.gameObject, "UpClose");
			c.MedalUpObj.SetActive(false);
			c.SelectObj[1].SetActive(false);
			c.SelectObj[2].SetActive(false);
			c.DirBtnObj[0].SetActive(false);
		});
		Host.Run(0.1f);
		Assert.Equal(new[] { 3, 5, 10, 15 }, Enumerable.Range(1, 30).Where(k => c.ClearMedalObj[k - 1].renderer.enabled));
		Assert.Equal(new[] { true, true, true, false, false, false }, c.TanteiMedalObj.Select(m => m.activeSelf));

		Host.Tap("TenteiMedal3");
		Assert.True(c.MedalUpObj.activeSelf);
		// The detail view for medal 3 swaps all five sprites to the names ending in _3.
		Assert.Equal(new[] { "medal2_font_3", "medal2_3", "medal2_jinan_3", "medal2_title_3", "medal2_serifu_3" },
			new[] { c.MedalUpFontSprite, c.GetMedalUpSprite, c.JinanUpSprite, c.MedalUpTitleSprite, c.JinanSerifuSprite }.Select(s => s.GetCurrentSpriteDef().name));
		Host.Tap("MedalUpClose");
		Assert.False(c.MedalUpObj.activeSelf);

		Host.Tap("btn_right");
		Assert.Equal(new[] { false, true, false }, c.SelectObj.Select(p => p.activeSelf));
		Host.Tap("btn_right");
		Assert.Equal(new[] { false, false, true }, c.SelectObj.Select(p => p.activeSelf));
		// On the last page only the left arrow is active. Back on the first page only the right
		// one is.
		Assert.Equal(new[] { true, false }, c.DirBtnObj.Select(b => b.activeSelf));
		Host.Tap("btn_left");
		Host.Tap("btn_left");
		Assert.Equal(new[] { true, false, false }, c.SelectObj.Select(p => p.activeSelf));
		Assert.Equal(new[] { false, true }, c.DirBtnObj.Select(b => b.activeSelf));
		Host.Tap("btn_home");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void SharedButtonsTweetShareReviewReportAndGoHome()
	{
		GameObject popUp = null;
		Stage s = Scene.BuildStage(7, new string[0], st =>
		{
			st.Script<ManagerSt7>();
			// Saved inside the room callback, so the ad setting is already in place when the stage
			// starts; MoreApp is gone once the build has run.
			PlayerPrefs.SetString("adEnable", "adoff");
			Host.Make("MoreApp", 450, 900, -50, 80, 80);
			Host.Make("btn_line", 550, 900, -50, 80, 80);
			Host.Make("btn_asobi", 550, 800, -50, 80, 80);
			popUp = Host.Make("ReviewPopUp", 320, 480, -180);
			foreach (string b in new[] { "PopUpReview", "Review", "Report", "Close" })
				Host.Make(b, -240 + 160 * Array.IndexOf(new[] { "PopUpReview", "Review", "Report", "Close" }, b), -100, -1, 150, 80, popUp).tag = "review";
			st.UM.ReviewPopUpObj = popUp;
			PlayerPrefs.SetString("reviewurl", "http://store.example/app");
		});
		Assert.Null(GameObject.Find("MoreApp"));

		Host.Tap("btn_twitter");
		Host.Tap("tweet_btn");
		// Between them, the two taps post com=7 and then com=0, and open the room-7 tweet and then
		// the general one, in that order.
		Assert.Equal(new[] { "com=7", "com=0" }, Scene.Posted("str_a.php"));
		Assert.Equal("https://twitter.com/intent/tweet?&text=" + WWW.EscapeURL("Escaped from room 7 of the temple! #escape"), Host.OpenedUrls[0]);
		Assert.Equal("https://twitter.com/intent/tweet?&text=" + WWW.EscapeURL("Playing the temple escape game! #escape"), Host.OpenedUrls[1]);
		Host.Tap("tweet_close_btn");
		// The tweet pop-up leaves in a timed step: it is still found 0.2 s after closing and gone
		// by 0.3 s.
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("TweetpopUp"));
		Host.Run(0.1f);
		Assert.Null(GameObject.Find("TweetpopUp"));

		// The first LINE tap happens before lineurl is saved, so its link differs from the second;
		// Skip(2) passes over the two tweet URLs.
		Host.Tap("btn_line");
		PlayerPrefs.SetString("lineurl", "http://store.example/line");
		Host.Tap("btn_line");
		Host.Tap("btn_asobi");
		Assert.Equal(new[] { "http://line.me/R/msg/text/?" + WWW.EscapeURL("『脱出ゲーム\u3000  MAZE TEMPLE』→http://bit.ly/TGGN7a"),
			"http://line.me/R/msg/text/?" + WWW.EscapeURL("『脱出ゲーム\u3000  MAZE TEMPLE』→http://store.example/line"), "http://bit.ly/1k6V9r7" }, Host.OpenedUrls.Skip(2));

		Host.Tap("Report");
		Assert.Equal("mailto:support@mazetemple.example?subject=" + WWW.EscapeURL("遺跡：不具合報告").Replace("+", "%20") + "ver106", Host.OpenedUrls.Last());
		Host.Tap("Review");
		Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
		Assert.True(popUp.activeSelf);
		Host.Tap("PopUpReview");
		Assert.True(popUp.activeSelf);
		// URLs 0 to 5 are the two tweets, the three share links and the report mail, so Skip(6)
		// leaves the two review openings.
		Assert.Equal(new[] { "http://store.example/app", "http://store.example/app" }, Host.OpenedUrls.Skip(6));
		Host.Tap("Close");
		Assert.False(popUp.activeSelf);

		s.AM.AdShowBanner();
		Host.Tap("btn_home");
		Assert.Equal("Title", Application.loadedLevelName);
		// After the home button, nothing is left in the Showing list, including the banner shown
		// just before it.
		Assert.Empty(s.AM.Showing);
	}

	[Fact]
	public void TheFirstPopUpReviewHidesThePopUp()
	{
		GameObject popUp = null;
		Stage s = Scene.BuildStage(7, new string[0], st =>
		{
			st.Script<ManagerSt7>();
			popUp = Host.Make("ReviewPopUp", 320, 480, -180);
			Host.Make("PopUpReview", 0, -300, -1, 150, 80, popUp).tag = "review";
			st.UM.ReviewPopUpObj = popUp;
		});
		// This PopUpReview tap comes before any Review tap and with no reviewurl saved. Unlike the
		// tap in the shared-buttons test, it hides the pop-up and opens the built-in link.
		Host.Tap("PopUpReview");
		Assert.False(popUp.activeSelf);
		Assert.Equal(new[] { "http://bit.ly/1wecbay" }, Host.OpenedUrls);
	}

	/// <summary>
	/// Single throws unless exactly one WebViewObject exists, so each call also checks that the
	/// hint page was never built twice.
	/// </summary>
	static WebViewObject Page() { return Host.All<WebViewObject>().Single(); }

	[Fact]
	public void TheHintPageShowsAtOnceWithAdsOff()
	{
		Stage s = Scene.BuildStage(7, new string[0], st =>
		{
			st.Script<ManagerSt7>();
			PlayerPrefs.SetInt("myHash", 222222222);
			PlayerPrefs.SetInt("os", 1);
		});
		// The page URL and the hint_update.php post are made at stage start from the saved myHash
		// and os, before any tap.
		Assert.Equal("http://games.example/mazetemple/hint_android.php?os=1&aid=YOUR_APP_ID&stage=7&review=ReviewOK", Page().Url);
		Assert.Equal(new[] { "myHash=222222222&os=1" }, Scene.Posted("hint_update.php"));

		Host.Tap("btn_hint");
		Assert.True(Page().Visible);
		Host.Tap("HintCloseBtn");
		Assert.False(Page().Visible);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FromStage21TheReviewPromptComesFirstAndAReviewRebuildsThePageOnce()
	{
		Stage s = Scene.BuildStage(21, new string[0], st =>
		{
			st.Script<ManagerSt21>();
			PlayerPrefs.SetString("adEnable", "adon");
			PlayerPrefs.SetString("hintreview", "On");
			PlayerPrefs.SetString("reviewurl", "http://store.example/app");
		});
		// From stage 21, with hintreview On and no answer saved, the page is built with an empty
		// review value.
		Assert.EndsWith("stage=21&review=", Page().Url);
		GameObject prompt = GameObject.Find("hint_review_pop");

		Host.Tap("btn_hint");
		Assert.False(Page().Visible);
		// The hint button does not show the page here; instead it brings the review prompt to the
		// screen centre at z -140.
		Assert.Equal(new Vector3(320, 480, -140), prompt.transform.position);
		Host.Tap("btn_hrp_close");
		Assert.NotEqual(320, prompt.transform.position.x);
		Assert.Contains("BigBanner", s.AM.Showing);

		Host.Tap("btn_hint");
		Host.Tap("pop1_btn_2");
		Host.Tap("pop2_btn_1");
		// Answering the second button and then the first saves ReviewOK, opens the saved review
		// URL and sends the prompt away.
		Assert.Equal("ReviewOK", PlayerPrefs.GetString("AnswerReview"));
		Assert.Equal("http://store.example/app", Host.OpenedUrls.Last());
		Assert.NotEqual(320, prompt.transform.position.x);

		// A pause and resume rebuilds the page with the answer and posts hint_update.php a second
		// time. A further resume posts nothing more, so the rebuild happens once.
		Host.Pause(true);
		Host.Pause(false);
		Host.Frame();
		Assert.EndsWith("stage=21&review=ReviewOK", Page().Url);
		Assert.Equal(2, Scene.Posted("hint_update.php").Length);
		Host.Pause(false);
		Host.Frame();
		Assert.Equal(2, Scene.Posted("hint_update.php").Length);

		Host.Tap("btn_hint");
		Assert.True(Page().Visible);
	}

	[Fact]
	public void TheMenuHelpPagesAndRecommendedApps()
	{
		Stage s = Scene.BuildStage(21, new string[0], st =>
		{
			st.Script<ManagerSt21>();
			Host.Make("App2", 0, -150, -1, 100, 100, GameObject.Find("Menu"));
			GameObject popUp = Host.Make("App2PopUp", 320, 480, -115);
			Host.Make("App2PopUpYes", -100, 0, -1, 150, 80, popUp);
			Host.Make("App2PopUpNo", 100, 0, -1, 150, 80, popUp);
		});
		GameObject left = GameObject.Find("BtnLeft");
		tk2dSprite page = null;

		Host.Tap("BtnMenu");
		GameObject menu = GameObject.Find("Menu");
		// While the menu is open the walking arrow's collider is off and BigBanner is showing;
		// closing the menu undoes both.
		Assert.False(left.collider.enabled);
		Assert.Contains("BigBanner", s.AM.Showing);

		Host.Tap("btn_help");
		Assert.False(menu.activeSelf);
		page = GameObject.Find("Tutorial").GetComponent<tk2dSprite>();
		// Three pages that wrap: right goes 01, 02, 03, 01, and left from 01 wraps back to 03.
		string[] pages = new[] { "TutorialRight", "TutorialRight", "TutorialRight", "TutorialLeft" }.Select(b => { Host.Tap(b); return page.GetCurrentSpriteDef().name; }).ToArray();
		Assert.Equal(new[] { "tutrial_02", "tutrial_03", "tutrial_01", "tutrial_03" }, pages);
		Host.Tap("TutorialCloseBtn");
		Assert.True(menu.activeSelf);
		// GameObject.Find also returns null for inactive objects, so this and the App2PopUp check
		// accept a hidden object as well as a destroyed one.
		Assert.Null(GameObject.Find("Help"));

		Host.Tap("App2");
		Host.Tap("App2PopUpNo");
		Assert.Null(GameObject.Find("App2PopUp"));
		Host.Tap("App2");
		Host.Tap("App2PopUpYes");
		Assert.Equal(new[] { "http://apps.example/app2" }, Host.OpenedUrls);

		Host.Tap("btn_close");
		Assert.False(menu.activeSelf);
		Assert.True(left.collider.enabled);
		Assert.DoesNotContain("BigBanner", s.AM.Showing);
	}

	[Fact]
	public void SingleWallStagesHideTheSideWallsAndArrows()
	{
		// Stage 1 has one wall: the side-wall object is gone and the left arrow's UISprite is off.
		Scene.BuildStage(1, new string[0], st => st.Script<ManagerSt1>());
		Assert.Null(GameObject.Find("BgCenterLeftWallOff"));
		Assert.False(GameObject.Find("BtnLeft").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void ToolbarsSitAboveTheBannersByTheirSavedOffsets()
	{
		// The same scene and saved offsets are run through both toolbar scripts, and the footer
		// banner ends at the bottom edge for each.
		foreach (Type manager in new[] { typeof(ToolBarManager), typeof(UiToolBarManager) })
		{
			Scene.Reset();
			PlayerPrefs.SetInt("toolpos", 7);
			PlayerPrefs.SetInt("cursorpos", 3);
			PlayerPrefs.SetFloat("WebDpiRatio", 2f);
			UIAnchor[] anchors = null;
			Host.Build("StageSelect", () =>
			{
				TitleScene.Camera();
				foreach (string bar in new[] { "BottomToolbar", "BottomCursorbar", "TopToolbar" }) Host.Make(bar, 100, 100, 0);
				Host.Sprite("FooterBannerBase", "banner", 0, 0, 5, 640, 100);
				Host.Sprite("HeaderBannerBase", "banner", 0, 0, 5, 640, 80);
				anchors = new[] { "BottomToolbarAnchor", "BottomCursorbarAnchor" }.Select(a => Host.Make(a, 0, 0).Add<UIAnchor>()).ToArray();
				Host.Make("ToolBar", 0, 0).AddComponent(manager);
			});
			Assert.Equal(new Vector3(320, 0, 5), GameObject.Find("FooterBannerBase").transform.position);
			if (manager == typeof(ToolBarManager))
			{
				Assert.Equal(new Vector3(320, 960, 0), GameObject.Find("HeaderBannerBase").transform.position);
				Assert.Equal(new Vector3(100, 207, 0), GameObject.Find("BottomToolbar").transform.position);
				Assert.Equal(new Vector3(320, 800, 0), GameObject.Find("TopToolbar").transform.position);
			}
			else
			{
				// The expected offsets equal the footer's 100 height plus toolpos 7 and cursorpos
				// 3.
				Assert.Equal(new[] { 107f, 103f }, anchors.Select(a => a.pixelOffset.y));
				Assert.Equal(new Vector3(320, 960, 0), GameObject.Find("TopToolbar").transform.position);
			}
		}
	}

	[Fact]
	public void TheSmallScripts()
	{
		Scene.Reset();
		PlayerPrefs.SetInt("MyScore", 12);
		GameObject go = null;
		Host.Build("Result", () =>
		{
			TitleScene.Camera();
			go = Host.Make("Buttons", 0, 0);
			go.Add<DestroyMyself>();
			Host.Make("btn_tweet", 100, 100, -1, 80, 80).Button(null, "SendTwitterBtn").Add<TwitterBtn>();
			Host.Make("btn_shot", 200, 100, -1, 80, 80).Button(null, "ScreenShot").Add<Test>();
			Host.Make("btn_start", 320, 300, -1, 240, 100).Button(null, "StartGame").Add<StartBtn>();
		});
		Host.Run(0.1f);
		// DestroyMyself removes only its own component, between 0.1 s and 0.25 s; the object
		// stays.
		Assert.NotNull(go.GetComponent<DestroyMyself>());
		Host.Run(0.15f);
		Assert.Null(go.GetComponent<DestroyMyself>());
		Assert.NotNull(GameObject.Find("Buttons"));

		Host.Tap("btn_tweet");
		Host.Frame();
		// The saved MyScore of 12 goes into both the post and the tweet text.
		Assert.Equal(new[] { "com=0&point=12" }, Scene.Posted("str_a.php"));
		Assert.Equal(new[] { "https://twitter.com/intent/tweet?&text=" + WWW.EscapeURL("Playing the temple escape game! Best: room 12. #escape") }, Host.OpenedUrls);

		string shot = Path.Combine(Application.dataPath, "screenshotz.png");
		// The old screenshot is deleted first, so the check proves this tap wrote the file.
		if (File.Exists(shot)) File.Delete(shot);
		Host.Tap("btn_shot");
		Assert.True(File.Exists(shot));

		Host.Tap("btn_start");
		// StartBtn changes level after a delay: still Result at 0.9 s, 1st by 1.05 s.
		Host.Run(0.9f);
		Assert.Equal("Result", Application.loadedLevelName);
		Host.Run(0.15f);
		Assert.Equal("1st", Application.loadedLevelName);
	}

	[Fact]
	public void StageManagerKeepsItsFlagsAcrossLevelsUntilStageMove()
	{
		Stage s = Scene.BuildStage(3, new string[0], st => st.Script<ManagerSt4>());
		StageManager manager = s.StageManager.GetComponent<StageManager>();
		// The stage number 3 comes from the scene name st3, not from the ManagerSt4 script added
		// to the room.
		Assert.Equal(3, manager.StageNo);
		s.StageManager.SendMessage("TitleSet");
		s.StageManager.SendMessage("StageSelectSet");
		// Loading another level keeps the StageManager object and its two flags. StageMove removes
		// its script after a frame.
		Application.LoadLevel("StageSelect");
		Host.Frame();
		Assert.True(manager.TitleSetFlg && manager.SelectStageSetFlg);
		Assert.NotNull(GameObject.Find("StageManager"));
		s.StageManager.SendMessage("StageMove", "Title");
		Host.Frame();
		Assert.Null(s.StageManager.GetComponent<StageManager>());
	}
}
