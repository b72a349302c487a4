using UnityEngine;
using System.Collections;

/// <summary>
/// The fade before a scene change: the sprite fades in over a second, then StageManager's SceneMove gets
/// the same number (1 retry, 2 next, 3 Result, 4 TrueResult).
/// </summary>
public class NewFadein : MonoBehaviour {

	public GameObject StageManagerObj;

	IEnumerator Fadeout(int ClearNum){
		tk2dSprite FadeSprite = GetComponent<tk2dSprite>();
		float aTime = 0f;
		while(aTime < 1f){
			aTime += Time.deltaTime;
			FadeSprite.color = new Color(FadeSprite.color.r, FadeSprite.color.g, FadeSprite.color.b, aTime);
			yield return 0;
		}
		StageManagerObj.SendMessage("SceneMove", ClearNum);
	}
}
