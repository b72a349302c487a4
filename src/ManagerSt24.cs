/*
 * Runs one stage where a tile and a small white triangle are placed into two slots. Once both are
 * placed, in either order, two triangle objects slide apart. Flag pairs for the two items are
 * stepped by UseItem, cleared by ItemUseFlgOff, and read and cleared by the set methods, which
 * share TileSetCnt. The Item1 gimmick hides the held tile object and enables the PicObj colliders.
 * LampOk holds a timed sequence that hides the buttons, sets the door flag and changes screens.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt24 : MonoBehaviour {

//全体

	// ボタン用スクリプト
	public BtnManager BM;
	// 画面用スクリプト
	public UiManager UM;
	//アイテム用スクリプト
	public ItemManager IM;
	//ドアオブジェクト
	public GameObject DoorObj;

//タイルとはめ込み用変数
	//タイルを使ったかどうか
	bool TileUseFlg;
	//タイルを持っているかどうか
	bool TileUpFlg;
	//小さい白い三角を使ったか
	bool TriangleUseFlg;
	//小さい白い三角を持っているかどうか
	bool TriangleUpFlg;

	//持っているタイルオブジェクト
	public GameObject ItemTileObj;

	//スライドパズル
	public SlidePazzule SlidePazzuleScript;

	//眼など３箇所
	public GameObject[] PicObj;

	//タイル持ってない状態の時
	//タイルアップスクリーンを下から見る
	bool TileUpScreenFlg;
	//小さいタイルオブジェクト
	public GameObject SmallTileObj;
	//小さい白い三角オブジェクト
	public GameObject SmallTriangleObj;
	//セットカウント
	int TileSetCnt;
	//白い三角オブジェクト
	public GameObject[] TriangleObj;
	//ボタンオブジェクト
	public GameObject[] BtnObj;

	// Use this for initialization
	void Start () {
	
	}

	//アイテム使用
	void UseItem(string SpriteName) {
		//タイル
		if(SpriteName == "itm_tile") {
			// Both items use the same three-step cycle: none, then held (Up), then selected (Use),
			// then none again.
			if(!TileUseFlg && !TileUpFlg) {
				TileUpFlg = true;
			}
			else if(!TileUseFlg && TileUpFlg) {
				TileUseFlg = true;
			}
			else if(TileUseFlg && TileUpFlg) {
				TileUseFlg = false;
				TileUpFlg = false;
			}
		}
		//小さい白い三角
		if(SpriteName == "itm_small_triangle") {
			if(!TriangleUseFlg && !TriangleUpFlg) {
				TriangleUpFlg = true;
			}
			else if(!TriangleUseFlg && TriangleUpFlg) {
				TriangleUseFlg = true;
			}
			else if(TriangleUseFlg && TriangleUpFlg) {
				TriangleUseFlg = false;
				TriangleUpFlg = false;
			}
		}
	}

	//ギミック処理
	void GimmicAction(string GimmicName) {
		//ドアオブジェクト
		if(GimmicName == "Door") {
			DoorObj.SendMessage("DoorMove");
		}

		//持っているものをスライドパズルに当てたとき
		if(GimmicName == "Item1") {
			//持っているタイルを消去
			ItemTileObj.SetActive(false);
			//スライドパズルのオブジェクトを開放
			for(int a = 0; a < PicObj.Length; ++a) {
				// Enabling these colliders is what makes the PicObj objects clickable after Item1
				// is used.
				PicObj[a].collider.enabled = true;
			}
		}

		//小さいタイル
		if(GimmicName == "SmallTile") {
			SmallTileSet();
		}
		//小さい白い三角
		if(GimmicName == "SmallTriangle") {
			SmallTriangleSet();
		}
	}

	//小さい白い三角処理
	void SmallTriangleSet() {
		// The slot takes the triangle when it is either held or selected. Its collider then goes
		// off, so each slot counts toward TileSetCnt only once.
		if(TriangleUseFlg || TriangleUpFlg) {
			TriangleUseFlg = false;
			TriangleUpFlg = false;
			IM.UseItemViewDisable("itm_small_triangle");
			SmallTriangleObj.renderer.enabled = true;
			SmallTriangleObj.collider.enabled = false;
			TileSetCnt++;
			// TileSetCnt is shared with SmallTileSet, so whichever item is placed second (count 2)
			// starts the triangle movement.
			if(TileSetCnt == 2) {
				StartCoroutine(TriangleMoveAction());
			}
		}
	}

	//タイル処理
	void SmallTileSet() {
		// Tile counterpart of SmallTriangleSet, with the same single-use collider and shared
		// count.
		if(TileUseFlg || TileUpFlg) {
			TileUseFlg = false;
			TileUpFlg = false;
			IM.UseItemViewDisable("itm_tile");
			SmallTileObj.renderer.enabled = true;
			SmallTileObj.collider.enabled = false;
			TileSetCnt++;
			if(TileSetCnt == 2) {
				StartCoroutine(TriangleMoveAction());
			}
		}
	}

	//三角移動処理
	IEnumerator TriangleMoveAction() {
		// After a 0.5 s pause, both triangles tween over 2 s to local x −430 and x 430, keeping
		// their own y and z.
		yield return new WaitForSeconds(0.5f);
		Go.to(TriangleObj[0].transform, 2f, new GoTweenConfig()
			.localPosition(new Vector3(-430, TriangleObj[0].transform.localPosition.y, TriangleObj[0].transform.localPosition.z), false)
			.onComplete(c => {}));			
		Go.to(TriangleObj[1].transform, 2f, new GoTweenConfig()
			.localPosition(new Vector3(430, TriangleObj[1].transform.localPosition.y, TriangleObj[1].transform.localPosition.z), false)
			.onComplete(c => {}));
	}

	//解錠
	IEnumerator LampOk() {
		// Order matters here: the back button is cleared, the view moves right and both buttons
		// hide, then the door flag turns true 1 s later, and 1 s after that the view moves left
		// and switches to the "Tiles" screen.
		BM.BackBtnOnMouseDown("Tiles");
		BM.RightMove();
		BtnObj[0].SetActive(false);
		BtnObj[1].SetActive(false);
		yield return new WaitForSeconds(1);
		DoorObj.SendMessage("Flg", true);
		yield return new WaitForSeconds(1);
		BM.LeftMove();
		BM.UpScreen("Tiles");
	}

	//戻るボタン
	public void BackBtnAction() {
		
	}

	//アイテム使用用処理
	//アイテムがAdminから呼ばれたときにアイテムのフラグをオフにする処理
	public void ItemUseFlgOff(string SpriteName) {
		// Resets only the named item's pair, so the next UseItem call for that item starts from
		// the held state again.
		if(SpriteName == "itm_tile") {
			TileUseFlg = false;
			TileUpFlg = false;
		}
		if(SpriteName == "itm_small_triangle") {
			TriangleUseFlg = false;
			TriangleUpFlg = false;
		}
	}

	//こちらからは他スクリプフからは使わない
	//徐々に消えていく
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		// The fade takes 2 × sec seconds, and alpha falls as 1 − aTime / sec.
		var aTime = 0f;//経過時間初期化
		// If sec is 0 or less the loop is skipped and cb is called at once.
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
		// Like GoAlpha0 but alpha rises as aTime / sec. With sec = 1 it climbs from 0 to 1 over
		// about 2 s.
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
