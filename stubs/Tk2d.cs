// Stand-in for 2D Toolkit (tk2dSprite, tk2dSpriteAnimator): only the members the scripts call. A sprite
// keeps its name, colour and scale; like the real one it comes with a renderer, whose size the host sets.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSprite : MonoBehaviour
{
	readonly tk2dSpriteDefinition current = new tk2dSpriteDefinition { name = "" };

	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	internal override void OnAdded()
	{
		if (gameObject.renderer == null) gameObject.AddComponent<MeshRenderer>();
	}

	public void SetSprite(string spriteName) { current.name = spriteName; }
	public tk2dSpriteDefinition GetCurrentSpriteDef() { return current; }
	public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, renderer.size); }
}

/// <summary>There are no clips: it records whether it was stopped.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing { get; private set; } = true;
	public void Stop() { Playing = false; }
}
