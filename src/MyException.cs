using UnityEngine;

/// <summary>
/// Touch and display switches shared by the scenes: a disabled sprite is greyed and takes no taps, a
/// disabled object is neither drawn nor tapped.
/// </summary>
public static class MyException {

	public static void Disable(this tk2dSprite sprite){
		sprite.color = Switch(sprite, sprite.color, false);
	}

	public static void Enable(this tk2dSprite sprite){
		sprite.color = Switch(sprite, sprite.color, true);
	}

	public static void Disable(this UISprite sprite){
		sprite.color = Switch(sprite, sprite.color, false);
	}

	public static void Enable(this UISprite sprite){
		sprite.color = Switch(sprite, sprite.color, true);
	}

	//押せる時はそのままの色、押せない時は灰色
	static Color Switch(Component sprite, Color color, bool enable){
		sprite.collider.enabled = enable;
		float c = enable ? 1f : 0.5f;
		return new Color(c, c, c, color.a);
	}

	public static void Disable(this GameObject obj){
		obj.renderer.enabled = false;
		obj.collider.enabled = false;
	}

	public static void Enable(this GameObject obj){
		obj.renderer.enabled = true;
		obj.collider.enabled = true;
	}

	public static void SetActive(tk2dSprite sprite, bool active){
		sprite.gameObject.SetActive(active);
	}
}
