/*
 * Drives a popup that, after Appear, grows from min_scale to full size over second seconds. Once
 * grown, it records whether the child Ok or Exit button was tapped as a DialogResult that callers
 * poll with GetState. Hide makes the dialog, its optional mask and its buttons transparent and
 * untappable through IgnoreTap, and it clears the result. IsAppear judges visibility from the
 * image alpha. The object needs Image, RectTransform and IgnoreTap components, and it finds the
 * children by the names Exit and Ok.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ChallengeLevelMenu内で使われているスクリプト
/// </summary>
[RequireComponent(typeof(Dialog))]
public class Dialog : MonoBehaviour {
	public GameObject obj_mask;
	private Transform t_exit;
	private Transform t_ok;
	private TapDetection tap_exit;
	private TapDetection tap_ok;
	private float time_elapsed;
	private float plus_scale;
	public float min_scale = 0.2f;
	public float second = 0.1f;
	public Sprite[] background;
	private Image image;
	private DialogResult result;

	public enum DialogResult {//DialogのResultに渡す値の列挙
		NONE = -1, EXIT, OK
	};

	#region 初期化、更新処理
	void Awake() {
		// A missing child leaves its Transform and TapDetection null, and every later use checks
		// for that.
		t_exit = this.gameObject.transform.Find("Exit");
		t_ok = this.gameObject.transform.Find("Ok");
		if (t_exit) {
			tap_exit = t_exit.gameObject.GetComponent<TapDetection>();
		}
		if (t_ok) {
			tap_ok = t_ok.gameObject.GetComponent<TapDetection>();
		}
		image = GetComponent<Image>();
		this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(this.min_scale, this.min_scale, this.min_scale);

		// With min_scale 0.2 and second 0.1, the rate is 8 per second, which takes the scale from
		// 0.2 to 1 in 0.1 s.
		plus_scale = (1.0f - this.min_scale) / second;
		result = DialogResult.NONE;
		time_elapsed = 0.0f;
	}
	bool fade_in = false;
	void Update() {
		float deltatime = Time.deltaTime;
		time_elapsed += deltatime;
		// Taps are ignored while the dialog grows. Afterwards Ok is checked before Exit, so a
		// frame where both are tapped gives OK.
		if (fade_in) {
			if (time_elapsed < second) {
				this.gameObject.GetComponent<RectTransform>().localScale += new Vector3(plus_scale, plus_scale, plus_scale) * deltatime;
			}
			else {
				this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
				fade_in = false;
			}
		}
		else if(tap_ok && tap_ok.IsTapped()){
			// The result stays set until ResetState or Hide clears it.
			result = DialogResult.OK;
		}
		else if(tap_exit && tap_exit.IsTapped()){
			result = DialogResult.EXIT;
		}
	}
	#endregion

	#region Show、Hideメソッド 表示、非表示処理
	public void Appear() {
		this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(this.min_scale, this.min_scale, this.min_scale);
		this.GetComponent<IgnoreTap>().SetIgnore(false);
		if (obj_mask) {
			obj_mask.GetComponent<IgnoreTap>().SetIgnore(false);
		}
		if (t_exit) {
			t_exit.GetComponent<IgnoreTap>().SetIgnore(false);
		}
		if (t_ok) {
			t_ok.GetComponent<IgnoreTap>().SetIgnore(false);
		}
		Color full_alpha = new Color(1, 1, 1, 1);
		image.color = full_alpha;
		if (t_exit) {
			t_exit.GetComponent<Image>().color = full_alpha;
		}
		if (t_ok) {
			t_ok.GetComponent<Image>().color = full_alpha;
		}
		time_elapsed = 0.0f;
		fade_in = true;
	}
	public void Hide() {
		this.GetComponent<IgnoreTap>().SetIgnore(true);
		if (obj_mask) {
			obj_mask.GetComponent<IgnoreTap>().SetIgnore(true);
		}
		if (t_exit) {
			t_exit.GetComponent<IgnoreTap>().SetIgnore(true);
		}
		if (t_ok) {
			t_ok.GetComponent<IgnoreTap>().SetIgnore(true);
		}
		Color zero_alpha = new Color(1, 1, 1, 0);
		GetComponent<Image>().color = zero_alpha;
		if (t_exit) {
			t_exit.GetComponent<Image>().color = zero_alpha;
		}
		if (t_ok) {
			t_ok.GetComponent<Image>().color = zero_alpha;
		}
		result = DialogResult.NONE;
	}
	#endregion

	#region ChangeImageメソッド 背景画像を指定したインデックスのものに変更する
	/// <summary>
	/// num must be a valid index into background.
	/// </summary>
	public void ChangeImage(int num) {
		GetComponent<Image>().sprite = background[num];
	}
	#endregion

	#region GetState、ResetStateメソッド 状態を取ってくるメソッド（StateはDialog.DialogResultを渡す）
	public DialogResult GetState() {
		return result;
	}
	public void ResetState() {
		result = DialogResult.NONE;
	}
	#endregion

	public bool IsAppear() {
		return 0.0f < GetComponent<Image>().color.a;
	}
}
