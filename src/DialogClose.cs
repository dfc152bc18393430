/*
 * When this object is clicked, plays the cancel effect, then runs every action added through
 * AddEvent, then starts unloading the ItemDescription scene asynchronously.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogClose : MonoBehaviour {
	private UnityEvent CloseEvent = new UnityEvent();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AddEvent(UnityAction action) {
		CloseEvent.AddListener(action);
	}
	/// <summary>
	/// Unity calls this for mouse or touch clicks on this object's collider; the listeners run
	/// before the unload begins.
	/// </summary>
	public void OnMouseDown() {
		AudioController.instance.PlaySE(AudioController.SE_LIST.cancel);
		CloseEvent.Invoke();
		UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("ItemDescription");
	}
}
