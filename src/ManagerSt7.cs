/*
 * Runs a three-fire puzzle. Fires 0 and 1 go out and relight on their own random timers, and fire
 * 2 is put out for good by the lever. FireFlg[i] is true while fire i is out. FireOff runs on
 * every timer step and sends the door Flg true while all three are out, and Flg false otherwise.
 * Tapping the door while all three are out sets DoorOpenFlg; after that, FireOff also enables or
 * disables ClearObj's collider to match.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt7 : MonoBehaviour {
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;

	public GameObject DoorObj;

	public tk2dSpriteAnimator[] FireAnime;
	public GameObject FireLightObj;
	public GameObject FireLightTopObj;

	public GameObject LeverObj;
	public GameObject LeverBaseObj;

	private bool DoorOpenFlg;
	public GameObject ClearObj;

	private bool[] FireFlg = new bool[3];

	//------------------------
	void Start () {
		StartCoroutine(FireAction1());
		StartCoroutine(FireAction2());
	}

	//アイテム使用アクション===================================
	private void UseItem(string SpriteName) {

	}
	//ギミック動作アクション===================================
	private void GimmicAction(string GimmicName) {
		if(GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
			// DoorMove is sent on every tap, but DoorOpenFlg is only latched if all fires are out
			// at that moment, and nothing here clears it.
			if(FireFlg[0] && FireFlg[1] && FireFlg[2]) {
				DoorOpenFlg = true;
			}
		}
		if(GimmicName == "LeverBase") {
			LeverOn();
		}
	}

	//レバーオンアクション
	private void LeverOn() {
		// Disabling the base first keeps the lever from being triggered again during or after its
		// one-second tween.
		LeverBaseObj.collider.enabled = false;
		AudioController.Play("スイッチ");
		Go.to(LeverObj.transform,1.0f,new GoTweenConfig()
			.localPosition(new Vector3(LeverObj.transform.localPosition.x, -25, LeverObj.transform.localPosition.z),false)
			.onComplete(c => {
				// FireOff is not called here, so the door only reacts to the lever on the next
				// step of either fire timer.
				FireFlg[2] = true;
				FireAnime[2].gameObject.SetActive(false);
				FireLightTopObj.renderer.enabled = false;
			}));
	}

	//アニメーション1--------------
	private IEnumerator FireAction1 () {
		// The same random delay, 1 to 3 seconds, is used for both the off and the on phase of this
		// cycle; a fresh one is drawn when the coroutine restarts itself at the end.
		float RandomTime = UnityEngine.Random.Range(1f,3f);
		yield return new WaitForSeconds(RandomTime);
		
		FireAnime[0].gameObject.SetActive(false);
		// FireLightObj is shared by fires 0 and 1, so it is only darkened when the other fire is
		// already out, but it is relit whenever either fire comes back.
		if(!FireAnime[1].gameObject.activeSelf) {
			FireLightObj.renderer.enabled = false;
		}
		FireFlg[0] = true;
		FireOff();
		yield return new WaitForSeconds(RandomTime);

		FireAnime[0].gameObject.SetActive(true);
		FireLightObj.renderer.enabled = true;
		FireFlg[0] = false;
		FireOff();
		StartCoroutine(FireAction1());
	}
	//アニメーション2--------------
	private IEnumerator FireAction2 () {
		float RandomTime = UnityEngine.Random.Range(2f,4f);
		yield return new WaitForSeconds(RandomTime);
		
		FireAnime[1].gameObject.SetActive(false);
		if(!FireAnime[0].gameObject.activeSelf) {
			FireLightObj.renderer.enabled = false;
		}
		FireFlg[1] = true;
		FireOff();
		yield return new WaitForSeconds(RandomTime);

		FireAnime[1].gameObject.SetActive(true);
		FireLightObj.renderer.enabled = true;
		FireFlg[1] = false;
		FireOff();
		StartCoroutine(FireAction2());
	}

	//炎チェック--------------------
	private void FireOff () {
		if(FireFlg[0] && FireFlg[1] && FireFlg[2]) {
			DoorObj.SendMessage("Flg",true);
			AudioController.Stop("クリアランプ音");
			if(DoorOpenFlg) {
				ClearObj.collider.enabled = true;
			}
		} else {
			DoorObj.SendMessage("Flg",false);
			if(DoorOpenFlg) {
				ClearObj.collider.enabled = false;
			}
		}
	}
	
	//戻るボタン共通===========================================
	public void BackBtnAction() {
		
	}

	//アイテム使用時のフラグをオフ
	public void ItemUseFlgOff(string SpriteName) {
		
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
