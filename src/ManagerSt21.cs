/*
 * Runs a room with a two-digit box lock and a keyhole in the door. UseItem cycles the selection
 * flags for the memo and the key. GimmicAction routes taps by name to the dial, check and keyhole
 * handlers. The correct box code opens the box to reveal Item2, and using the key sends the door
 * its unlock flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt21 : MonoBehaviour 
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;

	/// <summary>
	/// True while the box close-up is shown; BackBtnAction uses it to return to the box view.
	/// </summary>
	bool TresureBoxUpFlg;
	public GameObject[] BoxBtnObj;
	public GameObject BoxOkBtnObj;
	/// <summary>
	/// Two digits, each 0 to 9, shown by BoxNumSprite.
	/// </summary>
	int[] BoxNumCnt = new int[2];

	public tk2dSprite[] BoxNumSprite;
	public GameObject TresureBoxUpObj;
	public GameObject TresureBoxCoverUpObj;

	public GameObject Item2Obj;
	bool MemoUseFlg;
	bool MemoUpFlg;

	bool KeyUseFlg;
	bool KeyUpFlg;
	public GameObject KeyHoleObj;

	// Use this for initialization
	void Start () 
	{
	
	}

	void UseItem(string SpriteName)
	{
	if(SpriteName == "item_memo_roll")
		{
		if(!MemoUseFlg && !MemoUpFlg)
			{
			MemoUpFlg = true;
			}
		else if(!MemoUseFlg && MemoUpFlg)
			{
			MemoUseFlg = true;
			}
		else if(MemoUseFlg && MemoUpFlg)
			{
			MemoUseFlg = false;
			MemoUpFlg = false;
			}
		}

	if(SpriteName == "item_key")
		{
		if(!KeyUseFlg && !KeyUpFlg)
			{
			KeyUpFlg = true;
			}
		else if(!KeyUseFlg && KeyUpFlg)
			{
			KeyUseFlg = true;
			}
		else if(KeyUseFlg && KeyUpFlg)
			{
			KeyUseFlg = false;
			KeyUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName)
	{
	if(GimmicName == "Door")
		{
		DoorObj.SendMessage("DoorMove");
		}

	if(GimmicName == "TresureBoxUp")
		{
        TresureBoxUpFlg = true;
        BM.BackBtnOnMouseDown("TresureBox");
        BM.UpScreen("TresureBoxUp");
		}

	if(GimmicName == "TenkeyBtn1")
		{
		BoxBtnChange(0);
		}

	if(GimmicName == "TenkeyBtn2")
		{
		BoxBtnChange(1);
		}

	if(GimmicName == "BoxOkBtn")
		{
		BoxBtnCheck();
		}

	if(GimmicName == "KeyHole")
		{
		KeyOpen();
		}
	}
	
	void KeyOpen()
	{
	// Either flag counts as the key being selected.
	if(KeyUseFlg || KeyUpFlg)
		{
		AudioController.Play("ドアに鍵を使ったとき");

		DoorObj.SendMessage("Flg" , true);
		KeyUseFlg = false;
		KeyUpFlg = false;

		IM.UseItemViewDisable("item_key");

        // With the keyhole collider off, the key can be used only once.
        KeyHoleObj.collider.enabled = false;
		}
	}

	void BoxBtnChange(int Num)
	{
	AudioController.Play("uiボタンとテンキー");

	BoxNumCnt[Num]++;
	
	// A press on 9 gives 10, which wraps to 0.
	if(BoxNumCnt[Num] == 10)
		{
		BoxNumCnt[Num] = 0;
		}
		
	BoxNumSprite[Num].SetSprite(BoxNumCnt[Num].ToString());
	}

	void BoxBtnCheck()
	{
	// Only 2-0 opens; a wrong code does nothing and the dials stay where they are.
	if(BoxNumCnt[0] == 2 && BoxNumCnt[1] == 0)
		{
		// The box buttons, the box and the OK button all lose their colliders, so the solved lock
		// takes no more taps.
		for(int i = 0;i<BoxBtnObj.Length;i++)
			{
			BoxBtnObj[i].collider.enabled = false;
			}
		TresureBoxUpObj.collider.enabled = false;	
		BoxOkBtnObj.collider.enabled = false;		
		TresureBoxCoverUpObj.SetActive(false);
		Item2Obj.SetActive(true);
		
        BM.BackBtnOnMouseDown("TresureBoxUp");
        TresureBoxUpFlg = false;
        BM.UpScreen("TresureBox");
		}
	}
	
	public void BackBtnAction()
	{
	if(TresureBoxUpFlg)
		{
		BM.UpScreen("TresureBox");
        TresureBoxUpFlg = false;
		}
	}

	public void ItemUseFlgOff(string SpriteName)
	{
	if(SpriteName == "item_memo_roll")
		{
        MemoUseFlg = false;
        MemoUpFlg = false;
		}
	if(SpriteName == "item_key")
		{
        KeyUseFlg = false;
        KeyUpFlg = false;
		}
	}

	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb) 
		{
		float aTime = 0.0f;

		while ( aTime < sec ) 
			{
			aTime += Time.deltaTime/2;			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
			yield return (0);
			}
					
		if(cb != null) cb();
		yield return (0);
		}

	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb) 
		{
		float aTime = 0.0f;

		while ( aTime < sec ) 
			{
			aTime += Time.deltaTime/2;			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return (0);
			}
		if(cb != null) cb();
		
		yield return (0);
		}
}
