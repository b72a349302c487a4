/*
 * Drags this object with the mouse at the screen depth it had when pressed. OnMouseUp or NoDrag
 * clears the flag, so later drag events do nothing.
 */
using UnityEngine;

public class LightMove : MonoBehaviour {

	/// ドラッグデータ
	Vector3 screenPoint;
	private Vector3 offset;
	
	bool Nodrag_flg;
	
	//ドラッグ開始
	void OnMouseDown () {
		Nodrag_flg = true;
		
		if(Nodrag_flg){			
				screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
				// The offset keeps the grabbed point under the cursor instead of snapping the
				// object's centre to it.
				offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenPoint.z));
		}
	}
	
	//ドラッグ中
	void OnMouseDrag () {
		//ドラッグ可能な場合
		if(Nodrag_flg){
			Vector3 Pos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenPoint.z);

			Vector3 curPosition = Camera.main.ScreenToWorldPoint(Pos) + offset;

			transform.position = curPosition;
		}
	}
	
	
	//ドラッグ終了
	void OnMouseUp () {
		Nodrag_flg= false;
	}
	
	//他から使われ
	void NoDrag () {
		Nodrag_flg= false;
	}
}
