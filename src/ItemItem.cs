/*
 * Drives one item row: the owned count, a two-digit use count stored as Text, and plus and minus
 * buttons. Each frame Update reads the owned count from HeartNum.item_data and dims or enables
 * each button from the current use count. It then applies a tap by plus_num and clamps the result
 * to between 0 and the owned count before writing it back. Callers such as ItemMgr read the choice
 * with GetUseNum and GetItemKind, and switch the row between shown and dimmed with Appear and
 * Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemItem : MonoBehaviour {
	public SaveDataConstNumber.Itemname item = SaveDataConstNumber.Itemname.candy;
	public int plus_num = 1;
	public GameObject obj_have_num;
	public GameObject obj_item_num;

	private Text have_num;
	private Text item_num;
	private GameObject obj_plus;
	private GameObject obj_minus;
	private TapDetection tap_plus;
	private TapDetection tap_minus;
	private bool able_plus;			// use_item＋ボタン押せる
	private bool able_minus;    // use_item−ボタン押せる
	// Use this for initialization
	void Start () {
		have_num = obj_have_num.GetComponent<Text>();
		item_num = obj_item_num.GetComponent<Text>();

		obj_plus = gameObject.transform.Find("Plus").gameObject;
		obj_minus = gameObject.transform.Find("Minus").gameObject;
		tap_plus = obj_plus.GetComponent<TapDetection>();
		tap_minus = obj_minus.GetComponent<TapDetection>();

		able_plus = true;
	}

	// Update is called once per frame
	void Update () {
		// 所持数を表す数字
		int num = HeartNum.item_data.GetItemData(item);

		// PadLeft shows 5 as "05"; counts of 100 or more keep all their digits.
		have_num.text = num.ToString().PadLeft(2, '0');

		// 使用する数を変換
		int usenum = int.Parse(item_num.text);

		// 使用数が０かどうか
		// ０のとき
		if (usenum <= 0)
		{
			able_minus = false;
		}
		// ０以外の時
		else
		{
			able_minus = true;
		}

		// 所持数より使用数が大きいかどうか
		// 所持数より使用数が大きい
		if (num <= usenum)
		{
			able_plus = false;
		}
		// 所持数より使用数が小さい
		else
		{
			able_plus = true;
		}

		if (able_plus == true) {
			obj_plus.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			tap_plus.down_to_change = true;
		} else {
			tap_plus.down_to_change = false;
			obj_plus.GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
		}
		if (able_minus == true) {
			obj_minus.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			tap_minus.down_to_change = true;
		} else {
			tap_minus.down_to_change = false;
			obj_minus.GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
		}
		if (tap_plus.IsTapped () && able_plus == true) {
			usenum = int.Parse (item_num.text) + plus_num;
			Debug.Log ("Plus: " + usenum);
		} else if (tap_minus.IsTapped () && able_minus == true) {
			usenum = int.Parse (item_num.text) - plus_num;
			Debug.Log ("Minus: " + usenum);
		}

		// This clamp also handles an owned count that drops below the use count, and a step bigger
		// than the room left. For example, owning 3 and using 2 with plus_num 5 gives 7, which is
		// clamped to 3.
		if (num < usenum) {
			usenum = num;
		}else if (usenum < 0) {
			usenum = 0;
		}

		// 計算結果をテキストに代入
		item_num.text = usenum.ToString().PadLeft(2, '0');
	}
		
	// 使用数を使用数を0にする
	public void ResetItem(){
		item_num.text = "00";
	}

	// 使用数を取得
	public int GetUseNum(){
		return int.Parse(item_num.text);
	}

	// 情報を確認、アイテムの種類を取得
	public SaveDataConstNumber.Itemname GetItemKind(){
		return item;
	}

	public void Hide() {
		obj_plus.GetComponent<Image> ().raycastTarget = false;
		obj_minus.GetComponent<Image> ().raycastTarget = false;
		obj_plus.GetComponent<AlphaSynchroImage> ().synchro = true;
		obj_minus.GetComponent<AlphaSynchroImage> ().synchro = true;
		// Rows the player owns are dimmed to half alpha, and unowned rows become fully
		// transparent, which IsNone reports. have_num must already hold a count written by Update.
		if (0 < int.Parse (have_num.text)) {
			GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
		} else {
			GetComponent<Image> ().color = new Color (1, 1, 1, 0f);
		}
	}

	public void Appear() {
		if (0 < int.Parse (have_num.text)) {
			obj_plus.GetComponent<Image> ().raycastTarget = true;
			obj_minus.GetComponent<Image> ().raycastTarget = true;
			GetComponent<Image> ().color = new Color (1, 1, 1, 1f);
			obj_plus.GetComponent<AlphaSynchroImage> ().synchro = false;
			obj_minus.GetComponent<AlphaSynchroImage> ().synchro = false;
		} else {
			obj_plus.GetComponent<Image> ().raycastTarget = false;
			obj_minus.GetComponent<Image> ().raycastTarget = false;
			GetComponent<Image> ().color = new Color (1, 1, 1, 0f);
			obj_plus.GetComponent<AlphaSynchroImage> ().synchro = true;
			obj_minus.GetComponent<AlphaSynchroImage> ().synchro = true;
		}
	}

	/// <summary>
	/// This is true only while the row image is fully transparent, which Hide and Appear set for
	/// rows whose owned count is 0.
	/// </summary>
	public bool IsNone() {
		return GetComponent<Image> ().color.a == 0f;
	}
}
