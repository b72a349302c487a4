/*
 * Runs a four-statue facing puzzle. GimmicAction maps the door and the four statue-base names to
 * actions. Each statue press moves that statue's counter through front, side and mirrored side
 * views. Whenever the counters read 2, 1, 1, 2 after a press, the statue bases stop taking taps
 * and the door is sent Flg true. StatueOn brightens each front sprite and makes the bases tappable
 * again, and the Go coroutines fade a tk2dSprite's alpha or colour over time before running an
 * optional callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt6 : MonoBehaviour {
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;

	public GameObject DoorObj;
	public GameObject[] StatueBaseObj;
	public tk2dSprite[] StatueFrontSprite;
	public GameObject[] StatueSideObj;

	/// <summary>
	/// One counter per statue, indexed 0 to 3 to match StatueBase1 to StatueBase4; each stays
	/// within 0..2.
	/// </summary>
	private int[] StatueCnt = new int[4];
	
	//----------------------------
	private void Start() {
	}

	//アイテム使用アクション===================================
	private void UseItem(string SpriteName) {
		
	}

	//ギミック動作アクション===================================
	private void GimmicAction(string GimmicName) {
		if(GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}
		if(GimmicName == "StatueBase1") {
			StatueChangeAction(0);
		}
		if(GimmicName == "StatueBase2") {
			StatueChangeAction(1);
		}
		if(GimmicName == "StatueBase3") {
			StatueChangeAction(2);
		}
		if(GimmicName == "StatueBase4") {
			StatueChangeAction(3);
		}
	}
	
	//石像向き変更アクション===================================
	private void StatueChangeAction (int Num) {
		// Increment, then wrap: a counter at 2 becomes 3 and is reset to 0 here, so the views
		// cycle 0, 1, 2, 0.
		StatueCnt[Num]++;
		AudioController.Play("スイッチ");
		if(StatueCnt[Num] == 3) {
			StatueCnt[Num] = 0;
		}
		if(StatueCnt[Num] == 0) {
			StatueFrontSprite[Num].gameObject.SetActive(true);
			StatueSideObj[Num].renderer.enabled = false;
		}
		if(StatueCnt[Num] == 1) {
			StatueFrontSprite[Num].gameObject.SetActive(false);
			StatueSideObj[Num].renderer.enabled = true;
			StatueSideObj[Num].transform.localScale = new Vector3(1,1,1);
		}
		// State 2 only mirrors the side object horizontally; it relies on state 1 having already
		// hidden the front sprite and shown the side renderer.
		if(StatueCnt[Num] == 2) {
			StatueSideObj[Num].transform.localScale = new Vector3(-1,1,1);
		}
		// Checked after every press against all four counters, not just the one that changed.
		if(StatueCnt[0] == 2 && StatueCnt[1] == 1 && StatueCnt[2] == 1 && StatueCnt[3] == 2) {
			for (int i = 0; i < StatueBaseObj.Length; i++) {
				StatueBaseObj[i].collider.enabled = false;
			}
			DoorObj.SendMessage("Flg",true);
		}
	}

	public void StatueOn() {
		// The loop runs over StatueBaseObj's length but also indexes StatueFrontSprite, so that
		// array needs at least as many entries.
		for (int i = 0; i < StatueBaseObj.Length; i++) {
			StartCoroutine(GoColor255(StatueFrontSprite[i], 1f, ()=> {
			}));
			StatueBaseObj[i].collider.enabled = true;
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
			// Halving deltaTime makes the fade take twice sec in real time; for example, sec 1
			// lasts about 2 seconds.
			aTime += Time.deltaTime/2;
			// Alpha is 1 minus elapsed over sec, so it runs from 1 to 0 whatever sec is.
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

	public IEnumerator GoColor255(tk2dSprite sprite, float sec, Action cb) {
		var aTime = 0f;
		while (aTime < sec) {
			aTime += Time.deltaTime/2;
			// Raises r, g and b together from near 0 toward 1 while keeping the current alpha, so
			// the sprite goes from black toward its full colours.
			sprite.color = new Color(aTime/sec, aTime/sec, aTime/sec, sprite.color.a);
			yield return 0;
		}
		if(cb != null) {
			cb();
		}
		yield return 0;
	}

}
