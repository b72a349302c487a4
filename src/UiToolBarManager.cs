/*
 * Places the footer banner at the bottom-center and the top toolbar at the top-center of the main
 * camera's view, once in Awake. It then sets the pixel offsets of the two bottom UIAnchors so the
 * toolbar and cursor bar clear the footer. The saved toolpos and cursorpos values add extra
 * height.
 */
using UnityEngine;

public class UiToolBarManager : MonoBehaviour {
	
	GameObject FooterBannerBase;
	GameObject	BottomToolbar;
	GameObject	BottomCursorbar;
	GameObject TopToolBar;
	UIAnchor BottomToolBarAnchor;
	UIAnchor BottomCursorBarAnchor;
	void Awake () {
		
	float preToolPos = PlayerPrefs.GetInt( "toolpos", 0);	
	float preCursorPos = PlayerPrefs.GetInt( "cursorpos", 0);	
		
	BottomToolbar=GameObject.Find("BottomToolbar");
	BottomCursorbar=GameObject.Find("BottomCursorbar");
	TopToolBar=GameObject.Find("TopToolbar");
	FooterBannerBase=GameObject.Find("FooterBannerBase");
	BottomToolBarAnchor=GameObject.Find("BottomToolbarAnchor").GetComponent<UIAnchor>();
	BottomCursorBarAnchor=GameObject.Find("BottomCursorbarAnchor").GetComponent<UIAnchor>();
	
	Vector3 FooterWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, 0,0));
	FooterBannerBase.transform.position= new Vector3(FooterWorldPos.x, FooterWorldPos.y,FooterBannerBase.transform.position.z);
	Vector3 ToolBarWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, FooterBannerBase.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.y*PlayerPrefs.GetFloat("WebDpiRatio"),0));

		// The footer height comes from its renderer bounds in world units, max.y minus min.y, and
		// is written into a pixel offset. With height 1.5 and toolpos 10, the offset is 11.5.
		BottomToolBarAnchor.pixelOffset.y = FooterBannerBase.renderer.bounds.max.y -  FooterBannerBase.renderer.bounds.min.y + preToolPos;
	
		BottomCursorBarAnchor.pixelOffset.y = FooterBannerBase.renderer.bounds.max.y -  FooterBannerBase.renderer.bounds.min.y +preCursorPos;

		// Screen.height as the y value maps to the top edge of the view; z keeps the scene value.
		Vector3 TopToolBarWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height , 0 ) );
		TopToolBar.transform.position= new Vector3(TopToolBarWorldPos.x, TopToolBarWorldPos.y, TopToolBar.transform.position.z);
			
	Debug.Log(FooterBannerBase.transform.localPosition);
		
		
	}
	void Start () {
	}

	void Update () {

	}
}
