using UnityEngine;

/// <summary>
/// Title: the questionnaire shown on a first start (UiManager finds it, then it hides until the start
/// button shows it). A tap on it marks it answered and starts the first stage.
/// </summary>
public class Enquete : MonoBehaviour {

	void Start(){
		gameObject.SetActive(false);
	}

	void OnMouseDown(){
		PlayerPrefs.SetString("StartEnquete", "Fin");
		Application.LoadLevel("st1");
	}
}
