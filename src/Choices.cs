/*
 * Slides one choice button from start_pos to end_pos over second seconds in count discrete steps.
 * It then watches TapDetection to recolour the label on press and release and to latch a tap.
 * ChoicesMgr drives it through SetText, SlideIn, Tapped and Reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Choices : MonoBehaviour {
    public Color text_color_A;
    public Color text_color_B;

	private RectTransform rectra;

	public int count;
	public float second;
	public Vector3 start_pos;
	public Vector3 end_pos;
	private Vector3 plus_pos;

	private Text text;

	private bool is_slide_in;
	private bool finish_slide_in;

	bool is_go_next;

	private float time_elapsed;

	private int now_count;

	private bool tapped;

	private TapDetection tap;

	// Use this for initialization
	void Start () {
		rectra = GetComponent<RectTransform>();
		rectra.localPosition = start_pos;
		// plus_pos is the velocity per second; for example, a 300-unit move over 0.5 s gives 600
		// per second.
		plus_pos = new Vector3(end_pos.x - start_pos.x, end_pos.y - start_pos.y, 0);
		plus_pos = plus_pos / second;
		tap = GetComponent<TapDetection>();
		text = gameObject.transform.Find("Text").gameObject.GetComponent<Text>();
		is_slide_in = false;
		finish_slide_in = false;
		is_go_next = false;
		time_elapsed = 0f;
		now_count = 0;
		tapped = false;
	}
	
	// Update is called once per frame
	void Update () {
		float delta_time = Time.deltaTime;
		time_elapsed += delta_time;
		if (!is_go_next)
		{
			if (is_slide_in)
			{
				if (time_elapsed <= second)
				{
					// Position updates only when elapsed time reaches the next of count
					// checkpoints. With second 1 and count 4, these are 0, 0.25, 0.5 and 0.75 s,
					// and at most one step is taken per frame.
					if (second / count * now_count <= time_elapsed)
					{
						rectra.localPosition = start_pos + plus_pos * time_elapsed;
						now_count++;
					}
				}
				else
				{
					Debug.Log("finish_slide_in");
					time_elapsed = 0;
					now_count = 0;
					is_slide_in = false;
					finish_slide_in = true;
					rectra.localPosition = end_pos;
				}
			}

			if (finish_slide_in)
			{
				if (tap.IsTapped())
				{
					tapped = true;
					is_go_next = true;
				}

				if(tap.IsTapDown())
				{
					// The stored colour takes the label's current alpha, so only the RGB switches.
					text_color_B.a = text.color.a;
					text.color = text_color_B;
				}
				else if(tap.IsTapUp())
				{
					text_color_A.a = text.color.a;
					text.color = text_color_A;
				}
			}
		}
	}

    public void SetText(string str)
    {
        text.text = str;
        text_color_A.a = text.color.a;
        text.color = text_color_A;
    }

	public void SlideIn()
	{
		time_elapsed = 0;
		now_count = 0;
		finish_slide_in = false;
		is_go_next = false;
		is_slide_in = true;
	}

	public bool Tapped()
	{
		return tapped;
	}

	public void Reset()
	{
		rectra.localPosition = start_pos;
		finish_slide_in = false;
		is_slide_in = false;
		is_go_next = false;
		time_elapsed = 0;
		tapped = false;
	}
}
