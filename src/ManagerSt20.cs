/*
 * Runs a room where a four-button sequence fills a chalice, the filled chalice puts out a fire,
 * and a hidden side opens once the fire is out. UseItem cycles the chalice's selection flags, and
 * GimmicAction routes taps by name. BtnAction records presses in BtnCheckCnt. On the right
 * sequence it fills water sprites and switches screens through BM. FireAction uses up the water
 * and unlocks the door. The GoAlpha coroutines drive every fade, and their callbacks chain the
 * next step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt20 : MonoBehaviour 
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	
	public GameObject DoorObj;
	public GameObject ClearObj;
	bool ChalisUseFlg;
	bool ChalisUpFlg;

	/// <summary>
	/// One flag per water layer; FireAction needs at least one set and clears both.
	/// </summary>
	bool[] WaterSetFlg = new bool[2];
	/// <summary>
	/// True while the chalice stands in place; the buttons count presses only then.
	/// </summary>
	bool ChalisSetFlg = true;
	public GameObject ChalisUpObj;
	public GameObject ChalisSSObj;
	public tk2dSprite[] ChalisWater1Sprite;
	public tk2dSprite[] ChalisWater2Sprite;

	public tk2dSprite[] BtnSprite;
	/// <summary>
	/// Holds the four button numbers in press order; BtnCnt counts how many are filled.
	/// </summary>
	int[] BtnCheckCnt = new int[4];
	int BtnCnt;
	bool MarkBtnUpFlg;
	public GameObject UpScreenCloseBtnObj;

	public tk2dSprite FireSprite;
	public tk2dSpriteAnimator FireAnime;
	bool FireFlg;

	public Animation BgLeftFillAnime;
	public GameObject UramenObj;
	public GameObject CoverObj;
	public GameObject BtnNextObj;
	public Animation BgCameraAnime;

	public GameObject MarkBtnSSObj;

	// Use this for initialization
	void Start () 
	{

	}

	void UseItem(string SpriteName)
	{
	if(SpriteName == "item_chalis_s")
		{
		if(!ChalisUseFlg && !ChalisUpFlg)
			{
			ChalisUpFlg = true;
			}
		else if(!ChalisUseFlg && ChalisUpFlg)
			{
			ChalisUseFlg = true;
			}
		else if(ChalisUseFlg && ChalisUpFlg)
			{
			ChalisUseFlg = false;
			ChalisUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName)
	{
	if(GimmicName == "Door")
		{
		DoorObj.SendMessage("DoorMove");
		}
		
	if(GimmicName == "ChalisUp")
		{
		IM.ItemGet(1);
		ChalisUpObj.SetActive(false);
		ChalisSSObj.renderer.enabled = false;
		// With the chalice taken away, BtnAction ignores presses until Cover puts it back.
		ChalisSetFlg = false;
		}

	if(GimmicName == "Cover")
		{
		ChalisSetAction();
		}

	if(GimmicName == "MarkBtnSS")
		{
        MarkBtnUpFlg = true;
        BM.BackBtnOnMouseDown("Chalis");
        BM.UpScreen("MarkBtnSS");
		}

	if(GimmicName == "Btn1")
		{
		StartCoroutine(BtnAction(1));
		}

	if(GimmicName == "Btn2")
		{
		StartCoroutine(BtnAction(2));
		}

	if(GimmicName == "Btn3")
		{
		StartCoroutine(BtnAction(3));
		}

	if(GimmicName == "Btn4")
		{
		StartCoroutine(BtnAction(4));
		}

	if(GimmicName == "Fire")
		{
		FireAction();
		}

	if(GimmicName == "Uramen")
		{
		ClearObj.SendMessage("OnMouseDown");
		}
	}

	void FireAction()
	{
	// Needs the chalice selected and holding water.
	if(ChalisUseFlg || ChalisUpFlg)
		{
		if(WaterSetFlg[0] || WaterSetFlg[1])
			{
			FireSprite.collider.enabled = false;
			StartCoroutine(GoAlpha0(FireSprite, 1.0f, ()=>
				{
				DoorObj.SendMessage("Flg" , true);

				for(int i =0;i<2;i++)
					{
					ChalisWater1Sprite[i].color = new Color(1,1,1,0);
					ChalisWater2Sprite[i].color = new Color(1,1,1,0);
					WaterSetFlg[i] = false;
					}
				FireAnime.Stop();
				}
			));
			// Set at once, before the 1.0 fade (about 2 s) finishes.
			FireFlg = true;
			}
		}
	}

	void ChalisSetAction()
	{
	if(ChalisUseFlg || ChalisUpFlg)
		{
		ChalisUpObj.SetActive(true);
		ChalisSSObj.renderer.enabled = true;

		ChalisUseFlg = false;
		ChalisUpFlg = false;

		IM.UseItemViewDisable("item_chalis_s");
		ChalisSetFlg = true;
		}
	}

	IEnumerator BtnAction(int Num)
	{
	if(ChalisSetFlg)
		{
		AudioController.Play("uiボタンとテンキー");
		BtnCnt++;
		// BtnCnt runs 1 to 4 and fills slots 0 to 3; it is reset on the fourth press, so the index
		// stays in range.
		BtnCheckCnt[BtnCnt - 1] = Num;

		// On the fourth press only the order 2, 3, 1, 1 is correct; any other four presses take
		// the wrong-answer branch.
		if(BtnCnt == 4)
			{
			//正解処理---------------
			if(BtnCheckCnt[0] == 2 && BtnCheckCnt[1] == 3 && BtnCheckCnt[2] == 1 && BtnCheckCnt[3] == 1)
				{
				for(int i = 0;i<BtnCheckCnt.Length;i++)
					{
					BtnCheckCnt[i] = 0;
					}
				BtnCnt = 0;

				//一個目-------
				if(!WaterSetFlg[0])
					{
					// With the fire already out, the fill leads on to the cover sliding away and
					// then FillColliderOn.
					if(FireFlg)
						{
						ChalisUpObj.collider.enabled = false;			
            			BM.BackBtnOnMouseDown("MarkBtnSS");
            			BM.UpScreen("Chalis");
            			UpScreenCloseBtnObj.SetActive(false);
						MarkBtnSSObj.collider.enabled = false;

						StartCoroutine(GoAlpha255(ChalisWater1Sprite[0], 1.0f ,()=> 
							{
							}
						));

						StartCoroutine(GoAlpha255(ChalisWater1Sprite[1], 1.0f ,()=> 
							{
							WaterSetFlg[0] = true;
							// Tweens the cover's local y to -100 over 1 s, keeping x and z.
							Go.to(CoverObj.transform, 1.0f, new GoTweenConfig()
									.localPosition(new Vector3(CoverObj.transform.localPosition.x, -100f, CoverObj.transform.localPosition.z))
									.onComplete(c =>
										{
										BM.BackBtnOnMouseDown("Chalis");
										MarkBtnUpFlg = false;
										MarkBtnSSObj.collider.enabled = false;
										StartCoroutine(FillColliderOn());
										}));
							}
						));
						}

					else if(!FireFlg)
						{
						// With the fire still burning, the fill returns to the mark screen and
						// restores colliders, so the chalice can be taken to the fire.
						ChalisUpObj.collider.enabled = false;			
            			BM.BackBtnOnMouseDown("MarkBtnSS");
            			BM.UpScreen("Chalis");
						UpScreenCloseBtnObj.SetActive(false);
						MarkBtnSSObj.collider.enabled = false;

						StartCoroutine(GoAlpha255(ChalisWater1Sprite[0], 1.0f ,()=> 
							{
							}
						));

						StartCoroutine(GoAlpha255(ChalisWater1Sprite[1], 1.0f ,()=> 
							{
							ChalisUpObj.collider.enabled = true;

							MarkBtnSSObj.collider.enabled = true;
							BM.BackBtnOnMouseDown("Chalis");
            				BM.UpScreen("MarkBtnSS");

							WaterSetFlg[0] = true;
							UpScreenCloseBtnObj.SetActive(true);
							}
						));
						}
					}
				//二個目-----------------
				else if(WaterSetFlg[0] && !WaterSetFlg[1])
					{
					// With the fire out, a second correct sequence does nothing beyond the reset
					// above.
					if(FireFlg)
						{
						
						}
						
					
					else if(!FireFlg)
						{
						ChalisUpObj.collider.enabled = false;

            			BM.BackBtnOnMouseDown("MarkBtnSS");
            			BM.UpScreen("Chalis");
            			UpScreenCloseBtnObj.SetActive(false);

						
						StartCoroutine(GoAlpha0(ChalisWater2Sprite[0], 1.0f ,()=> 
							{
							}
						));
						StartCoroutine(GoAlpha0(ChalisWater2Sprite[1], 1.0f ,()=> 
							{
							}
						));
						StartCoroutine(GoAlpha255(ChalisWater2Sprite[0], 1.0f ,()=> 
							{
							}
						));

						StartCoroutine(GoAlpha255(ChalisWater2Sprite[1], 1.0f ,()=> 
							{
							ChalisUpObj.collider.enabled = true;
							
							BM.BackBtnOnMouseDown("Chalis");
							BM.UpScreen("MarkBtnSS");
							
							WaterSetFlg[1] = true;
							UpScreenCloseBtnObj.SetActive(true);
							}
						));
						}
					}
				}
			
        	//不正解時の処理--------
			else
				{
				for(int i = 0;i<BtnCheckCnt.Length;i++)
					{
					BtnCheckCnt[i] = 0;
					// BtnSprite is indexed up to BtnCheckCnt.Length, so it needs at least four
					// entries; the buttons stay disabled for 0.5 s.
					MyException.Disable(BtnSprite[i]);
					}
				yield return new WaitForSeconds(0.5f);

				for(int i = 0;i<BtnCheckCnt.Length;i++)
					{
					MyException.Enable(BtnSprite[i]);
					}
				BtnCnt = 0;
				}
			}
		}
	}

	IEnumerator FillColliderOn()
	{
	yield return new WaitForSeconds(0.5f);
	BgLeftFillAnime.Play();
	BgCameraAnime.Play();

	AudioController.Play("揺れ");
	
	// Uramen becomes tappable 2 s after this starts, once the animations have played.
	yield return new WaitForSeconds(1.5f);
	UramenObj.collider.enabled = true;
	BtnNextObj.transform.name = "btn_next_ura";
	}
	
	public void BackBtnAction()
	{
	// Acts only while the mark screen is up, sending the view back to Chalis.
	if(MarkBtnUpFlg)
		{
		BM.UpScreen("Chalis");
		MarkBtnUpFlg = false;
		}
	}

	public void ItemUseFlgOff(string SpriteName)
	{
	if(SpriteName == "item_chalis_s")
		{
        ChalisUseFlg = false;
        ChalisUpFlg = false;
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
