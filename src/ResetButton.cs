using UnityEngine;

public class ResetButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void OnClick()
    {
        // Deletes all saved PlayerPrefs keys, not just progress for one character.
        PlayerPrefs.DeleteAll();
    }
}
