/*
 * Shows a collection screen: 30 clear medals and 6 detective medals, each revealed when the
 * matching "StageNoN" key exists. The detective medals unlock at stages 5, 10, 15, 20, 25 and 30.
 * Tapping a detective medal fills a detail panel with sprites chosen by its number. RightMove and
 * LeftMove page across three selection views by a shared counter, and UpClose hides the panel.
 */
using UnityEngine;

public class Collection : MonoBehaviour {

	//ステージセレクトスプライト
	public GameObject[] SelectObj;

	public GameObject[] DirBtnObj;

	/// <summary>
	/// Page index, 0 to 2, starting at 0. The move methods do not clamp it, and values outside 0..2
	/// match no branch, so nothing on screen changes.
	/// </summary>
	int StageCnt;

	//クリアメダルオブジェクト
	public GameObject[] ClearMedalObj;

	//探偵メダルオブジェクト
	public GameObject[] TanteiMedalObj;

	//探偵メダルアップオブジェクト
	public GameObject MedalUpObj;
	public tk2dSprite MedalUpFontSprite;
	public tk2dSprite GetMedalUpSprite;
	public tk2dSprite JinanUpSprite;
	public tk2dSprite MedalUpTitleSprite;
	public tk2dSprite JinanSerifuSprite;
	// Use this for initialization
	void Start () {

		//クリアメダルを探す
		for(int i=0;i<30;i++)
		{
			// Stage key i+1 maps to array index i, so ClearMedalObj needs 30 entries.
			if(PlayerPrefs.HasKey("StageNo"+(i+1)))
			{
				ClearMedalObj[i].renderer.enabled=true;
			}
		}

		// Detective medal k (0-based) is unlocked by clearing stage 5*(k+1); medals left inactive
		// cannot be hit by the raycast in Update.
		if(PlayerPrefs.HasKey("StageNo5"))
		{
			TanteiMedalObj[0].SetActive(true);
		}
		if(PlayerPrefs.HasKey("StageNo10"))
		{
			TanteiMedalObj[1].SetActive(true);
		}
		if(PlayerPrefs.HasKey("StageNo15"))
		{
			TanteiMedalObj[2].SetActive(true);
		}
		if(PlayerPrefs.HasKey("StageNo20"))
		{
			TanteiMedalObj[3].SetActive(true);
		}
		if(PlayerPrefs.HasKey("StageNo25"))
		{
			TanteiMedalObj[4].SetActive(true);
		}
		if(PlayerPrefs.HasKey("StageNo30"))
		{
			TanteiMedalObj[5].SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only the first touch, and only in the frame it begins, is tested.
		if (Input.touchCount > 0) {
			if(Input.GetTouch(0).phase==TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				//レイがぶつかったものを取得
				RaycastHit hit;
				
				//レイが何かのコライダーにぶつかったら
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					
					// Object names must be spelled "TenteiMedal1" to "TenteiMedal6" exactly as
					// written here.
					if(hit.transform.name=="TenteiMedal1")
					{
						MedalUpAction(1);
					}
					if(hit.transform.name=="TenteiMedal2")
					{
						MedalUpAction(2);
					}
					if(hit.transform.name=="TenteiMedal3")
					{
						MedalUpAction(3);
					}
					if(hit.transform.name=="TenteiMedal4")
					{
						MedalUpAction(4);
					}
					if(hit.transform.name=="TenteiMedal5")
					{
						MedalUpAction(5);
					}
					if(hit.transform.name=="TenteiMedal6")
					{
						MedalUpAction(6);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sprite names are built from Num: for Num 3 the medal sprite becomes "medal2_3". The panel
	/// stays open until UpClose runs.
	/// </summary>
	void MedalUpAction(int Num){

		MedalUpObj.SetActive(true);
		MedalUpFontSprite.SetSprite("medal2_font_"+Num);
		GetMedalUpSprite.SetSprite("medal2_"+Num);
		JinanUpSprite.SetSprite("medal2_jinan_"+Num);
		MedalUpTitleSprite.SetSprite("medal2_title_"+Num);
		JinanSerifuSprite.SetSprite("medal2_serifu_"+Num);

	}

	void UpClose(){
		MedalUpObj.SetActive(false);
	}

	void HomeMove(){
		Application.LoadLevel("Title");
	}

	void RightMove(){

		// The counter moves before the checks: going from 1 to 2 shows page 2 and hides
		// DirBtnObj[1].
		StageCnt+=1;

		if(StageCnt==0)
		{
			SelectObj[0].SetActive(true);
			SelectObj[1].SetActive(false);
			DirBtnObj[0].SetActive(false);
			DirBtnObj[1].SetActive(true);
		}

		else if(StageCnt==1)
		{
			SelectObj[0].SetActive(false);
			SelectObj[1].SetActive(true);
			SelectObj[2].SetActive(false);
			DirBtnObj[0].SetActive(true);
			DirBtnObj[1].SetActive(true);
		}
		
		else if(StageCnt==2)
		{
			SelectObj[1].SetActive(false);
			SelectObj[2].SetActive(true);
			DirBtnObj[0].SetActive(true);
			DirBtnObj[1].SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors RightMove: the counter decreases first, then the same three page layouts are
	/// applied.
	/// </summary>
	void LeftMove(){
		
		StageCnt-=1;
		
		if(StageCnt==0)
		{
			SelectObj[0].SetActive(true);
			SelectObj[1].SetActive(false);
			DirBtnObj[0].SetActive(false);
			DirBtnObj[1].SetActive(true);
		}
		
		else if(StageCnt==1)
		{
			SelectObj[0].SetActive(false);
			SelectObj[1].SetActive(true);
			SelectObj[2].SetActive(false);
			DirBtnObj[0].SetActive(true);
			DirBtnObj[1].SetActive(true);
		}
		
		else if(StageCnt==2)
		{
			SelectObj[1].SetActive(false);
			SelectObj[2].SetActive(true);
			DirBtnObj[0].SetActive(true);
			DirBtnObj[1].SetActive(false);
		}
	}

}
