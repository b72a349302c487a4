using UnityEngine;

public class Test : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	void ScreenShot () {
	// Each capture overwrites the previous file of the same name.
	Application.CaptureScreenshot(Application.dataPath + "/screenshotz.png");
}
}
