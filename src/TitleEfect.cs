/*
 * Runs three looping title tweens. Each ManEffect method starts a Go tween on one sprite, and the
 * tween's completion callback flips that sprite's EffectFlg entry and calls the method again. The
 * loops are a tilt of ±1 degree, a 10-unit vertical bob and a scale between 0.8 and 1. ManSprite
 * and EffectFlg each need at least three entries.
 */
using UnityEngine;

public class TitleEfect : MonoBehaviour {

	public tk2dSprite[] ManSprite;

	public bool[] EffectFlg;

	// Use this for initialization
	void Start () {
		ManEffect1();
		ManEffect2();
		ManEffect3();
	}

	void ManEffect1()
	{
		// Only one branch runs per call, because the flag is flipped later in the completion
		// callback rather than here.
		if(!EffectFlg[0])
		{
			Go.to(ManSprite[0].transform, .5f, new GoTweenConfig()
			      .rotation(new Vector3(0f, 0f, 1f))
			      .onComplete(c => {EffectFlg[0]=true;ManEffect1();}));
		}
		
		if(EffectFlg[0])
		{
			Go.to(ManSprite[0].transform, .5f, new GoTweenConfig()
			      .rotation(new Vector3(0f, 0f, -1f))
			      .onComplete(c => {EffectFlg[0]=false;ManEffect1();}));
		}
	}

	void ManEffect2()
	{
		if(!EffectFlg[1])
		{                         
			Go.to(ManSprite[1].transform, .8f, new GoTweenConfig()
			      .position(new Vector3(ManSprite[1].transform.position.x, ManSprite[1].transform.position.y+10f, ManSprite[1].transform.position.z))
			      .onComplete(c => {EffectFlg[1]=true;ManEffect2();}));
		}
		
		if(EffectFlg[1])
		{
			
			Go.to(ManSprite[1].transform, .8f, new GoTweenConfig()
			      .position(new Vector3(ManSprite[1].transform.position.x, ManSprite[1].transform.position.y-10f, ManSprite[1].transform.position.z))
			      .onComplete(c => {EffectFlg[1]=false;ManEffect2();}));
		}


	}

	void ManEffect3()
	{
		if(!EffectFlg[2])
		{                         
			Go.to(ManSprite[2].transform, .5f, new GoTweenConfig()
			      .scale(new Vector3(.8f, .8f, 1f))
			      .onComplete(c => {EffectFlg[2]=true;ManEffect3();}));
		}
		
		if(EffectFlg[2])
		{
			
			Go.to(ManSprite[2].transform, .5f, new GoTweenConfig()
			      .scale(new Vector3(1f, 1f, 1f))
			      .onComplete(c => {EffectFlg[2]=false;ManEffect3();}));
		}
	}

}
