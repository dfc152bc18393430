/*
 * Switches whether the Image and Text on this object receive UI raycasts. is_ignore starts true,
 * so both stay untappable until SetIgnore(false) is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class IgnoreTap : MonoBehaviour {
	private Image img;
	private Text text;

	private bool is_ignore = true;
	// Use this for initialization
	void Start () {
		img = GetComponent<Image>();
		text = GetComponent<Text>();
		if (img != null) {
			img.raycastTarget = !is_ignore;
		}
		if (text != null) {
			text.raycastTarget = !is_ignore;
		}
	}

	/// <summary>
	/// Calling this before Start only stores the flag, because img and text are still null; Start
	/// then applies it.
	/// </summary>
	public void SetIgnore(bool is_ignore_tap) {
		is_ignore = is_ignore_tap;
		if (img != null) {
			img.raycastTarget = !is_ignore;
		}
		if (text != null) {
			text.raycastTarget = !is_ignore;
		}
	}
}
