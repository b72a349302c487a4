/*
 * Runs the title screen. Awake asks for XML loading and, once stage 25 is cleared, shows the item
 * and the blue light objects. Start is skipped in TestMode; otherwise it seeds the log keys, posts
 * the score, sometimes shows an alert and runs boot, which may open an ad view. Taps drive a
 * two-step item puzzle: with the first item armed, a torch tap turns it into the second item, and
 * with the second armed a vine tap fades the vines out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	public GameObject LoadXml;
	public bool alreadyDisplayed;

	private InstallCheckPlugin ic;
	private string url;

	public GameObject AdView;
	public GameObject AdWindowBg;

	public bool TestMode;

	public tk2dSprite ItemBoxSprite;
	public GameObject BtnAsobiObj;

	public tk2dSprite ItemSprite;

	//ブランチ使用中
	bool VineUseFlg;

	/// <summary>
	/// Armed state for the second item; ItemUse toggles it and VineFire uses it up.
	/// </summary>
	bool VineFireUseFlg;

	public GameObject BlueLightObj;
	public GameObject BlueMoonObj;

	public tk2dSprite[] VineSprite;
	public GameObject VineFireObj;

	public GameObject[] TorchObj;

	void Awake(){
		if (!TestMode)
		{
			LoadXml.SendMessage("LoadingXml");
		}

		// Stage 25 cleared: the item replaces the play button.
		if(PlayerPrefs.HasKey("StageNo25")){
			ItemSprite.gameObject.SetActive(true);
			BtnAsobiObj.SetActive(false);
			BlueLightObj.SetActive(true);
			BlueMoonObj.SetActive(true);
		}

	}

	void Start(){

		if (!TestMode)
		{
			StartCoroutine(boot());
			
			//ログ
			if(!PlayerPrefs.HasKey("MyScore"))
			{
				PlayerPrefs.SetInt("MyScore",0);
			}
			if(!PlayerPrefs.HasKey("myHash"))
			{
				// Random.Range with ints excludes the upper bound, so the id lies between
				// 111111111 and 999999998.
				int rand = UnityEngine.Random.Range (111111111, 999999999);
				PlayerPrefs.SetInt("myHash",rand);
			}
			if(!PlayerPrefs.HasKey("os"))
			{
				PlayerPrefs.SetInt("os",1);
			}
			// The block above guarantees the key exists, so this post is sent on every start
			// outside TestMode.
			if(PlayerPrefs.HasKey("myHash")){
				StartCoroutine(logToServer());
			}
			// Range(0,100) gives 0 to 99, so the alert shows on about 10% of title loads.
			if (Application.loadedLevelName == "Title" && UnityEngine.Random.Range(0,100)<10){
				NativeAlertObject.ShowAlert("aid=YOUR_APP_ID");
			}
		}

	}

	void Update () {
		if (Input.touchCount > 0) {
			if(Input.GetTouch(0).phase==TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				//レイがぶつかったものを取得
				RaycastHit hit;
				
				//レイが何かのコライダーにぶつかったら
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					switch(hit.transform.name)
					{
					case "btn_home":
					{
						AudioController.Play("uiボタンとテンキー");
						break;
					}

					case "Item":
					{
						AudioController.Play("uiボタンとテンキー");
						ItemUse();
						break;
					}
					
					case "TorchLeft":
					{
						FireOn();
						break;
					}
						
					case "TorchRight":
					{
						FireOn();
						break;
					}
					
					case "Vine":
					{
						VineFire();
						break;
					}
					}
				}
			}
		}
	}

	/// <summary>
	/// Works only after ItemUse has armed the second item. The fire object is hidden again when the
	/// second fade ends, about two seconds later given GoAlpha0's halved time step.
	/// </summary>
	void VineFire(){
		if(VineFireUseFlg){
			MyException.Disable(ItemSprite.gameObject);
			VineFireUseFlg=false;
			VineFireObj.SetActive(true);
			ItemBoxSprite.SetSprite("item_box_off");
			StartCoroutine(GoAlpha0(VineSprite[0], 1f, delegate() {}));
			StartCoroutine(GoAlpha0(VineSprite[1], 1f, delegate() {VineFireObj.SetActive(false);}));
		}
	}

	/// <summary>
	/// Turns the first item into the second and disables both torch colliders, so this runs at most
	/// once per scene.
	/// </summary>
	void FireOn(){
		if(VineUseFlg){
			ItemSprite.SetSprite("item_brunch_title_02");
			VineUseFlg=false;
			ItemBoxSprite.SetSprite("item_box_off");
			TorchObj[0].collider.enabled=false;
			TorchObj[1].collider.enabled=false;
		}
	}

	void ItemUse(){
		// The first block does not change the item sprite, so only the block that matches the
		// current sprite toggles.
		if(ItemSprite.GetCurrentSpriteDef().name=="item_brunch_title_01"){
			//ブランチ使用中以外の時
			if(!VineUseFlg){
				ItemBoxSprite.SetSprite("item_box_on");
				VineUseFlg=true;
			}
			//ブランチ使用中の時
			else if(VineUseFlg){
				ItemBoxSprite.SetSprite("item_box_off");
				VineUseFlg=false;
			}
		}

		if(ItemSprite.GetCurrentSpriteDef().name=="item_brunch_title_02"){
			//ブランチ使用中以外の時
			if(!VineFireUseFlg){
				ItemBoxSprite.SetSprite("item_box_on");
				VineFireUseFlg=true;
			}
			//ブランチ使用中の時
			else if(VineFireUseFlg){
				ItemBoxSprite.SetSprite("item_box_off");
				VineFireUseFlg=false;
			}
		}
	}

	public IEnumerator boot(){
		yield return new WaitForSeconds (0.3f);
		// Range(0,10) gives 0 to 9: an "actadRate" of 3 passes about 30% of the time, and a
		// missing key (0) never passes.
		if (UnityEngine.Random.Range(0, 10) < PlayerPrefs.GetInt("actadRate")){
			InstallCheck();
			// InstallCheck must run first because it creates the plugin that ableDisplay queries;
			// the ad view opens only when the package is not installed.
			if (!ableDisplay()) {
				yield return new WaitForSeconds(2.0f);
				AdWindowBg.transform.position = new Vector3 (12.0f, 0.0f, -300.0f);
				this.AdView.SendMessage("AdViewDisp");
			}
			
		}
		
	}
	
	void InstallCheck(){
		url = "http://games.example/mazetemple/actad.php?os="+PlayerPrefs.GetInt("os")+"&version="+PlayerPrefs.GetString("version");
		
		ic = gameObject.AddComponent<InstallCheckPlugin>();
	}

	public bool ableDisplay(){
		Debug.Log("ActAd: =========================================" + PlayerPrefs.GetString("actadPackage", "-"));
		// Asks the plugin whether the package named under "actadPackage" is installed.
		if (ic.isInstalled(PlayerPrefs.GetString("actadPackage"))){
			Debug.Log("ActAd: already installed : package=" + PlayerPrefs.GetString("actadPackage"));
			return true;
		}
		return false;
	}

	IEnumerator logToServer(){
		WWWForm form = new WWWForm();
		form.AddField("myHash", PlayerPrefs.GetInt("myHash"));
		form.AddField("MyScore", PlayerPrefs.GetInt("MyScore"));
		form.AddField("os",PlayerPrefs.GetInt("os"));
		// Create download object
		WWW www = new WWW("http://games.example/mazetemple/clear_update.php", form);
		
		// wait until the download is done
		yield return www;

	}	
	
	IEnumerator rootcheck(){
		// The page opens only while "ic" or "myHash" is missing; writing "ic" first stops it from
		// opening again.
		if(PlayerPrefs.HasKey("ic")&&PlayerPrefs.HasKey("myHash")){
			Debug.Log("taro__icOK");
		}else{
			Debug.Log("taro__already");
			PlayerPrefs.SetString("ic","ok");
			Debug.Log("taro__http://games.example/mazetemple/routecheck_i.php?myHash="+PlayerPrefs.GetInt("myHash"));
			Application.OpenURL("http://games.example/mazetemple/routecheck_i.php?myHash="+PlayerPrefs.GetInt("myHash"));
		}

		yield break;
	}


	
	/// <summary>
	/// Time.deltaTime/2 makes the fade take 2*sec seconds. Alpha is 1-aTime/sec, so it runs from
	/// 1 to 0 whatever sec is.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb){
		float aTime = 0.0f;
		
		while (aTime < sec) {
			aTime += Time.deltaTime/2;
			
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
			
			yield return 0;
		}
		
		if (cb != null) {
			cb();
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Mirror of GoAlpha0: alpha rises from 0 towards 1 over 2*sec seconds, then cb runs if it is
	/// given.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb){
		float aTime = 0.0f;
		
		while (aTime < sec) {
			aTime += Time.deltaTime/2;
			
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			
			yield return 0;
		}
		
		if (cb != null) {
			cb();
		}
		
		yield return 0;
	}
	
}
