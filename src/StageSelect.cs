/*
 * Builds a stage select for 25 stages over three pages. A stage button is enabled when its own
 * stage or the one before it has a "StageNoN" key, and tapping it loads scene "st" plus its
 * number. The arrow taps change StageCnt, and StageChange switches the page objects and arrows.
 * DirBtn[0] stays disabled until stage 10 is cleared on page 0, or stage 21 on page 1.
 */
using UnityEngine;

public class StageSelect : MonoBehaviour {

	public tk2dSprite[] StageSprite;

	int TagetStageNum;

	public tk2dSprite[] DirBtn;

	public GameObject[] Stage;

	int StageCnt;

	void Start(){

		// Starts at index 1, so stage 1 is always enabled.
		for(int i=1;i<25;i++){
			MyException.Disable(StageSprite[i]);
		}
		
		for(int i=0;i<25;i++){
			if(PlayerPrefs.HasKey("StageNo"+(i+1)))
			{
				MyException.Enable(StageSprite[i]);
				StageSprite[i].SetSprite("stage_btn_02");
				// Clearing stage 3 (i = 2) enables buttons 2 and 3; the guard keeps i+1 inside the
				// 25 sprites.
				if(i!=24)
				{
					MyException.Enable(StageSprite[i+1]);
				}
			}
		}
		
		if(!PlayerPrefs.HasKey("StageNo10"))
		{
			MyException.Disable(DirBtn[0]);
		}

	}

	void Update () {
		// Taps count only when exactly one finger is down.
		if (Input.touchCount > 0 && Input.touchCount <= 1) {
			if(Input.GetTouch(0).phase==TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				//レイがぶつかったものを取得
				RaycastHit hit;
				
				//レイが何かのコライダーにぶつかったら
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					if(hit.transform.name=="btn_home")
					{
						AudioController.Play("uiボタンとテンキー");
						Application.LoadLevel("Title");
					}
					
					if(hit.transform.name=="btn_right")
					{
						AudioController.Play("uiボタンとテンキー");
						StageCnt+=1;
						StageChange();
					}
					
					if(hit.transform.name=="btn_left")
					{	
						AudioController.Play("uiボタンとテンキー");
						StageCnt-=1;
						StageChange();
					}
					
					// The length check keeps Substring(0,5) in range. For "stage12", int.Parse
					// gets "12" and scene "st12" loads; a suffix that is not a number makes
					// int.Parse throw.
					if(hit.transform.name.Length>=5)
					{
						if(hit.transform.name.Substring(0,5)=="stage")
						{
							AudioController.Play("uiボタンとテンキー");
							TagetStageNum=int.Parse(hit.transform.name.Substring(5));
							Application.LoadLevel("st"+TagetStageNum);
						}
					}
				}
			}
		}
	}
	
	void StageChange(){
		
		if(StageCnt==0){
			MyException.SetActive(DirBtn[0], true);
			MyException.SetActive(DirBtn[1], false);
			Stage[0].SetActive(true);
			Stage[1].SetActive(false);
			
			if(PlayerPrefs.HasKey("StageNo10")){
				MyException.Enable(DirBtn[0]);
			}
		}
		
		else if(StageCnt==1) {
			MyException.SetActive(DirBtn[0], true);
			MyException.SetActive(DirBtn[1], true);
			Stage[0].SetActive(false);
			Stage[1].SetActive(true);
			Stage[2].SetActive(false);
			
			// The second page's DirBtn[0] is enabled only after stage 21 is cleared.
			if(!PlayerPrefs.HasKey("StageNo21"))
			{
				MyException.Disable(DirBtn[0]);
			}

			else if(PlayerPrefs.HasKey("StageNo21")){
				MyException.Enable(DirBtn[0]);
			}
		}
		
		else if(StageCnt==2){
			MyException.SetActive(DirBtn[0], false);
			MyException.SetActive(DirBtn[1], true);
			Stage[1].SetActive(false);
			Stage[2].SetActive(true);
		}
	}
}
