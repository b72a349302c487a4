/*
 * Shows a stage hint page in a web view and, from stage 21 on, can put a chain of three review
 * popups in front of it. HintShow stores the stage and two screen-derived positions, then runs
 * HintView, which logs the request and builds a hidden web view whose request carries the stored
 * review answer. SetVisibilityOn either reveals that view or opens the first popup, Update moves
 * between popups on taps, and SetVisibilityOff hides the view again. The answer persists under the
 * "AnswerReview" key, and OnApplicationPause reloads the page on resume once it reads "ReviewOK".
 */
using UnityEngine;
using System.Collections;
public class AdWebViewMenu : MonoBehaviour
{
    AdManager AM;

    string UrlMenu;
    WebViewObject webViewObjectMenu;

    Vector3 BasePos; //通常表示の位置
    Vector3 BtnPos; //Googleplay誘導表示の位置
	
	GameObject SerifFrame;

	GameObject hint_review_pop_base;
	GameObject hint_review_pop_1;
	GameObject hint_review_pop_2;
	GameObject hint_review_pop_3;
	/// <summary>
	/// Position of the popup root captured in Start; every path that closes the chain moves the
	/// root back here.
	/// </summary>
	Vector3 hint_review_pop_BasePos;
	/// <summary>
	/// True while the popup chain is open. SetVisibilityOn then shows the page directly, and
	/// SetVisibilityOff does not bring the big banner back.
	/// </summary>
	bool hint_review_pop_view_flg;
	
	string AnswerReviewStatus;
	string AnswerViewStatus;

	int StageNum;

    //　Use this for initialization
    void Start(){
		AM = GameObject.Find ("Ad").GetComponent<AdManager> ();
		AnswerViewStatus = PlayerPrefs.GetString("AnswerView","NO");
		AnswerReviewStatus = PlayerPrefs.GetString("AnswerReview","Nothing");
		hint_review_pop_base = GameObject.Find ("hint_review_pop");
		hint_review_pop_1 = GameObject.Find ("pop1");
		hint_review_pop_2 = GameObject.Find ("pop2");
		hint_review_pop_3 = GameObject.Find ("pop3");
		hint_review_pop_BasePos = new Vector3 (hint_review_pop_base.transform.position.x, hint_review_pop_base.transform.position.y, hint_review_pop_base.transform.position.z);
		// Popups start hidden; only SetVisibilityOn opens pop1, and the buttons below move between
		// the three.
		hint_review_pop_1.SetActive (false);
		hint_review_pop_2.SetActive (false);
		hint_review_pop_3.SetActive (false);
    }

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			//レイがぶつかったものを取得
			RaycastHit hit;
			
