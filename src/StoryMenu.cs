/*
 * Fills and shows the story dialog that StoryMapMgr opens. SetInfo writes the title from a
 * StoryInfo, and SetText switches which texts are visible for each step. The Dialog component
 * supplies the frame image and the result that StoryMapMgr polls through GetState and ResetState.
 * Texts are shown and hidden by their alpha rather than by deactivating them.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryMenu : MonoBehaviour {

    public enum TextStage {
        USE_HEART = 0,
        EMPTY_HEART,
        READ_STORY
    }
    /// <summary>
    /// Display names indexed by the character enum value; casting a character to this enum and
    /// concatenating it prints the member name.
    /// </summary>
    private enum Chara {
        セツナ = 0, カルマ, タユタ, トウヤ, 如月
    }

    private Dialog dialog;
    private Text chapter_text;
    private Text heart_text;
    private Text sub_text;
    private Text empty_heart_text;
    public Color heart_color = new Color(1.0f, 0, 0, 1.0f);

    private StoryInfo info;

	// Use this for initialization
	void Start () {
        dialog = GetComponent<Dialog>();

        // The four texts are found by child name, so Start must run before SetInfo or SetText is
        // called.
        chapter_text = this.gameObject.transform.Find("ChapterText").gameObject.GetComponent<Text>();
        heart_text = this.gameObject.transform.Find("HeartText").gameObject.GetComponent<Text>();
        sub_text = this.gameObject.transform.Find("SubText").gameObject.GetComponent<Text>();
        empty_heart_text = this.gameObject.transform.Find("EmptyHeartText").gameObject.GetComponent<Text>();

        info = new StoryInfo();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetInfo(StoryInfo story_info) {
        info = story_info;
        // Endings show the ending's name from EndingData; other stories show chapter and story
        // numbers, prefixed with the character name unless the character is None.
        if (story_info.conditions < StoryMapMgr.Conditions.END_1 || StoryMapMgr.Conditions.END_5 < story_info.conditions) {
            if (story_info.character != SaveDataConstNumber.CharacterName.None) {
                chapter_text.text = ((Chara)info.character) + "編" + info.chapter + "章" + info.story + "話";
            }
            else {
                chapter_text.text = info.chapter + "章" + info.story + "話";
            }
        }
        else {
            string end_name = DataManager.EndingData.GetEndingName(story_info.character, story_info.conditions);
            chapter_text.text = ((Chara)info.character) + "編エンディング\n「" + end_name + "」";
        }
    }

    public void SetText(TextStage text_stage) {
        Color color = new Color(1, 1, 1, 1);
        Color clear_color = new Color(1, 1, 1, 0);
        switch (text_stage) {
            case TextStage.USE_HEART:
                // ChangeImage(1) is used only for the heart step and ChangeImage(0) for the
                // others; the heart count comes from SetInfo's record, so SetInfo must be called
                // first.
                dialog.ChangeImage(1);
                chapter_text.color = color;
                sub_text.text = "ハートを消費して\nストーリーを解放します";
                sub_text.color = color;
                empty_heart_text.color = clear_color;
                color = heart_color;
                heart_text.color = color;
                heart_text.text = "x " + info.heart;
                break;
            case TextStage.EMPTY_HEART:
                dialog.ChangeImage(0);
                chapter_text.color = clear_color;
                heart_text.color = clear_color;
                sub_text.color = clear_color;
                empty_heart_text.color = color;
                break;
            case TextStage.READ_STORY:
                dialog.ChangeImage(0);
                chapter_text.color = color;
                sub_text.text = "この話を読みますか？";
                sub_text.color = color;
                heart_text.color = clear_color;
                empty_heart_text.color = clear_color;
                break;
        }
    }

    public void Appear() {
        dialog.Appear();
    }

    /// <summary>
    /// Every text is made transparent before the frame hides, so no text stays over the map.
    /// </summary>
    public void Hide() {
        Color clear_color = new Color(1, 1, 1, 0);
        chapter_text.color = clear_color;
        heart_text.color = clear_color;
        sub_text.color = clear_color;
        empty_heart_text.color = clear_color;
        dialog.Hide();
    }

    public Dialog.DialogResult GetState() {
        return dialog.GetState();
    }

    public void ResetState() {
        dialog.ResetState();
    }
}
