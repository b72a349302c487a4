using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What every stage shares: walking, items, zooming, the menu, the hint and the clear.</summary>
public class StageTests
{
	static string Box(int n) { return GameObject.Find("UseItemBox" + n).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name; }

	static Stage Stage1()
	{
		return Scene.BuildStage(1, new[] { "item_knife", "item_branch_01", "item_vine", "item_branch_02" }, s =>
		{
			var m = s.Script<ManagerSt1>();
			s.Wall("Item1", -200, 200);
			s.Wall("Item2", 200, 200);
			m.VineKnifeSprite = s.Wall("BgVineKnife", -200, -100, 100, 100).GetComponent<tk2dSprite>();
			m.KnifeEffectSprite = Scene.Sprite("KnifeEffect", "effect", -200, -100, -4, 0, 0, s.Bg1);
			s.Wall("Branch1", 200, -100);
			m.BtnSprite = s.Wall("Btn", 0, -300).GetComponent<tk2dSprite>();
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
		Assert.Equal(320, GameObject.Find("item_knife").transform.position.x);
		Assert.True(GameObject.Find("ItemUpScreenCloseBtn").activeSelf);

		Host.Tap("BgVineKnife");
		Host.Run(1f);
		Assert.Equal(new[] { "item_knife" }, s.Held());
		Host.Run(1f);
		Assert.Equal(new[] { "item_knife", "item_vine" }, s.Held());

		s.Use("item_knife");
		Assert.Equal("item_box_off", Box(1));
		Host.Tap("Item2");
		s.Use("item_vine");
		Host.Tap("Branch1");
		Assert.Equal(new[] { "item_knife", "item_branch_02" }, s.Held());
		Assert.Equal("item_box_off", Box(2));

		Assert.False(s.OpenDoor());
		s.Use("item_branch_02");
		Host.Tap("Btn");
		Assert.True(s.OpenDoor());
		Assert.Equal(new string[0], Host.Errors.Distinct());
	}

	[Fact]
	public void ArrowsWalkBetweenTheWallsAndHideAtEachEnd()
	{
		Stage s = Scene.BuildStage(21, new string[0], st => st.Script<ManagerSt21>());
		Vector3 centre = s.Bg1.transform.position, left = s.Bg2.transform.position, right = s.Bg3.transform.position;
		GameObject leftArrow = GameObject.Find("BtnLeft"), rightArrow = GameObject.Find("BtnRight");

		s.BM.SendMessage("RightMove");
		Assert.Equal(centre, s.Bg3.transform.position);
		Assert.Equal(right, s.Bg1.transform.position);
		Assert.False(rightArrow.activeSelf);
		Assert.True(leftArrow.activeSelf);

		s.BM.SendMessage("LeftMove");
		Assert.Equal(centre, s.Bg1.transform.position);
		Assert.True(rightArrow.activeSelf);

		s.BM.SendMessage("LeftMove");
		Assert.Equal(centre, s.Bg2.transform.position);
		Assert.Equal(left, s.Bg1.transform.position);
		Assert.False(leftArrow.activeSelf);
		Assert.True(rightArrow.activeSelf);
	}
}
