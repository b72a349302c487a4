using UnityEngine;

/// <summary>
/// The exit behind the door: the first tap clears the stage (StageManager saves it) and shows the clear
/// pop-up.
/// </summary>
public class Clear : MonoBehaviour {

	public GameObject StageManagerObj;
	public GameObject JointObj;

	bool ClearFlg;

	void OnMouseDown(){
		if(!ClearFlg){
			ClearFlg = true;
			StageManagerObj.SendMessage("StageSave");
			JointObj.SetActive(true);
		}
	}
}
