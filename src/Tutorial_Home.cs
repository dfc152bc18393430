using UnityEngine;

public class Tutorial_Home : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Marks the tutorial as done before leaving, so it is recorded even if loading the map
		// fails.
		if (GetComponent<TapDetection> ().IsTapped ()) {
			PlayerPrefs.SetInt ("Finish_Tutorial", 1);
			var load = GameObject.Find ("LoadIcon").GetComponent<Load> ();
			load.LoadNextScene ("StoryMap");
		}
	}
}
