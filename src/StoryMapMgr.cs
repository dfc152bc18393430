/*
 * Builds and runs the story map screen for the captured character. LoadResource must run first to
 * fill the static background, line and position tables. Start then picks this chapter's assets,
 * parses the chapter CSV into StoryInfo records, spawns a Story button per story plus a
 * chapter-advance button, and scrolls the map to the current story. Update polls the buttons,
 * opens the StoryMenu dialog and spends hearts to release a story. It then hands the chosen
 * StoryInfo to NovelPartMgr and loads the novel scene. The static story_data is also read by every
 * Story button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class StoryMapMgr : MonoBehaviour {
    //ファイルパス
    public static string file_path = "Map/";

    /// <summary>
    /// Values come from the CSV's second column; END_1 to END_5 mark endings, and their order is
    /// relied on by range checks and by subtracting END_1 as an index.
    /// </summary>
    public enum Conditions {
        GAUGE_NONE = 0,
        GO_NEXT_CHAPTER,
        GAUGE_DARK,
        END_1,
        END_2,
        END_3,
        END_4,
        END_5
    }

    //画像ファイル
    public class MapResource {
        /// <summary>
        /// Index i holds the assets from files numbered i + 1, and pos[i, k] is the point for story
        /// k on that map, with k 0 used by the chapter-advance button.
        /// </summary>
        public Sprite[] background = new Sprite[5];
        public Sprite[] line = new Sprite[5];
        public Vector2[,] pos = new Vector2[5, 15];
    }
    public static MapResource resource = new MapResource();

    private GameObject obj_dialog;
    private StoryMenu story_menu;
    public static StoryData story_data;
    public static EndData end_data;

    //Resourcesから入力
    public static void LoadResource() {
        Vector2 center = new Vector2(0.5f, 0.5f);

        //リソースの背景
        for (int i = 0; i < resource.background.Length; i++) {
            //リソースの場所
            string art_background = "Texture/StoryMap/map_background" + (i + 1).ToString().PadLeft(3, '0');
            // Paths end in a three-digit number, so index 0 loads map_background001.
            Texture2D background_texture;
            background_texture = (Texture2D)Resources.Load(art_background);
            resource.background[i] = Sprite.Create(background_texture, new Rect(0, 0, background_texture.width, background_texture.height), center);
        }

        //リソースのライン
        for (int i = 0; i < resource.line.Length; i++) {
            string art_line = "Texture/StoryMap/map_line" + (i + 1).ToString().PadLeft(3, '0');
            Texture2D line_texture;
            line_texture = (Texture2D)Resources.Load(art_line);
            resource.line[i] = Sprite.Create(line_texture, new Rect(0, 0, line_texture.width, line_texture.height), center);
        }

        //ポジションの初期化
        for (int i = 0; i < resource.pos.GetLength(0); i++) {
            for (int k = 0; k < resource.pos.GetLength(1); k++) {
                // 9999 marks a point with no CSV row; MoveFile's scroll clamps such a value to its
                // -360 limit.
                resource.pos[i, k] = new Vector2(9999, 9999);
            }
        }

        //ポジションの入力
        for (int i = 0; i < resource.pos.GetLength(0); i++) {
            TextAsset csv = Resources.Load("Map/LinePos_" + (i + 1)) as TextAsset;
            StringReader reader = new StringReader(csv.text);

            //num行数
            int num = 0;
            while (reader.Peek() > -1) {
                // At most 15 rows per file are read; extra rows are ignored.
                if (num >= resource.pos.GetLength(1)) {
                    break;
                }

                string str = reader.ReadLine();
                // `","[0]` is the char ','; column 0 is x and column 1 is y, and a field that
                // fails to parse leaves 0, since TryParse writes the default on failure.
                string[] split_line = str.Split(","[0]);

                resource.pos[i, num] = new Vector2(9999, 9999);
                float.TryParse(split_line[0], out resource.pos[i, num].x);
                float.TryParse(split_line[1], out resource.pos[i, num].y);
                num++;
            }
        }
    }

    /// <summary>
    /// info keeps parsed records in file order; storys holds only the buttons with a story number,
    /// and it is the list Update polls.
    /// </summary>
    private LinkedList<StoryInfo> info = new LinkedList<StoryInfo>();
    private LinkedList<Story> storys = new LinkedList<Story>();
    //制限ゲージを満たせなかった場合に消費するハートの量(エンド３以下)
    public int[] end_heart_num = new int[] { 3, 10, 10, 10, 10 };
    //制限ゲージ以外で解放する際に消費するハートの量(サブキャラ)
    public int[] subchara_heart_num = new int[] { 5, 5 };

    private SaveDataConstNumber.CharacterName now_character;
    private int now_chapter;
    public GameObject story_button;
    public GameObject go_next_chapter;
    private GoNextChapter go;
    private Story now_story;//最後に押したストーリーボタン
    private Sprite icon;//ストーリーの読める部分の画像
    private StoryMenu.TextStage stage;

    private bool wait;
    private float time_lapsed;
    
	// Use this for initialization
	void Start () {
        obj_dialog = GameObject.Find("Dialog").gameObject;
        story_menu = obj_dialog.GetComponent<StoryMenu>();

        CharacterData chara_data = DataManager.CharacterData;
        now_character = chara_data.GetCaptureCharacter();
        story_data = DataManager.StoryData;
        // Element 0 of GetCurrentStory is the chapter, counted from 1, so it is used minus one as
        // a map index.
        now_chapter = story_data.GetCurrentStory(now_character)[0];
        Debug.Log("CurrentChapter: " + story_data.GetCurrentStory(now_character)[0]);

        // The background index is the character's enum value, so the enum order must match the
        // numbered background files.
        GetComponent<Image>().sprite = resource.background[(int)now_character];

        string file = string.Empty;
        // Characters up to Tayuta use their own chapter's line and positions; the others share
        // the last set.
        if (now_character <= SaveDataConstNumber.CharacterName.Tayuta) {
            //キャラクター編
            file = "StoryMap_" + now_chapter;
            // Main characters use the line and CSV of their chapter (chapter 2 uses map_line002
            // and StoryMap_2); the others always use the fifth set.
            this.gameObject.transform.Find("Road").gameObject.GetComponent<Image>().sprite = resource.line[now_chapter - 1];
        }
        else {
            //サブキャラ編
            file = "StoryMap_" + resource.line.Length;
            this.gameObject.transform.Find("Road").gameObject.GetComponent<Image>().sprite = resource.line[resource.line.Length - 1];
        }
        Debug.Log("MapFile: " + file);

        //章目のタイトルを表示
        Vector2 center = new Vector2(0.5f, 0.5f);
        // The title file name is the character's initial from SalonMgr, then "_chpture_" and the
        // chapter, e.g. chapter 3 ends in "_chpture_3".
        string title_path = "Texture/StoryMap/ChapterTitle/" + SalonMgr.boy_initial[(int)now_character] + "_chpture_" + now_chapter.ToString();
        Texture2D title_texture = (Texture2D)Resources.Load(title_path);
        Sprite title_sprite = Sprite.Create(title_texture, new Rect(0, 0, title_texture.width, title_texture.height), center);
        Debug.Log("ChapterTitle: " + title_sprite.texture.name);
        GameObject.Find("ChapterTitle").gameObject.GetComponent<Image>().sprite = title_sprite;

        //開いた際の画像を作成
        string icon_path = "Texture/StoryMap/storyicon_" + ((int)now_character + 1).ToString().PadLeft(3, '0') + "_A";
        // The icon number is the character's enum value plus one, padded to three digits, so value
        // 0 loads storyicon_001_A; it becomes every spawned button's opened sprite.
        Texture2D icon_texture = (Texture2D)Resources.Load(icon_path);
        icon = Sprite.Create(icon_texture, new Rect(0, 0, icon_texture.width, icon_texture.height), center);

        // Clearing these before MoveFile keeps Update in its nothing-selected state until a button
        // is tapped.
        go = null;
        now_story = null;

        MoveFile(file);

        wait = false;
        time_lapsed = 0;
    }

    //格納ファイルの情報を格納
    private void MoveFile(string file) {
        // Each CSV row holds order, conditions and percent, split on commas.
        TextAsset csv = Resources.Load(file_path + file) as TextAsset;
        StringReader reader = new StringReader(csv.text);

        //num行数
        int num = 1;
        // num hands out story numbers 1, 2, 3 … only to rows that are not GO_NEXT_CHAPTER, so
        // chapter-advance rows take no number.
        while (reader.Peek() > -1) {
            string str = reader.ReadLine();
            string[] split_line = str.Split(","[0]);

            StoryInfo story = new StoryInfo();

            story.character = now_character;
            story.chapter = now_chapter;
            int.TryParse(split_line[0], out story.order);
            int conditions; int.TryParse(split_line[1], out conditions);
            int.TryParse(split_line[2], out story.percent);
            story.conditions = (Conditions)conditions;

            if (story.conditions != Conditions.GO_NEXT_CHAPTER) {
                // Heart cost works as follows: the first story of chapter 1 is free, and endings
                // cost end_heart_num by ending (END_1 costs 3, the later ones 10). Other
                // main-character stories cost 1, and sub-character stories cost subchara_heart_num
                // indexed from Touya.
                story.story = num++;
                //ハートの種類
                if (story.chapter == 1 && story.story == 1) {
                    //最初は0個のストーリーを用意
                    story.heart = 0;
                }
                else if (Conditions.END_1 <= story.conditions && story.conditions <= Conditions.END_5) {
                    story.heart = end_heart_num[story.conditions - Conditions.END_1];
                    if (SaveDataConstNumber.CharacterName.Touya <= story.character) {
                        // For characters from Touya on, the ending is moved down two after its
                        // cost is chosen, so END_3 becomes END_1 and END_5 becomes END_3; the cost
                        // still follows the value read from the file.
                        story.conditions -= 2;
                    }
                }
                else if (story.character <= SaveDataConstNumber.CharacterName.Tayuta) {
                    story.heart = 1;
                }
                else {
                    story.heart = subchara_heart_num[story.character - SaveDataConstNumber.CharacterName.Touya];
                }
            }
            else {
                // A chapter-advance row gets story 0, no cost and GAUGE_NONE; story 0 makes the
                // next loop spawn a GoNextChapter button instead of a Story.
                story.heart = 0;
                story.story = 0;
                story.conditions = 0;
            }
            //行先追加
            info.AddLast(story);
        }

        foreach (StoryInfo story in info) {
            Vector2 position = new Vector2();
            if (story.character <= SaveDataConstNumber.CharacterName.Tayuta) {
                // Story k takes row k of its map's position CSV; row 0 belongs to the
                // chapter-advance button.
                position = resource.pos[now_chapter - 1, story.story];
            }
            else {
                position = resource.pos[resource.line.Length - 1, story.story];
            }
            if (story.story != 0) {
                GameObject story_button_object = (GameObject)Instantiate(story_button, Vector2.zero, Quaternion.identity);
                story_button_object.transform.SetParent(this.gameObject.transform);
                Story story_button_component = story_button_object.GetComponent<Story>();
                story_button_component.image_open = icon;
                // image_open is set before SetInfo because SetInfo applies it as the sprite for
                // non-ending stories.
                story_button_component.SetInfo(position, story);
                storys.AddLast(story_button_component);
            }
            else {
                GameObject go_chapter_button_object = (GameObject)Instantiate(go_next_chapter, Vector2.zero, Quaternion.identity);
                go_chapter_button_object.transform.SetParent(this.gameObject.transform);
                // If the file has several chapter-advance rows, go keeps the last one spawned.
                go = go_chapter_button_object.GetComponent<GoNextChapter>();
                go.SetInfo(position, story.order, story.character);
            }
        }
        //移動
        int max = -360;
        // The map scrolls so the current story's x sits at the centre, limited to -360..360. A
        // point at x 100 moves the map to -100, a point at x 500 or beyond the 15-entry table
        // moves it to -360, and a point at x -400 moves it to 360.
        int min = -max;
        // This local now_story is the story index from the save data, not the selected-button
        // field of the same name.
        int now_story = story_data.GetCurrentStory(now_character)[1];
        float pos = max;
        if (now_story < resource.pos.GetLength(1)) {
            if (now_character <= SaveDataConstNumber.CharacterName.Tayuta) {
                pos = resource.pos[now_chapter - 1, now_story].x;
            }
            else {
                pos = resource.pos[resource.line.Length - 1, now_story].x;
            }
        }
        if (resource.pos.GetLength(1) <= now_story) {
            Vector3 temp = this.gameObject.GetComponent<RectTransform>().localPosition;
            this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-min, temp.y, temp.z);
        }
        else if (max < pos && pos < min) {
            Vector3 temp = this.gameObject.GetComponent<RectTransform>().localPosition;
            this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-pos, temp.y, temp.z);
        }
        else if (pos <= max) {
            Vector3 temp = this.gameObject.GetComponent<RectTransform>().localPosition;
            this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-max, temp.y, temp.z);
        }
        else if (min <= pos) {
            Vector3 temp = this.gameObject.GetComponent<RectTransform>().localPosition;
            this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-min, temp.y, temp.z);
        }
    }

    // Update is called once per frame
    void Update () {
        //セーブデータの更新
        story_data = DataManager.StoryData;

        // With no story selected the screen waits for taps; otherwise it follows the dialog's
        // result.
        if (now_story == null) {
            foreach (Story story_button in storys) {
                // The first button reporting a tap wins and the loop stops, so another button's
                // tap stays latched until the buttons are polled again.
                if (story_button.IsTapped()) {
                    now_story = story_button;
                    story_menu.SetInfo(now_story.GetInfo());
                    StoryInfo story = story_button.GetInfo();

                    //初めて選んだのかどうか
                    if (!story_data.IsStoryOnBit(story.chapter, story.story, now_character, SaveDataConstNumber.FlagName.release_story_map)) {
                        // An unreleased story first asks to spend hearts; a released one goes
                        // straight to the read prompt.
                        stage = StoryMenu.TextStage.USE_HEART;
                    }
                    else {
                        stage = StoryMenu.TextStage.READ_STORY;
                    }
                    story_menu.Appear();
                    story_menu.SetText(stage);
                    break;
                }
            }

            //章移動のタップ
            if (go != null && go.IsTapped()) {
                // Marking the chapter and reloading this same scene makes Start read the new
                // chapter from the save data.
                story_data.ChapterClear(SaveDataConstNumber.FlagName.read_story_map, now_character, now_chapter);
                //ロードアイコンで読み込み
                Load load_icon = GameObject.Find("LoadIcon").GetComponent<Load>();
                load_icon.LoadNextScene("StoryMap");
            }
        }
        else {
            // Only EXIT and OK are acted on; any other state leaves the dialog open and is checked
            // again next frame.
            switch (story_menu.GetState()) {
                case Dialog.DialogResult.EXIT:
                    story_menu.Hide();
                    now_story = null;
                    break;
                case Dialog.DialogResult.OK:
                    switch (stage) {
                        case StoryMenu.TextStage.USE_HEART:
                            //ハートがたりてるのかたりてないのか
                            if (now_story.GetInfo().heart <= HeartNum.item_data.GetItemData(SaveDataConstNumber.Itemname.heart)) {
                                // Hearts are deducted by adding the negative cost. The release is
                                // then saved and the same dialog switches to the read prompt, so a
                                // second OK opens the story.
                                HeartNum.item_data.PlusItem(SaveDataConstNumber.Itemname.heart, -now_story.GetInfo().heart);
                                story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.release_story_map,
                                this.now_story.GetInfo().character, now_story.GetInfo().chapter, now_story.GetInfo().story);
                                stage = StoryMenu.TextStage.READ_STORY;
                                story_menu.SetText(stage);
                            }
                            else {
                                stage = StoryMenu.TextStage.EMPTY_HEART;
                                story_menu.SetText(stage);
                            }
                            break;
                        case StoryMenu.TextStage.EMPTY_HEART:
                            story_menu.Hide();
                            now_story = null;
                            break;
                        case StoryMenu.TextStage.READ_STORY:
                            story_menu.Hide();
                            NovelPartMgr.story_info = new StoryInfo();
                            // The story's record and this scene's name are stored statically for
                            // NovelPartMgr, and now_story is cleared before the scene load.
                            NovelPartMgr.story_info = now_story.GetInfo();
                            NovelPartMgr.scene = "StoryMap";
                            now_story = null;
                            Load load_icon = GameObject.Find("LoadIcon").GetComponent<Load>();
                            load_icon.LoadNextScene("NovelPart");
                            break;
                    }
                    // The OK result is reset after handling so it is not processed again next
                    // frame.
                    story_menu.ResetState();
                    break;
            }
        }
    }
}
