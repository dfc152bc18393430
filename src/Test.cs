/*
 * Polls the TapDetection on the same object each frame. On a tap, it grabs a 300×300 region at the
 * screen centre after rendering, shows it on the Image and writes it to SS.png. A mouse press on
 * the object's collider instead takes a full screenshot into ScreenShot.png, waits for the file,
 * decodes it and shows it as the sprite.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using GodTouch;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        {
			// IsTapped clears its latch, so each tap starts exactly one Capture.
			if (GetComponent<TapDetection>().IsTapped()) {
				StartCoroutine("Capture");
            }
        }
    }

    void OnMouseDown() {
        StartCoroutine("CreateScreenShot");
        Debug.Log("Test");
    }


    // CreateScreenShot : ファイルから読み込んで表示する
    IEnumerator CreateScreenShot() {

        //同じファイル名で上書きできないので、同名ファイルがあったら最初に削除する
        if (File.Exists("ScreenShot.png")) {
            // The old file is removed first so that the existence wait below detects the new file,
            // not the old one.
            File.Delete("ScreenShot.png");

            //削除の完了を待つ
            while (File.Exists("ScreenShot.png")) {
                yield return null;
            }
        }

        // スクリーンショット
        Debug.Log(Application.dataPath);
        // The screenshot is written after this call returns, which is why the loop below waits for
        // the file to appear.
        Application.CaptureScreenshot("ScreenShot.png");

        //書き込みの完了を待つ
        while (!File.Exists("ScreenShot.png")) {
            yield return null;
        }

        //ファイルを読み込む
        byte[] image = File.ReadAllBytes("ScreenShot.png");

        //2Dテクスチャを作る
        Texture2D tex = new Texture2D(0, 0);

        //2Dテクスチャにファイルの内容を読み込ませる
        // A file still being written does not decode, so it is read again each frame until it does.
        while (!tex.LoadImage(image)) {
            yield return null;
            image = File.ReadAllBytes("ScreenShot.png");
        }

        //2Dテクスチャを使ってスプライトを作る
        Sprite sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

        //表示
        GetComponent<Image>().sprite = sprite;
    }

    // 画像キャプチャ
    IEnumerator Capture() {
        // ReadPixels needs the finished frame, so the read waits for rendering to complete.
        yield return new WaitForEndOfFrame();

        Vector2 size = new Vector2(300, 300);
        Texture2D tex = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGB24, false);
        // The rectangle is centred on the screen. On a 1920×1080 screen it starts at (810, 390).
        tex.ReadPixels(new Rect(Screen.width / 2 - size.x / 2f, Screen.height / 2 - size.y / 2f, size.x, size.y), 0, 0);
        // Apply uploads the read pixels to the GPU, and it must run before the texture is used as
        // a sprite.
        tex.Apply();

        Sprite sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        GetComponent<Image>().sprite = sprite;

        // A relative path, so the file is written relative to the process working directory.
        string image_path = "SS.png";
        byte[] pngdata = tex.EncodeToPNG();
        File.WriteAllBytes(image_path, pngdata);
    }
}
