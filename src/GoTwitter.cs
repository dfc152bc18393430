/*
 * Opens twitter_url on any frame where this object's TapDetection reports a tap.
 */
using UnityEngine;

public class GoTwitter : MonoBehaviour {
	public string twitter_url;

	void Start() {

	}

	void Update() {
		if (GetComponent<TapDetection>().IsTapped()) {
			Application.OpenURL(twitter_url);
		}
	}
}
