using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys only this component after 0.2 seconds, not its GameObject.
/// </summary>
public class DestroyMyself : MonoBehaviour {

	public TitleEfect TE;

	// Use this for initialization
	void Start () {
		Destroy (this, 0.2f);

	}

	// Update is called once per frame
	void Update () {
	}
}

public class StartBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The one-second wait gives effects or sound time before the scene changes.
	/// </summary>
	IEnumerator StartGame ()
	{
		yield return new WaitForSeconds (1f);

		Application.LoadLevel ("1st");
	}
}
