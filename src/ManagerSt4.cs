/*
 * Runs a stage of four buttons that each cycle through eight colours. When the four counters reach
 * the target combination, the buttons are locked, a sprite changes and the door is flagged open.
 * UseItem, BackBtnAction and ItemUseFlgOff are empty here but share their names with the other
 * stage managers.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt4 : MonoBehaviour {
	
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;
	
	public tk2dSprite[] BtnSprite;
	int[] BtnCnt = new int[4];
	
	public tk2dSprite BtnSSSprite;
	
	
	void Start () {
	}

	void UseItem(string SpriteName){
	}
	
	void GimmicAction(string GimmicName){
		
		if(GimmicName== "Door"){
			DoorObj.SendMessage("DoorMove");
		}
		
		if(GimmicName == "Btn1"){
			BtnAction(0);
		}
		
		if(GimmicName == "Btn2"){
			BtnAction(1);
		}
		
		if(GimmicName == "Btn3"){
			BtnAction(2);
		}
		
		if(GimmicName == "Btn4"){
			BtnAction(3);
		}
	}
	
	/// <summary>
	/// The counter runs 1 to 7 with one colour each; the eighth press paints white and resets to 0,
	/// so white is the count-0 colour. The combination is checked after that reset.
	/// </summary>
	void BtnAction(int Num){
		BtnCnt[Num]++;

		AudioController.Play("uiボタンとテンキー");
		
		if(BtnCnt[Num]==1){
			// Each channel is a 0 to 255 value divided by 255f, so 255/255f gives 1.
			BtnSprite[Num].color = new Color(155/255f, 69/255f, 188/255f);
		}
		if(BtnCnt[Num]==2){
			BtnSprite[Num].color = new Color(120/255f,129/255f,148/255f);
		}
		if(BtnCnt[Num]==3){
			BtnSprite[Num].color = new Color(201/255f,64/255f,66/255f);
		}
		if(BtnCnt[Num]==4){
			BtnSprite[Num].color = new Color(255/255f,255/255f,5/255f);
		}
		
		if(BtnCnt[Num]==5){
			BtnSprite[Num].color = new Color(21/255f,130/255f,53/255f);
		}
		if(BtnCnt[Num]==6){
			BtnSprite[Num].color = new Color(45/255f,89/255f,164/255f);
		}
		if(BtnCnt[Num]==7){
			BtnSprite[Num].color = new Color(155/255f,119/255f,18/255f);
		}
		if(BtnCnt[Num]==8){
			BtnSprite[Num].color = new Color(255/255f,255/255f,255/255f);
			BtnCnt[Num]=0;
		}

		if(BtnCnt[0]==1&&BtnCnt[1]==3&&BtnCnt[2]==5&&BtnCnt[3]==6){
			for(int i=0; i<BtnSprite.Length;i++){
				BtnSprite[i].collider.enabled = false;
			}
			BtnSSSprite.SetSprite("btn_s02");
			
			DoorObj.SendMessage("Flg" , true); 
			// Called after the door flag, with the name of the button close-up sprite.
			BM.BackBtnOnMouseDown("BtnSS"); 
		}
		
	}
	
	public void BackBtnAction(){
	}
	
	public void ItemUseFlgOff(string SpriteName){
	}
	
	
	/// <summary>
	/// Fades alpha from 1 to 0 over about sec*2 seconds, then runs cb if it is given.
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
	/// Raises alpha from 0 towards 1 the same way.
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
