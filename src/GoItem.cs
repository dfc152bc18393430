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
		if (tap.IsTapped () ) {
			// Loaded additively so the current scene stays underneath; each tap loads another
			// copy.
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
