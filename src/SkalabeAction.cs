/*
 * Forwards each call to the same stage method on MG5, with Reset going to SkalabeResetAction.
 */
using UnityEngine;

public class SkalabeAction : MonoBehaviour {
	
	public ManagerSt5 MG5;

	void Start () {
		
	}
	
	public void Reset(){
		MG5.SkalabeResetAction();
	}
	
	public void Clear1(){
		MG5.Clear1();
	}
	public void Clear3(){
		MG5.Clear3();
	}
	public void Clear5(){
		MG5.Clear5();
	}
	
	public void ClearOk(){
		MG5.ClearOk();
	}
	
}
