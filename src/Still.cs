/*
 * Fades a still image in or out over fade_second seconds and reports through IsGoNext when no fade
 * is running. FadeIn starts from opaque black and adds plus_color each frame, raising red, green
 * and blue toward white; FadeOut lowers them, then sets the image fully transparent. With
 * fade_second 1.5 each channel changes by about 0.67 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Still : MonoBehaviour {

	//--------
	//public--------------------------------------------------------
	public float fade_second = 1.5f;	//変える場合と統一する
	//------------------------------------------------------private public
	private float time_elapsed;
	private Image img;
	//----------------------------------------------------------------------

	//private
	//----------------------------------------------------------------------
	private bool is_fade_in;
	private bool is_fade_out;
	private Color plus_color;
	private IgnoreTap ignore_tap;
	//----------------------------------------------------------------------

	void Start () {
		img = GetComponent<Image>();
		ignore_tap = GetComponent<IgnoreTap>();
		plus_color = new Color(1f / fade_second, 1f / fade_second, 1f / fade_second, 0);
		is_fade_in = false;
		is_fade_out = false;
	}
	
	void Update () {
		float delta_time = Time.deltaTime;
		time_elapsed += delta_time;
		if (is_fade_out) {
			// Without a sprite, or once the time is up, the fade-out ends at once with a
			// transparent image.
			if (img.sprite != null && time_elapsed <= fade_second) {
				img.color -= plus_color * delta_time;
			} else {
				time_elapsed = 0;
				is_fade_in = false;
				is_fade_out = false;
				img.color = new Color(0, 0, 0, 0);
			}
		} else if (is_fade_in) {
			if (img.sprite != null) {
				if (time_elapsed <= fade_second) {
					img.color += plus_color * delta_time;
				} else {
					time_elapsed = 0;
					is_fade_out = false;
					is_fade_in = false;
					img.color = new Color(1f, 1f, 1f, 1f);
				}
			} else {
				time_elapsed = 0;
				is_fade_out = false;
				is_fade_in = false;
			}
		}
	}

	public void ChangeImage(Sprite image) {
		img.sprite = image;
	}

	public void FadeOut() {
		// A repeated call during a fade-out does not restart its timer.
		if (!is_fade_out) {
			is_fade_out = true;
			time_elapsed = 0;
		}
	}

	public void FadeIn() {
		is_fade_in = true;
		time_elapsed = 0;
		img.color = new Color(0, 0, 0, 1);
	}

	public void SetIgnore(bool is_ignore) {
		ignore_tap.SetIgnore(is_ignore);
	}

	public bool IsGoNext(){
		if (is_fade_out || is_fade_in) {
			return false;
		} else {
			return true;
		}
	}
}
