// Stand-in for the ad service, which is not rebuilt: AdManager (on the object "Ad") records which placements
// show; Rectangle turns its placement on and off; AdViewObject (on the title's "AdView" object) shows the
// promoted-app ad when sent AdViewDisp.
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public readonly HashSet<string> Showing = new HashSet<string>();

	public void AdShowBanner() { Showing.Add("Banner"); }
	public void AdHideBanner() { Showing.Remove("Banner"); }
	public void AdShowBanner2() { Showing.Add("Banner2"); }
	public void AdHideBanner2() { Showing.Remove("Banner2"); }
	public void AdShowBanner3() { Showing.Add("Banner3"); }
	public void AdHideBanner3() { Showing.Remove("Banner3"); }
	public void AdShowIcon() { Showing.Add("Icon"); }
	public void AdHideIcon() { Showing.Remove("Icon"); }
	public void AdShowBigBanner() { Showing.Add("BigBanner"); }
	public void AdHideBigBanner() { Showing.Remove("BigBanner"); }

	/// <summary>A scene change hides every placement.</summary>
	public void SceanMove() { Showing.Clear(); }
}

public class Rectangle : MonoBehaviour
{
	public bool Showing;
	public void CollOn() { Showing = true; }
	public void CollOff() { Showing = false; }
}

public class AdViewObject : MonoBehaviour
{
	public bool Showing;
	void AdViewDisp() { Showing = true; }
}
