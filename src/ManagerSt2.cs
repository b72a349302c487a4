/*
 * Runs one room: cutting a tree with the knife reveals a lever hole, placing the knife there
 * enables a lever, and swiping the lever down unlocks the door. UseItem cycles the knife's
 * selection flags, GimmicAction routes taps by name, and Update reads touches for the swipe. The
 * GoAlpha coroutines drive the fades, and their callbacks chain the next step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt2 : MonoBehaviour 
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;

	public GameObject DoorObj;
	bool KnifeUseFlg;
	bool KnifeUpFlg;

	public tk2dSprite KnifeEffectSprite;
	public tk2dSprite TreeSprite;

	public GameObject LeverHoleObj;
	public GameObject LeverObj;
	public GameObject LeverKnifeObj;

	float TouchPos;
	float EndPos;
	float Pos;
	public Animation LeverHoleAnime;
	public Animation LeverKnifeAnime;

// Use this for initialization
	void Start () 
	{
	// ItemSet(1) runs 0.1 s after Start rather than inside it.
	StartCoroutine(_Start());
	}

	IEnumerator _Start()
	{
	yield return new WaitForSeconds(0.1f);
	IM.ItemSet(1);
	}

	void Update()
	{
	if(Input.touchCount >0)
		{
		// A swipe needs both its first and last touch to hit the object named Lever; TouchPos
		// keeps its old value if the start missed.
		if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
						
			if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
				if(hit.transform.name == "Lever")
					{
					this.TouchPos = Input.GetTouch(0).position.y;
					}
				}
			}

		if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
				if(hit.transform.name == "Lever")
					{
					this.EndPos = Input.GetTouch(0).position.y;
					Pos = this.TouchPos - this.EndPos;
					
					// Screen y grows upward, so a positive difference is a downward swipe: start
					// 300 and end 250 give 50, over the threshold of 20.
					if(Pos > 20)
						{
						StartCoroutine(LeverOnAction());
						}
					}
				}
			}
		}
	}

	void UseItem(string SpriteName)
	{
	if(SpriteName == "item_knife")
		{
		if(!KnifeUseFlg && !KnifeUpFlg)
			{
			KnifeUpFlg = true;
			}
		else if(!KnifeUseFlg && KnifeUpFlg)
			{
			KnifeUseFlg = true;
			}
		else if(KnifeUseFlg && KnifeUpFlg)
			{
			KnifeUseFlg = false;
			KnifeUpFlg = false;
			}
		}
	}

	void GimmicAction(string GimmicName)
	{
	if(GimmicName == "Tree2")
		{
		TreeKnifeAction();
		}

	if(GimmicName == "LeverHole")
		{
		LeverKnifeSetAction();
		}
	
	if(GimmicName == "Door")
		{
		DoorObj.SendMessage("DoorMove");
		}
		
	}

	IEnumerator LeverOnAction()
	{
	AudioController.Play("スイッチ");
	// Turning the collider off stops the raycasts hitting the lever, so the swipe fires once.
	LeverObj.collider.enabled = false;

	LeverHoleAnime.Play();
	LeverKnifeAnime.Play();

	// The door flag is sent only after the animations have had 1.5 s to play.
	yield return new WaitForSeconds(1.5f);
	DoorObj.SendMessage("Flg" , true);
	}

	void LeverKnifeSetAction()
	{
	if(KnifeUseFlg || KnifeUpFlg)
		{
		KnifeUseFlg = false;
		KnifeUpFlg = false;
		IM.UseItemViewDisable("item_knife");
		LeverKnifeObj.renderer.enabled = true;
		// Enabling this collider is what lets Update detect the swipe.
		LeverObj.collider.enabled = true;
		}
	}
	
	void TreeKnifeAction()
	{
	// The knife is not consumed here and stays selected for the lever hole.
	if(KnifeUseFlg || KnifeUpFlg)
		{
		AudioController.Play("ナイフで切る");
		TreeSprite.collider.enabled = false;
		// The effect fades in over 0.1 (about 0.2 s), then the effect and the tree fade out
		// together; the lever hole becomes tappable only when the tree's fade ends.
		StartCoroutine(GoAlpha255(KnifeEffectSprite, 0.1f ,()=> 
			{
			StartCoroutine(GoAlpha0(KnifeEffectSprite, 0.1f, ()=> 
				{
				}
			));
			StartCoroutine(GoAlpha0(TreeSprite, 0.5f, ()=>
				{
				LeverHoleObj.collider.enabled = true;
				}
			));
			}
		));
		}
	}

	public void BackBtnAction()
	{

	}

	public void ItemUseFlgOff(string SpriteName)
	{
	if(SpriteName == "item_knife")
		{
        KnifeUseFlg = false;
        KnifeUpFlg = false;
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
