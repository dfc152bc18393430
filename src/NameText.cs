/*
 * Shows a name on a Text label and styles the parent's Image. ChangeImage uses one index into both
 * background and name_color, while Appear and Hide set only the parent's alpha. Start caches both
 * components.
 */
using UnityEngine;

public class NameText : MonoBehaviour {

	private UnityEngine.UI.Text text;
	private UnityEngine.UI.Image parent_image;

	public Sprite[] background;
	public Color[] name_color;

	// Use this for initialization
	void Start () {
		text = GetComponent<UnityEngine.UI.Text>();

		// 親オブジェクト取得
		GameObject parent = this.gameObject.transform.parent.gameObject;
		parent_image = parent.GetComponent<UnityEngine.UI.Image>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeImage(int num) {
		// 画像変更
		parent_image.sprite = background[num];

		// テキスト色変更
		UnityEngine.UI.Text name_text = GetComponent<UnityEngine.UI.Text>();
		Color new_color = name_color[num];
		// The current alpha is kept, so a name that is fading or transparent stays that way after
		// the colour change.
		new_color.a = name_text.color.a;
		name_text.color = new_color;
	}

	public void ChangeText(string str) {
		text.text = str;
	}

	public void Appear() {
		parent_image.color = new Color(1,1,1,1);
	}

	public void Hide() {
		parent_image.color = new Color(1,1,1,0);
	}
}
