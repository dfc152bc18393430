using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoItem : MonoBehaviour {


	private TapDetection tap;

	// Use this for initialization
	void Start () {
		tap = GetComponent<TapDetection> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (tap.IsTapped () && SceneManager.GetActiveScene ().name != "Item") {
			// Loaded additively so the current scene stays underneath; while it is open, a tap
			// loads no other copy.
			SceneManager.LoadScene ("Item", LoadSceneMode.Additive);
		}
		Scene senescene = SceneManager.GetActiveScene();
		// The button shows image_B while the item scene is active.
		if( senescene.name == "Item" ){
            GetComponent<Image>().sprite = tap.image_B;
        }
        else {
            GetComponent<Image>().sprite = tap.image_A;
		}
		
	}

}
