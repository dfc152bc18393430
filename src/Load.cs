/*
 * Shows a loading overlay and loads a scene asynchronously while cycling an animated mark.
 * LoadImage must run first to fill the shared sprite array, which LoadThings.LoadResource does.
 * LoadNextScene then starts a coroutine that waits out sound effects before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Load : MonoBehaviour {
	public static string file_path = "Texture/Load/";
	public static Sprite[] image;
	public static int image_index;

	GameObject obj_mark;

	string scene;

	Image load_image;
	AsyncOperation async;

	AudioController audio_ctrl;

	float time_lapsed;
	float time_dist;

	// Use this for initialization
	void Start () {	
		obj_mark = transform.Find("Mark").gameObject;
		load_image = obj_mark.GetComponent<Image>();
		time_lapsed = 0;
		image_index = 0;
		audio_ctrl = AudioController.instance;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static void LoadImage() {
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		image = new Sprite[24];
		for(int i = 0; i < image.Length; i++) {
			// For i 0 the name is load_00001, and the last of the 24 frames is load_00024.
			string str_serial = "load_" + (i + 1).ToString().PadLeft(5, '0');
			Texture2D tmp = Resources.Load(file_path +  str_serial) as Texture2D;
			image[i] = Sprite.Create(tmp, new Rect(0,0,tmp.width, tmp.height), pivot);
		}
	}

	public void LoadNextScene(string scene) {
		obj_mark.GetComponent<IgnoreTap>().SetIgnore(false);
		GetComponent<IgnoreTap>().SetIgnore(false);
		Debug.Log("Load");
		// With 24 frames, each wait is about 0.042 s, so one cycle of the mark takes about a
		// second.
		time_dist = 1f / image.Length;
        StartCoroutine(LoadScene(scene));
    }

    IEnumerator LoadScene(string scene)
    {
		bool play_audio = audio_ctrl.IsPlayingSE();
		// Loading begins only after AudioController reports that no sound effect is playing.
		while (play_audio)
		{
			play_audio = audio_ctrl.IsPlayingSE();
			yield return null;
		}
		GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        load_image.color = new Color(1f, 1f, 1f, 1f);
        async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone)
        {
            image_index = (image_index + 1) % image.Length;
			load_image.sprite = image[image_index];
			yield return new WaitForSeconds(time_dist);
        }
	}
}
