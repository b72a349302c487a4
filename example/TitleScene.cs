using UnityEngine;

/// <summary>
/// The title scene as the engine would load it: the objects that the title's scripts look up, with their
/// components and public fields, on the 640 x 960 screen (the camera at its centre; nearer is lower z).
/// </summary>
public static class TitleScene
{
	/// <summary>The camera every scene has: the main camera at the screen's centre, with NGUI's UICamera.</summary>
	public static GameObject Camera()
	{
		GameObject cam = Host.Make("Camera", 320, 480, -500);
		cam.tag = "MainCamera";
		cam.AddComponent<UnityEngine.Camera>();
		cam.AddComponent<UICamera>();
		return cam;
	}

	public static void Build()
	{
		Camera();
		Host.Make("Ad", 0, 0).AddComponent<AdManager>();

		TitleManager tm = Host.Make("TitleManager", 0, 0).AddComponent<TitleManager>();
		tm.LoadXml = Host.Make("LoadXml", 0, 0);
		tm.LoadXml.AddComponent<LoadXml>();
		tm.AdView = Host.Make("AdView", 320, 480, -320);
		tm.AdView.AddComponent<AdViewObject>();
		tm.AdWindowBg = Host.Make("AdWindowBg", 2000, 0, -300);
		tm.ItemBoxSprite = Host.Sprite("ItemBox", "item_box_off", 560, 80, -40, 100, 100);
		tm.ItemSprite = Host.Sprite("Item", "item_brunch_title_01", 560, 80, -41, 100, 100);
		tm.ItemSprite.gameObject.SetActive(false);
		tm.BtnAsobiObj = Host.Make("btn_asobi", 80, 80, -40, 100, 100);
		tm.BlueLightObj = Host.Make("BlueLight", 320, 480, 5);
		tm.BlueMoonObj = Host.Make("BlueMoon", 320, 800, 5);
		tm.BlueLightObj.SetActive(false);
		tm.BlueMoonObj.SetActive(false);
		tm.VineSprite = new[] { Host.Sprite("Vine", "vine_01", 320, 620, -5, 240, 120), Host.Sprite("Vine2", "vine_02", 320, 620, -4) };
		tm.VineFireObj = Host.Make("VineFire", 320, 620, -6);
		tm.VineFireObj.SetActive(false);
		tm.TorchObj = new[] { Host.Make("TorchLeft", 100, 620, -5, 80, 160), Host.Make("TorchRight", 540, 620, -5, 80, 160) };

		Host.Make("UiManager", 0, 0).AddComponent<UiManager>();
		TitleEfect effect = Host.Make("TitleEfect", 0, 0).AddComponent<TitleEfect>();
		effect.ManSprite = new[] { Host.Sprite("Man1", "man_01", 160, 400, 0), Host.Sprite("Man2", "man_02", 320, 400, 0), Host.Sprite("Man3", "man_03", 480, 400, 0) };
		effect.EffectFlg = new bool[3];

		Host.Make("btn_start", 320, 300, -40, 240, 100);
		tk2dSprite fade = Host.Sprite("FadeOutBg", "fade", 320, 480, -300, 640, 960);
		fade.collider.enabled = false;
		fade.color = new Color(0, 0, 0, 0);
		Host.Sprite("Enquete", "enquete", 320, 480, -310, 640, 960).gameObject.AddComponent<Enquete>();
	}
}
