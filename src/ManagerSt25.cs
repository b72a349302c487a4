/*
 * Runs one stage's puzzles: a four-dial lock opens a box and reveals an item, and using the key on
 * the keyhole slides the moon away, then unlocks the door, lights the moon light and swaps the
 * wall art. GimmicAction routes gimmick names to these steps. The key's selection state is held in
 * two flags that UseItem advances, KeyOpen consumes and ItemUseFlgOff clears.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt25 : MonoBehaviour {
	
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;
	
	public GameObject[] BoxBtnObj;
	public tk2dSprite[] NumSprite;
	/// <summary>
	/// Digit shown on each of the four dials, 0 to 9.
	/// </summary>
	int[] NumCnt = new int[4];
	
	public GameObject BoxUpObj;
	public GameObject BoxCoverUpObj;
	bool BoxUpFlg;
	
	public GameObject Item1Obj;
	
	public GameObject KeyHoleObj;
	bool KeyUseFlg; //クリックで先に使うとき用
	bool KeyUpFlg; //アイテムをクリック→アップ時の用
	public GameObject MoonObj;
	public tk2dSprite[] WallSprite;
	
	public GameObject MoonLightObj;

	
	void Start () {
		BM.LeftMove();
	}

	/// <summary>
	/// Each "item_key" call steps the flags: the first sets KeyUpFlg, the second adds KeyUseFlg,
	/// and the third clears both.
	/// </summary>
	void UseItem(string SpriteName){
		
		if(SpriteName=="item_key"){
			if(!KeyUseFlg&&!KeyUpFlg){
				KeyUpFlg = true;
			}else if(!KeyUseFlg&&KeyUpFlg){
				KeyUseFlg = true;
			}else if(KeyUseFlg&&KeyUpFlg){
				KeyUseFlg=false;
				KeyUpFlg =false;
			}
		}
	}
	
	void GimmicAction(string GimmicName){
		if(GimmicName== "Door"){
			DoorObj.SendMessage("DoorMove");
		}
		
		if(GimmicName== "BoxUp"){
			BoxUpFlg = true;
			BM.BackBtnOnMouseDown("BoxSS");
			BM.UpScreen("BoxUp");
		}
		if(GimmicName == "Btn1"){
			BtnChange(0);
		}
		if(GimmicName == "Btn2"){
			BtnChange(1);
		}
		if(GimmicName == "Btn3"){
			BtnChange(2);
		}
		if(GimmicName == "Btn4"){
			BtnChange(3);
		}
		if(GimmicName == "KeyHole"){
			KeyOpen();
		}
	}
	
	void KeyOpen(){
		// Either flag counts as holding the key, so the keyhole opens after one or two selections.
		if(KeyUseFlg||KeyUpFlg){
			AudioController.Play("ドアに鍵を使ったとき");
			KeyUseFlg=false;
			KeyUpFlg =false;
			IM.UseItemViewDisable("item_key");
			
			// Turning off the collider stops a second tap from replaying the tween.
			KeyHoleObj.collider.enabled = false;
			
			// Tweens the moon to local x 100 over 2 seconds; the door, the light and the walls
			// change only when the tween completes.
			Go.to(MoonObj.transform,2,new GoTweenConfig()
				.localPosition(new Vector3(100,MoonObj.transform.localPosition.y,MoonObj.transform.localPosition.z))
				.onComplete((c)=>{
					DoorObj.SendMessage("Flg" , true);
					
					MoonLightObj.renderer.enabled = true;
					
					WallSprite[0].SetSprite("wall_art_01_2");
					WallSprite[1].SetSprite("wall_art_02_2");
					WallSprite[2].SetSprite("wall_art_03_2");
			}));
		}
	}
	
	void BtnChange(int Num){
		
		AudioController.Play("uiボタンとテンキー");
		NumCnt[Num]++;
		
		// Wraps 9 back to 0, so pressing a dial showing 9 sets sprite "a_0".
		if(NumCnt[Num]==10){
			NumCnt[Num]=0;
		}
		NumSprite[Num].SetSprite("a_"+NumCnt[Num]);
		
		// On the matching combination the dials and the box are locked, the cover is hidden, the
		// item is shown and the view goes back from the close-up.
		if(NumCnt[0]==7 && NumCnt[1]==9&& NumCnt[2]==9&& NumCnt[3]==8){
			for(int i=0; i<BoxBtnObj.Length;i++){
				BoxBtnObj[i].collider.enabled = false;
			}
			BoxUpObj.collider.enabled = false;
			BoxCoverUpObj.SetActive(false);
			Item1Obj.SetActive(true);
			
			BM.BackBtnOnMouseDown("BoxUp");
			BoxUpFlg = false;
			BM.UpScreen("BoxSS");
		}
	}
	
	public void BackBtnAction(){
		// Leaves the close-up only when BoxUp opened it.
		if(BoxUpFlg){
			BoxUpFlg = false;
			BM.UpScreen("BoxSS");
		}
		
	}
	
	public void ItemUseFlgOff(string SpriteName){
		if(SpriteName=="item_key"){
			KeyUseFlg = false;
			KeyUpFlg = false;
		}
	}
	
	
	/// <summary>
	/// Fades alpha down over sec*2 seconds, since the time step is halved; alpha is 1-aTime/sec, so
	/// it begins at 1 whatever sec is.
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
	/// Mirrors GoAlpha0: alpha climbs from 0 as aTime/sec over about sec*2 seconds, and cb runs
	/// once after the loop if it is given.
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
