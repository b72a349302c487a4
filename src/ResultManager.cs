using UnityEngine;

/// <summary>
/// Result screen. UiManager keeps a field of this type; nothing calls it.
/// </summary>
public class ResultManager : MonoBehaviour {
}
