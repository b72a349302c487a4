/*
 * Runs one puzzle room. Inventory taps reach UseItem, which steps each item through a none, raised
 * and in-use cycle held in a pair of bool flags. Scene taps reach GimmicAction, which routes by
 * name to handlers that act only when the needed item's flags show it selected. Handlers consume
 * items and grant new ones through IM, play sounds, and signal DoorObj by SendMessage.
 * ItemUseFlgOff resets a pair of flags, and GoAlpha0 and GoAlpha255 are coroutines that fade a
 * sprite's alpha and then run an optional callback.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt1 : MonoBehaviour {

	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public GameObject DoorObj;

	//用途アイテムフラグ
	bool KnifeUseFlg;
	/// <summary>
	/// Each item has an Up and a Use flag, and the handlers treat the item as selected when either
	/// one is true.
	/// </summary>
	bool KnifeUpFlg;
	bool WoodUseFlg;
	bool WoodUpFlg;
	bool BranchUseFlg;
	bool BranchUpFlg;
	bool WoodDokUseFlg;
	bool WoodDokUpFlg;

	//スプライト取得用変数
	public tk2dSprite VineKnifeSprite;
	public tk2dSprite KnifeEffectSprite;
	public tk2dSprite BtnSprite;

	void Start () {
	
	}

	/// <summary>
	/// Three taps walk a pair from (false, false) to Up only, then to both true, then back to
	/// (false, false). The state with Use alone matches no branch, so a tap then changes nothing.
	/// </summary>
	void UseItem (string SpriteName) {
		//ナイフ＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_knife") {
			if (!KnifeUseFlg && !KnifeUpFlg) {
				KnifeUpFlg = true;
			} else if (!KnifeUseFlg && KnifeUpFlg) {
				KnifeUseFlg = true;
			} else if (KnifeUseFlg && KnifeUpFlg) {
				KnifeUseFlg = false;
				KnifeUpFlg = false;
			}
		}
		//ツル＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_vine") {
			if (!BranchUseFlg && !BranchUpFlg) {
				BranchUpFlg = true;
			} else if (!BranchUseFlg && BranchUpFlg) {
				BranchUseFlg = true;
			} else if (BranchUseFlg && BranchUpFlg) {
				BranchUseFlg = false;
				BranchUpFlg = false;
			}
		}
		//木＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_branch_01") {
			if (!WoodUseFlg && !WoodUpFlg) {
				WoodUpFlg = true;
			} else if (!WoodUseFlg && WoodUpFlg) {
				WoodUseFlg = true;
			} else if (WoodUseFlg && WoodUpFlg) {
				WoodUseFlg = false;
				WoodUpFlg = false;
			}
		}
		//木＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
		if (SpriteName == "item_branch_02") {
			if (!WoodDokUseFlg && !WoodDokUpFlg) {
				WoodDokUpFlg = true;
			} else if (!WoodDokUseFlg && WoodDokUpFlg) {
				WoodDokUseFlg = true;
			} else if (WoodDokUseFlg && WoodDokUpFlg) {
				WoodDokUseFlg = false;
				WoodDokUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName) {
		if (GimmicName == "BgVineKnife") {
			VineKnifeAction();
		}
		if (GimmicName == "Branch1") {
			Dokking1Action();
		}
		if (GimmicName == "VineUp") {
			Dokking2Action();
		}
		if (GimmicName == "Btn") {
			BtnAction();
		}
		if (GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}
	}

	void BtnAction() {
		// Needs item_branch_02 selected. DoorObj then receives Flg true and the button sprite is
		// disabled.
		if (WoodDokUseFlg || WoodDokUpFlg) {
			AudioController.Play("スイッチ");
			MyException.Disable(BtnSprite);
			DoorObj.SendMessage("Flg", true);
		}	
	}

	//ツルと木を使用  
	void Dokking1Action() {
		// Needs item_vine selected, while Dokking2Action needs item_branch_01. Either way both
		// items are cleared and hidden and item 4 is granted.
		if (BranchUseFlg || BranchUpFlg) {
			BranchUseFlg = false;
			BranchUpFlg = false;
			IM.UseItemViewDisable("item_vine");
			WoodUseFlg = false;
			WoodUpFlg = false;
			IM.UseItemViewDisable("item_branch_01");
			IM.ItemGet(4);
		}
	}

	//ツルと木を使用  
	void Dokking2Action() {
		if (WoodUseFlg || WoodUpFlg) {
			BranchUseFlg = false;
			BranchUpFlg = false;
			IM.UseItemViewDisable("item_vine");
			WoodUseFlg = false;
			WoodUpFlg = false;
			IM.UseItemViewDisable("item_branch_01");
			IM.ItemGet(4);
		}
	}

	//ツル切る  
	void VineKnifeAction() {
		// The collider goes off first, so taps during the fade cannot start it again. The effect
		// fades in, then fades out while the vine fades over 0.5, and item 3 is granted when the
		// vine's fade ends.
		if (KnifeUseFlg || KnifeUpFlg) {
			AudioController.Play("ナイフで切る");
			VineKnifeSprite.collider.enabled = false;
			StartCoroutine(GoAlpha255 (KnifeEffectSprite, 0.1f, ()=>{
				StartCoroutine(GoAlpha0 (KnifeEffectSprite, 0.1f, ()=>{
				}));
				StartCoroutine(GoAlpha0 (VineKnifeSprite, 0.5f, ()=>{
					IM.ItemGet(3);
				}));
			}));

		}
	}

	//戻るボタン押したとき使うフラグをオフにする
	public void BackBtnAction() {
	}

	//長押しした時使用フラグを０にする
	public void ItemUseFlgOff(string SpriteName) {
		if (SpriteName == "item_knife") {
			KnifeUseFlg = false;
			KnifeUpFlg = false;
		}
		if (SpriteName == "item_vine") {
			BranchUseFlg = false;
			BranchUpFlg = false;
		}
		if (SpriteName == "item_branch_01") {
			WoodUseFlg = false;
			WoodUpFlg = false;
		}
		if (SpriteName == "item_branch_02") {
			WoodDokUseFlg = false;
			WoodDokUpFlg = false;
		}
	}

	//透明化してく
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec)
		{
			// Halving deltaTime makes the fade last about twice sec, so sec 0.1 takes roughly 0.2
			// seconds at any frame rate.
			aTime += Time.deltaTime / 2;
			// Alpha falls from 1 to 0 as elapsed over sec. The last step may fall slightly below
			// zero.
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		// The callback runs once the loop ends, one frame before the coroutine finishes.
		if (cb != null) { cb(); }
		yield return 0;
	}

	//不透明化してく
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec)
		{
			aTime += Time.deltaTime / 2;
			// Like GoAlpha0 this is normalised, so alpha climbs to 1 whatever sec is.
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		if (cb != null) { cb(); }
		yield return 0;
	}


}
