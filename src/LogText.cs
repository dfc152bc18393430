/*
 * Keeps a growing conversation log in a Text placed inside an Image panel, and shows or hides the
 * panel. Start hides both and sets their IgnoreTap to true. Appear and Hide toggle visibility and
 * both IgnoreTap components together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class NovelLog
{
	public string name;
	public string text;
}

public class LogText : MonoBehaviour {
	NovelLog log;

	public float alpha = 0.8f;

	GameObject obj_text_field;
	Image text_field;
	Text text;
	Color color;
	IgnoreTap my_ign_tap;
	IgnoreTap parent_ign_tap;
	StringBuilder sb;
	
	bool is_appear;

	// Use this for initialization
	void Start () {
		obj_text_field = gameObject.transform.parent.gameObject;
		text_field = obj_text_field.GetComponent<Image>();
		parent_ign_tap = obj_text_field.GetComponent<IgnoreTap>();
		parent_ign_tap.SetIgnore(true);
		text = GetComponent<Text>();
		color = text.color;
		my_ign_tap = GetComponent<IgnoreTap>();
		sb = new StringBuilder();
		is_appear = false;
		my_ign_tap.SetIgnore(true);
		text_field.color = new Color(0, 0, 0, 0);
		color.a = 0;
		text.color = color;
		sb.Append("\n\n");
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Add(NovelLog log_text)
    {
        log = log_text;
		if(!string.IsNullOrEmpty(log.name))
		{
            // A named entry becomes "[name]", a newline, the text and a blank line; an unnamed
            // entry omits the bracket line.
            sb.Append("[" + log.name + "]\n" + log.text + "\n\n");
		}
		else
		{
			sb.Append(log.text + "\n\n");
		}
		text.text = sb.ToString();
		// Height is set to the text's preferred height so the rect matches the whole log.
		text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, text.preferredHeight);
	}

	public NovelLog Pop()
	{
		// Returns the last entry added without removing it.
		return log;
	}

	public void Appear()
	{
		is_appear = true;
		my_ign_tap.SetIgnore(false);
		parent_ign_tap.SetIgnore(false);
		text_field.color = new Color(0, 0, 0, alpha);
		color.a = 1;
		text.color = color;
	}

	public void Hide()
	{
		is_appear = false;
		my_ign_tap.SetIgnore(true);
		parent_ign_tap.SetIgnore(true);
		text_field.color = new Color(0, 0, 0, 0);
		color.a = 0;
		text.color = color;
	}
}
