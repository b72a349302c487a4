using UnityEngine;

/// <summary>
/// Close button of a zoomed view (UpScreenCloseBtn) or of an item close-up (ItemUpScreenCloseBtn).
/// Closing a zoomed view also tells the stage's Manager (BackBtnAction).
/// </summary>
public class BackBtn : MonoBehaviour {

	public BtnManager BM;
	public GameObject Manager;

	void OnMouseDown(){
		if(name == "ItemUpScreenCloseBtn"){
			BM.ItemBackBtnOnMouseDown(BM.ItemBackBtnStr);
		}else{
			BM.BackBtnOnMouseDown(BM.BackBtnStr);
			Manager.SendMessage("BackBtnAction");
		}
	}
}
