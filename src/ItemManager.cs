/*
 * Keeps the five item slots, UseItem1 to UseItem5, in step with what is picked up and used. Start
 * must run first: it finds the slots, hides them and sets their boxes to item_box_off. ItemGet and
 * ItemSet fill the first hidden slot with the sprite at ItemNo-1 in ItemSpriteName, and
 * UseItemViewDisable hides the first shown slot with a given sprite name. Update turns a touch
 * that begins on a slot into UseItemFrame (slot number) for BtnManager and UseItem (sprite name)
 * for Manager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The five item slots of a stage. Item n shows the sprite named at n-1 in ItemSpriteName; a tap on a
/// filled slot tells BtnManager (frame) and Manager (the item's sprite name).
/// </summary>
public class ItemManager : MonoBehaviour {

	//アイテムのスプライト名
	public string[] ItemSpriteName;

	GameObject BtnManagerObj;
	GameObject Manager;
	tk2dSprite[] UseItemSprite = new tk2dSprite[5];

	void Start () {
		BtnManagerObj = GameObject.Find("BtnManager");
		Manager = GameObject.Find("Manager");

		for(int i=0;i<UseItemSprite.Length;i++){
			UseItemSprite[i] = GameObject.Find("UseItem"+(i+1)).GetComponent<tk2dSprite>();
			MyException.Disable(UseItemSprite[i].gameObject);
			GameObject.Find("UseItemBox"+(i+1)).GetComponent<tk2dSprite>().SetSprite("item_box_off");
		}
	}

	void Update () {
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;

				if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
					for(int i=0;i<UseItemSprite.Length;i++){
						if(hit.transform.name == "UseItem"+(i+1)){
							BtnManagerObj.SendMessage("UseItemFrame", i+1);
							// Manager learns the item by its sprite name, the same key
							// UseItemViewDisable later uses to find the slot.
							Manager.SendMessage("UseItem", UseItemSprite[i].GetCurrentSpriteDef().name);
						}
					}
				}
			}
		}
	}

	//アイテム取得：拾ったアイテムは画面から消す
	public void ItemGet(int ItemNo){
		ItemSet(ItemNo);

		GameObject ItemObj = GameObject.Find("Item"+ItemNo);
		if(ItemObj){
			MyException.Disable(ItemObj);
		}
	}

	//アイテムを空いている枠に入れる（選択中の枠があれば他の枠は押せなくなる）
	public void ItemSet(int ItemNo){
		BtnManagerObj.SendMessage("ItemGetCheck");
		for(int i=0;i<UseItemSprite.Length;i++){
			// A slot counts as free while its renderer is off. When all five are shown, the item
			// is placed nowhere.
			if(!UseItemSprite[i].renderer.enabled){
				UseItemSprite[i].SetSprite(ItemSpriteName[ItemNo-1]);
				MyException.Enable(UseItemSprite[i].gameObject);
				break;
			}
		}
	}

	//使ったアイテムを枠から消す
	public void UseItemViewDisable(string SpriteName){
		for(int i=0;i<UseItemSprite.Length;i++){
			if(UseItemSprite[i].renderer.enabled && UseItemSprite[i].GetCurrentSpriteDef().name == SpriteName){
				MyException.Disable(UseItemSprite[i].gameObject);
				BtnManagerObj.SendMessage("FrameChange", i+1);
				break;
			}
		}
	}
}