			//レイが何かのコライダーにぶつかったら
			if(Physics.Raycast(ray, out hit, Mathf.Infinity))
			{
				// The hit name is compared with every button name; the names differ, so one tap
				// runs at most one branch.
				string Hname = hit.transform.name;
				
				if(Hname=="pop1_btn_1")
				{
					SetVisibilityOn();
				}
				
				// pop1's second button leads to pop2; pop2_btn_2 and pop3_btn_3 lead back to pop1,
				// and pop2_btn_3 leads on to pop3.
				if(Hname=="pop1_btn_2")
				{
					hint_review_pop_1.SetActive(false);
					hint_review_pop_2.SetActive(true);
				}
				
				if(Hname=="pop2_btn_1")
				{
					Review ();
					hint_review_pop_view_flg=false;
				}
				
				if(Hname=="pop2_btn_2")
				{
					hint_review_pop_2.SetActive(false);
					hint_review_pop_1.SetActive(true);
				}
				
				if(Hname=="pop2_btn_3")
				{
					hint_review_pop_2.SetActive(false);
					hint_review_pop_3.SetActive(true);
				}
				
				// Declining stores "NoReviw". SetVisibilityOn compares against the same spelling,
				// so from then on the page opens without the popups.
				if(Hname=="pop3_btn_1")
				{
					hint_review_pop_3.SetActive(false);
					hint_review_pop_1.SetActive(true);
					hint_review_pop_base.transform.position=new Vector3(hint_review_pop_BasePos.x, hint_review_pop_BasePos.y, hint_review_pop_BasePos.z);
					hint_review_pop_view_flg=false;
					AM.AdShowBigBanner();
					
					PlayerPrefs.SetString("AnswerReview","NoReviw");
					
					GameObject.Find("BtnManager").SendMessage("MenuOff");
				}
				
				if(Hname=="pop3_btn_2")
				{
					Review ();
					hint_review_pop_view_flg=false;
				}
				
				if(Hname=="pop3_btn_3")
				{
					hint_review_pop_3.SetActive(false);
					hint_review_pop_1.SetActive(true);
				}
				
				// Closing hides only pop1 and resets the root, leaving the review answer
				// unchanged.
				if(Hname=="btn_hrp_close")
				{
					hint_review_pop_base.transform.position=new Vector3(hint_review_pop_BasePos.x, hint_review_pop_BasePos.y, hint_review_pop_BasePos.z);
					hint_review_pop_1.SetActive(false);
					hint_review_pop_view_flg=false;
					AM.AdShowBigBanner();
				}
			}
		}
	}

    public void HintShow(int StNo)
    {
		StageNum = StNo;
        // The object's own position is treated as a screen point; SetVisibilityOff moves the
        // object back to the result.
        BasePos = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, transform.position.y, 0));

        // World point of the top-right screen corner. SetVisibilityOn moves the object here, and
        // HintView derives the web view's top margin from its y.
        BtnPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

		// Starting the coroutine by name passes StNo through as the HintView argument.
		StartCoroutine ("HintView",StNo);
    }

	public IEnumerator HintView(int StageNo)
	{
			// The server log runs alongside the page setup and is sent on every hint request,
			// whatever the stage.
			StartCoroutine(logToServer());
			//ステージ21以上はレビュー要求が入る
			if(StageNum>=21)
			{
				// A stored "ReviewOK" also sets "AnswerView" to "OK". That value stops
				// OnApplicationPause from reloading again.
				if(PlayerPrefs.GetString("AnswerReview") == "ReviewOK")
				{
					PlayerPrefs.SetString("AnswerView","OK");
					UrlMenu = "http://games.example/mazetemple/hint_android.php?os=1&aid=YOUR_APP_ID&stage=" + StageNo+"&review="+PlayerPrefs.GetString("AnswerReview");
				}
				else
				{
					UrlMenu = "http://games.example/mazetemple/hint_android.php?os=1&aid=YOUR_APP_ID&stage=" + StageNo+"&review="+PlayerPrefs.GetString("AnswerReview");
				}
					
			}
			else
			{
				// Below stage 21 the request always claims a review, so the full hint is asked
				// for.
				UrlMenu = "http://games.example/mazetemple/hint_android.php?os=1&aid=YOUR_APP_ID&stage=" + StageNo+"&review=ReviewOK";
			}
			
			// Each call creates a new host object; OnApplicationPause destroys the old one before
			// calling again.
			webViewObjectMenu = (new GameObject("webViewObjectMenu")).AddComponent<WebViewObject>();
			webViewObjectMenu.Init(
				cb: (msg) => {
					Debug.Log(string.Format("CallFromJS[{0}]", msg));
				}
			);
			
			webViewObjectMenu.LoadURLWithData(UrlMenu);
				
			// The top margin is 12% of BtnPos.y, truncated: for a y of 400 that is 48.
			webViewObjectMenu.SetMargins(0, (int)(BtnPos.y * 0.12f), 0, 0);

		yield return 0;

	}

    //Web表示
    public void SetVisibilityOn()
    {

		// With ads off, or with the review check off or the stage below 21, the page is shown at
		// once.
		if(PlayerPrefs.GetString("adEnable")=="adon")
		{
			AM.AdHideIcon();
			AM.AdHideBanner();
			
			if(PlayerPrefs.GetString("hintreview")=="On" && StageNum>=21)
			{
				// A set flag means the popups are already open, so a second request shows the page
				// instead.
				if(PlayerPrefs.GetString("AnswerReview") == "ReviewOK" || PlayerPrefs.GetString("AnswerReview") == "NoReviw" || hint_review_pop_view_flg==true)
				{
					AM.AdHideBigBanner();
					transform.position = new Vector3(BtnPos.x, BtnPos.y, transform.position.z);
					webViewObjectMenu.SetVisibility(true);
				}
				else
				{
					hint_review_pop_1.SetActive(true);
					hint_review_pop_view_flg=true;
					// Brings the popup root to the fixed point (320, 480) while keeping its z.
					hint_review_pop_base.transform.position=new Vector3(320f,480f, hint_review_pop_BasePos.z);
				}
				
			}
			else
			{
				transform.position = new Vector3(BtnPos.x, BtnPos.y, transform.position.z);
				webViewObjectMenu.SetVisibility(true);
			}
		}
		else
		{
			transform.position = new Vector3(BtnPos.x, BtnPos.y, transform.position.z);
			webViewObjectMenu.SetVisibility(true);
		}
    }

    //Web非表示
    public void SetVisibilityOff()
    {
		transform.position = new Vector3(BasePos.x, BasePos.y, transform.position.z);
		webViewObjectMenu.SetVisibility(false);

		// The big banner comes back only when no popup is open; an open chain restores it from its
		// own close paths.
		if(PlayerPrefs.GetString("adEnable")=="adon" && hint_review_pop_view_flg==false)
		{
			AM.AdShowBigBanner();
		}
	}
	
	IEnumerator logToServer(){
		WWWForm form = new WWWForm();
		// The "myHash" value is created by TitleManager.Start when it is missing.
		form.AddField("myHash", PlayerPrefs.GetInt("myHash"));
		form.AddField("os",PlayerPrefs.GetInt("os"));
		// Create download object
		WWW www = new WWW("http://games.example/mazetemple/hint_update.php", form);
		
		// wait until the download is done
		yield return www;
		
	}

	/// <summary>
	/// Stores the answer before leaving the app for the review page, so the resume handler finds
	/// "ReviewOK" on return.
	/// </summary>
	void Review(){
		PlayerPrefs.SetString("AnswerReview", "ReviewOK");
		GameObject.Find("BtnManager").SendMessage("MenuOff");
		hint_review_pop_base.transform.position=new Vector3(hint_review_pop_BasePos.x, hint_review_pop_BasePos.y, hint_review_pop_BasePos.z);
		
		Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
	}
	
	/// <summary>
	/// On resume, if a review was just given and "AnswerView" is not yet "OK", the old web view is
	/// dropped. HintView runs again so the request carries review=ReviewOK.
	/// </summary>
	void OnApplicationPause(bool Pause)
	{
		if(Pause == false)
		{
			if(webViewObjectMenu != null)
			{
				if(PlayerPrefs.GetString("AnswerView") != "OK")
				{
					if(PlayerPrefs.GetString("AnswerReview") == "ReviewOK")
					{
						Destroy(this.webViewObjectMenu.gameObject);
						StartCoroutine("HintView",StageNum);
					}
				}
			}
		}
	}
}
