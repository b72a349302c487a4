/*
 * Runs a stage where two sword items are set into shadow slots; each filled slot lets its circle
 * be rotated, and the right three rotations unlock the door. It also opens a three-page help panel
 * shortly after start, and the panel's close button appears once page 3 is reached. Each sword has
 * a Use/Up flag pair that UseItem advances, the set actions consume and ItemUseFlgOff clears.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt3 : MonoBehaviour {
	
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;
	
	bool Sword1UseFlg,Sword1UpFlg;
	bool Sword2UseFlg,Sword2UpFlg;
	
	public GameObject[] SwordShadowObj;
	public GameObject[] SwordObj;
	
	public GameObject[] CircleObj;
	int[] CircleCnt = new int[3];

	public GameObject HelpObj;	
	int HelpPageCnt = 1;
	public tk2dSprite HelpCloseBtnSprite;
	
	public GameObject MenuCloseBtnObj;
	bool TutorialOkFlg;
	
	void Start () {
		StartCoroutine(_Start());
	}
	
	/// <summary>
	/// Waits 0.1 seconds before showing the help panel, then hides its close button until
	/// TutorialAction reaches page 3.
	/// </summary>
	IEnumerator _Start(){
		yield  return new WaitForSeconds(0.1f);
		HelpObj.SetActive(true);
		HelpCloseBtnSprite.Disable();
	}

	/// <summary>
	/// For each sword, the first call sets the Up flag, the second sets the Use flag, and the third
	/// clears both.
	/// </summary>
	void UseItem(string SpriteName){
		
		if(SpriteName=="item_sword1"){
			if(!Sword1UseFlg&&!Sword1UpFlg){
				Sword1UpFlg = true;
			}else if(!Sword1UseFlg&&Sword1UpFlg){
				Sword1UseFlg = true;
			}else if(Sword1UseFlg&&Sword1UpFlg){
				Sword1UseFlg=false;
				Sword1UpFlg =false;
			}
		}
		if(SpriteName=="item_sword2"){
			if(!Sword2UseFlg&&!Sword2UpFlg){
				Sword2UpFlg = true;
			}else if(!Sword2UseFlg&&Sword2UpFlg){
				Sword2UseFlg = true;
			}else if(Sword2UseFlg&&Sword2UpFlg){
				Sword2UseFlg=false;
				Sword2UpFlg =false;
			}
		}
	}
	
	void GimmicAction(string GimmicName){
		if(GimmicName== "SwordShadow2"){
			Sword2SetAction();
		}
		
		if(GimmicName=="SwordShadow3"){
			Sword3SetAction();
		}
		
		if(GimmicName == "Circle1"){
			SwordRotationAction(0);
		}
		if(GimmicName == "Circle2"){
			SwordRotationAction(1);
		}
		if(GimmicName == "Circle3"){
			SwordRotationAction(2);
		}
		
		if(GimmicName== "Door"){
			DoorObj.SendMessage("DoorMove");
		}
		
		if(GimmicName == "TutorialLeft"){
			TutorialAction(2);
		}
		
		if(GimmicName == "TutorialRight"){
			TutorialAction(1);
		}
		
		// TutorialOkFlg makes the menu close button appear only on the first close of the
		// tutorial.
		if(GimmicName == "TutorialCloseBtn" && !TutorialOkFlg){
			MenuCloseBtnObj.SetActive(true);
			TutorialOkFlg = true;
		}
	}
	
	/// <summary>
	/// The page counter cycles 1 to 3 either way.
	/// </summary>
	void TutorialAction(int Num){
		
		if(Num==1){  //Right
			HelpPageCnt++;
			if(HelpPageCnt == 4){
				HelpPageCnt=1;
			}
		}else if(Num == 2){ // Left
			HelpPageCnt--;
					
			// Example: going left from page 1 gives 0, which wraps to 3 and enables the close
			// button.
			if(HelpPageCnt==0){
				HelpPageCnt=3;
			}		
		}
		
		if(HelpPageCnt ==3){
			HelpCloseBtnSprite.Enable();	
		}	
	}
	
	/// <summary>
	/// Each circle counts 0 to 7 and turns its sword shadow 45 degrees per step, so a count of 6
	/// gives 270 degrees; pressing at 7 wraps to 0.
	/// </summary>
	void SwordRotationAction(int Num){
		
		CircleCnt[Num]++;
		if(CircleCnt[Num]==8){
			CircleCnt[Num]=0;
		}
		
		SwordShadowObj[Num].transform.eulerAngles = new Vector3(0,0,45*CircleCnt[Num]);
		
		// When all three counts match, the circles are locked and the door receives Flg true.
		if(CircleCnt[0]==6&&CircleCnt[1]==3&&CircleCnt[2]==7){
			for(int i=0; i<CircleObj.Length;i++){
					CircleObj[i].collider.enabled = false;
			}
			
			DoorObj.SendMessage("Flg" , true); 
		}
	}
	
	/// <summary>
	/// Sword 1 is checked first, so if both swords are selected only sword 1 is used. Either sword
	/// fills slot 2, shows SwordObj[0] and makes CircleObj[1] clickable.
	/// </summary>
	void Sword2SetAction(){
		if(Sword1UseFlg||Sword1UpFlg){
			Sword1UseFlg = false;
			Sword1UpFlg = false;
			IM.UseItemViewDisable("item_sword1");
			
			SwordShadowObj[1].collider.enabled = false;
			SwordObj[0].renderer.enabled = true;
			CircleObj[1].collider.enabled = true;
			
		}else if(Sword2UseFlg||Sword2UpFlg){
			Sword2UseFlg=false;
			Sword2UpFlg =false;
			 IM.UseItemViewDisable("item_sword2");
			
			SwordShadowObj[1].collider.enabled = false;
			SwordObj[0].renderer.enabled = true;
			CircleObj[1].collider.enabled = true;
		}
		
	}
	
	/// <summary>
	/// Same as Sword2SetAction for the third slot: it shows SwordObj[1] and makes CircleObj[2]
	/// clickable.
	/// </summary>
	void Sword3SetAction(){
		if(Sword1UseFlg||Sword1UpFlg){
			Sword1UseFlg = false;
			Sword1UpFlg = false;
			IM.UseItemViewDisable("item_sword1");
			
			SwordShadowObj[2].collider.enabled = false;
			SwordObj[1].renderer.enabled = true;
			CircleObj[2].collider.enabled = true;
			
		}else if(Sword2UseFlg||Sword2UpFlg){
			Sword2UseFlg=false;
			Sword2UpFlg =false;
			IM.UseItemViewDisable("item_sword2");
			
			SwordShadowObj[2].collider.enabled = false;
			SwordObj[1].renderer.enabled = true;
			CircleObj[2].collider.enabled = true;
		}
	}
	
	public void BackBtnAction(){
	}
	
	/// <summary>
	/// Clears both flags of the named sword only, leaving the other sword's selection as it was.
	/// </summary>
	public void ItemUseFlgOff(string SpriteName){
		if(SpriteName=="item_sword1"){
			Sword1UseFlg = false;
			Sword1UpFlg = false;
		}
		if(SpriteName=="item_sword2"){
			Sword2UseFlg = false;
			Sword2UpFlg = false;
		}
	}
	
	
	/// <summary>
	/// Fades alpha from 1 to 0 over about sec*2 seconds, since each step adds half of deltaTime,
	/// then calls cb if it is not null.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb){
		float aTime=0;
	   	while(aTime < sec){
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b, 1-aTime/sec);
			yield return 0;
	    }
		
		if ( cb != null ){
			cb();
	    }
		yield return 0;
	}
	
	/// <summary>
	/// Raises alpha from 0 towards 1 the same way, with the same doubled duration and callback
	/// rule.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb){
		float aTime=0;
	   	while(aTime < sec){
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,aTime/sec);
			yield return 0;
	    }
		if ( cb != null ){
			cb();
	    }
		yield return 0;
	}
}
