using UnityEngine;

/// <summary>
/// The stage's door: the puzzle locks and unlocks it with Flg; DoorMove opens it only while unlocked,
/// hiding the door and making the exit behind it tappable.
/// </summary>
public class Door : MonoBehaviour {

	//出口
	public GameObject ClearObj;

	bool OpenFlg;

	void Flg(bool flg){
		OpenFlg = flg;
	}

	void DoorMove(){
		if(OpenFlg){
			MyException.Disable(gameObject);
			ClearObj.collider.enabled = true;
		}
	}
}
