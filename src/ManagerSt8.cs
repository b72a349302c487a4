/*
 * Runs a chalice puzzle driven by two inventory items. UseItem steps each item's pair of flags
 * from unselected to up, to in use, and back, and any set flag counts as holding that item.
 * Tapping the well while holding the empty chalice consumes it and grants item 2. Placing the
 * empty chalice on the left slot consumes it and enables Item1Obj, whose tap re-enables the slot;
 * placing the filled one shows ChaliceLeftObj and starts a tilt phase. In that phase Update turns
 * both water objects with the device's sideways tilt and sends the door Flg true once they reach
 * 15 degrees.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt8 : MonoBehaviour {
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;

	public GameObject DoorObj;

	private bool ChaliceUseFlg;
	private bool ChaliceUpFlg;

	private bool ChaliceWaterUseFlg;
	private bool ChaliceWaterUpFlg;

	public GameObject Item1Obj;

	public GameObject SetSpaceLeftObj;
	public GameObject ChaliceLeftObj;

	private bool ChaliceWaterSetFlg;
	public GameObject[] ChaliceWaterObj;
	/// <summary>
	/// Current z rotation in degrees shared by both water objects, kept within -15..15.
	/// </summary>
	private int RotationCnt;
	//----------------------------
	private void Start () {
		
	}

	//----------------------------
	private void Update () {
		if(ChaliceWaterSetFlg) {
			// Each frame tilted past 0.5 in x moves the angle by one degree, so the rate follows
			// the frame rate; starting from 0, it takes 15 such frames to reach 15.
			if(Input.acceleration.x > 0.5f) {
				if(RotationCnt < 15) {
					RotationCnt++;
				}
				ChaliceWaterObj[0].transform.eulerAngles = new Vector3(0,0,RotationCnt);
				ChaliceWaterObj[1].transform.eulerAngles = new Vector3(0,0,RotationCnt);
			}
			if(Input.acceleration.x < -0.5f) {
				if(RotationCnt > -15) {
					RotationCnt--;
				}
				ChaliceWaterObj[0].transform.eulerAngles = new Vector3(0,0,RotationCnt);
				ChaliceWaterObj[1].transform.eulerAngles = new Vector3(0,0,RotationCnt);
			}
			// Only the positive limit ends the phase; clearing ChaliceWaterSetFlg stops all
			// further tilt handling.
			if(RotationCnt == 15) {
				ChaliceWaterSetFlg = false;
				DoorObj.SendMessage("Flg",true);
			}
		}
	}
	
	//アイテム使用アクション===================================
	private void UseItem(string SpriteName) {
		if(SpriteName == "item_chalice_s01") {
			// Cycle of (use, up): (false, false) to (false, true) to (true, true) to (false,
			// false).
			if(!ChaliceUseFlg && !ChaliceUpFlg) {
				ChaliceUpFlg = true;
			}
			else if (!ChaliceUseFlg && ChaliceUpFlg) {
				ChaliceUseFlg = true;
			}
			else if (ChaliceUseFlg && ChaliceUpFlg) {
				ChaliceUseFlg = false;
				ChaliceUpFlg = false;
			}
		}
		if(SpriteName == "item_chalice_s02") {
			if(!ChaliceWaterUseFlg && !ChaliceWaterUpFlg) {
				ChaliceWaterUpFlg = true;
			}
			else if (!ChaliceWaterUseFlg && ChaliceWaterUpFlg) {
				ChaliceWaterUseFlg = true;
			}
			else if (ChaliceWaterUseFlg && ChaliceWaterUpFlg) {
				ChaliceWaterUseFlg = false;
				ChaliceWaterUpFlg = false;
			}
		}
	}
	
	//ギミック動作アクション===================================
	private void GimmicAction(string GimmicName) {
		if(GimmicName == "Ido") {
			WaterGetAction();
		}
		if(GimmicName == "SetSpaceLeft") {
			ChaliceSetAction();
		}
		if(GimmicName == "Item1") {
			SetSpaceLeftObj.collider.enabled = true;
		}
		if(GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}
	}

	//杯設置アクション=========================================
	private void ChaliceSetAction() {
		// Both blocks can run on one tap if both chalices are selected.
		if(ChaliceUseFlg || ChaliceUpFlg) {
			ChaliceUseFlg = false;
			ChaliceUpFlg = false;
			IM.UseItemViewDisable("item_chalice_s01");
			MyException.Enable(Item1Obj);
			SetSpaceLeftObj.collider.enabled = false;
		}
		
		if(ChaliceWaterUseFlg || ChaliceWaterUpFlg) {
			ChaliceWaterUseFlg = false;
			ChaliceWaterUpFlg = false;
			IM.UseItemViewDisable("item_chalice_s02");
			ChaliceLeftObj.SetActive(true);
			ChaliceWaterSetFlg = true;
		}
	}

	//水採取アクション=========================================
	private void WaterGetAction() {
		// Either flag counts as holding the empty chalice; the water chalice does nothing at the
		// well.
		if(ChaliceUseFlg || ChaliceUpFlg) {
			AudioController.Play("水");
			ChaliceUseFlg = false;
			ChaliceUpFlg = false;
			IM.UseItemViewDisable("item_chalice_s01");
			IM.ItemGet(2);
		}
	}
	
	//戻るボタン共通===========================================
	public void BackBtnAction() {
		
	}
	
	//アイテム使用時のフラグをオフ
	public void ItemUseFlgOff(string SpriteName) {
		// Clears both flags for the named item so it reads as not held; other names are ignored.
		if(SpriteName == "item_chalice_s01") {
			ChaliceUseFlg = false;
			ChaliceUpFlg = false;
		}
		if(SpriteName == "item_chalice_s02") {
			ChaliceWaterUseFlg = false;
			ChaliceWaterUpFlg = false;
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
