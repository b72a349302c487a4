/*
 * Runs one stage's puzzles. A pair of flags tracks whether the button item is held or selected,
 * and BtnSet reads and clears that pair when the item goes into the hole. Three wall buttons each
 * play a timed lamp sequence. Sixteen number buttons toggle until one exact pattern sends "Flg"
 * with true to DoorObj. GimmicAction routes each gimmick name to these handlers, UseItem and
 * ItemUseFlgOff change the shared item flags, and a "Door" gimmick always sends "DoorMove" to
 * DoorObj.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt22 : MonoBehaviour {

	//全体

	// ボタン用スクリプト
	public BtnManager BM;
	// 画面用スクリプト
	public UiManager UM;
	//アイテム用スクリプト
	public ItemManager IM;
	//ドアオブジェクト
	public GameObject DoorObj;

	//ボタンを手に持ったかどうか
	bool BtnUseFlg;
	//ボタンを持っているかどうか
	bool BtnUpFlg;
	
	//ボタン穴オブジェクト
	public GameObject BtnHoleObj;
	//ボタンオブジェクト
	public GameObject BtnOnObj;

	//数字ボタンスプライト郡
	public tk2dSprite[] NumberBtnSprite;
	//数字ボタンを押したかどうか
	bool[] NumberFlg = new bool[16];

	//ランプ
	public tk2dSprite[] LampLightSprite;

	// Use this for initialization
	void Start () {
	
	}

	//アイテム使用
	void UseItem(string SpriteName) {		
		//ボタン
		if(SpriteName == "item_btn_s") {
			// Each call steps the button item through three states: neither flag, then BtnUpFlg,
			// then both, then back to neither. Three calls in a row return to the start. A state
			// with only BtnUseFlg set matches no branch and is left unchanged.
			if(!BtnUseFlg && !BtnUpFlg) {
				BtnUpFlg = true;
			}
			else if(!BtnUseFlg && BtnUpFlg) {
				BtnUseFlg = true;
			}
			else if(BtnUseFlg && BtnUpFlg) {
				BtnUseFlg = false;
				BtnUpFlg = false;
			}
		}
	}

	//ギミック処理
	void GimmicAction(string GimmicName) {
		//ドアオブジェクト
		if(GimmicName == "Door") {
			// The door, hole and wall-button checks are separate ifs, and the Btn1–Btn16 names
			// form one else-if chain. A name therefore runs at most one handler, with Btn1 mapping
			// to index 0 and Btn16 to index 15.
			DoorObj.SendMessage("DoorMove");
		}
		//ボタン穴
		if(GimmicName == "BtnHole") {
			BtnSet();
		}

		//数字ボタンスプライト郡
		if(GimmicName == "Btn1") {
			BtnAction(0);
		}
		else if(GimmicName == "Btn2") {
			BtnAction(1);
		}
		else if(GimmicName == "Btn3") {
			BtnAction(2);
		}
		else if(GimmicName == "Btn4") {
			BtnAction(3);
		}
		else if(GimmicName == "Btn5") {
			BtnAction(4);
		}
		else if(GimmicName == "Btn6") {
			BtnAction(5);
		}
		else if(GimmicName == "Btn7") {
			BtnAction(6);
		}
		else if(GimmicName == "Btn8") {
			BtnAction(7);
		}
		else if(GimmicName == "Btn9") {
			BtnAction(8);
		}
		else if(GimmicName == "Btn10") {
			BtnAction(9);
		}
		else if(GimmicName == "Btn11") {
			BtnAction(10);
		}
		else if(GimmicName == "Btn12") {
			BtnAction(11);
		}
		else if(GimmicName == "Btn13") {
			BtnAction(12);
		}
		else if(GimmicName == "Btn14") {
			BtnAction(13);
		}
		else if(GimmicName == "Btn15") {
			BtnAction(14);
		}
		else if(GimmicName == "Btn16") {
			BtnAction(15);
		}

		//ランプ
		if(GimmicName == "WallBtn1") {
			// The wall buttons start LightOn as a coroutine, so the lamps step over later frames
			// while GimmicAction returns at once.
			StartCoroutine(LightOn(1));
		}
		else if(GimmicName == "WallBtn2") {
			StartCoroutine(LightOn(2));
		}
		else if(GimmicName == "WallBtn3") {
			StartCoroutine(LightOn(3));
		}
	}

	//ランプ処理
	IEnumerator LightOn(int Num) {
			// The click sound and the "BtnOn" back-button call run for any Num, but a lamp
			// sequence plays only for 1, 2 or 3.
			AudioController.Play("uiボタンとテンキー");
			BM.BackBtnOnMouseDown("BtnOn");
		if(Num == 1) {
				AudioController.Play("ランプ点灯音");
			// The button object's collider stays off for the whole run so a second press cannot
			// start an overlapping sequence. Each lamp is lit for 0.3 s, so these eight lamps
			// (indexes 2, 5 … 23) take 2.4 s.
			BtnOnObj.collider.enabled = false;
			//真ん中
			LampLightSprite[2].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[2].renderer.enabled = false;
			LampLightSprite[5].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[5].renderer.enabled = false;
			LampLightSprite[8].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[8].renderer.enabled = false;
			LampLightSprite[11].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[11].renderer.enabled = false;
			LampLightSprite[14].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[14].renderer.enabled = false;
			LampLightSprite[17].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[17].renderer.enabled = false;
			LampLightSprite[20].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[20].renderer.enabled = false;
			LampLightSprite[23].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[23].renderer.enabled = false;
			BtnOnObj.collider.enabled = true;
		}
		else if(Num == 2) {
				AudioController.Play("ランプ点灯音");
			// Same pattern with six lamps stepping by 4 from index 3 to 23, 1.8 s in all.
			BtnOnObj.collider.enabled = false;
			//右下から入力
			LampLightSprite[3].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[3].renderer.enabled = false;
			LampLightSprite[7].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[7].renderer.enabled = false;
			LampLightSprite[11].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[11].renderer.enabled = false;
			LampLightSprite[15].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[15].renderer.enabled = false;
			LampLightSprite[19].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[19].renderer.enabled = false;
			LampLightSprite[23].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[23].renderer.enabled = false;
			BtnOnObj.collider.enabled = true;
		}
		else if(Num == 3) {
				AudioController.Play("ランプ点灯音");
			// Five lamps stepping by 5 from index 4 to 24, 1.5 s in all, so LampLightSprite needs
			// at least 25 entries.
			BtnOnObj.collider.enabled = false;
			//左下から入力
			LampLightSprite[4].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[4].renderer.enabled = false;
			LampLightSprite[9].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[9].renderer.enabled = false;
			LampLightSprite[14].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[14].renderer.enabled = false;
			LampLightSprite[19].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[19].renderer.enabled = false;
			LampLightSprite[24].renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			LampLightSprite[24].renderer.enabled = false;
			BtnOnObj.collider.enabled = true;
		}
	}

	//数字ボタン
	void BtnAction(int Num) {
			// Flips only the pressed button between the two sprites, then re-checks the whole grid
			// after every press.
			AudioController.Play("uiボタンとテンキー");
		//押してないとき
		if(!NumberFlg[Num]) {
			NumberBtnSprite[Num].SetSprite("number_btn_02");
			NumberFlg[Num] = true;
		}
		//押したとき
		else if(NumberFlg[Num]) {
			NumberBtnSprite[Num].SetSprite("number_btn_01");
			NumberFlg[Num] = false;
		}

		//正解配置
		if(!NumberFlg[0] && NumberFlg[1] && !NumberFlg[2] && !NumberFlg[3] && !NumberFlg[4] && !NumberFlg[5] && !NumberFlg[6] && NumberFlg[7] && NumberFlg[8] && !NumberFlg[9] && NumberFlg[10] && !NumberFlg[11] && !NumberFlg[12] && NumberFlg[13] && !NumberFlg[14] && !NumberFlg[15]) {
			// Reached only when exactly indexes 1, 7, 8, 10 and 13 (Btn2, Btn8, Btn9, Btn11,
			// Btn14) are pressed and the other eleven are not. Turning off every number collider
			// freezes the grid in the solved state.
			for(int a = 0; a < NumberBtnSprite.Length; ++a) {
				NumberBtnSprite[a].collider.enabled = false;
			}
			DoorObj.SendMessage("Flg", true);
			BM.BackBtnOnMouseDown("NumberBtnS");
		}
	}

	//ボタンをはめる処理
	void BtnSet() {
		// Either flag is enough to place the item. Both flags clear, the item leaves the inventory
		// view, and the hole's collider goes off so the placement happens once.
		if(BtnUseFlg || BtnUpFlg) {
			BtnUseFlg = false;
			BtnUpFlg = false;
			IM.UseItemViewDisable("item_btn_s");
			BtnHoleObj.collider.enabled = false;
			BtnOnObj.SetActive(true);
		}
	}	

	//戻るボタン
	public void BackBtnAction() {
	}

	//アイテム使用用処理
	//アイテムがAdminから呼ばれたときにアイテムのフラグをオフにする処理
	public void ItemUseFlgOff(string SpriteName) {
		// Resets the button item to its first state, so the next UseItem call sets BtnUpFlg again.
		if(SpriteName == "item_btn_s") {
			BtnUseFlg = false;
			BtnUpFlg = false;
		}
	}

	//こちらからは他スクリプフからは使わない
	//徐々に消えていく
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		// Elapsed time grows at half the frame time, so the fade takes 2 × sec seconds. Alpha is
		// 1 − aTime / sec: with sec = 1 it falls from 1 to 0 over 2 seconds. cb runs once after the
		// loop, and a null cb is skipped.
		var aTime = 0f;//経過時間初期化
		// If sec is 0 or less the loop never runs, the color is left as it was, and cb is called
		// at once.
		while(aTime < sec) {//経過時間が指定時間より小さいか判定
			aTime += Time.deltaTime / 2; //経過時間に時間を足している
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);//色と透過度を入れ替えている
			yield return 0; //値を返している
		}
        if (cb != null) //if文でコールバックの処理
        {
            cb();
        }
		yield return 0;
	}

	//こちらからは他スクリプフからは使わない
	//徐々に出てくる
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb) {
		// Works like GoAlpha0 but with alpha rising as aTime / sec over 2 × sec seconds. With sec
		// = 0.5 the sprite reaches full alpha after about 1 s.
		var aTime = 0f;//経過時間初期化
		while(aTime < sec) { //経過時間が指定時間より小さいか判定
			aTime += Time.deltaTime / 2;//経過時間に時間を足している
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);//色と透過度を入れ替えている
			yield return 0; //値を返している
		}
        if (cb != null) //if文でコールバックの処理
        {
            cb();
        }
		yield return 0;
	}
}
