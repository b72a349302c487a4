/*
 * Drives a stage where nine buttons in four groups play clips on two animated objects, and a light
 * item toggles an extra object. Pressing a button disables its group and plays a clip. Clear1,
 * Clear3 and Clear5, reached through SkalabeAction, enable the next group; SkalabeResetAction
 * returns both objects and the buttons to the first group; ClearOk shows the third object and
 * flags the door.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt5 : MonoBehaviour {
	
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;
	
	bool LightUseFlg;
	bool LightUpFlg;
	
	public Animation SkalabeAmime;
	Vector3 SkalabeStartPos;
	
	public tk2dSprite[] BtnSprite;
	
	
	public Animation Skalabe2Anime;
	Vector3 Skalabe2StartPos;
	
	public GameObject Skalabe3obj;
	
	public GameObject LightMoveObj;
	
	
	void Start () {
		// Start positions are cached so that SkalabeResetAction can put both objects back after
		// their clips have moved them.
		SkalabeStartPos = SkalabeAmime.transform.localPosition;
		Skalabe2StartPos = Skalabe2Anime.transform.localPosition;
		
		// Only buttons 0 and 1 start usable.
		for(int i=2;i<BtnSprite.Length;i++){
			BtnSprite[i].Disable();
		}
		
		BM.LeftMove();
		AudioController.Stop("uiボタンとテンキー");
	}

	void UseItem(string SpriteName){
		
		if(SpriteName=="item_light"){
			// The first "item_light" call sets LightUpFlg and shows LightMoveObj, the second sets
			// LightUseFlg, and the third clears both and hides it.
			if(!LightUseFlg&&!LightUpFlg){
				LightUpFlg = true;
				LightMoveObj.SetActive(true);
			}else if(!LightUseFlg&&LightUpFlg){
				LightUseFlg = true;
			}else if(LightUseFlg&&LightUpFlg){
				LightUseFlg=false;
				LightUpFlg =false;
				LightMoveObj.SetActive(false);
			}
		}
	}
	
	void GimmicAction(string GimmicName){
		if(GimmicName== "Door"){
			DoorObj.SendMessage("DoorMove");
		}
		
		if(GimmicName == "Btn1"){
			this.SkalabeAction(1);
		}
		if(GimmicName == "Btn2"){
			this.SkalabeAction(2);
		}
		
		if(GimmicName == "Btn3"){
			this.SkalabeAction(3);
		}
		
		if(GimmicName == "Btn4"){
			this.SkalabeAction(4);
		}
		
		if(GimmicName == "Btn5"){
			this.SkalabeAction(5);
		}
		
		if(GimmicName == "Btn6"){
			this.SkalabeAction(6);
		}
		
		if(GimmicName == "Btn7"){
			this.SkalabeAction(7);
		}
		
		if(GimmicName == "Btn8"){
			this.SkalabeAction(8);
		}
		
		if(GimmicName == "Btn9"){
			this.SkalabeAction(9);
		}
	}
	
	/// <summary>
	/// Groups are buttons 0-1, 2-4, 5-6 and 7-8, and a press disables its whole group. Btn1 and
	/// Btn2 drive SkalabeAmime and the rest drive Skalabe2Anime. Clip names do not follow button
	/// order: Btn6 and Btn7 play clips 8 and 9, and Btn8 and Btn9 play clips 6 and 7.
	/// </summary>
	void SkalabeAction(int Num){
		if(Num==1){
			BtnSprite[0].Disable();
			BtnSprite[1].Disable();
			SkalabeAmime.Play("St5Skalabe1");
		}
		
		if(Num==2){
			BtnSprite[0].Disable();
			BtnSprite[1].Disable();
			SkalabeAmime.Play("St5Skalabe2");
		}
		
		if(Num==3){
			BtnSprite[2].Disable();
			BtnSprite[3].Disable();
			BtnSprite[4].Disable();
			Skalabe2Anime.Play("St5Skalabe3");
		}
		
		if(Num==4){
			BtnSprite[2].Disable();
			BtnSprite[3].Disable();
			BtnSprite[4].Disable();
			Skalabe2Anime.Play("St5Skalabe4");
		}
		
		if(Num==5){
			BtnSprite[2].Disable();
			BtnSprite[3].Disable();
			BtnSprite[4].Disable();
			Skalabe2Anime.Play("St5Skalabe5");
		}
		
		if(Num==6){
			BtnSprite[5].Disable();
			BtnSprite[6].Disable();
			Skalabe2Anime.Play("St5Skalabe8");
		}
		
		if(Num==7){
			BtnSprite[5].Disable();
			BtnSprite[6].Disable();
			Skalabe2Anime.Play("St5Skalabe9");
		}
		
		if(Num==8){
			BtnSprite[7].Disable();
			BtnSprite[8].Disable();
			Skalabe2Anime.Play("St5Skalabe6");
		}
		
		if(Num==9){
			BtnSprite[7].Disable();
			BtnSprite[8].Disable();
			Skalabe2Anime.Play("St5Skalabe7");
		}
	}
	
	public void SkalabeResetAction(){
		SkalabeAmime.Stop();
		SkalabeAmime.gameObject.transform.localPosition = new Vector3(SkalabeStartPos.x,SkalabeStartPos.y,SkalabeStartPos.z);
		Skalabe2Anime.gameObject.transform.localPosition = new Vector3(Skalabe2StartPos.x,Skalabe2StartPos.y,Skalabe2StartPos.z);
		// Skalabe2Anime is not stopped here, but its object is deactivated until Clear1 activates
		// it again.
		Skalabe2Anime.gameObject.SetActive(false);
		
		// A button is made usable again by restoring its gold tint and its collider.
		BtnSprite[0].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[0].collider.enabled = true;
		
		BtnSprite[1].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[1].collider.enabled = true;
		
		for(int i=2;i<BtnSprite.Length;i++){
			BtnSprite[i].Disable();
		}
	}
	
	public void ClearOk(){
		Skalabe3obj.renderer.enabled = true;		
		DoorObj.SendMessage("Flg" , true); 
	}
	
	/// <summary>
	/// Ends the first object's clip, opens buttons 2-4 and activates the second object for them.
	/// </summary>
	public void Clear1(){
		SkalabeAmime.Stop();
		
		BtnSprite[2].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[2].collider.enabled = true;
		
		BtnSprite[3].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[3].collider.enabled = true;
		
		BtnSprite[4].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[4].collider.enabled = true;
		
		Skalabe2Anime.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Opens buttons 5-6 once the second object's clip is stopped.
	/// </summary>
	public void Clear3(){
		Skalabe2Anime.Stop();
		
		BtnSprite[5].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[5].collider.enabled = true;
		
		BtnSprite[6].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[6].collider.enabled = true;
		
	}
	
	/// <summary>
	/// Opens buttons 7-8 the same way; buttons 5-6 are not touched here.
	/// </summary>
	public void Clear5(){
		Skalabe2Anime.Stop();
		
		BtnSprite[7].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[7].collider.enabled = true;
		
		BtnSprite[8].color = new Color(217/255f,184/255f,24/255f);
		BtnSprite[8].collider.enabled = true;
	}
	
	public void BackBtnAction(){
	}
	
	public void ItemUseFlgOff(string SpriteName){
		// Clearing the light flags also hides LightMoveObj, matching the third UseItem call.
		if(SpriteName=="item_light"){
			LightUseFlg = false;
			LightUpFlg = false;
			LightMoveObj.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Fades alpha from 1 to 0 over about sec*2 seconds, then calls cb if it is set.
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
	/// Raises alpha from 0 towards 1 the same way, with the same doubled duration.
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
