/*
 * Drives the shared UI of the title, result, stage-select and stage scenes. Awake picks which
 * scene objects to look up by scene name. Update casts a ray from each new first touch and
 * dispatches on the hit object's name to sounds, scene changes, tweets, hints, ads, LINE sharing
 * and review or report links. Ad calls act only when the saved adEnable flag is "adon". Scene
 * changes notify AdManager through SceanMove, except from the Result scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class UiManager : MonoBehaviour {

	int StageNo;
	GameObject TweetPopUp;
	GameObject TweetCloseBtn;
	GameObject AdEscapeIcon;
	AdWebViewMenu HintObj;
	AdManager AM;
	Rectangle AdRectangle;
	GameObject JointObj;
	tk2dSprite StageNumSprite;
	GameObject NewFadein;
	GameObject HintBtnObj;
	GameObject HintCloseBtnObj;

	public string email ="None";
	public string subject;
	
	/////
	string StorURL;
	public GameObject ReviewPopUpObj;
    int ReviewDispNum;

    ResultManager RM;
    TitleManager TM;
    tk2dSprite FadeOutBgSprite;
    GameObject EnqueteObj;



	void Awake (){
		if(GameObject.Find("Ad"))AM = GameObject.Find("Ad").GetComponent<AdManager>();

		
		ReviewDispNum = PlayerPrefs.GetInt("reviewdisp",0);
		StorURL = PlayerPrefs.GetString("reviewurl", "http://bit.ly/1wecbay");
		
		email ="support@mazetemple.example";
		subject = "遺跡：不具合報告";   
        subject = WWW.EscapeURL (subject).Replace ("+", "%20");
		subject += "ver106";
		
		
		// Named scenes are handled by their own cases; every other scene is treated as a stage
		// scene and must be named with a number after two characters.
		switch(Application.loadedLevelName){
		case "Title":
		TM = GameObject.Find("TitleManager").GetComponent<TitleManager>();
        FadeOutBgSprite = GameObject.Find("FadeOutBg").GetComponent<tk2dSprite>();
        EnqueteObj = GameObject.Find("Enquete");
		// ActiveFalse runs through Invoke, not directly, so it happens after Awake has returned;
		// it hides something only in stage scenes.
		Invoke("ActiveFalse",0.0001f);
		break;
		
		case "Result":
		Invoke("ActiveFalse",0.0001f);
		break;
		case "TrueResult":
		Invoke("ActiveFalse",0.0001f);
		break;
		case "StageSelect":
		Invoke("ActiveFalse",0.0001f);
		break;		
		case "Opening":

		break;
		case "Ending":

		break;	


		default:
		// Same parse as StageManager: "st7" gives 7, which also picks the sprite named "7" for the
		// stage number shown on the Joint object.
		StageNo =  int.Parse(Application.loadedLevelName.Substring(2));
		HintObj = GameObject.Find ("HintCloseBtn").GetComponent<AdWebViewMenu>();
		HintObj.HintShow(StageNo);

		TweetPopUp = GameObject.Find ("TweetpopUp");
		TweetCloseBtn= GameObject.Find ("tweet_close_btn");
		JointObj = GameObject.Find("Joint");
		StageNumSprite = GameObject.Find("JointStageNum").GetComponent<tk2dSprite>();
		StageNumSprite.SetSprite(StageNo.ToString());
		NewFadein = GameObject.Find("NewFadeinAnime");
		HintBtnObj = GameObject.Find("btn_hint");
		HintCloseBtnObj = GameObject.Find("HintCloseBtn");
		Invoke("ActiveFalse",0.0001f);
		break;
		
		}
		
	}
	
	void Start () {



		// Find sees only active objects, so an already hidden MoreApp is skipped.
		if(PlayerPrefs.GetString("adEnable") == "adoff" && GameObject.Find("MoreApp") != null ){
			GameObject.Find("MoreApp").SetActive(false);
		}
		


	}

        void Update () {

        	// Only touch 0 is read, and only in its Began phase, so a held finger fires once; the
        	// ray hits only objects with 3D colliders.
        	if(Input.touchCount > 0){

        		if(Input.GetTouch(0).phase == TouchPhase.Began){
				Ray ray = Camera.main.ScreenPointToRay(
					Input.GetTouch(0).position
				);
			
				RaycastHit hit;
	
				if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
					switch(hit.transform.name){
					case "btn_home":
							AudioController.Play("uiボタンとテンキー");
						GoHome();
						break;
					case "tweet_btn":
							AudioController.Play("uiボタンとテンキー");
						StartCoroutine(Tweet(0));
						break;
					case "btn_twitter":
							AudioController.Play("uiボタンとテンキー");
						// Menu scenes tweet with stage 0; stage scenes pass their parsed stage
						// number.
						if(Application.loadedLevelName == "Title" || Application.loadedLevelName == "Result" || Application.loadedLevelName == "StageSelect" || Application.loadedLevelName == "TrueResult" ){
						StartCoroutine(Tweet(0));
						}else{
							int Stnum =  int.Parse(Application.loadedLevelName.Substring(2));
						StartCoroutine(Tweet(Stnum));
						}
						break;
					
					case "tweet_close_btn":
						// The close button's collider stays off until PopUpClose turns it back on
						// 0.27 s later, so repeat taps are ignored meanwhile.
						TweetCloseBtn.collider.enabled = false;
						Invoke("PopUpClose",0.27f);
						break;
					case "btn_hint":
							AudioController.Play("uiボタンとテンキー");
						HintView(true);
							AdHide("BigBanner");
						break;
					case "HintCloseBtn":
						HintView(false);
						// Returns before re-showing the big banner while pop1, pop2 or pop3 is
						// active; Find finds active objects only.
						if(
	                        GameObject.Find("pop1") != null ||
                        GameObject.Find("pop2") != null ||
                        GameObject.Find("pop3") != null
                            )return; 
						
							AdShow("BigBanner");
						break;
						
					//Title
					case "btn_start":
							AudioController.Play("uiボタンとテンキー");
						GoOpening();
						break;
					//Result
					case "btn_next":
							AudioController.Play("uiボタンとテンキー");
						SceneMove("next");
						break;
					case "btn_next_ura":
							AudioController.Play("uiボタンとテンキー");
						SceneMove("next_ura");
						break;					
					case "btn_retry":
							AudioController.Play("uiボタンとテンキー");
						SceneMove("retry");
						break;	
					case "btn_select":
							AudioController.Play("uiボタンとテンキー");
						SceneMove("select");
						break;
						
						//StageSelect
					case "btn_asobi":
							AudioController.Play("uiボタンとテンキー");
						Application.OpenURL("http://bit.ly/1k6V9r7");
						break;
					case "BtnClose":

						break;
						
						
						case "btn_line":
							AudioController.Play("uiボタンとテンキー");
						string url1 = "『脱出ゲーム\u3000  MAZE TEMPLE』→" + PlayerPrefs.GetString("lineurl","http://bit.ly/TGGN7a");
							
						string url2 = "http://line.me/R/msg/text/?" + WWW.EscapeURL(url1);
						
						Application.OpenURL(url2);
								
						break;
						
	
											
						
					default:
						break;
					
						
					}
					
					// This check runs after the name switch, so a tagged object is handled by
					// both; Review receives its name.
					if(hit.transform.tag == "review"){
						
						Review(hit.transform.name);	
						
					}
				}
			}
        }

	}



    /// <summary>
    /// The code sent to NewFadein's Fadeout depends on the button. Retry sends 1 and next_ura sends
    /// 2. Next sends 4 after stage 25, 3 after stage 20 and 2 otherwise: from stage 20 it sends 3,
    /// from stage 12 it sends 2.
    /// </summary>
    void SceneMove(string where){

    	if(Application.loadedLevelName != "Result"){
		AM.SceanMove();
    	}
		
    	
    	switch (where)
    	{
    	case "retry":

            NewFadein.SendMessage("Fadeout",1);
            break;

    	case "select":
    		GoStageSelect();
    		break;
    	case "next":

            if(StageNo == 25){
                NewFadein.SendMessage("Fadeout",4);
            }

    		else if(StageNo == 20){
				NewFadein.SendMessage("Fadeout",3);
			
			}else{
				NewFadein.SendMessage("Fadeout",2);
			}

    		break;
    	case "next_ura":
           
    		NewFadein.SendMessage("Fadeout",2);
    		break;				
    	default:
    		break;	
    		}



	}

	/// <summary>
	/// Each name maps to one ad call; unknown names and any adEnable value other than "adon" do
	/// nothing. AdHide mirrors this.
	/// </summary>
	void AdShow(string AdName){

		if(PlayerPrefs.GetString("adEnable") == "adon"){
		switch (AdName)
			{
		case "Banner":
			 AM.AdShowBanner();
			 break;
		case "Icon":
			 AM.AdShowIcon();
			 break;
		case "Rectangle":
			 AdRectangle.CollOn();
			 break;
		case "BigBanner":
			 AM.AdShowBigBanner();
			 break;			 
		default:
			break;		
			}
		}

	}
	
	void AdHide(string AdName){
			if(PlayerPrefs.GetString("adEnable") == "adon"){
		switch (AdName)
			{
		case "Banner":		
			AM.AdHideBanner();
			 break;
		case "Icon":
			 AM.AdHideIcon();
			 break;
		case "Rectangle":
			 AdRectangle.CollOff();	
			 break;
		case "BigBanner":
			 AM.AdHideBigBanner();		
			 break;			 
		default:
			break;		
			}
		}
	}


		
	/// <summary>
	/// Waits 0.95 s, then makes the hint close button tappable again and shows the banner ad.
	/// </summary>
	IEnumerator HintAdShow(){
		yield return new WaitForSeconds(0.95F);
		HintCloseBtnObj.collider.enabled = true;
		AM.AdShowBanner();
		
	}	




	void PopUpClose(){
		TweetCloseBtn.collider.enabled = true;
		TweetPopUp.SetActive(false);
		

	}
	void GoHome(){
		
    	if(Application.loadedLevelName != "Result"){
		AM.SceanMove();
    	}

    	//更新を止めて動きを固めるため移行できなくなるので最後にいれる事！！
    	Application.LoadLevel("Title");
	}

	void GoStageSelect(){
	
		Application.LoadLevel("StageSelect");
	}
	



 	/// <summary>
 	/// Both branches fade FadeOutBgSprite in through GoAlpha255. If StartEnquete is "Fin", st1
 	/// loads next; otherwise the Enquete object is shown and the scene stays.
 	/// </summary>
 	void GoOpening(){
 		if(PlayerPrefs.GetString("StartEnquete") == "Fin"){
	        FadeOutBgSprite.collider.enabled = true;
	        StartCoroutine(GoAlpha255(FadeOutBgSprite,1.0f, () =>
	        {
	                Application.LoadLevel("st1");	
					AM.SceanMove();
	             }));
    	}else{
        FadeOutBgSprite.collider.enabled = true;
            StartCoroutine(GoAlpha255(FadeOutBgSprite,1.0f, () =>
            {
                    EnqueteObj.SetActive(true);
					AM.SceanMove();
            }));

    }
 	}
	
		/// <summary>
		/// The server reply, not a fixed string, becomes the tweet text; com carries the stage
		/// number, or 0 outside stages.
		/// </summary>
		IEnumerator Tweet(int stnum) {
		string getMessageUrl = "http://norsaro.com/mazetemple/twitter/str_a.php";
		WWWForm form = new WWWForm();
		form.AddField("com", stnum);
					
		WWW www = new WWW(getMessageUrl, form) ;
		yield return www ;
		
			Debug.Log(www.text);
				
			   string format = "https://twitter.com/intent/tweet?&text={0}";  
			   string url = string.Format(format, WWW.EscapeURL(www.text));  
			   Application.OpenURL(url);
	}
	
	void HintView( bool IconView ){
		if ( IconView ){
		HintObj.SetVisibilityOn();
		}else{
		HintObj.SetVisibilityOff();
		}
	}


	/// <summary>
	/// Only stage scenes hide Joint; the named menu scenes leave it as is.
	/// </summary>
	void ActiveFalse (){
	switch(Application.loadedLevelName){
		case "Title":
		break;
		
		case "Result":
		break;
		case "TrueResult":
		break;
		case "StageSelect":
		break;
		
		default:
		JointObj.SetActive(false);
		break;
		
		}
	}








    /// <summary>
    /// Both review buttons set ReviewFin to 1 and open the store link every time; only PopUpReview
    /// also hides the popup, and only on the first tap. Report opens a mail draft with the subject
    /// built in Awake.
    /// </summary>
    void Review(string menu){

    	switch(menu){
		
					
			case "PopUpReview":
            if(PlayerPrefs.GetInt("ReviewFin") != 1){
				PlayerPrefs.SetInt("ReviewFin",1);
                ReviewPopUpObj.SetActive(false);
            	Application.OpenURL (StorURL);
			}else if(PlayerPrefs.GetInt("ReviewFin") == 1){

    Application.OpenURL (StorURL);
}
				break;
			
			
			case "Review":
			AudioController.Play("uiボタンとテンキー");
			if(PlayerPrefs.GetInt("ReviewFin") != 1){
				PlayerPrefs.SetInt("ReviewFin",1);
            	Application.OpenURL (StorURL);
			}else if(PlayerPrefs.GetInt("ReviewFin") == 1){

    Application.OpenURL (StorURL);
}
				break;
			
			case "Report":
		Application.OpenURL("mailto:"+email+"?subject="+subject);		
				break;
					
			case "Close":
			ReviewPopUpObj.SetActive(false);
				break;

			
			default:
				break;
    	}
    }

	/// <summary>
	/// Alpha is 1 minus aTime/sec, and aTime grows by half the frame time; with sec 1 alpha falls
	/// from 1 to 0 over about 2 s, then cb runs.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
    {
        float aTime = 0;
        while (aTime < sec)
        {
            aTime += Time.deltaTime/2f;
            sprite.color= new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
            yield return 0;
        }
        if (cb != null)
        {
            cb();
        }
        yield return 0;
    }
    /// <summary>
    /// Mirror of GoAlpha0: alpha is aTime/sec and rises from 0 toward 1. With sec 1 at 60 fps, each
    /// frame adds about 0.0083, so the fade takes about 120 frames before cb runs.
    /// </summary>
    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
    {
        float aTime = 0;
        while (aTime < sec)
        {
            	aTime += Time.deltaTime/2f;
            sprite.color= new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
            yield return 0;
        }
        if (cb != null)
        {
            cb();
        }
        yield return 0;
    }
}
