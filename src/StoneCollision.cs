/*
 * Slides this object sideways with device tilt until it hits the object named FloorBtn. It then
 * stays in place, turns off both colliders and calls StatueOn on MG6.
 */
using UnityEngine;

public class StoneCollision : MonoBehaviour {
	//マネージャー-------------------
	public ManagerSt6 MG6;
	//--------------------------------
	private bool SetFlg;	
	//--------------------------------
	private void Start () {
	}
	//--------------------------------
	private void Update () {
		if(!SetFlg) {
			if(Input.acceleration.x < -0.5f) {
				// Moves 2 units per frame while tilted past 0.5. The limit is checked before the
				// step, so x can pass ±265 by up to 2; for example, -264 becomes -266.
				if(transform.localPosition.x > -265) {
					transform.localPosition = new Vector3(transform.localPosition.x - 2f, transform.localPosition.y, transform.localPosition.z);
				}
			}
			else if (Input.acceleration.x > 0.5f) {
				if(transform.localPosition.x < 265) {
					transform.localPosition = new Vector3(transform.localPosition.x + 2f, transform.localPosition.y, transform.localPosition.z);
				}
			}
		}
	}
	//--------------------------------
	private void OnCollisionEnter (Collision collision) {
		Debug.Log(collision.transform.name);
		if(collision.transform.name == "FloorBtn") {
			AudioController.Play("スイッチ");
			collider.enabled = false;
			collision.collider.enabled = false;
			SetFlg = true;
			MG6.StatueOn();
		}
	}
}
