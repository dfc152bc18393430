/*
 * Runs a map with four story buttons named 1 to 4 plus GoNextChapter. Start gives each button a
 * chapter 0 StoryInfo and its position, then shifts the map by the negative x of the current
 * story's button within fixed limits. Update polls the buttons for a tap and opens the StoryMenu
 * dialog at the heart-use or read stage, depending on the release flag. On OK it either spends
 * hearts to release the story or hands the story to NovelPartMgr and loads NovelPart, and EXIT
 * closes the dialog. story_data is static, so Zero_Story reads the same data.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.IO;

public class Zero_MapMgr : MonoBehaviour
{
	SaveDataConstNumber.CharacterName now_character = SaveDataConstNumber.CharacterName.None;
	GameObject obj_dialog;
	StoryMenu story_menu;
	public static StoryData story_data;
	int now_chapter;
	string line = string.Empty;
	StringReader sr;
    Zero_Story[] story_list;
    GoNextChapter go;
    Zero_Story now_story;
    StoryMenu.TextStage stage;
    bool wait;
    float time_lapsed;

    /// <summary>
    /// Return scene for NovelPartMgr, indexed by story number minus 1. Stories beyond its length
    /// leave NovelPartMgr.scene unchanged.
    /// </summary>
    public string[] return_scene = new string[4];

	void Start()
	{
        //ここからデータの初期化
        obj_dialog = GameObject.Find("Dialog").gameObject;
        story_menu = obj_dialog.GetComponent<StoryMenu>();

        CharacterData character_data = DataManager.CharacterData;
        story_data = DataManager.StoryData;
		Debug.Log ("CurrentStory: " + story_data.GetCurrentStory (now_character)[1]);

        go = null;
        now_story = null;
        wait = false;
        time_lapsed = 0;

        // Five slots: indexes 0 to 3 hold the story buttons' x, and the last holds GoNextChapter's
        // x.
        float[] story_pos_x = new float[5];
        story_list = new Zero_Story[4];

		for (int i = 0; i < story_list.Length; i++)
        {
			GameObject go = GameObject.Find((i + 1).ToString()).gameObject;
            story_list[i] = new Zero_Story();
            story_list[i] = go.GetComponent<Zero_Story>();

            //行くだけのボタンの場所を先に取っておく
            Vector3 vec = go.GetComponent<RectTransform>().localPosition;
            Vector2 pos = new Vector2(vec.x, vec.y);
            if (i < story_pos_x.Length)
            {
                story_pos_x[i] = pos.x;
            }

            StoryInfo info = new StoryInfo();
            info.chapter = 0;   //StoryMapは0:共通
            info.character = SaveDataConstNumber.CharacterName.None;    //StoryMapは0:共通
            info.conditions = StoryMapMgr.Conditions.GAUGE_NONE;    //StoryMapは0:共通
            info.heart = 0;    //メニューが変わるだけだから0
            info.order = i + 1;
            info.story = i + 1;

            story_list[i].SetInfo(pos, info);
        }

        //次に行くボタンの座標はindex-1
        story_pos_x[story_pos_x.Length - 1] = GameObject.Find("GoNextChapter").gameObject.GetComponent<RectTransform>().localPosition.x;

        //エピソード＋１の位置にマップを移動させる
        int next_story = story_data.GetCurrentStory(now_character)[1] - 1;
        int bar = 360;  //スライドできる幅
        int limit = -(bar);   //上限
        if (story_pos_x.Length <= next_story)
        {
			next_story = story_pos_x.Length - 1;
        }

		// Example: a button at x 200 lies inside -360..360, so the map moves to x -200. A button
		// at 500 clamps the map to -360, and one at -400 clamps it to 360.
		if (limit < story_pos_x [next_story] && story_pos_x [next_story] < (bar)) {
            //左へスライドさせる
            Vector3 vec = this.gameObject.GetComponent<RectTransform>().localPosition;
			this.gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (-story_pos_x [next_story], vec.y, vec.z);
		}
		else if (story_pos_x [next_story] <= limit)
        {
            //左端に合わせる
            Vector3 vec = this.gameObject.GetComponent<RectTransform>().localPosition;
			this.gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (-(limit), vec.y, vec.z);
		}
		else if ((bar) <= story_pos_x [next_story])
        {
            //右端に合わせる
            Vector3 vec = this.gameObject.GetComponent<RectTransform>().localPosition;
			this.gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (-(bar), vec.y, vec.z);
		}
	}

	void Update ()
	{
        //ストーリーデータを最新に

        story_data = DataManager.StoryData;

        //ここからストーリーボタンの取得から読んでいたら次へ
        if (now_story == null)
        {
			foreach (Zero_Story story in story_list)
            {
				// The first button whose IsTapped reports a tap becomes now_story. IsTapped clears
				// its flag, and no more taps are polled until the dialog closes.
				if (story.IsTapped())
                {
					now_story = story;

                    story_menu.SetInfo(now_story.GetInfo());

                    //ストーリーの情報を取得
                    StoryInfo info = story.GetInfo();

                    //ストーリーが解放済みか
					if (!story_data.IsStoryOnBit(info.chapter, info.story, now_character, SaveDataConstNumber.FlagName.release_story_map))
                    {
	                    // Unreleased stories ask to spend hearts, while released ones go straight
	                    // to the read prompt.
	                    stage = StoryMenu.TextStage.USE_HEART;
                    }
                    else
                    {
                        stage = StoryMenu.TextStage.READ_STORY;
                    }

                    story_menu.Appear();
                    story_menu.SetText(stage);

                    break;
                }
            }
        }
        else
        {
            // Results other than EXIT and OK are ignored, so the dialog stays open until the
            // player answers.
            switch (story_menu.GetState())
            {
                case Dialog.DialogResult.EXIT:
                    story_menu.Hide();
                    now_story = null;
                    break;
                case Dialog.DialogResult.OK:
                    switch (stage)
                    {
						case StoryMenu.TextStage.USE_HEART:
							// Releasing needs at least info.heart hearts. They are subtracted and
							// the flag is saved before the read prompt; otherwise the empty-heart
							// text is shown. Buttons set in Start cost 0, so any count of zero or
							// more passes.
							if (now_story.GetInfo ().heart <= HeartNum.item_data.GetItemData (SaveDataConstNumber.Itemname.heart)) {
								HeartNum.item_data.PlusItem (SaveDataConstNumber.Itemname.heart, -now_story.GetInfo ().heart);

								story_data.SaveStoryInfo (
									SaveDataConstNumber.FlagName.release_story_map,
									now_story.GetInfo ().character,
									now_story.GetInfo ().chapter,
									now_story.GetInfo ().story);

                                stage = StoryMenu.TextStage.READ_STORY;
								story_menu.SetText (stage);
							} else {
								stage = StoryMenu.TextStage.EMPTY_HEART;
								story_menu.SetText (stage);
							}
							break;
						case StoryMenu.TextStage.EMPTY_HEART:
							story_menu.Hide ();
							now_story = null;
							break;
                        case StoryMenu.TextStage.READ_STORY:
                            story_menu.Hide();

							Debug.Log("StoryMap: " + now_story.GetInfo().story);

                            NovelPartMgr.story_info = new StoryInfo();
                            // The story reaches NovelPartMgr through static fields before
                            // NovelPart loads.
                            NovelPartMgr.story_info = now_story.GetInfo();
							if (now_story.GetInfo ().story <= return_scene.Length) {
								NovelPartMgr.scene = return_scene [now_story.GetInfo ().story - 1];
							}
                            now_story = null;

                            Load load2 = GameObject.Find("LoadIcon").GetComponent<Load>();
                            load2.LoadNextScene("NovelPart");

                            break;
                    }
                    break;
            }
        }
    }
}
