/*
 * Lays out banner bases and toolbars against the main camera once, in Awake. The footer banner
 * base is pinned to bottom-center of the screen and the header to top-center. The bottom toolbar
 * goes just above the footer's height and the top toolbar just below the header's height.
 */
using UnityEngine;

public class ToolBarManager : MonoBehaviour {
	
	GameObject FooterBannerBase;
	GameObject HeaderBannerBase;
	GameObject	BottomToolbar;
	GameObject	BottomCursorbar;
	GameObject TopToolBar;
	void Awake () {
		
	float preToolPos = PlayerPrefs.GetInt( "toolpos", 0);	
	float preCursorPos = PlayerPrefs.GetInt( "cursorpos", 0);	
		
	BottomToolbar=GameObject.Find("BottomToolbar");
	TopToolBar=GameObject.Find("TopToolbar");
	FooterBannerBase=GameObject.Find("FooterBannerBase");
	HeaderBannerBase=GameObject.Find("HeaderBannerBase");
	
	Vector3 FooterWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, 0,0));
	FooterBannerBase.transform.position= new Vector3(FooterWorldPos.x, FooterWorldPos.y, FooterBannerBase.transform.position.z);
			
	Vector3 HeaderWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height,0));
	HeaderBannerBase.transform.position= new Vector3(HeaderWorldPos.x, HeaderWorldPos.y, 0);
			
			
	// The banner's untrimmed sprite height is scaled by the saved WebDpiRatio into screen pixels;
	// if that key is unset, GetFloat gives 0 and both toolbars land on the screen edges.
	Vector3 ToolBarWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, FooterBannerBase.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.y*PlayerPrefs.GetFloat("WebDpiRatio"), 0 ) );
	Vector3 TopToolBarWorldPos= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height - HeaderBannerBase.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.y*PlayerPrefs.GetFloat("WebDpiRatio"), 0 ) );
			
	// The saved toolpos value is added in world units after the conversion; x and z keep their
	// scene values.
	BottomToolbar.transform.position= new Vector3(BottomToolbar.transform.position.x, ToolBarWorldPos.y + preToolPos, BottomToolbar.transform.position.z);	
	TopToolBar.transform.position= new Vector3(TopToolBarWorldPos.x, TopToolBarWorldPos.y, TopToolBar.transform.position.z);
			
	Debug.Log(FooterBannerBase.transform.localPosition);
		
		
	}
	void Start () {
	}
}
