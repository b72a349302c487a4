// Stand-in for NGUI (UISprite, UICamera, UIButtonMessage, UIAnchor): only the members the scripts and the scenes' buttons use.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

/// <summary>NGUI's event camera: a touch that begins and ends on the same collider sends that object OnClick.</summary>
public class UICamera : MonoBehaviour
{
	GameObject pressed;

	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began) pressed = Hovered(touch.position);
		else if (touch.phase == TouchPhase.Ended)
		{
			if (pressed != null && pressed == Hovered(touch.position)) Engine.Broadcast(pressed, "OnClick");
			pressed = null;
		}
	}

	GameObject Hovered(Vector2 point)
	{
		RaycastHit hit;
		return Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(point), out hit) ? hit.collider.gameObject : null;
	}
}

/// <summary>NGUI's button message: a click sends functionName to the target, or to its own object when none is set.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName);
	}
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}
