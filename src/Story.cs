/*
 * Drives one story button on the story map. StoryMapMgr instantiates it and calls SetInfo. After
 * that, Update re-reads the save data every frame to decide whether the story is opened or may be
 * opened now. A story that may be opened but is not yet released blinks between dim gray and
 * white. The current released story pulses in size instead, and both animations share the is_flash
 * direction flag. State changes toggle tap blocking through IgnoreTap, and a tap stays latched
 * until IsTapped collects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Story : MonoBehaviour {
    public Sprite image_open;
    public Sprite end_image_open;
    public int end_scale = 256;
    public float max_black;
    private float plus_color;
    public float second;
    public float max_scale;
    private RectTransform rectra;
    private float plus_scale;

    private TapDetection tap;
    private IgnoreTap ign_tap;
    private Image image;
    private bool is_tap;
    private bool is_open;
    private bool can_open;
    private bool is_flash;
    private bool is_tapped;
    private StoryInfo info = new StoryInfo();

	// Use this for initialization
	void Start () {
        tap = GetComponent<TapDetection>();
        ign_tap = GetComponent<IgnoreTap>();

        rectra = GetComponent<RectTransform>();
        rectra.localScale = new Vector3(1, 1, 1);
        // Scale gained or lost per second, so one pass between 1 and max_scale takes `second`
        // seconds; for example, max_scale 1.2 and second 0.5 give 0.4 per second.
        plus_scale = (max_scale - 1) / second;
        
        //画像の暗さを0～1の間に正規化
        max_black /= 255;
        //1秒間に点滅する量
        plus_color = (max_black - 1) / second;
        Debug.Log("plus: " + plus_color);

        image = GetComponent<Image>();

        is_tap = false;
        is_open = false;
        can_open = false;
        is_flash = false;
        is_tapped = false;
        Debug.Log("Color_start: " + GetComponent<Image>().color);
	}
	
	// Update is called once per frame
	void Update () {
        // The previous frame's flags are kept so the end of Update reacts only to a change in
        // is_open or can_open, not to their steady value.
        bool is_open_old = is_open;
        bool can_open_old = can_open;

        //現在の章
        bool chapter_clear = StoryMapMgr.story_data.IsStoryOnBit(info.chapter, info.story, info.character, SaveDataConstNumber.FlagName.release_story_map);
        // Element 1 of GetCurrentStory is compared with each button's order; StoryMapMgr reads
        // element 0 of the same array as the chapter.
        int now_story = StoryMapMgr.story_data.GetCurrentStory(info.character)[1];

        int gauge = Gauge.chara_data.Getgauge(info.character);//キャラクターのゲージ
        if (info.order <= now_story && chapter_clear == true) { is_open = true; }
        if (info.order == now_story && chapter_clear == false) {
            can_open = false;

            // Gauge rules for the current, still unreleased story: GAUGE_NONE always allows it;
            // percent 0 needs a gauge strictly between 0 and 100; a positive percent needs the
            // gauge to reach it (percent 70 opens at 70); a negative percent needs the gauge below
            // its absolute value (percent -30 opens only below 30).
            if (info.conditions == StoryMapMgr.Conditions.GAUGE_NONE) {
                can_open = true;
            }
            else if (info.percent == 0 && 0 < gauge && gauge < 100) {
                can_open = true;
            }
            else if (0 < info.percent && Mathf.Abs(info.percent) <= gauge) {
                can_open = true;
            }
            else if (info.percent < 0 && gauge < Mathf.Abs(info.percent)) {
                can_open = true;
            }
            else {
                can_open = false;
            }

            if (can_open) {
                //点滅：黒⇔白
                if (is_flash) {
                    // plus_color is (max_black - 1) / second, so it is negative when max_black is
                    // below 1: adding it darkens and subtracting it brightens, and its alpha part
                    // is 0. With max_black 128 (0.502 after Start) and second 1, the gray level
                    // moves about 0.498 per second.
                    if (max_black < this.GetComponent<Image>().color.r) {
                        image.color += new Color(plus_color, plus_color, plus_color, 1 - 1) * Time.deltaTime;
                    }
                    else {
                        // Snapping to the end value stops the step from overshooting, and it flips
                        // the direction.
                        image.color = new Color(max_black, max_black, max_black, 1);
                        is_flash = false;
                    }
                }
                else {
                    if (image.color.r < 1) {
                        image.color -= new Color(plus_color, plus_color, plus_color, 1 - 1) * Time.deltaTime;
                    }
                    else {
                        image.color = new Color(1, 1, 1, 1);
                        is_flash = true;
                    }
                }
                // A story costing no hearts is released here without the dialog, so on the next
                // frame chapter_clear is true and the button switches to the size pulse.
                if (info.heart == 0) { StoryMapMgr.story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.release_story_map,
                    info.character, info.chapter, info.story); }
            }
        }else if (info.order == now_story && chapter_clear == true) {
            //拡大縮小
            if (is_flash) {
                if (rectra.localScale.x < max_scale) {
                    rectra.localScale += new Vector3(plus_scale, plus_scale, plus_scale) * Time.deltaTime;
                }
                else {
                    rectra.localScale = new Vector3(max_scale, max_scale, max_scale);
                    is_flash = false;
                }
            }
            else {
                if (1 < rectra.localScale.x) {
                    rectra.localScale -= new Vector3(plus_scale, plus_scale, plus_scale) * Time.deltaTime;
                }
                else {
                    rectra.localScale = new Vector3(1, 1, 1);
                    is_flash = true;
                    Debug.Log("Color_2: " + GetComponent<Image>().color);
                }
            }
        }

        //開いた場合と開かない場合の処理
        if ((is_open_old == false && is_open == true) || (can_open_old == false && can_open == true)) {
            // Opening makes the button tappable and fully white; the reverse change blocks taps
            // and restores the dim gray.
            ign_tap.SetIgnore(false);
            image.color = new Color(1, 1, 1, 1);
            Debug.Log("Open!!");
        }else if ((is_open_old == true && is_open == false) || (can_open_old == true && can_open == false)) {
            ign_tap.SetIgnore(true);
            image.color = new Color(max_black, max_black, max_black, 1);
            Debug.Log("Close!!");
        }

        //タップを1フレーム持続
        if (tap.IsTapped()) { is_tapped = true; }
	}

    //初期化
    public void SetInfo(Vector2 pos, StoryInfo story_info) {
        info = story_info;
        //座標
        GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y, 0);

        // Ending stories (END_1 to END_5) get the ending sprite, an end_scale square and a
        // collider radius of half that (256 gives 128); the rest use image_open, which StoryMapMgr
        // assigns before this call.
        if (info.conditions < StoryMapMgr.Conditions.END_1 || StoryMapMgr.Conditions.END_5 < info.conditions) {
            this.GetComponent<Image>().sprite = image_open;
        }
        else {
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(end_scale, end_scale);
            this.GetComponent<Image>().sprite = end_image_open;
            this.GetComponent<CircleCollider2D>().radius = end_scale / 2;
            Debug.Log("----------------------" + end_image_open.name);
        }

        //色(黒)
        float black = max_black / 255;
        // SetInfo runs right after Instantiate, before Start, so max_black still holds its 0–255
        // value and is divided by 255 locally here.
        this.GetComponent<Image>().color = new Color(black, black, black, 1);
        Debug.Log("Color: " + GetComponent<Image>().color);
    }

    /// <summary>
    /// Returns the latched tap and clears it, so each tap is reported once; StoryMapMgr polls this
    /// every frame.
    /// </summary>
    public bool IsTapped() {
        bool tapped = is_tapped;
        is_tapped = false;
        return tapped;
    }

    public StoryInfo GetInfo() {
        return info;
    }
}
