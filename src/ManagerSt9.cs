/*
 * Runs three pieces of a room: a swipe puzzle on a close-up picture, a watch switch, and a clock
 * gear. Tapping WallPictureRight makes the picture touchable. Update then measures each swipe that
 * starts and ends on the object named PictureUp, and SwipeAction records its direction. Four
 * swipes of right, left, up, up replace the picture with HoleUpObj, while any other four reset the
 * record. The pocket-watch items use a two-flag select cycle in UseItem, and the gear item applied
 * to ClockGear plays the gear animations and later sends the door Flg true.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt9 : MonoBehaviour {
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;

	public GameObject DoorObj;

	private bool WatchUseFlg;
	private bool WatchUpFlg;

	private bool WatchGearUseFlg;
	private bool WatchGearUpFlg;

//写真------------
	public GameObject HoleUpObj;
	public tk2dSprite PictureUpSprite;
	public Animation PictureAnime;
	private Vector3 TouchPos;
	private Vector3 EndPos;
	private int TouchCnt;
	private bool PictureUpFlg;

	//時計ギア---------------
	public GameObject ClockGearObj;
	public Animation[] ClockGearAnime;
	/// <summary>
	/// Direction codes of the swipes so far: 1 left, 2 right, 3 down, 4 up; 0 means empty.
	/// </summary>
	private int[] TouchPosCnt = new int[4];
	//----------------------------
	private void Start () {

	}
	//----------------------------
	private void Update () {
		//スワイプアクション===================================
		if (Input.touchCount > 0) {
			//画面に指が触れたとき
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				Ray Onray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
	            RaycastHit hit;
	            // The raycast must hit a collider, so while SwipeAction has the picture's collider
	            // disabled, no swipe start or end is picked up.
	            if (Physics.Raycast(Onray, out hit, Mathf.Infinity)) {
					if(hit.transform.name == "PictureUp") {
						TouchPos = Input.GetTouch(0).position;
		            }
	            }
			}
			//画面から指が離れたとき
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				Ray Onray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
	            RaycastHit hit;
	            if (Physics.Raycast(Onray, out hit, Mathf.Infinity)) {
					if(hit.transform.name == "PictureUp") {
	                	EndPos = Input.GetTouch(0).position;
	                	// Start minus end, so a positive value means the finger moved left or
	                	// down; for example, start x 500 and end x 350 give 150, a left swipe.
	                	float touchX = TouchPos.x - EndPos.x;
	                	float touchY = TouchPos.y - EndPos.y;
					
	                	// Horizontal is tested first, so a diagonal swipe past 100 pixels on both
	                	// axes counts as left or right; moves of 100 or less on both axes are
	                	// ignored.
	                	if (touchX > 100) { //左にスワイプされたとき
							StartCoroutine(SwipeAction(1));
	                    	Debug.Log("Left");
	                	} else if (touchX < -100) { //右にスワイプされたとき
							StartCoroutine(SwipeAction(2));
	                    	Debug.Log("Right");
	                	} else if (touchY > 100) { //下にスワイプされたとき
							StartCoroutine(SwipeAction(3));
	                    	Debug.Log("Down");
	                	} else if (touchY < -100) { //上にスワイプされたとき
							StartCoroutine(SwipeAction(4));
	                    	Debug.Log("Up");
	 	               	}
	                	Debug.Log(touchX);
	                	Debug.Log(touchY);
					}
				}
			}
		}

	}

	//スワイプアクション
	IEnumerator SwipeAction(int Num) {
		PictureAnime.Play();
		PictureUpSprite.collider.enabled = false;
		// The collider stays off for the second the picture animation plays, and the swipe is only
		// counted after that wait.
		yield return new WaitForSeconds(1.0f);
		PictureUpSprite.collider.enabled = true;
		TouchCnt++;
		TouchPosCnt[TouchCnt-1] = Num;
		if(TouchCnt == 4) {
			if(TouchPosCnt[0] == 2 && TouchPosCnt[1] == 1 && TouchPosCnt[2] == 4 && TouchPosCnt[3] == 4) {
				MyException.SetActive(PictureUpSprite,false);
				HoleUpObj.SetActive(true);
			} else {
				// A wrong sequence clears the record and keeps the picture untouchable for another
				// half second before MyException.Enable is called on it.
				MyException.Disable(PictureUpSprite);
				TouchCnt = 0;
				for (int i = 0; i < TouchPosCnt.Length; i++) {
					TouchPosCnt[i] = 0;
				}
				yield return new WaitForSeconds(0.5f);
				MyException.Enable(PictureUpSprite);
			}
			
		}
		
	}
	
	//アイテム使用アクション===================================
	private void UseItem(string SpriteName) {
		if(SpriteName == "item_pocket_watch_01_s") {
			if(!WatchUseFlg && !WatchUpFlg) {
				WatchUpFlg = true;
			}
			else if (!WatchUseFlg && WatchUpFlg) {
				WatchUseFlg = true;
			}
			else if (WatchUseFlg && WatchUpFlg) {
				WatchUseFlg = false;
				WatchUpFlg = false;
			}
		}
		if(SpriteName == "item_pocket_watch_02_s") {
			if(!WatchGearUseFlg && !WatchGearUpFlg) {
				WatchGearUpFlg = true;
			}
			else if (!WatchGearUseFlg && WatchGearUpFlg) {
				WatchGearUseFlg = true;
			}
			else if (WatchGearUseFlg && WatchGearUpFlg) {
				WatchGearUseFlg = false;
				WatchGearUpFlg = false;
			}
		}
	}
	
	//ギミック動作アクション===================================
	private void GimmicAction(string GimmicName) {
		if(GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}
		if(GimmicName == "WallPictureRight") {
			PictureUpSprite.collider.enabled = true;
			PictureUpFlg = true;
		}

		if(GimmicName == "WatchSwitch") {
			// Consumes the watch and grants item 2 without checking the watch selection flags.
			IM.UseItemViewDisable("item_pocket_watch_01_s");
				WatchUseFlg = false;
				WatchUpFlg = false;
			IM.ItemGet(2);
		}

		if(GimmicName == "ClockGear") {
			StartCoroutine(ClockGearAction());
		}
	}


	//時計ギアアクション最終------
	private IEnumerator ClockGearAction () {
		// Either flag counts as holding the gear. The collider is disabled right away so the
		// sequence runs once, and the door gets Flg true about 5.5 seconds after the tap.
		if(WatchGearUseFlg || WatchGearUpFlg) {
			ClockGearObj.renderer.enabled = true;
			ClockGearObj.collider.enabled = false;
			IM.UseItemViewDisable("item_pocket_watch_02_s");
			WatchGearUseFlg = false;
			WatchGearUpFlg = false;
			yield return new WaitForSeconds(0.5f);
			AudioController.Play("歯車音");
			for (int i = 0; i < ClockGearAnime.Length; i++) {
				ClockGearAnime[i].Play();
			}
			yield return new WaitForSeconds(5.0f);
			DoorObj.SendMessage("Flg",true);
		}
	}
	
	//戻るボタン共通===========================================
	public void BackBtnAction() {
		// Clearing the record here means a half-finished sequence must be started over the next
		// time the picture is opened.
		if(PictureUpFlg) {
			PictureUpFlg = false;
			PictureUpSprite.collider.enabled = false;
			TouchCnt = 0;
			for (int i = 0; i < TouchPosCnt.Length; i++) {
				TouchPosCnt[i] = 0;
			}
		}
	}
	
	//アイテム使用時のフラグをオフ
	public void ItemUseFlgOff(string SpriteName) {
		if(SpriteName == "item_pocket_watch_01_s") {
			WatchUseFlg = false;
			WatchUpFlg = false;
		}
		if(SpriteName == "item_pocket_watch_02_s") {
			WatchGearUseFlg = false;
			WatchGearUpFlg = false;
		}
	}
	
	//-------------------------------------------
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb) {
		var aTime = 0f;
		while (aTime < sec) {
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		if(cb != null) {
			cb();
		}
		yield return 0;
	}
	
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb) {
		var aTime = 0f;
		while (aTime < sec) {
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}
		if(cb != null) {
			cb();
		}
		yield return 0;
	}
}
