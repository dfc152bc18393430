/*
 * Animates one story button on the map from shared StoryData. The button whose order equals the
 * current story takes taps and shows its arrow, while the others ignore taps. While that story is
 * unreleased the button pulses between max_black grey and white, and a heart cost of zero releases
 * it at once; once released, it pulses in scale between 1 and max_scale. Update reads the
 * StoryInfo given by SetInfo, and taps are latched there and read-and-cleared by IsTapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zero_Story : MonoBehaviour
{
	public Sprite image_open;
	public float max_black;

    float plus_color;
    public float second;

    RectTransform rectra;
    public float max_scale;
    float plus_scale;

    StoryInfo info = new StoryInfo();

    TapDetection tap;
    IgnoreTap ign_tap;
    Image image;
    Image arrow;

	bool is_tap;

    bool is_open;
    bool can_open;
    bool is_flash;
    bool is_tapped;


	// Use this for initialization
	void Start ()
	{
        tap = this.GetComponent<TapDetection>();
        ign_tap = this.GetComponent<IgnoreTap>();

        rectra = this.GetComponent<RectTransform>();
        rectra.localScale = new Vector3(1, 1, 1);
        // Scale rate per second, so each half of the pulse, from 1 to max_scale, takes second
        // seconds.
        plus_scale = (max_scale - 1) / second;

        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // max_black is given in 0 to 255 and becomes 0 to 1 here. For example, 128 gives about
        // 0.5, and with second 0.5 plus_color is (0.5 - 1) / 0.5 = -1 per second, a negative rate.
        max_black /= 255;
        plus_color = (max_black - 1) / second;
        Debug.Log("plus: " + plus_color);
        image = this.GetComponent<Image>();
        image.color = new Color(max_black, max_black, max_black, 1);
        arrow = this.gameObject.transform.Find("Tutorial_Arrow").gameObject.GetComponent<Image>();
        
        is_open = false;
        can_open = false;
        is_flash = false;
        is_tapped = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
        bool pre_is_open = is_open;
        bool pre_can_open = can_open;

        // The release flag and the current story are read again every frame, so the button follows
        // changes made by Zero_MapMgr.
        bool story_flg = Zero_MapMgr.story_data.IsStoryOnBit(info.chapter, info.story, info.character, SaveDataConstNumber.FlagName.release_story_map);

        int current = Zero_MapMgr.story_data.GetCurrentStory(info.character)[1];

        if (info.order == current)
        {
			ign_tap.SetIgnore (false);
            arrow.color = new Color(1, 1, 1, 1);
        }
        else
        {
            ign_tap.SetIgnore(true);
            arrow.color = new Color(1, 1, 1, 0);
        }

        if(info.order <= current && story_flg)
        {
            is_open = true;
        }

        if (info.order == current && !story_flg)
        {
            can_open = true;

            if(can_open)
            {
                if(is_flash)
                {
                    // Because plus_color is negative, adding it darkens and subtracting it
                    // brightens. The colour snaps to max_black or white at each end and reverses.
                    if (max_black < image.color.r)
                    {
                        image.color += new Color(plus_color, plus_color, plus_color, 0) * Time.deltaTime;
                    }
                    else
                    {
                        image.color = new Color(max_black, max_black, max_black, 1);
                        is_flash = false;
                    }
                }
                else
                {
                    if (image.color.r < 1)
                    {
                        image.color -= new Color(plus_color, plus_color, plus_color, 0) * Time.deltaTime;
                    }
                    else
                    {
                        image.color = new Color(1, 1, 1, 1);
                        is_flash = true;
                    }
                }

                // With heart 0 the release flag is saved at once, so the next frame takes the
                // scale-pulse branch.
                if(info.heart == 0)
                {
                    Zero_MapMgr.story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.release_story_map, info.character ,info.chapter, info.story);
                    Debug.Log("-------------------" + info.story);
                    Debug.Log(Zero_MapMgr.story_data.IsStoryOnBit(info.chapter, info.story, info.character, SaveDataConstNumber.FlagName.release_story_map));
                }
            }
        }
        else if(info.order == current && story_flg)
        {
            if (is_flash)
            {
                if (rectra.localScale.x < max_scale)
                {
                    rectra.localScale += new Vector3(plus_scale, plus_scale, plus_scale) * Time.deltaTime;
                }
                else
                {
                    rectra.localScale = new Vector3(max_scale, max_scale, max_scale);
                    is_flash = false;
                }
            }
            else
            {
                if (1 < rectra.localScale.x)
                {
                    rectra.localScale -= new Vector3(plus_scale, plus_scale, plus_scale) * Time.deltaTime;
                }
                else
                {
                    rectra.localScale = new Vector3(1, 1, 1);
                    is_flash = true;
                }
            }
        }

        // On the first frame the button becomes open or openable, its colour resets to white.
        if((!pre_is_open && is_open) || (!pre_can_open && can_open))
        {
            image.color = new Color(1, 1, 1, 1);
        }

		// The tap stays latched until IsTapped reads it, so a tap is not lost between this Update
		// and the map manager's.
		if (tap.IsTapped ()) {
			is_tapped = true;
		}
	}


    public void SetInfo(Vector2 pos, StoryInfo story_info)
    {
        info = story_info;

        this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y, 0);

        Debug.Log(pos);
    }

	public bool IsTapped()
	{
        bool flg = is_tapped;
        is_tapped = false;
        return flg;
	}

    public StoryInfo GetInfo()
    {
        return info;
    }
}
