/*
 * Runs a room with a two-digit code lock, a pot lid, a compass that can be turned, and two tile
 * slots. UseItem cycles the compass and the moon tile through raised and in-use flags, and
 * GimmicAction routes scene taps by name. Placing the moon tile and placing the cat each raise
 * SetCnt; the cat needs the compass, and only once it is turned to its back. The second placement
 * fades in both SikiSprite. Entering 1 and 4 and pressing OK locks the buttons, sets the door's
 * flag and calls BM.BackBtnOnMouseDown.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt10 : MonoBehaviour {

	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public GameObject DoorObj;

	/// <summary>
	/// Holds the current digit for each button, from 0 to 9, starting at 0.
	/// </summary>
	int[] NumCnt = new int[2];

	//用途アイテムフラグ
	bool PanelUseFlg;
	bool PanelUpFlg;
	bool CompasUseFlg;
	bool CompasUpFlg;
	//コンパスが今後どっち向きか 
	bool CompasChangeFlg;

	public tk2dSprite CompasUpSprite;

	//鍋のフタフラグ
	public GameObject PotCoverObj;
	bool PotCoverFlg;
	public GameObject Item1Obj;

	//猫と月
	public GameObject CatObj;
	public GameObject MoonObj;

	//番号変わるボタン
	public GameObject[] BtnObj;
	public tk2dSprite[] NumSprite;

	//決定ボタン
	public GameObject OkBtnObj;

	/// <summary>
	/// Both sprites fade in together once SetCnt reaches 2.
	/// </summary>
	public tk2dSprite[] SikiSprite;
	//セットした数
	int SetCnt;

	void Start () {
	
	}

	void UseItem (string SpriteName) {
		//コンパス＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_compass") {
			if (!CompasUseFlg && !CompasUpFlg) {
				CompasUpFlg = true;
			} else if (!CompasUseFlg && CompasUpFlg) {
				CompasUseFlg = true;
			} else if (CompasUseFlg && CompasUpFlg) {
				CompasUseFlg = false;
				CompasUpFlg = false;
			}
		}
		//牌＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_tile_moon") {
			if (!PanelUseFlg && !PanelUpFlg) {
				PanelUpFlg = true;
			} else if (!PanelUseFlg && PanelUpFlg) {
				PanelUseFlg = true;
			} else if (PanelUseFlg && PanelUpFlg) {
				PanelUseFlg = false;
				PanelUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName) {
		//Door＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}
		//フタ開ける＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "PotCoverUp") {
			PotOpenAction();
		}
		//コンパスが向き変える＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "CompassUp") {
			CompasChange();
		}
		//猫入れる＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "Siki2") {
			CatSetAction();
		}
		//月入れる＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "Siki1") {
			MoonSetAction();
		}
		//番号変える＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "Btn1") {
			BtnChange(0);
		}
		if (GimmicName == "Btn2") {
			BtnChange(1);
		}
		//番号確定ボタン＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (GimmicName == "OkBtn") {
			NumCheck();
		}
	}

	//数変わる
	void BtnChange (int Num) {
		// The digit wraps: 9 steps to 10, which is reset to 0. The sprite named by the digit
		// string "0" to "9" then shows it.
		NumCnt[Num]++;
		if (NumCnt[Num] == 10) {
			NumCnt[Num] = 0;
		}
		NumSprite[Num].SetSprite (NumCnt[Num] .ToString());
	}

	//番号チェック
	void NumCheck () {
		// Checked only when OK is pressed, not on each digit press. Turning off both digit
		// colliders and the OK collider freezes the code once it is correct.
		if (NumCnt [0] == 1 && NumCnt [1] == 4) {
			BtnObj [0].collider.enabled = false;
			BtnObj [1].collider.enabled = false;
			OkBtnObj.collider.enabled = false;
			DoorObj.SendMessage ("Flg",true);
			BM.BackBtnOnMouseDown ("TenkeySS");
		}
	}

	//月の牌セット
	void MoonSetAction () {
		if (PanelUseFlg || PanelUpFlg) {
			PanelUseFlg = false;
			PanelUpFlg = false;
			IM.UseItemViewDisable ("item_tile_moon");
			MoonObj.renderer.enabled = true;
			SetCnt++;
			// Either placement order works, because both handlers raise the shared SetCnt and
			// whichever one reaches 2 starts the fades. With sec 1, each fade takes about 2
			// seconds.
			if (SetCnt == 2) {
				StartCoroutine(GoAlpha255 (SikiSprite [0], 1f, ()=>{
				}));
				StartCoroutine(GoAlpha255 (SikiSprite [1], 1f, () => {
				}));
			}
		}
	}

	//猫セット
	void CatSetAction () {
		if (CompasUseFlg || CompasUpFlg) {
			// If the compass is selected but not turned, the tap does nothing and the compass
			// stays selected.
			if (CompasChangeFlg) {
				CompasUseFlg = false;
				CompasUpFlg = false;
				IM.UseItemViewDisable ("item_compass");
				CatObj.renderer.enabled = true;
				SetCnt++;
				if (SetCnt == 2) {
					StartCoroutine(GoAlpha255 (SikiSprite [0], 1f, ()=>{
					}));
					StartCoroutine(GoAlpha255 (SikiSprite [1], 1f, () => {
					}));
				}
			}
		}
	}

	//コンパスの向き変える
	void CompasChange () {
		if (!CompasChangeFlg) {
			CompasUpSprite.SetSprite ("item_compass_back");
			CompasChangeFlg = true;
		} else if (CompasChangeFlg) {
			CompasUpSprite.SetSprite ("item_compass");
			CompasChangeFlg = false;
		}
	}

	//鍋のフタ開け閉め
	void PotOpenAction () {
		// Each tap flips the lid. Opening lifts it 120 local units and shows Item1Obj; closing
		// moves it back the same 120 and hides the item, so the lid returns to its starting
		// position.
		if (!PotCoverFlg) {
			AudioController.Play ("フタ開く");
			PotCoverObj.transform.localPosition = new Vector3 (PotCoverObj.transform.localPosition.x, PotCoverObj.transform.localPosition.y + 120, PotCoverObj.transform.localPosition.z);
			PotCoverFlg = true;
			Item1Obj.SetActive (true);
		} 
		else if (PotCoverFlg) {
			PotCoverObj.transform.localPosition = new Vector3 (PotCoverObj.transform.localPosition.x, PotCoverObj.transform.localPosition.y - 120, PotCoverObj.transform.localPosition.z);
			PotCoverFlg = false;
			Item1Obj.SetActive (false);
		}
	}

	//戻るボタン押したとき使うフラグをオフにする
	public void BackBtnAction() {
	}

	//長押しした時使用フラグを０にする
	public void ItemUseFlgOff(string SpriteName) {
		if (SpriteName == "item_compass") {
			CompasUseFlg = false;
			CompasUpFlg = false;
		}
		if (SpriteName == "item_tile_moon") {
			PanelUseFlg = false;
			PanelUpFlg = false;
		}
	}

	//透明化してく
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec)
		{
			// Halved deltaTime makes the fade last roughly twice sec.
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
