/*
 * Shows or hides a UI Image according to whether it has a sprite. Change installs a sprite built
 * from a whole texture, or clears the sprite and zeroes its alpha. Update compares the sprite
 * state with the previous frame and sets alpha to 0 when a sprite disappears, or to 1 when one
 * appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeImage : MonoBehaviour {
	public string file_path = "TakumiPng/";
	public bool auto_appear = true;//trueで1フレーム遅れて出現する。
	public bool none_to_hide = true;

	private Image img;
	private Vector2 center = new Vector2(0.5f, 0.5f);
	private bool none;
	private bool none_prev;

	void Start() {
		img = GetComponent<Image>();
	}
	/// <summary>
	/// Change does not raise alpha for a new sprite, so the image becomes visible on the following
	/// Update when auto_appear is on.
	/// </summary>
	void Update() {
		none_prev = none;
		if (img.sprite == null) {
			none = true;
		}
		else {
			none = false;
		}
		if (none_to_hide && !none_prev && none) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, 0.0f);
		}
		else if (auto_appear && none_prev && !none) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, 1.0f);
		}
	}

	public void Change(Texture2D tex, bool none = false) {
		if (!none && tex != null) {
			img.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), center);
		}
		else {
			img.color = new Color(img.color.r, img.color.g, img.color.b, 0.0f);
			img.sprite = null;
		}
	}
}
