/*
 * Runs a stage with three linked puzzles. A four-digit lock opens a treasure box. A large broken
 * mirror opens only while the sword item is held or selected. A light path needs the sword set on
 * a statue and turned, plus two mirror slots filled, before it lights a crystal. UseItem steps
 * flag pairs for the sword and both mirrors, ItemUseFlgOff clears them, and the setter methods
 * read and clear them. SwordSetFlg, SwordRotationCnt and MirrorSSSetFlg decide which BeamObj
 * renderers show. Every path that lights BeamObj[4] also sends "Flg" true to DoorObj, and turning
 * the sword away or taking it sends false.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt23 : MonoBehaviour {

	//全体

	// ボタン用スクリプト
	public BtnManager BM;
	// 画面用スクリプト
	public UiManager UM;
	//アイテム用スクリプト
	public ItemManager IM;
	//ドアオブジェクト
	public GameObject DoorObj;

	//宝箱用
	//宝箱が開いているかどうか
	bool TresureBoxUpFlg;
	//数字ボタンオブジェクト
	public GameObject[] BoxBtnObj;
	//Okボタンオブジェクト
	public GameObject BoxOkBtnObj;
	//番号用スプライト
	public tk2dSprite[] BoxNumSprite;
	//番号用カウント変数
	int[] BoxNumCnt = new int[]{1, 1, 1, 1};
	//宝箱オブジェクトのUI
	public GameObject TresureBoxUpObj;
	//宝箱フタ
	public GameObject TresureBoxCoverUpObj;

	//アイテムオブジェクト
	public GameObject Item1Obj;

	//剣を使ったかどうか（謎）
	bool SwordUseFlg;
	//剣を持っているかどうか（謎）
	bool SwordUpFlg;
	//鏡１を使ったかどうか（謎）
	bool Mirror1UseFlg;
	//鏡１を持っているかどうか（謎）
	bool Mirror1UpFlg;
	//鏡２を使ったかどうか（謎）
	bool Mirror2UseFlg;
	//鏡２を持っているかどうか（謎）
	bool Mirror2UpFlg;
	//剣がセットされているかどうか
	bool SwordSetFlg;
	//光線ビーム細
	public tk2dSprite LightBeamSprite;

	//剣
	//剣オブジェクト
	public GameObject SwordObj;
	//剣回転回数
	int SwordRotationCnt;
	//ビームオブジェクト郡
	public GameObject[] BeamObj;
	//大きい鏡オブジェクト
	public GameObject LargeMirrorUpObj;

	//破片（割れた鏡）
	public GameObject MirrorBrokenObj;
	//黒くなったアイテムオブジェクト
	public GameObject[] MirrorBlkObj;
	//拾った破片の個数
	int MirrorGetCnt;
	//割れた鏡の破片
	public tk2dSprite BrokenSSSprite;
	//鏡のハメこみ細
	public tk2dSprite[] MirrorSSSprite;
	//鏡をはめ込んだかどうか
	bool[] MirrorSSSetFlg = new bool[2];

	//クリスタル
	public GameObject LightCrystalObj;

	// Use this for initialization
	void Start () {
		
	}

	//アイテム使用
	void UseItem(string SpriteName) {
		//剣
		if(SpriteName == "item_sword2") {
			// Each of the three items runs its own independent cycle: none, held (Up), selected
			// (Use), then none again. Clicking one item leaves the other items' flags alone.
			if(!SwordUseFlg && !SwordUpFlg) {
				SwordUpFlg = true;
			}
			else if(!SwordUseFlg && SwordUpFlg) {
				SwordUseFlg = true;
			}
			else if(SwordUseFlg && SwordUpFlg) {
				SwordUseFlg = false;
				SwordUpFlg = false;
			}
		}
		//鏡1
		if(SpriteName == "itm_mirror01") {
			if(!Mirror1UseFlg && !Mirror1UpFlg) {
				Mirror1UpFlg = true;
			}
			else if(!Mirror1UseFlg && Mirror1UpFlg) {
				Mirror1UseFlg = true;
			}
			else if(Mirror1UseFlg && Mirror1UpFlg) {
				Mirror1UseFlg = false;
				Mirror1UpFlg = false;
			}
		}
		//鏡2
		if(SpriteName == "itm_mirror02") {
			if(!Mirror2UseFlg && !Mirror2UpFlg) {
				Mirror2UpFlg = true;
			}
			else if(!Mirror2UseFlg && Mirror2UpFlg) {
				Mirror2UseFlg = true;
			}
			else if(Mirror2UseFlg && Mirror2UpFlg) {
				Mirror2UseFlg = false;
				Mirror2UpFlg = false;
			}
		}
	}

	//ギミック処理
	void GimmicAction(string GimmicName) {
		//ドアオブジェクト
		if(GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}

		//宝箱用いメソッド
		if(GimmicName == "TresureBoxUp") {
			// The flag records that the keypad screen is open, so BackBtnAction knows to return to
			// the box screen.
			TresureBoxUpFlg = true;
			BM.BackBtnOnMouseDown("TresureBox");
			BM.UpScreen("TresureBoxUp");
		}
		
		// TenkeyBtn1–TenkeyBtn4 map to digit indexes 0–3 of BoxNumCnt.
		if(GimmicName == "TenkeyBtn1") {
			BoxBtnChange(0);
		}
		else if(GimmicName == "TenkeyBtn2") {
			BoxBtnChange(1);
		}
		else if(GimmicName == "TenkeyBtn3") {
			BoxBtnChange(2);
		}
		else if(GimmicName == "TenkeyBtn4") {
			BoxBtnChange(3);
		}

		if(GimmicName == "BoxOkBtn") {
			BoxBtnCheck();
		}

		//剣を配置する処理
		if(GimmicName == "StatueMan") {
			SwordGet();
		}
		//剣を回転させる
		if(GimmicName == "Sword") {
			SwordRotation();
		}

		//破片
		if(GimmicName == "Item2") {
			//カウント加算
			MirrorGetCnt++;
			// Each piece raises MirrorGetCnt, shows its own blackened marker and swaps to a
			// one-piece-missing sprite. Whichever piece comes second switches to
			// "mirror_broken_s04", so the order of pickup does not matter.
			BrokenSSSprite.SetSprite("mirror_broken_s03");
			MirrorBlkObj[0].renderer.enabled = true;
			//破片が2個取れたら割れた鏡の切り替え
			if(MirrorGetCnt == 2) {
				BrokenSSSprite.SetSprite("mirror_broken_s04");
			}
		}
		else if(GimmicName == "Item3") {
			//カウント加算
			MirrorGetCnt++;
			BrokenSSSprite.SetSprite("mirror_broken_s02");
			MirrorBlkObj[1].renderer.enabled = true;
			//破片が2個取れたら割れた鏡の切り替え
			if(MirrorGetCnt == 2) {
				BrokenSSSprite.SetSprite("mirror_broken_s04");
			}
		}

		//割れた鏡を上から見る
		if(GimmicName == "LargeMirrorUp") {
			// Only works while the sword flags are set. It reads them without clearing, so the
			// sword stays in the inventory.
			MirrorBrokenAction();
		}

		//鏡のハメ込み処理
		if(GimmicName == "Mirror1") {
			Mirror1SetAction();
		}
		if(GimmicName == "Mirror2") {
			Mirror2SetAction();
		}
	}

	//鏡２をハメ込む
	void Mirror2SetAction() {
		// Slot 1 takes whichever mirror item is held or selected and shows that mirror's sprite.
		// The slot's collider then goes off, so each slot is filled only once.
		if(Mirror1UseFlg || Mirror1UpFlg) {
			Mirror1UseFlg = false;
			Mirror1UpFlg = false;
			IM.UseItemViewDisable("itm_mirror01");
			MirrorSSSprite[1].SetSprite("itm_mirror01");
			MirrorSSSprite[1].renderer.enabled = true;
			MirrorSSSprite[1].collider.enabled = false;
			MirrorSSSetFlg[1] = true;
			// The crystal lights and the door flag turns true only with the sword set upright and
			// both slots filled, in any order.
			if(SwordSetFlg && SwordRotationCnt == 1 && MirrorSSSetFlg[0]) {
				BeamObj[4].renderer.enabled = true;
				LightCrystalObj.renderer.enabled = true;
				DoorObj.SendMessage("Flg", true);
			}
		}
		if(Mirror2UseFlg || Mirror2UpFlg) {
			Mirror2UseFlg = false;
			Mirror2UpFlg = false;
			IM.UseItemViewDisable("itm_mirror02");
			MirrorSSSprite[1].SetSprite("itm_mirror02");
			MirrorSSSprite[1].renderer.enabled = true;
			MirrorSSSprite[1].collider.enabled = false;
			MirrorSSSetFlg[1] = true;
			if(SwordSetFlg && SwordRotationCnt == 1 && MirrorSSSetFlg[0]) {
				BeamObj[4].renderer.enabled = true;
				LightCrystalObj.renderer.enabled = true;
				DoorObj.SendMessage("Flg", true);
			}
		}
	}

	//鏡１をはめ込む
	void Mirror1SetAction() {
		//鏡１使った
		if(Mirror1UseFlg || Mirror1UpFlg) {
			// Slot 0 counterpart of Mirror2SetAction. Filling this slot is what brings beams 2 and
			// 3 into the chain.
			Mirror1UseFlg = false;
			Mirror1UpFlg = false;
			IM.UseItemViewDisable("itm_mirror01");
			MirrorSSSprite[0].SetSprite("itm_mirror01");
			MirrorSSSprite[0].renderer.enabled = true;
			MirrorSSSprite[0].collider.enabled = false;
			MirrorSSSetFlg[0] = true;
			// Beams 2 and 3 need the sword set upright and slot 0 filled.
			if(SwordSetFlg && SwordRotationCnt == 1) {
				BeamObj[2].renderer.enabled = true;	
				BeamObj[3].renderer.enabled = true;
			}
			if(SwordSetFlg && SwordRotationCnt == 1 && MirrorSSSetFlg[1]) {
				BeamObj[4].renderer.enabled = true;
				LightCrystalObj.renderer.enabled = true;
				DoorObj.SendMessage("Flg", true);
			}
		}
		if(Mirror2UseFlg || Mirror2UpFlg) {
			Mirror2UseFlg = false;
			Mirror2UpFlg = false;
			IM.UseItemViewDisable("itm_mirror02");
			MirrorSSSprite[0].SetSprite("itm_mirror02");
			MirrorSSSprite[0].renderer.enabled = true;
			MirrorSSSprite[0].collider.enabled = false;
			MirrorSSSetFlg[0] = true;
			if(SwordSetFlg && SwordRotationCnt == 1) {
				BeamObj[2].renderer.enabled = true;	
				BeamObj[3].renderer.enabled = true;
			}
			if(SwordSetFlg && SwordRotationCnt == 1 && MirrorSSSetFlg[1]) {
				BeamObj[4].renderer.enabled = true;
				LightCrystalObj.renderer.enabled = true;
				DoorObj.SendMessage("Flg", true);
			}
		}
	}

	//割れた鏡
	void MirrorBrokenAction() {
		//剣を使っていたら
		if(SwordUseFlg || SwordUpFlg) {
			// The large mirror's collider goes off so the broken mirror and its sprite are
			// revealed only once.
			LargeMirrorUpObj.collider.enabled = false;
			MirrorBrokenObj.SetActive(true);
			BrokenSSSprite.renderer.enabled = true;
		}
	}

	//剣回転処理
	void SwordRotation() {
		// The count cycles 0 → 1 → 2 → 0, mapping to −45°, −90° and −135°. Starting from 0, the
		// first press reaches −90°, and three presses return to −45°.
		SwordRotationCnt++;
		//回転数が３になれば初期id
		if(SwordRotationCnt == 3) {
			SwordRotationCnt = 0;
		}		
		//初期id
		if(SwordRotationCnt == 0) {
			// Counts 0 and 2 both hide every beam and the crystal and lock the door, whatever the
			// slots hold.
			SwordObj.transform.eulerAngles = new Vector3(0, 0, -45);
			for(int a = 0; a < BeamObj.Length; a++) {
				BeamObj[a].renderer.enabled = false;
			}	
			LightCrystalObj.renderer.enabled = false;
			DoorObj.SendMessage("Flg", false);
		}
		else if(SwordRotationCnt == 1) {
			// Count 1 rebuilds the chain from the current slots. Beams 0 and 1 show always, beams
			// 2 and 3 need slot 0, and beam 4, the crystal and the door flag need both slots. This
			// branch does not check SwordSetFlg.
			SwordObj.transform.eulerAngles = new Vector3(0, 0, -90);
			BeamObj[0].renderer.enabled = true;
			BeamObj[1].renderer.enabled = true;
			if(MirrorSSSetFlg[0]) {
				BeamObj[2].renderer.enabled = true;				
				BeamObj[3].renderer.enabled = true;
			}
			if(MirrorSSSetFlg[0] && MirrorSSSetFlg[1]) {
				BeamObj[4].renderer.enabled = true;
				LightCrystalObj.renderer.enabled = true;
				DoorObj.SendMessage("Flg", true);
			}
		}
		else if(SwordRotationCnt == 2) {
			SwordObj.transform.eulerAngles = new Vector3(0, 0, -135);
			for(int a = 0; a < BeamObj.Length; a++) {
				BeamObj[a].renderer.enabled = false;
			}	
			LightCrystalObj.renderer.enabled = false;
			DoorObj.SendMessage("Flg", false);
		}
	}

	//剣を取得する処理
	void SwordGet() {
		//剣をセットする
		if(!SwordSetFlg) {
			//剣を使ったら
			if(SwordUseFlg || SwordUpFlg) {
				// Placing consumes the sword item. The beam sprite's scale is set to (2, 1, 1)
				// while the sword sits on the statue and goes back to (2, 2, 1) when it is taken.
				SwordUseFlg = false;
				SwordUpFlg = false;
				IM.UseItemViewDisable("item_sword2");
				LightBeamSprite.scale = new Vector3(2f, 1f, 1f);
				SwordObj.SetActive(true);
				SwordSetFlg = true;

				//剣の向きが縦方向のとき
				if(SwordRotationCnt == 1) {
					// SwordRotationCnt survives taking and re-placing the sword. A sword placed
					// while the count is 1 lights the chain at once.
					BeamObj[0].renderer.enabled = true;
					BeamObj[1].renderer.enabled = true;
					if(MirrorSSSetFlg[0]) {
						BeamObj[2].renderer.enabled = true;
						BeamObj[3].renderer.enabled = true;
					}
					if(MirrorSSSetFlg[0] && MirrorSSSetFlg[1]) {
						BeamObj[4].renderer.enabled = true;
						LightCrystalObj.renderer.enabled = true;
						DoorObj.SendMessage("Flg", true);
					}
				}
			}
		}
		//剣をとる
		else {
			if(SwordSetFlg && SwordObj.activeSelf) {
				// Taking the sword returns it to the inventory, turns every beam and the crystal off
				// and locks the door again.
				IM.ItemGet(1);
				LightBeamSprite.scale = new Vector3(2f, 2f, 1f);
				SwordObj.SetActive(false);
				SwordSetFlg = false;
				for(int a = 0; a < BeamObj.Length; a++) {
					BeamObj[a].renderer.enabled = false;
				}	
				LightCrystalObj.renderer.enabled = false;
				DoorObj.SendMessage("Flg", false);
			}
		}
	}

	//暗号の数字ボタンの処理
	void BoxBtnChange(int Num) {
			AudioController.Play("uiボタンとテンキー");
		// The digit advances by one and wraps after 15. For example, a digit at 15 goes to 16,
		// which is reset to 1, and the sprite shown is "a_1".
		BoxNumCnt[Num]++;
		//参加の暗号が１６個目になったら１週目に戻る
		if(BoxNumCnt[Num] == 16) {
			BoxNumCnt[Num] = 1;
		}
		//画像変更
		BoxNumSprite[Num].SetSprite("a_" + BoxNumCnt[Num]);
	}

	//暗号が合っているかの処理
	void BoxBtnCheck() {
		//画像番号が暗号に合っているかどうか
		if(BoxNumCnt[0] == 3 && BoxNumCnt[1] == 5 && BoxNumCnt[2] == 13 && BoxNumCnt[3] == 14) {
			//キャンバス内のオブジェクトを消去する
			for(int a = 0; a < BoxBtnObj.Length; a++) {
				// Runs only for digits 3, 5, 13 and 14, which from the initial 1s takes 2, 4, 12
				// and 13 presses. All keypad colliders go off so the code cannot be changed
				// afterwards.
				BoxBtnObj[a].collider.enabled = false;
			}
			TresureBoxUpObj.collider.enabled = false;
			BoxOkBtnObj.collider.enabled = false;
			//宝箱のふたを無効にする
			TresureBoxCoverUpObj.SetActive(false);
			//アイテムを宝箱の中に入れる
			Item1Obj.SetActive(true);
			
			//数字ボタン画面を閉じて宝箱画面に戻る
			BM.BackBtnOnMouseDown("TresureBoxUp");
			// Clearing the flag here means a later back press will not switch screens a second
			// time.
			TresureBoxUpFlg = false;
			BM.UpScreen("TresureBox");
		}
	}

	//戻るボタン
	public void BackBtnAction() {
		//宝箱数字ボタンをしまう
		if(TresureBoxUpFlg) {
			// Only closes the keypad while it is open. On the plain box screen the back button
			// does nothing here.
			BM.UpScreen("TresureBox");
			TresureBoxUpFlg = false;
		}
	}

	//アイテム使用用処理
	//アイテムがAdminから呼ばれたときにアイテムのフラグをオフにする処理
	public void ItemUseFlgOff(string SpriteName) {
		// Each name resets only its own item's pair, sending it back to the start of its UseItem
		// cycle.
		if(SpriteName == "item_sword2") {
			SwordUseFlg = false;
			SwordUpFlg = false;
		}
		if(SpriteName == "itm_mirror01") {
			Mirror1UseFlg = false;
			Mirror1UpFlg = false;
		}
		if(SpriteName == "itm_mirror02") {
			Mirror2UseFlg = false;
			Mirror2UpFlg = false;
		}
	}

	//こちらからは他スクリプフからは使わない
	//徐々に消えていく
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		// The fade takes 2 × sec seconds, and alpha falls as 1 − aTime / sec.
		var aTime = 0f;//経過時間初期化
		// If sec is 0 or less the loop is skipped, the color is untouched and cb runs immediately.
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
		// Like GoAlpha0 but alpha rises as aTime / sec over 2 × sec seconds. cb is called once,
		// after the last step.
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
