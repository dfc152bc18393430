/*
 * Slides the menu panel (this object's parent) between x positions start_pos and end_pos over
 * `second` seconds when this object is tapped, and routes taps on its rireki, skip and hide
 * children. Each frame Update moves the panel while the Timer runs, then snaps it to the end point
 * and accepts a new toggle tap once time is up. A change of is_menu within the frame starts the
 * next slide. The skip and hide flags stay set until OffSkip or OffHide clears them, and Start
 * must run before the public methods because it caches every object they use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	// 秒数
	public float second;
	// 座標
	public float start_pos, end_pos;

	// 各オブジェクト
	public GameObject obj_log_text, obj_log_exit;
	/// <summary>
	/// obj_menu is the parent panel; the other three are its children, found by name in Start.
	/// </summary>
	private GameObject obj_menu, obj_log, obj_skip, obj_hide;

	// オブジェクト変形用
	private RectTransform rectra;
	/// <summary>
	/// plus_pos is a velocity in units per second, e.g. start_pos -300, end_pos 0, second 0.5 gives
	/// x 600, so 0.5 s of frames covers 300 units.
	/// </summary>
	private Vector3 default_pos, plus_pos;

	// 各スクリプト読み込み用
	private Timer timer;
	private TapDetection my_tap, log_tap, skip_tap, hide_tap, log_exit_tap;
	private LogText log;

	// 操作系
	private bool is_wait;
	/// <summary>
	/// old_is_menu holds the value from the start of the frame, so a toggle tap in the same Update
	/// is seen as a change.
	/// </summary>
	private bool is_menu, old_is_menu;
	private bool is_slide_in, is_slide_out;

	/// <summary>
	/// Set only by the skip or hide buttons and cleared only through OffSkip or OffHide.
	/// </summary>
	private bool is_skip, is_hide;
	
	// 色
	private Color color;

	// Use this for initialization
	void Start () {
		// 各オブジェクト取得
		obj_menu = transform.parent.gameObject;
		obj_log = obj_menu.transform.Find("rireki").gameObject;
		obj_skip = obj_menu.transform.Find("skip").gameObject;
		obj_hide = obj_menu.transform.Find("hide").gameObject;

		// 各スクリプト取得
		my_tap = GetComponent<TapDetection>();
		log_tap = obj_log.GetComponent<TapDetection>();
		skip_tap = obj_skip.GetComponent<TapDetection>();
		hide_tap = obj_hide.GetComponent<TapDetection>();
		log_exit_tap = obj_log_exit.GetComponent<TapDetection>();
		log = obj_log_text.GetComponent<LogText>();
		timer = GetComponent<Timer>();
		timer.Set(second);

		rectra = obj_menu.GetComponent<RectTransform>();
		default_pos = rectra.localPosition;
		// 画面外の位置に移動
		rectra.localPosition = new Vector3(start_pos, default_pos.y, default_pos.z);
		plus_pos = new Vector3(end_pos - start_pos, 0, 0);
		plus_pos = plus_pos / second;

		is_wait = false;
		is_menu = false;

		is_slide_in = false;
		is_slide_out = false;

		is_skip = false;
		is_hide = false;

		color = new Color(1,1,1,1);

		// タップ検出を有効にする
		GetComponent<IgnoreTap>().SetIgnore(false);
		obj_log.GetComponent<IgnoreTap>().SetIgnore(false);
		obj_skip.GetComponent<IgnoreTap>().SetIgnore(false);
		obj_hide.GetComponent<IgnoreTap>().SetIgnore(false);
	}
	
	// Update is called once per frame
	void Update () {
		// 前回の値を保存
		old_is_menu = is_menu;

		// スライド時
		if (!timer.IsTimeUp()) {
			// Frame-by-frame steps can overshoot or fall short, which the snap at time-up
			// corrects.
			if (is_slide_in) {
				rectra.localPosition += plus_pos * Time.deltaTime;
			}
			else if (is_slide_out) {
				rectra.localPosition -= plus_pos * Time.deltaTime;
			}
		}
		// 非スライド時
		else {
			if (is_slide_in) {
				rectra.localPosition = new Vector3(end_pos, default_pos.y, default_pos.z);
			}
			else if (is_slide_out) {
				rectra.localPosition = new Vector3(start_pos, default_pos.y, default_pos.z);
			}

			// Clearing both slide flags here makes the snap happen once, on the first time-up
			// frame after a slide.
			is_wait = false;
			is_slide_in = false;
			is_slide_out = false;

			// The toggle tap is only read once the timer is up, so taps during a slide do nothing.
			if (my_tap.IsTapped()) {
				is_menu = !is_menu;
				is_wait = true;

				Debug.Log("menu");
			}
		}

		if (old_is_menu != is_menu) {
			if (is_menu) {
				is_slide_in = true;
			}
			// 元に戻す時
			else {
				is_slide_out = true;
			}

			timer.CountStart();
		}

		// is_wait stays true from the toggle tap until the slide's time-up frame, so taps on the
		// menu and its buttons stay off for the whole slide.
		if (is_wait) {
			SetIgnore(true);
		}
		else {
			SetIgnore(false);

			if (is_menu) {
				color.a = 0;

				// Button taps are only handled while the menu is open. Only one of the three
				// buttons is acted on per frame.
				if (log_tap.IsTapped()) {
					my_tap.Tap();

					// メニュー表示を元に戻す
					rectra.localPosition = new Vector3(start_pos, default_pos.y, default_pos.z);

					// ログ表示
					log.Appear();

					// メニューを透明にし、識別を無効にする
					obj_menu.GetComponent<Image>().color = color;
					// The exit button has its own IgnoreTap, which SetIgnore does not touch, so it
					// stays usable here.
					SetIgnore(true);

					// ログ表示終了ボタンを有効化
					color.a = 1;
					obj_log_exit.GetComponent<Image>().color = color;
					obj_log_exit.GetComponent<IgnoreTap>().SetIgnore(false);

					Debug.Log("log");
				}
				else if (skip_tap.IsTapped()) {
					my_tap.Tap();

					// メニュー表示を元に戻す
					rectra.localPosition = new Vector3(start_pos, default_pos.y, default_pos.z);

					// 非表示状態に戻す
					obj_menu.GetComponent<Image>().color = color;

					// タップを無効にする
					SetIgnore(true);

					// スキップを有効化
					is_skip = true;
				}
				else if (hide_tap.IsTapped()) {
					my_tap.Tap();

					// メニュー表示を元に戻す
					rectra.localPosition = new Vector3(start_pos, default_pos.y, default_pos.z);

					// 非表示状態に戻す
					obj_menu.GetComponent<Image>().color = color;

					// タップを無効にする
					SetIgnore(true);

					// 文章非表示化
					is_hide = true;
				}
			}
			// ログ表示終了ボタンによって終了
			if (log_exit_tap.IsTapped()) {
				// メニューを表示する
				color.a = 1;
				obj_menu.GetComponent<Image>().color = color;

				// 識別を有効にする
				SetIgnore(false);

				// ログ表示終了ボタンを透明にし、無効化する
				color.a = 0;
				obj_log_exit.GetComponent<Image>().color = color;
				obj_log_exit.GetComponent<IgnoreTap>().SetIgnore(true);
				
				log.Hide();
			}
		}
	}

	public void AddLog(NovelLog novel_log) {
		log.Add(novel_log);
	}

	public NovelLog PopLog() {
		return log.Pop();
	}

	/// <summary>
	/// Only the alpha changes. Position and tap detection stay as they are.
	/// </summary>
	public void MenuHide() {
		obj_menu.GetComponent<Image>().color = new Color(1,1,1,0);
	}

	public void MenuAppear() {
		obj_menu.GetComponent<Image>().color = new Color(1,1,1,1);
	}

	public bool IsSkip() {
		return is_skip;
	}

	public bool IsHide() {
		return is_hide;
	}

	/// <summary>
	/// Restores the full opacity and tap detection that the skip button turned off.
	/// </summary>
	public void OffSkip() {
		is_skip = false;
		obj_menu.GetComponent<Image>().color = new Color(1,1,1,1);
		SetIgnore(false);
	}
	public void OffHide() {
		is_hide = false;
		obj_menu.GetComponent<Image>().color = new Color(1,1,1,1);
		SetIgnore(false);
	}

	/// <summary>
	/// Covers this object and the three child buttons, not the log exit button.
	/// </summary>
	private void SetIgnore(bool is_ignore) {
		GetComponent<IgnoreTap>().SetIgnore(is_ignore);
		obj_log.GetComponent<IgnoreTap>().SetIgnore(is_ignore);
		obj_skip.GetComponent<IgnoreTap>().SetIgnore(is_ignore);
		obj_hide.GetComponent<IgnoreTap>().SetIgnore(is_ignore);
	}
}
