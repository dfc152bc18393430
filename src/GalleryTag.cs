using UnityEngine;
using UnityEngine.UI;

public class GalleryTag : MonoBehaviour {
	// Use this for initialization
	void Start () {
    // The tab shows only after Touya's first still. Alpha 0 only hides it.
    if(DataManager.StillData.GetStillBit(SaveDataConstNumber.CharacterName.Touya, 1))
    {
      GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }
    else
    {
      GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
