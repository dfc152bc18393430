/*
 * Runs a share button. On tap, it copies a prepared image for the captured character from
 * StreamingAssets into the temporary cache and passes the text, the URL and that path to
 * SocialConnector. Each frame, the button is visible and tappable only while DataManager allows
 * sharing. After a tap, once DataManager reports that the reward can be taken, it grants
 * plus_heart hearts and shows the reward dialog. When the app resumes after a share has started,
 * ApplyBack runs after a 0.3 s wait.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareController : MonoBehaviour {
	private TapDetection tap;
	private IgnoreTap ignore;
	public string URL = string.Empty;
	public string file_name = "share_";
	public UnityEngine.UI.Text text;
	public GetHeartDialog dialog;
	public int plus_heart = 10;
	private bool share;

	// Use this for initialization
	void Start () {
		tap = GetComponent<TapDetection>();
		ignore = GetComponent<IgnoreTap>();
		CharacterData char_data = DataManager.CharacterData;
		SaveDataConstNumber.CharacterName capture_chara = char_data.GetCaptureCharacter();
		// A character value of 2 makes file_name "share_2.jpg".
		file_name += ((int)capture_chara).ToString() + ".jpg";
		// boy_initial is indexed by the same character value. A missing texture gives an empty
		// Sprite.
		Texture2D tex = Resources.Load("Texture/Home/" + SalonMgr.boy_initial[(int)capture_chara] + "_share") as Texture2D;
		Sprite[] sprite = new Sprite[1];
		if (tex != null) {
			sprite[0] = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		}
		else {
			sprite[0] = new Sprite();
		}
		dialog.SetBackground(sprite);
		share = false;
	}

	// Update is called once per frame
	void Update() {
		if (DataManager.CanUseShareButton()) {
			//このボタンの透明度を戻す。
			GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			ignore.SetIgnore(false);
		}
		else {
			//このボタンの透明度を下げる。
			GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			ignore.SetIgnore(true);
		}

		if (tap.IsTapped()) {
			// share stays true across frames until CanGetShareReward holds, so the reward may come
			// on a later frame than the tap.
			share = true;
			this.Share();
		}
		if (share && DataManager.CanGetShareReward()) {
			DataManager.UpdateUseShareButtonTime();
			dialog.Appear(1);
			DataManager.ItemData.PlusItem(SaveDataConstNumber.Itemname.heart, this.plus_heart);
			DataManager.GotShareReward();
			share = false;
		}
		// Hide also resets the result to NONE, so this runs once per OK.
		if (dialog.GetState() == Dialog.DialogResult.OK) {
			dialog.Hide();
		}
	}
	public void Share() {
		// Text and URL are read at tap time, before the coroutine starts.
		string already_text = text.text;
		string already_URL = URL;

		StartCoroutine(ShareConstImage(already_text, already_URL, Application.streamingAssetsPath + "/" + file_name));
	}

	IEnumerator ShareConstImage(string text, string url, string streamAssetsImagePath) {
		// WWW can read streamingAssetsPath on platforms where it is not a plain file path, such as
		// Android.
		WWW www = new WWW(streamAssetsImagePath);
		yield return www;
		string imagePath = Application.temporaryCachePath + "/" + file_name;
		// The cached copy is overwritten on each share.
		File.WriteAllBytes(imagePath, www.bytes);
		// Marked before sharing so that OnApplicationPause sees the share when the app comes back.
		DataManager.ShareStart();
		SocialConnector.SocialConnector.Share(text, url, imagePath);
	}
	#region 現在のスクリーンショットをシェアするメソッド
	public void ShareScreenShot() {
		string url = string.Empty;
		string imagepath = string.Empty;
		string text = "...too cute to death ね↑まち!!!";
		SocialConnector.SocialConnector.Share(text, url, imagepath);
	}
	#endregion

	/// <summary>
	/// Deletes any old capture and waits frame by frame until it is gone. Then it captures, waits
	/// until the new file exists, and shows it as this button's sprite.
	/// </summary>
	IEnumerator CreateScreenShot() {
		if (File.Exists("ScreenShot.png")) {
			File.Delete("ScreenShot.png");
			while (File.Exists("ScreenShot.png")) {//ファイルの削除待ち
				yield return null;
			}
		}
		
		Debug.Log(Application.dataPath);
		Application.CaptureScreenshot("ScreenShot.png");

		while (!File.Exists("ScreenShot.png")) {//ファイルの作成待ち
			yield return null;
		}

		byte[] image = File.ReadAllBytes("ScreenShot.png");
		Texture2D tex = new Texture2D(0, 0);
		tex.LoadImage(image);
		Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		GetComponent<UnityEngine.UI.Image>().sprite = sprite;
	}
	IEnumerator Capture() {
		// ReadPixels reads the frame buffer, so it waits until rendering of the frame has
		// finished.
		yield return new WaitForEndOfFrame();

		Vector2 size = new Vector2(300, 300);
		Texture2D tex = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGB24, false);
		// Copies the 300 by 300 block at the screen centre, shows it as this button's sprite and
		// writes it as PNG.
		tex.ReadPixels(new Rect(Screen.width / 2 - size.x / 2, Screen.height / 2 - size.y / 2, size.x, size.y), 0, 0);
		tex.Apply();
		Sprite sprite;
		sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		GetComponent<UnityEngine.UI.Image>().sprite = sprite;

		string image_path = "SS.png";
		byte[] pngdata = tex.EncodeToPNG();
		File.WriteAllBytes(image_path, pngdata);
	}

	void OnApplicationPause(bool is_pause) {
		// is_pause is false when the app returns to the foreground.
		if (!is_pause && DataManager.IsShareStart()) {
            StartCoroutine("ApplyBack");
		}
	}

    IEnumerator ApplyBack() {
        yield return new WaitForSeconds(0.3f);
        DataManager.ApplyBack();
    }
}
