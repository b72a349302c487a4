/*
 * Runs one room's puzzles: a book whose pages and cover flip, a maze that takes the book cover
 * item, and a three-digit dial that unlocks the door. UseItem moves each item's pair of selection
 * flags through a three-step cycle. GimmicAction takes a tapped object's name and picks the
 * handler. Handlers that consume an item check those flags, clear them and tell IM to hide the
 * item view. The GoAlpha coroutines fade a sprite and then run an optional callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt19 : MonoBehaviour 
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;

	/// <summary>
	/// Each item has an Up and Use flag pair; handlers accept the item when either is set.
	/// </summary>
	bool BookUseFlg;
	bool BookUpFlg;
	bool BookCoverUseFlg;
	bool BookCoverUpFlg;

	public GameObject BookCloseUpObj;
	public GameObject Item2Obj;
	public GameObject BookBaseObj;
	public tk2dSprite BookPageLeftSprite;
	public tk2dSprite BookPageRightSprite;
	public tk2dSprite NextPageSprite;
	public GameObject MemoTextObj;
	public GameObject BookPage2Obj;
	/// <summary>
	/// Counts page flips; BookPage wraps it from 4 back to 0.
	/// </summary>
	int PageCnt = 0;

	public GameObject BookCoverOffObj;
	public GameObject BookCoverOnObj;
	/// <summary>
	/// Set once Item2 has been taken through ItemChange, so opening the cover stops re-enabling
	/// Item2's collider.
	/// </summary>
	bool BookCoverOffFlg;

	public tk2dSprite[] UseItemSprite;
	public GameObject ItemBookUpObj;

	public GameObject UpMazeCoverObj;
	public GameObject MazeCoverSSObj;

	public GameObject[] BtnObj;
	public tk2dSprite[] NumSprite;
	/// <summary>
	/// One digit per dial, each 0 to 9, shown by the matching NumSprite.
	/// </summary>
	int[] NumCnt = new int[3];
	public GameObject OkBtnObj;

// Use this for initialization
	void Start () 
	{
	}

	void UseItem(string SpriteName)
	{
	// Three calls with one name run the cycle (false,false) -> Up -> Up and Use -> (false,false).
	// Both book names share one flag pair.
	if(SpriteName == "item_book_close 1")
		{
		if(!BookUseFlg && !BookUpFlg)
			{
			BookUpFlg = true;
			}
		else if(!BookUseFlg && BookUpFlg)
			{
			BookUseFlg = true;
			}
		else if(BookUseFlg && BookUpFlg)
			{
			BookUseFlg = false;
			BookUpFlg = false;
			}
		}

	if(SpriteName == "item_book_page02")
		{
		if(!BookUseFlg && !BookUpFlg)
			{
			BookUpFlg = true;
			}
		else if(!BookUseFlg && BookUpFlg)
			{
			BookUseFlg = true;
			}
		else if(BookUseFlg && BookUpFlg)
			{
			BookUseFlg = false;
			BookUpFlg = false;
			}
		}

	if(SpriteName == "item_book_cover")
		{
		if(!BookCoverUseFlg && !BookCoverUpFlg)
			{
			BookCoverUpFlg = true;
			}
		else if(!BookCoverUseFlg && BookCoverUpFlg)
			{
			BookCoverUseFlg = true;
			}
		else if(BookCoverUseFlg && BookCoverUpFlg)
			{
			BookCoverUseFlg = false;
			BookCoverUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName)
	{
	if(GimmicName == "Door")
		{
		DoorObj.SendMessage("DoorMove");
		}

	if(GimmicName == "BookCloseUp")
		{
		BookCloseUpObj.SetActive(false);
		BookCoverOnObj.SetActive(true);
		Item2Obj.SetActive(true);
		}

	if(GimmicName == "BookBase")
		{
		StartCoroutine(BookPage());
		}

	if(GimmicName == "BookEndRight")
		{
		BookCoverOnObj.SetActive(false);
		BookCoverOffObj.SetActive(true);

		// Both book ends act alike; Item2 is made tappable only while it has not been taken.
		if(!BookCoverOffFlg)
			{
			Item2Obj.collider.enabled = true;
			}
		}

	if(GimmicName == "BookEndLeft")
		{
		BookCoverOnObj.SetActive(false);
		BookCoverOffObj.SetActive(true);
		
		if(!BookCoverOffFlg)
			{
			Item2Obj.collider.enabled = true;
			}
		}

	if(GimmicName == "BookPage2")
		{
		BookCoverOffObj.SetActive(false);
		BookCoverOnObj.SetActive(true);
		}

	if(GimmicName == "Item2")
		{
		ItemChange();
		}

	if(GimmicName == "UpMaze")
		{
		// Either flag counts as the cover being selected, so a first or second tap on the item
		// both allow placing it.
		if(BookCoverUseFlg || BookCoverUpFlg)
			{
			UpMazeCoverObj.renderer.enabled = true;
			MazeCoverSSObj.renderer.enabled = true;

			BookCoverUseFlg = false;
			BookCoverUpFlg = false;

			IM.UseItemViewDisable("item_book_cover");
			}
		}

	if(GimmicName == "Btn1")
		{
		BtnChange(0);
		}

	if(GimmicName == "Btn2")
		{
		BtnChange(1);
		}

	if(GimmicName == "Btn3")
		{
		BtnChange(2);
		}

	if(GimmicName == "OkBtn")
		{
		NumCheck();
		}
	}

	void BtnChange(int Num)
	{
	AudioController.Play("uiボタンとテンキー");

	NumCnt[Num]++;
	
	// Wraps the digit: a press on 9 gives 10, which becomes 0.
	if(NumCnt[Num] == 10)
		{
		NumCnt[Num] = 0;
		}
		
	NumSprite[Num].SetSprite(NumCnt[Num].ToString());
	}

	void NumCheck()
	{
	// Only 5-0-0 opens; any other combination changes nothing, and the dials keep turning.
	if(NumCnt[0] == 5 && NumCnt[1] == 0 && NumCnt[2] == 0)
		{
		BtnObj[0].collider.enabled = false;
		BtnObj[1].collider.enabled = false;
		BtnObj[2].collider.enabled = false;
		OkBtnObj.collider.enabled = false;

		DoorObj.SendMessage("Flg" , true);
		BM.BackBtnOnMouseDown("TenkeySS");
		}
	}

	void ItemChange()
	{
	// Gives the object the page item's name, which UseItem and ItemUseFlgOff match on.
	ItemBookUpObj.transform.name = "item_book_page02";
	BookCoverOffFlg = true;

	for(int i = 0;i< UseItemSprite.Length;i++)
		{
		// Only visible slots now showing the closed book change; hidden slots keep their sprite.
		if(UseItemSprite[i].GetCurrentSpriteDef().name == "item_book_close" && UseItemSprite[i].renderer.enabled == true)
			{
			UseItemSprite[i].SetSprite("item_book_page02");
				
			}
		}
		
	}

	IEnumerator BookPage()
	{
	AudioController.Play("本のページめくり");

	PageCnt++;
		
	// Trace from 0: flips one and two show nothing, flip three shows the memo after the 0.5 s
	// page, flip four hides it at once and resets the count.
	if(PageCnt == 4)
		{
		MemoTextObj.renderer.enabled = false;
		PageCnt = 0;
		}

	NextPageSprite.renderer.enabled = true;

	// The collider stays off during the wait, so a tap cannot start a second flip before this one
	// ends.
	BookBaseObj.collider.enabled = false;
	yield return new WaitForSeconds(0.5f);
		
	BookBaseObj.collider.enabled = true;
		
	NextPageSprite.renderer.enabled = false;

	if(PageCnt == 3)
		{
		MemoTextObj.renderer.enabled = true;
		}
	}
	
	public void BackBtnAction()
	{

	}

	public void ItemUseFlgOff(string SpriteName)
	{
	if(SpriteName == "item_book_close 1")
		{
        BookUseFlg = false;
        BookUpFlg = false;
		}

	if(SpriteName == "item_book_page02")
		{
        BookUseFlg = false;
        BookUpFlg = false;
		}

	if(SpriteName == "item_book_cover")
		{
        BookCoverUseFlg = false;
        BookCoverUpFlg = false;
		}
	}

	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb) 
		{
		float aTime = 0.0f;

		while ( aTime < sec ) 
			{
			// Halving deltaTime doubles the run time: with sec 1.0 the fade lasts about 2 s. Alpha
			// 1-aTime/sec runs from 1 to 0 whatever sec is.
			aTime += Time.deltaTime/2;			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
			yield return (0);
			}
					
		// Runs once after the loop; with sec of 0 or less the loop is skipped and the callback
		// runs at once.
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
