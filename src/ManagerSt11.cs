/*
 * Runs a room with a three-digit box lock, a cloth that can be laid on a portrait or on a box, and
 * a keyed door. UseItem cycles the cloth and the key through raised and in-use flags, and
 * GimmicAction routes scene taps by name. The box code is worked in a close-up opened by BoxUp.
 * BoxUpFlg records that the close-up is open, so BackBtnAction and a solved code can return to the
 * BoxSS screen through BM. The key sets the door's flag, and the cloth reveals objects whose taps
 * take the cloth away again.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt11 : MonoBehaviour {

	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public GameObject DoorObj;

	/// <summary>
	/// Holds the current digit for each box button, from 0 to 9.
	/// </summary>
	int[] NumCnt = new int[3];

	//用途アイテムフラグ
	bool KeyUseFlg;
	bool KeyUpFlg;
	bool ClothUseFlg;
	bool ClothUpFlg;

	//箱を開ける為の布
	public GameObject BoxCoverUpObj;
	public GameObject[] BoxCloth;

	//肖像画めくって布をかけるの
	public GameObject ArtPaternUpObj;
	public GameObject[] ArtPaternClothObj;

	//箱の番号変えて開ける
	public GameObject[] BoxBtnObj;
	public tk2dSprite[] NumSprite;
	public GameObject BoxUpObj;
	bool BoxUpFlg;

	//アイテムゲット用オブジェクト
	public GameObject Item2Obj;
	public GameObject Item3Obj;
	public GameObject Item4Obj;

	//鍵穴入れるの
	public GameObject KeyHoleObj;


	void Start () {
	
	}

	void UseItem (string SpriteName) {
		//布＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_cloth") {
			if (!ClothUseFlg && !ClothUpFlg) {
				ClothUpFlg = true;
			} else if (!ClothUseFlg && ClothUpFlg) {
				ClothUseFlg = true;
			} else if (ClothUseFlg && ClothUpFlg) {
				ClothUseFlg = false;
				ClothUpFlg = false;
			}
		}
		//鍵＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_key") {
			if (!KeyUseFlg && !KeyUpFlg) {
				KeyUpFlg = true;
			} else if (!KeyUseFlg && KeyUpFlg) {
				KeyUseFlg = true;
			} else if (KeyUseFlg && KeyUpFlg) {
				KeyUseFlg = false;
				KeyUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName) {
		//Door＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}
		//箱Up＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "BoxUp") {
			// BoxUpFlg marks the close-up as showing so BackBtnAction can leave it.
			BoxUpFlg = true;
			BM.BackBtnOnMouseDown ("BoxSS");
			BM.UpScreen ("BoxUp");
		}
		//肖像画めくって上に布をかける＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "ArtPaternUp") {
			ArtPaternClothSet();
		}
		// A tap on Item2 reverses ArtPaternClothSet: the cloth is hidden and the portrait's tap
		// target comes back on. Item3 does the same for the box.
		if (GimmicName == "Item2") {
			ArtPaternClothObj [0].SetActive (false);
			ArtPaternClothObj [1].SetActive (false);
			ArtPaternUpObj.collider.enabled = true;
		}
		//箱に布かける＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "BoxCoverUp") {
			BoxClothSet();
		}
		if (GimmicName == "Item3") {
			BoxCloth [0].SetActive (false);
			BoxCloth [1].SetActive (false);
			BoxCoverUpObj.collider.enabled = true;
		}
		//番号変える＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "Btn1") {
			BtnChange (0);
		}
		if (GimmicName == "Btn2") {
			BtnChange (1);
		}
		if (GimmicName == "Btn3") {
			BtnChange (2);
		}
		//鍵穴＊＊＊＊＊
		if (GimmicName == "KeyHole") {
			KeyOpen ();
		}
	}

	void KeyOpen() {
		// Having the key selected is enough. The key is then consumed and the keyhole collider is
		// turned off, so later taps do nothing.
		if (KeyUseFlg || KeyUpFlg) {
			AudioController.Play("ドアに鍵を使ったとき");
			DoorObj.SendMessage ("Flg", true);
			KeyUseFlg = false;
			KeyUpFlg = false;
			IM.UseItemViewDisable ("item_key");
			KeyHoleObj.collider.enabled = false;
		}
	}

	//箱の番号変わる
	void BtnChange (int Num) {
		AudioController.Play ("uiボタンとテンキー");
		NumCnt[Num]++;
		// Wraps from 9 back to 0 like a dial.
		if (NumCnt[Num] == 10) {
			NumCnt[Num] = 0;
		}
		NumSprite[Num].SetSprite (NumCnt[Num] .ToString());
		//クリアしたら＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (NumCnt [0] == 6 && NumCnt [1] == 3 && NumCnt[2] == 0) {
			for (int a = 0; a < BoxBtnObj.Length; a++) {
				BoxBtnObj [a].collider.enabled = false;
			}
			// Leaves the close-up and goes back to the overview, so Back no longer returns to it.
			BM.BackBtnOnMouseDown ("BoxUp");
			BoxUpFlg = false;
			BM.UpScreen ("BoxSS");
			BoxUpObj.collider.enabled = false;
			// The cover is hidden and Item4Obj shown. The BoxUp collider is already off, so the
			// close-up cannot be reopened.
			BoxCoverUpObj.SetActive (false);
			Item4Obj.SetActive (true);
		}
	}

	//箱に布かける
	void BoxClothSet () {
		// Consumes the cloth, as ArtPaternClothSet does. Two cloth objects appear and Item3Obj
		// becomes tappable, while the box cover's own tap stays off until Item3 is tapped.
		if (ClothUseFlg || ClothUpFlg) {
			BoxCloth [0].SetActive(true);
			BoxCloth [1].SetActive(true);
			Item3Obj.collider.enabled = true;
			BoxCoverUpObj.collider.enabled = false;
			IM.UseItemViewDisable ("item_cloth");
			ClothUseFlg = false;
			ClothUpFlg = false;
		}
	}

	//肖像画に布かける
	void ArtPaternClothSet () {
		if (ClothUseFlg || ClothUpFlg) {
			ArtPaternClothObj [0].SetActive(true);
			ArtPaternClothObj [1].SetActive(true);
			Item2Obj.collider.enabled = true;
			ArtPaternUpObj.collider.enabled = false;
			IM.UseItemViewDisable ("item_cloth");
			ClothUseFlg = false;
			ClothUpFlg = false;
		}
	}

	//戻るボタン押したとき使うフラグをオフにする
	public void BackBtnAction() {
		// Acts only when the box close-up is open; otherwise Back changes nothing in this room.
		if (BoxUpFlg) {
			BoxUpFlg = false;
			BM.UpScreen ("BoxSS");
		}
	}

	//長押しした時使用フラグを０にする
	public void ItemUseFlgOff(string SpriteName) {
		if (SpriteName == "item_cloth") {
			ClothUseFlg = false;
			ClothUpFlg = false;
		}
		if (SpriteName == "item_key") {
			KeyUseFlg = false;
			KeyUpFlg = false;
		}
	}

	//透明化してく
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec)
		{
			// Halved deltaTime makes the fade last roughly twice sec, so sec 1 takes about 2
			// seconds.
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		if (cb != null) { cb(); }
		yield return 0;
	}

	//不透明化してく
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec)
		{
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		if (cb != null) { cb(); }
		yield return 0;
	}
}
