// Stand-in for the web-view plug-in's WebViewObject. A browser is not rebuilt: it records the address it
// loads, its margins and whether it shows.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url;
	public int[] Margins;
	public bool Visible;
	Action<string> callback;

	public void Init(Action<string> cb = null) { callback = cb; }
	public void LoadURLWithData(string url) { Url = url; }
	public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }
	public void SetVisibility(bool visibility) { Visible = visibility; }
}
