/*
 * Shows two Choices children one after the other and reports which one was tapped. SlideIn sets
 * the labels and arms the sequence. Update then starts the first child, waits delay_time and
 * starts the second, polling both for a tap meanwhile. IsGoNext hands out the result once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoicesMgr : MonoBehaviour {
	Choices[] choices;
	Image[] choices_image;
    public float delay_time = 0.3f;
	float time_elapsed = 0;

	public enum ChoiceID
    {
        NONE = -1, UP, DOWN, ID_MAX,
    };

    private ChoiceID choice_id;

	private bool is_slide_in;
	private bool start_count;
	private bool end_count;
	private bool is_go_next;

    // Use this for initialization
    void Start () {
		choices = new Choices[2];
		choices_image = new Image[2];
		choices[0] = gameObject.transform.Find("Choices_1").gameObject.GetComponent<Choices>();
		choices[1] = gameObject.transform.Find("Choices_2").gameObject.GetComponent<Choices>();
		choices_image[0] = gameObject.transform.Find("Choices_1").gameObject.GetComponent<Image>();
		choices_image[1] = gameObject.transform.Find("Choices_2").gameObject.GetComponent<Image>();
        choice_id = ChoiceID.NONE;
		is_slide_in = false;
		start_count = false;
		is_go_next = false;
	}

	// Update is called once per frame
	void Update () {
		if (!is_go_next)
		{
			if (start_count)
			{
				time_elapsed += Time.deltaTime;
			}

			// With delay_time 0.3, the first choice slides at once and the second 0.3 s later; the
			// else branch checks for taps during that wait too.
			if (delay_time <= time_elapsed)
			{
				time_elapsed = 0;
				start_count = false;
				choices[1].SlideIn();
			}
			else if (is_slide_in)
			{
				time_elapsed = 0;
				is_slide_in = false;
				start_count = true;
				choices[0].SlideIn();
			}
			else
			{
				for (int i = 0; i < choices.Length; i++)
				{
					if (choices[i].Tapped()
						&& choice_id == ChoiceID.NONE)
					{
						// Resetting both children clears their tapped latch and returns them to
						// start_pos before the index becomes the result: 0 maps to UP and 1 to
						// DOWN.
						for (int j = 0; j < choices.Length; j++)
						{
							choices[j].Reset();
						}
						choice_id = (ChoiceID)i;
						is_go_next = true;
					}
				}
			}
		}
	}

	public void SlideIn(string text_1, string text_2)
    {
		choices[0].SetText(text_1);
		choices[1].SetText(text_2);
        choice_id = ChoiceID.NONE;
		is_slide_in = true;
		is_go_next = false;
		start_count = false;
    }

	public ChoiceID IsGoNext()
	{
		if (is_go_next)
		{
			// The flag is cleared on read, so later calls return NONE until the next selection.
			is_go_next = false;
			return choice_id;
		}
		return ChoiceID.NONE;
	}

    public void Hide()
    {
        for(int i = 0; i < choices_image.Length; i++)
        {
            choices_image[i].color = new Color(1, 1, 1, 0);
        }
    }

    public void Appear()
    {
        for (int i = 0; i < choices_image.Length; i++)
        {
            choices_image[i].color = new Color(1, 1, 1, 1);
        }
    }
}
