/*
 * Tests the title scene through a simulated host. Each test clears shared state with Scene.Reset,
 * builds the scene with Title and advances simulated time with Host.Run. It then checks
 * PlayerPrefs, posted requests, the loaded level and object state. Tests that pass testMode true
 * expect no boot work: no stored settings, hash, settings request or review alert.
 */
using System;
using Random = UnityEngine.Random;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title scene as the start builds it.</summary>
public class TitleTests
{
	static void Title(bool testMode = false)
	{
		// Registering the builder lets Application.LoadLevel("Title") rebuild the scene later,
		// while Host.Build builds it now and sets TestMode once the manager exists.
		Host.SceneBuilder = level => { if (level == "Title") TitleScene.Build(); };
		Host.Build("Title", () =>
		{
			TitleScene.Build();
			GameObject.Find("TitleManager").GetComponent<TitleManager>().TestMode = testMode;
		});
	}

	static AdViewObject AdView() { return GameObject.Find("AdView").GetComponent<AdViewObject>(); }

	[Fact]
	public void BootStoresTheSettingsAndIdsPostsTheLogAndShowsThePromotedAppWhenNotInstalled()
	{
		Scene.Reset();
		// Raising actadRate from 3 to 10 shows that the stored rate came from the served settings
		// text.
		GameServer.Settings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "setting.xml"))
			.Replace("<actadRate>3</actadRate>", "<actadRate>10</actadRate>");
		Title();
		Host.Run(0.2f);
		Assert.Equal("adon", PlayerPrefs.GetString("adEnable"));
		Assert.Equal(10, PlayerPrefs.GetInt("actadRate"));
		Assert.Equal("On", PlayerPrefs.GetString("hintreview"));
		Assert.Equal("http://store.example/app/templeescape", PlayerPrefs.GetString("reviewurl"));
		Assert.Equal(0, PlayerPrefs.GetInt("MyScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("os"));
		int hash = PlayerPrefs.GetInt("myHash");
		// Random.Range(int, int) excludes its maximum, so a draw over 111111111 to 999999999 tops
		// out at 999999998.
		Assert.InRange(hash, 111111111, 999999998);
		Assert.Equal(new[] { "myHash=" + hash + "&MyScore=0&os=1" }, Scene.Posted("clear_update.php"));

		// Runs so far total 2.2 s without the ad and 2.4 s with it, so the promoted app appears
		// between those times.
		Host.Run(2f);
		Assert.False(AdView().Showing);
		Host.Run(0.2f);
		Assert.True(AdView().Showing);

		// With the promoted package installed, a reload shows no ad, keeps the stored hash and
		// posts clear_update.php a second time.
		InstallCheckPlugin.Installed.Add(PlayerPrefs.GetString("actadPackage"));
		Application.LoadLevel("Title");
		Host.Run(3f);
		Assert.False(AdView().Showing);
		Assert.Equal(hash, PlayerPrefs.GetInt("myHash"));
		Assert.Equal(2, Scene.Posted("clear_update.php").Length);
	}

	/// <summary>
	/// Replays the draws the test expects the boot to make: a hash draw first, then a 0 to 99 roll.
	/// </summary>
	static int ReviewRoll(int seed)
	{
		Random.seed = seed;
		Random.Range(111111111, 999999999);
		return Random.Range(0, 100);
	}

	[Fact]
	public void TheReviewAlertShowsOnATenPercentRoll()
	{
		// First throws if seeds 0 to 999 hold no roll under 10, or none at 10 or more.
		int under = Enumerable.Range(0, 1000).First(x => ReviewRoll(x) < 10), over = Enumerable.Range(0, 1000).First(x => ReviewRoll(x) >= 10);
		foreach (int seed in new[] { under, over })
		{
			Scene.Reset();
			Random.seed = seed;
			Title();
			Host.Run(0.1f);
			Assert.Equal(seed == under ? 1 : 0, NativeAlertObject.Shown.Count);
		}
	}

	[Fact]
	public void TestModeSkipsTheBoot()
	{
		Scene.Reset();
		Title(true);
		Host.Run(3f);
		Assert.False(PlayerPrefs.HasKey("adEnable"));
		Assert.False(PlayerPrefs.HasKey("myHash"));
		Assert.Empty(Scene.Posted("setting.xml"));
		Assert.Empty(NativeAlertObject.Shown);
	}

	[Fact]
	public void AReturningPlayerStartsStraightAwayAndAFirstStartGoesThroughTheQuestionnaire()
	{
		Scene.Reset();
		// With "Fin" stored, the level is still Title 1 s after the tap and is st1 by 2.5 s.
		// Without it, the start tap waits on the Enquete tap, which stores "Fin" and loads st1.
		PlayerPrefs.SetString("StartEnquete", "Fin");
		Title(true);
		Host.Run(0.5f);
		Host.Tap("btn_start");
		Host.Run(1f);
		Assert.Equal("Title", Application.loadedLevelName);
		Host.Run(1.5f);
		Assert.Equal("st1", Application.loadedLevelName);

		Scene.Reset();
		Title(true);
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("Enquete"));
		Host.Tap("btn_start");
		Host.Run(2.5f);
		Assert.Equal("Title", Application.loadedLevelName);
		Host.Tap("Enquete");
		Assert.Equal("Fin", PlayerPrefs.GetString("StartEnquete"));
		Assert.Equal("st1", Application.loadedLevelName);
	}

	[Fact]
	public void AfterStage25TheLitBranchBurnsTheVine()
	{
		Scene.Reset();
		// Vine ignores taps until the branch is lit. Lighting it at the left torch swaps its
		// sprite, clears the box highlight and disables the right torch.
		PlayerPrefs.SetInt("StageNo25", 25);
		Title(true);
		Host.Run(0.1f);
		tk2dSprite item = GameObject.Find("Item").GetComponent<tk2dSprite>(), box = GameObject.Find("ItemBox").GetComponent<tk2dSprite>();
		Assert.False(GameObject.Find("btn_asobi"));

		Host.Tap("Vine");
		Assert.Null(GameObject.Find("VineFire"));
		Host.Tap("Item");
		Assert.Equal("item_box_on", box.GetCurrentSpriteDef().name);
		Host.Tap("TorchLeft");
		Assert.Equal("item_brunch_title_02", item.GetCurrentSpriteDef().name);
		Assert.Equal("item_box_off", box.GetCurrentSpriteDef().name);
		Assert.False(GameObject.Find("TorchRight").collider.enabled);

		Host.Tap("Item");
		// The lit branch on the vine hides the item and spawns fire. By 2.5 s the vine has faded
		// out and the fire is gone.
		Host.Tap("Vine");
		Assert.False(item.renderer.enabled);
		Assert.NotNull(GameObject.Find("VineFire"));
		Host.Run(2.5f);
		Assert.True(GameObject.Find("Vine").GetComponent<tk2dSprite>().color.a <= 0);
		Assert.Null(GameObject.Find("VineFire"));
	}

	[Fact]
	public void TheIdleTweensTurnBobAndScaleOverAndOver()
	{
		Scene.Reset();
		Title(true);
		Transform turn = GameObject.Find("Man1").transform, bob = GameObject.Find("Man2").transform, scale = GameObject.Find("Man3").transform;
		// The turn and scale tweens swap ends every 0.5 s. The bob is at 410 after 0.8 s and back
		// at 400 after 1.6 s.
		Host.Run(0.5f);
		Assert.Equal(1f, turn.eulerAngles.z, 3);
		Assert.Equal(0.8f, scale.localScale.x, 3);
		Host.Run(0.3f);
		Assert.Equal(410f, bob.position.y, 0);
		Host.Run(0.2f);
		Assert.Equal(-1f, turn.eulerAngles.z, 3);
		Assert.Equal(1f, scale.localScale.x, 3);
		Host.Run(0.5f);
		Assert.Equal(1f, turn.eulerAngles.z, 3);
		Assert.Equal(0.8f, scale.localScale.x, 3);
		Host.Run(0.1f);
		Assert.Equal(400f, bob.position.y, 0);
	}
}
