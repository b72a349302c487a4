// Stand-in for NGUI (UISprite, UICamera, UIAnchor): only the members the scripts call.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class UICamera : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}
