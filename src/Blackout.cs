/*
 * Fades a full-screen Image between transparent and opaque by driving only its alpha from Update,
 * keeping the RGB read at Start. FadeOut and FadeIn arm a timer that Update advances, and they
 * also switch the attached IgnoreTap. IsGoNext reports when neither fade is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blackout : MonoBehaviour {
	public float fade_second = 1.5f;
	private float time_elapsed = 0;
	private Image img;
	private bool is_fade_in;
	private bool is_fade_out;
	private float alpha;
	private float red, green, blue;
	private Color color;
	private IgnoreTap ignore_tap;
	private TapDetection tap;

	// Use this for initialization
	void Start () {
		img = GetComponent<Image>();
		color = img.color;
		alpha = color.a;
		red = color.r;
		green = color.g;
		blue = color.b;
		ignore_tap = GetComponent<IgnoreTap>();
		tap = GetComponent<TapDetection>();
		is_fade_in = false;
		is_fade_out = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		time_elapsed += Time.deltaTime;

		// Fade-out wins if both flags are set. With fade_second 1.5 and 0.75 s elapsed, alpha is
		// 0.5; once the time passes, alpha is pinned at 1 and both flags clear.
		if (is_fade_out) // 暗転
		{
			if (time_elapsed <= fade_second)
			{
				alpha = time_elapsed / fade_second;
			}
			else
			{
				time_elapsed = 0;
				is_fade_in = false;
				is_fade_out = false;
				alpha = 1;
			}
		}
		else if (is_fade_in) // 明転
		{
			if (time_elapsed <= fade_second)
			{
				alpha = (fade_second - time_elapsed) / fade_second;
			}
			else
			{
				time_elapsed = 0;
				is_fade_out = false;
				is_fade_in = false;
				alpha = 0;
			}
		}

		img.color = new Color(red, green, blue, alpha);
	}

	public void FadeOut() // 暗くなる
	{
		// A call made while already fading out does not restart the timer, whereas FadeIn restarts
		// on every call.
		if (!is_fade_out)
		{
			is_fade_out = true;
			time_elapsed = 0;
			SetIgnore(false);
		}
	}

	public void FadeIn()
	{
		is_fade_in = true;
		time_elapsed = 0;
		SetIgnore(true);
	}

	public void SetIgnore(bool is_ignore)
	{
		ignore_tap.SetIgnore(is_ignore);
	}

	public bool IsTapped()
	{
		return tap.IsTapped();
	}

	public bool IsGoNext()
	{
		if(!is_fade_out && !is_fade_in)
		{
			return true;
		}
		return false;
	}
}
