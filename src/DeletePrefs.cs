/*
 * When this object's TapDetection reports a tap, clears every PlayerPrefs key, sets TitleMgr.first
 * and loads the Title_B scene.
 */
using UnityEngine;

/// <summary>
/// ゲーム開始時のデバッグ用（動作未確認）
/// </summary>
[RequireComponent(typeof(DeletePrefs))]
public class DeletePrefs : MonoBehaviour {

	void Start () {
		
	}
    private void LateUpdate() {
		if (GetComponent<TapDetection>().IsTapped()) {
			PlayerPrefs.DeleteAll();
			TitleMgr.first = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Title_B");
		}
	}
}
