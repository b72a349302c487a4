/*
 * Keeps one stage's number alive across scene loads, saves clear progress to PlayerPrefs and
 * switches scenes by numeric code. Awake reads the stage number from the scene name. StageSave
 * records the current and best stage and a clear flag. It then starts a coroutine that posts
 * progress to a server, but only when a player hash is stored.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Collections;
 
public class StageManager : MonoBehaviour {

public int StageNo;
public bool TitleSetFlg;
public bool SelectStageSetFlg;

	GameObject AdIcon1;
	GameObject AdIcon2;
	GameObject AdEscapeIcon;
	AdWebViewMenu HintObj;
	AdManager AM;
	void Awake (){
		DontDestroyOnLoad(this);
		// Skips the first two characters of the scene name, so "st12" gives 12; a name with no
		// number there makes int.Parse throw.
		StageNo = int.Parse(Application.loadedLevelName.Substring(2));
		Debug.Log("StageNo==="+StageNo);
		AM = GameObject.Find("Ad").GetComponent<AdManager>();
	}	

	void Start (){
	}

	void StageSave ( )
	{
		PlayerPrefs.SetInt("StageNo",StageNo);

		PlayerPrefs.SetInt("StageNo"+StageNo,StageNo);
		
		// MyScore only rises: clearing stage 5 while MyScore is 8 leaves it at 8.
		if(!PlayerPrefs.HasKey("MyScore") || StageNo > PlayerPrefs.GetInt("MyScore")){
			PlayerPrefs.SetInt("MyScore",StageNo);
		}
		
		
	    Debug.Log("StageNo"+StageNo);
		PlayerPrefs.SetString("ClearStage"+StageNo,"Clear");
	    Debug.Log("StageNo"+StageNo+"ClearStage"+PlayerPrefs.GetString("ClearStage"+StageNo));

		if(PlayerPrefs.HasKey("myHash")){
			StartCoroutine(logToServer());
		}		
	}
	
	/// <summary>
	/// Codes: 1 reloads this stage, 2 loads the next, 3 loads Result and 4 loads TrueResult; other
	/// values load nothing.
	/// </summary>
	void SceneMove( int ClearNum ){
		if(ClearNum == 1){
			Application.LoadLevel("st"+StageNo);	
		}
		if(ClearNum == 2){
			Application.LoadLevel("st"+(StageNo+1));	
		}
		if(ClearNum == 3){
		Application.LoadLevel("Result");	
		}
		if(ClearNum == 4){
			Application.LoadLevel("TrueResult");	
		}	
	
	}
	
	void TitleSet() {
		TitleSetFlg = true;
	}
	
	void StageSelectSet() {
		SelectStageSetFlg = true;
	}
	
	void StageMove(string which)
	{
		Destroy(this);
	}
	
	
	
	private IEnumerator logToServer(){
	//アクセスするURL
		//URLに""(クォーテーション)は使用不可

		//FormというPOSTしたい内容を入れておける型がある
		WWWForm form = new WWWForm();

		//POSTしたい内容をフィールドの形で格納する
		//(引数の前=フィールド名後=書き入れたい内容)
		form.AddField("myHash",PlayerPrefs.GetInt("myHash"));
		form.AddField("MyScore",PlayerPrefs.GetInt("MyScore"));
		form.AddField("os",PlayerPrefs.GetInt("os"));
		form.AddField("clearstage",StageNo);		
		
		//WWWの引数(アクセスしたいURL,POSTしたい内容)
		WWW www = new WWW("http://norsaro.com/mazetemple/clear_update.php",form);
		yield return www;

	}	
}
