using UnityEngine;

/// <summary>
/// Preloads shared resources once; each loader listed here must run before the screens that use it.
/// </summary>
public class LoadThings : MonoBehaviour {
	public static void LoadResource() {
		Load.LoadImage();
		// Each call appends lines to the static list, so calling this twice leaves duplicate
		// entries.
		NameInputMgr.LoadTabooName();
		AudioController.LoadSound();
		StoryMapMgr.LoadResource();
		CollectionMgr.LoadResource();
		NovelPartMgr.LoadResource();
		SalonMgr.LoadResource();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
