/*
 * Plays a novel scene from a CSV scenario in Resources, one row per command, driving the text and
 * name boxes, background, blackout, still image, boy sprite, heroine layers, audio and choices.
 * Start builds the scenario path from story_info and opens it with MoveFile. Update reads a row
 * only while read_next is set, parses its first three fields into val_tag, val_1 and val_2, and
 * dispatches on val_tag. Commands that must wait rewrite val_tag to -1, -2 or -3, or val_1 to a
 * blackout end state, so later frames poll a component until it is done. At end of input, progress
 * is saved once and the next scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class NovelPartMgr : MonoBehaviour {
	//コレクションシーンで開くため
	public static StoryInfo story_info;
/// <summary>
/// Position and optional size of one boy sprite part, parsed from one comma-separated line of the
/// parts_pos asset.
/// </summary>
public class PartsData{
	public Vector3 pos = new Vector3 (0, 0, 0);
	public Vector2 size = new Vector2 (0, 0);

	public PartsData(){
	}

	/// <summary>
	/// Fields are read in order x, y, width, height. A line such as "10,20" sets only pos; size is
	/// parsed only when more than two fields are present. Fields that fail to parse leave 0.
	/// </summary>
	public void Set(string str){
		string[] line = str.Split (',');
		int num = line.Length;
		int i = 0;

		float.TryParse(line[i++], out pos.x);
		float.TryParse(line[i++], out pos.y);
		if (i < num) {
			float.TryParse (line [i++], out size.x);
			float.TryParse (line [i++], out size.y);
		}
	}
}

/// <summary>
/// Per-character layout: BOY_SCALE scale factors, one body placement per scale, plus arm and face
/// placements.
/// </summary>
public class BoyParts{
	public float[] scale = new float[BOY_SCALE];
	public PartsData[] body = new PartsData[BOY_SCALE];
	public PartsData arm = new PartsData();
	public PartsData face = new PartsData();

	public BoyParts(){
		for (int i = 0; i < body.Length; i++) {
			body [i] = new PartsData();
		}
	}
}
	//---------
	//定数宣言
	//---------
	private const int BOY_NUM = 6;//キャラ数(6人分)
	private const int DATA_NUM = 4;	//表示するデータ数
	/// <summary>
	/// Filled by LoadResource with BOY_NUM entries; empty until that method has run.
	/// </summary>
	public static BoyParts[] parts_data;
	private const int PARTS_NUM = 4;	//パーツの個数
	private const int BOY_SCALE = 3;
	//----------
	//public宣言
	//----------
	//ノベルパートの各オブジェクト
	public GameObject obj_camera = null;//カメラ
	public GameObject obj_background = null;//背景
	public GameObject obj_blackout = null;//黒幕
	public GameObject obj_nomal_text = null;//通常テキスト
	public GameObject obj_nomal_name = null;//通常名前
	public Flash obj_normal_arrow = null;//通常矢印
	public Still still_back = null;//スチル
	public GameObject obj_still_text = null;//スチルテキスト
	public GameObject obj_still_name = null;//スチル名前
	public Flash obj_still_arrow = null;//スチル矢印
	private Image still_text;//スチルテキストボックス
	private Image still_name;//スチル名前ボックス
	public GameObject obj_boy = null;//主人公
	public GameObject obj_heroine_back = null;//ヒロイン背景
	public GameObject obj_choices_mgr = null;//分岐選択肢管理クラス
	private GameObject obj_heroine_body = null;//ヒロイン立ち絵体
	private GameObject obj_heroine_mouth = null;//ヒロイン立ち絵口
	private GameObject obj_heroine_eye = null;//ヒロイン立ち絵目
	private GameObject obj_heroine_brow = null;//ヒロイン立ち絵眉
	private GameObject obj_heroine_effectA = null;//エフェクトA
	private GameObject obj_heroine_effectB = null;//エフェクトB
	public string namebox_path;	//名前ボックスのパス全体
	public string namebox_heroine_filename;	//ヒロインの名前ボックス
	public string namebox_boy_filename;	//主人公の名前ボックス
	public GameObject obj_menu = null;//メニュー

	//---------------------
	//クラス, 構造体, 列挙型
	//---------------------
	//---------------
	//private宣言
	//---------------
	//静的変数
	//オブジェクト
	private AudioController audio_ctrl;
	private ChangeImage change_image;//動的に画像を差し替えるためのクラス
	private RectTransform rectra;
	private Blackout blackout;//黒幕クラス
	private TextScroll text_scroll;//テキストスクロールクラス
	private Boy boy;//主人公クラス
	private ChoicesMgr choices_mgr;
	private NameText name_text;//名前を表示するクラス
	private Menu menu;
	private GameObject obj_name_image;	//画像の取得
	private Image name_image;
	private float name_image_alpha;
	private Image heroine_back;
	private float heroine_back_alpha;
	//ファイル
	public string none = "none";
	/// <summary>
	/// Reader over the current scenario text; MoveFile replaces it, so branching and file jumps
	/// continue from the first line of the new file.
	/// </summary>
	private StringReader sr = null;
	private string line = string.Empty;
	private const int CSV_VAL = 4;	//値は4つ
	/// <summary>
	/// Raw fields of the current row; fields 2 and 3 are read through the SaveDataConstNumber index
	/// constants and stay valid while a wait state is polled, because no new row is read until
	/// read_next is set.
	/// </summary>
	string[] val = new string[CSV_VAL];//要素数は動的に

	//値
	private int val_tag;	//指示内容
	private int val_1;		//引数1
	private int val_2;		//引数2

	//フラグ
	//テキスト関係
	private NovelLog log;	//ログクラス
	//ボタン関係(コンフィグファイルを参照して表示内容を変える)
	const int CHOICE_UP = 0;	//選択肢は常に上側にセット
	const int CHOICE_DOWN = 1;	//選択肢は常に下側にセット
	//シーン処理
	private bool read_next;	//次を読むか
	//メニュー
	private bool is_hide = false;//隠蔽するか
	/// <summary>
	/// The old_ copies hold last frame's menu state so hide and skip changes are acted on only on
	/// the frame they flip.
	/// </summary>
	private bool old_is_hide = false;
	private bool is_skip = false;
	private bool old_is_skip = false;
	//オブジェクト調整
	private Color color;//テキストボックス
	/// <summary>
	/// Copied from config in Start; when false the heroine background is kept transparent and
	/// heroine commands are ignored.
	/// </summary>
	bool show_heroine = false;
	/// <summary>
	/// Sum of gauge commands in this scenario, in steps of 5; applied to the character once at end
	/// of file. Two plus commands and one minus give +5.
	/// </summary>
	private int plus_gauge;
	private Sprite no_still;
	private bool is_text_hide = false;
	/// <summary>
	/// Records the still opened in this scenario so its collection bit can be set at the end; num
	/// stays 0 unless a known character's still was opened.
	/// </summary>
	private StillInfo tmp_still;
	private ConfigData config_data;
	private StoryData story_data;
	/// <summary>
	/// Set on the first frame the reader is exhausted so saving and scene loading happen only once.
	/// </summary>
	private bool go_next_scene;
	private bool is_still = false;
	private AudioClip choice_in;
	private Timer timer;
	//---------------
	//static
	//---------------
	//ファイル
	public static string file_path = "Scenario/";
	//ロード関係
	public static string scene = "Bookshelf";

/// <summary>
/// Expects six lines per character in parts_pos: a scale line, BOY_SCALE body lines, an arm line
/// and a face line. Each read is guarded by Peek, so a short file leaves the remaining entries at
/// their defaults.
/// </summary>
public static void LoadResource(){
	parts_data = new BoyParts[BOY_NUM];
	for (int i = 0; i < parts_data.Length; i++) {
		parts_data[i] = new BoyParts ();
	}

	TextAsset file_data = Resources.Load ("parts_pos") as TextAsset;
	StringReader sr = new StringReader (file_data.text);

	for (int i = 0; i < BOY_NUM; i++) {	//男の子の人数
		//何かしらあるなら
		if (sr.Peek () > -1) {
			string line = sr.ReadLine ();
			string[] val = line.Split (',');//カンマ区切りで配列に分けて代入
			int cnt_val = 0;	//他に例外もないので無駄なイニシャライズはしない

			float f;
			float.TryParse (val [cnt_val], out f);
			// Scales are stored as percentages in the file: a line "150,120,90" gives 1.5, 1.2 and
			// 0.9.
			parts_data[i].scale[cnt_val++] = f / 100;
			float.TryParse (val [cnt_val], out f);
			parts_data[i].scale[cnt_val++] = f / 100;
			float.TryParse (val [cnt_val], out f);
			parts_data[i].scale[cnt_val++] = f / 100;
		}

		//体だけ
		for(int j = 0; j < BOY_SCALE; j++){
			if (sr.Peek () > -1) {
				string line = sr.ReadLine ();
				parts_data [i].body [j].Set (line);
			}
		}
		//腕
		if (sr.Peek () > -1) {
			string line = sr.ReadLine ();
			parts_data [i].arm.Set (line);
		}
		//顔
		if (sr.Peek () > -1) {
			string line = sr.ReadLine ();
			parts_data [i].face.Set (line);
		}
	}
}

	/// <summary>
	/// Caches components, then builds the file name from story_info and opens it before the first
	/// Update reads a row.
	/// </summary>
	void Start () {
		config_data = DataManager.ConfigData;
		show_heroine = config_data.IsShowPlayer();
		story_data = DataManager.StoryData;
		//----------------
		//軽量化用の変数に
		//----------------
		blackout = obj_blackout.GetComponent<Blackout> ();
		choices_mgr = obj_choices_mgr.GetComponent<ChoicesMgr> ();
		still_text = obj_still_text.transform.parent.gameObject.GetComponent<Image> ();
		still_name = obj_still_name.transform.parent.gameObject.GetComponent<Image> ();
		text_scroll = obj_nomal_text.GetComponent<TextScroll>();
		name_text = obj_nomal_name.GetComponent<NameText>();
		obj_name_image = obj_nomal_name.transform.parent.gameObject;
		name_image = obj_name_image.GetComponent<Image>();
		name_image_alpha = name_image.color.a;
		boy = obj_boy.GetComponent<Boy> ();
		heroine_back = obj_heroine_back.GetComponent<Image>();
		obj_heroine_body = obj_heroine_back.transform.Find("body").gameObject;
		obj_heroine_mouth = obj_heroine_body.transform.Find("mouth").gameObject;
		obj_heroine_eye = obj_heroine_body.transform.Find("eye").gameObject;
		obj_heroine_brow = obj_heroine_body.transform.Find("brow").gameObject;
		obj_heroine_effectA = obj_heroine_body.transform.Find("effect_A").gameObject;
		obj_heroine_effectB = obj_heroine_body.transform.Find("effect_B").gameObject;

		audio_ctrl = AudioController.instance;
		menu = obj_menu.transform.Find("triangle").gameObject.GetComponent<Menu>();
		log = new NovelLog();

		//==========================================================
		//ストーリファイルを読み込む
		//==========================================================
		string chapter = string.Empty;
		string story = string.Empty;
		// Conditions END_1 to END_5 are endings: they read from the End folder, END_1 giving
		// End_001 and END_5 giving End_005.
		if (story_info.conditions < StoryMapMgr.Conditions.END_1 || StoryMapMgr.Conditions.END_5 < story_info.conditions) {
			// Normal stories use the numeric chapter and story directly.
			chapter = (story_info.chapter).ToString ();
			story = (story_info.story).ToString ();
		} else {
			chapter = "End";
			story = (story_info.conditions - StoryMapMgr.Conditions.END_1 + 1).ToString();
		}
		if (story_info.character != SaveDataConstNumber.CharacterName.None) {
			// Scenarios of a named character live under a folder per character and chapter. For
			// example Setsuna, chapter 2, story 7 opens Scenario/Setsuna/2/Setsuna_2_007.
			file_path = "Scenario/" + story_info.character + "/" + chapter + "/";
		} else {
			file_path = "Scenario/";
		}
		string scenario = story_info.character + "_" + chapter + "_" + story.PadLeft (3, '0');

		MoveFile (scenario);
		is_hide = false;
		is_skip = false;
		color = new Color (1, 1, 1, 1);

		if (!show_heroine) {
			heroine_back.color = new Color (1, 1, 1, 0);
		}

		// Makes the first Update read the first row.
		read_next = true;
		plus_gauge = 0;
		tmp_still = new StillInfo();
		choice_in = Resources.Load (AudioController.se_path + "choice_in") as AudioClip;
		go_next_scene = false;

		boy.SetSize (val_1);
		timer = GetComponent<Timer>();
		timer.Set(blackout.fade_second);
		no_still = Resources.Load<Sprite>("Texture/Still/no_still");
		// Starts true so the first text command reveals the text box.
		is_text_hide = true;
	}

	/// <summary>
	/// Per frame: reacts to menu hide and skip changes, reads a new row if requested, then runs or
	/// keeps polling the current command.
	/// </summary>
	void Update () {
		//メニューの表示・非表示
		old_is_hide = is_hide;
		is_hide = menu.IsHide ();
		old_is_skip = is_skip;
		is_skip = menu.IsSkip ();

		// Tapping the blackout cancels both hide and skip.
		if (blackout.IsTapped ()) {
			menu.OffHide();
			menu.OffSkip();
		}

		//ゲーム側のスキップ
		if (is_skip) {
			// Skip stops the blackout from ignoring taps; on the frame skip turns off, tap
			// ignoring is restored.
			blackout.SetIgnore (false);
		} else if (old_is_skip && !is_skip) {
			blackout.SetIgnore (true);
		}

		//メニューの切り替え
		//1回だけ行う
		//---------------------
		//is_hideがtrueのとき
		//---------------------
		if (false == old_is_hide && true == is_hide) {
			blackout.SetIgnore (false);
			color.a = 0f;
			obj_nomal_text.transform.parent.gameObject.GetComponent<Image> ().color = color;
			obj_nomal_name.transform.parent.gameObject.GetComponent<Image> ().color = color;
			obj_normal_arrow.Pause ();
			choices_mgr.Hide ();
			if (!string.IsNullOrEmpty (log.name) || show_heroine) {
				heroine_back.color = color;
			}

			if (is_still) {
				still_text.color = color;
				still_name.color = color;
				obj_still_arrow.Pause ();
			}

		//---------------------
		//is_hideがfalseのとき
		//---------------------
		} else if (true == old_is_hide && false == is_hide) {
			blackout.SetIgnore (true);
			color.a = 1f;
			obj_nomal_text.transform.parent.gameObject.GetComponent<Image> ().color = color;
			obj_normal_arrow.Resume ();
			choices_mgr.Appear ();
			// The name box and heroine background are restored only if the current line had a
			// speaker name.
			if (!string.IsNullOrEmpty (log.name)) {
				if (show_heroine) {
					heroine_back.color = new Color (1, 1, 1, heroine_back_alpha);
				}
				obj_nomal_name.transform.parent.gameObject.GetComponent<Image> ().color = color;
			}

			if (is_still) {
				still_text.color = color;
				still_name.color = color;
				obj_still_arrow.Resume ();
			}
		}
		text_scroll.SetSkip (menu.IsSkip ());
		//----------
		//	ファイル
		//----------
		if (read_next) {
			read_next = false;
			// Peek returns -1 once the scenario is exhausted, which leads to saving and the scene
			// change below.
			if (sr.Peek () > -1) {
				line = sr.ReadLine ();
				// Padded with empty fields, so a short row such as a blank line is skipped below
				// instead of indexing past the array.
				val = (line + new string (',', CSV_VAL)).Split (',');
			} else {
				//シーン移動の再、CSVのフラグを下げておく
				if (!go_next_scene) {
					// Progress is written only when not returning to the bookshelf and the story's
					// read flag is not yet set, so replaying a read story changes no save data.
					if (scene != "Bookshelf" && !story_data.IsStoryOnBit (story_info.chapter, story_info.story, story_info.character, SaveDataConstNumber.FlagName.read_story_map)) {
						//キャラクタのゲージを増減させる
						if (story_info.character != SaveDataConstNumber.CharacterName.None) {
							CharacterData character_data = DataManager.CharacterData;
							character_data.ChangeGauge (story_info.character, character_data.Getgauge(story_info.character) + plus_gauge);
						}
						plus_gauge = 0;

						//セーブデータを書き換える(終わった日記)
						if (StoryMapMgr.Conditions.END_1 <= story_info.conditions && story_info.conditions <= StoryMapMgr.Conditions.END_5) {
							//クリアした物語を保存する
							EndData end_data = DataManager.EndingData;
							end_data.SaveClearEnding(story_info.character, story_info.conditions);

							int chapter_num = 1;		

							// Characters up to Tayuta have five chapters and END_5 as the final
							// ending; the rest have one chapter and END_3.
							if (story_info.character <= SaveDataConstNumber.CharacterName.Tayuta) {
								chapter_num = 5;
								if (story_info.conditions != StoryMapMgr.Conditions.END_5){
									scene = "PlayAgain";
								} else {
									scene = "Ending";
								}
							} else {
								chapter_num = 1;
								if (story_info.conditions != StoryMapMgr.Conditions.END_3){
									scene = "PlayAgain";
								} else {
									scene = "Ending";
								}
							}
							// Clears release and read flags for every chapter of the character, so
							// the route starts over.
							for (int i = 1; i <= chapter_num; i++) {
								story_data.ChapterReset (SaveDataConstNumber.FlagName.release_story_map, story_info.character, i);
								story_data.ChapterReset (SaveDataConstNumber.FlagName.read_story_map, story_info.character, i);
							}
							//ゲージ50で再スタート
							DataManager.CharacterData.ChangeGauge(story_info.character, 50);
							// Forces the gauge display to treat the next value as changed.
							Gauge.old_gauge = -1;
						} else {
							//セーブデータを書き換える(通常日記)						
							story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.finish_story, story_info.character, story_info.chapter, story_info.story);
							story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.read_story_map, story_info.character, story_info.chapter, story_info.story);
							Debug.Log("Chara: " + story_info.character + ", Chap: "+ story_info.chapter + ", Story: " + story_info.story);
						}
						
						//スチルのフラグを立てる
						if (0 < tmp_still.num) {
							StillData still_data = DataManager.StillData;
							still_data.OnStillBit(tmp_still.chara, tmp_still.num);
				Debug.Log("StillGet!! : " + tmp_still.chara + ", " + tmp_still.num  + ", " + still_data.GetStillBit(tmp_still.chara, tmp_still.num));
						}
					}

					go_next_scene = true;

					Load load = GameObject.Find ("LoadIcon").GetComponent<Load> ();
					load.LoadNextScene (scene);
				}
				// Returns without dispatching, so no command runs on the frame the file ends.
				return;
			}
			// Non-numeric fields become -9. A blank line, padded to ",,,," has tag -9, which falls
			// to the default case and reads the next row.
			if (!int.TryParse (val [0], out val_tag)) {
				val_tag = -9;
			}
			if (!int.TryParse (val [1], out val_1)) {
				val_1 = -9;
			}
			if (!int.TryParse (val [2], out val_2) ) {
				val_2 = -9;
			}
		}
		switch (val_tag) {
		// Waits for the still fade to finish, then shows the still boxes and menu again and
		// continues.
		case -3:
			if (still_back.IsGoNext ()) {
				//オブジェクトの整形部
				color.a = 1f;
				if (is_still) {
					still_text.color = color;
					still_name.color = color;
					obj_still_arrow.Resume ();
				}
				menu.MenuAppear();
				read_next = true;
			}
			break;
		case -2:
			// Waits for a choice. Picking DOWN jumps to the file named in field 3 unless it is
			// empty or "none"; UP continues in the current file.
			ChoicesMgr.ChoiceID choiced = choices_mgr.IsGoNext ();
			if (choiced != ChoicesMgr.ChoiceID.NONE) {
				if (choiced == ChoicesMgr.ChoiceID.DOWN && !string.IsNullOrEmpty(val[3]) && val[3] != none) {
					MoveFile(val [3]);
				}
				read_next = true;
			}
			break;
		case -1:
			//新しい文章をタップ待ち中はタップで未読にすべてすすめる
			if (text_scroll.IsGoNext ()) {
				read_next = true;
			}
			break;
		case SaveDataConstNumber.DISPTYPE_TEXT:
			// The previous line goes to the log before the log entry is reused for this one.
			if (!string.IsNullOrEmpty(log.text)) {
				menu.AddLog (log);
			}
			log.name = string.Empty;
			log.text = string.Empty;

			//テキストの非表示
			if (is_text_hide) {
				obj_nomal_text.GetComponent<TextScroll> ().Hide (false);
				is_text_hide = false;
			} else if (!string.IsNullOrEmpty(val[SaveDataConstNumber.INDEX_2]) && val[SaveDataConstNumber.INDEX_2] == "none") {
				obj_nomal_text.GetComponent<TextScroll> ().Hide (true);
				is_text_hide = true;
			}

			if (!string.IsNullOrEmpty(val[SaveDataConstNumber.INDEX_3])) {
				// An empty name field forces term style; any name forces named style unless the
				// row asked for a named line without the heroine.
				if (string.IsNullOrEmpty (val [SaveDataConstNumber.INDEX_2])) {	//名前がないなら
					val_1 = SaveDataConstNumber.TEXT_TYPE_TERM;	//テキストそのものを設置
				} else {
					if (SaveDataConstNumber.TEXT_TYPE_NAMED_NO_HERO != val_1){
					val_1 = SaveDataConstNumber.TEXT_TYPE_NAMED;
					}
				}
				switch (val_1) {
				//名前つき
				case SaveDataConstNumber.TEXT_TYPE_NAMED:
				case SaveDataConstNumber.TEXT_TYPE_NAMED_NO_HERO:
					//主人公の場合
					if (val [SaveDataConstNumber.INDEX_2] == "主人公") {
						string name = config_data.GetPlayerName ();
						name_text.ChangeText (name);
						log.name = name;

						if (!is_still) {
							name_text.ChangeImage (SaveDataConstNumber.NAMEBOX_PLAYER);
						}
					} else {	//ヒロインの場合
						name_text.ChangeText (val [SaveDataConstNumber.INDEX_2]);
						log.name = val [SaveDataConstNumber.INDEX_2];

						if (!is_still) {
							name_text.ChangeImage (SaveDataConstNumber.NAMEBOX_HEROINE);
						}
					}
					name_text.Appear ();
					// Named lines show the heroine background unless a still is open or the row
					// requested no heroine; term lines hide it.
					if (!is_still && show_heroine && val_1 != SaveDataConstNumber.TEXT_TYPE_NAMED_NO_HERO) {
						heroine_back_alpha = 1f;
						heroine_back.color = new Color (1, 1, 1, heroine_back_alpha);
					}
					text_scroll.SetColor (true);
					break;
				//用語のみ
				case SaveDataConstNumber.TEXT_TYPE_TERM:
					log.name = string.Empty;
					name_text.Hide ();
					text_scroll.SetColor(false);
					if (!is_still && show_heroine) {
						heroine_back_alpha = 0f;
						heroine_back.color = new Color (1, 1, 1, heroine_back_alpha);
					}
					break;
				//見間違い防止
				default:
					read_next = true;
					break;
				}
				//テキスト出力部
				log.text = text_scroll.Change (val [SaveDataConstNumber.INDEX_3]);
				// Switches to wait state -1 so the next row is read only after the text scroll
				// reports done.
				val_tag = -1;
			} else {
				read_next = true;
			}
			break;
		case SaveDataConstNumber.DISPTYPE_BG:
			switch (val_1) {
			case SaveDataConstNumber.BG_SCENE_CHANGEIMAGE:
				change_image = obj_background.GetComponent<ChangeImage> ();
				Image back = obj_background.GetComponent<Image> ();
				// An empty image name, or an image that fails to load, leaves a solid black
				// background.
				if (string.IsNullOrEmpty (val [SaveDataConstNumber.INDEX_2])) {
					back.color = new Color (0, 0, 0, 1);
					read_next = true;
				} else {
					// The texture is wrapped in a sprite covering the whole image, pivoted at its
					// centre.
					Texture2D img = Resources.Load (change_image.file_path + val [SaveDataConstNumber.INDEX_2]) as Texture2D;
					if (img != null) {
						//ImageのSpriteに変更する
						Vector2 pivot = new Vector2 (0.5f, 0.5f);
						back.sprite = Sprite.Create (img, new Rect (0f, 0f, img.width, img.height), pivot);
						back.color = new Color (1, 1, 1, 1);
					} else {
						back.color = new Color (0, 0, 0, 1);
					}
					read_next = true;
				}
				break;
			case SaveDataConstNumber.BG_SCENE_BLACKOUT:
				blackout.FadeOut ();
				// Both fades change val_1 to the end state, so the fade is started once and later
				// frames only poll blackout.IsGoNext.
				val_1 = SaveDataConstNumber.BG_SCENE_BLACKOUT_END;
				break;
			case SaveDataConstNumber.BG_SCENE_BLACKOUT_WAIT:
				if (!is_still && show_heroine) {
					heroine_back_alpha = 0f;
					heroine_back.color = new Color (1, 1, 1, heroine_back_alpha);
				}
				name_text.Hide ();
				// Name and text are cleared before fading in.
				text_scroll.Clear ();
				blackout.FadeIn ();
				val_1 = SaveDataConstNumber.BG_SCENE_BLACKOUT_END;
				break;
			case SaveDataConstNumber.BG_SCENE_BLACKOUT_END:
				if (blackout.IsGoNext()) {
					read_next = true;
				}

				break;
			default:
				read_next = true;
				break;
			}
			break;
		case SaveDataConstNumber.DISPTYPE_GAUGE:
			//場合分け
			switch (val_1) {
			// Only the change is stored here; the character gauge itself is updated at end of
			// file.
			case SaveDataConstNumber.GAUGE_MINOS:
				plus_gauge -= 5;
				break;
			case SaveDataConstNumber.GAUGE_PLUS:
				plus_gauge += 5;
				break;
			}
			read_next = true;
			break;
		case SaveDataConstNumber.DISPTYPE_STILL:
			switch (val_1) {
			case SaveDataConstNumber.STILL_OPEN:
				//横と縦でテキストボックスの位置を変更(変更指示を省略)
				obj_still_text.transform.parent.gameObject.GetComponent<Textbox>().SetPos(val_2 == 0);
				still_back.SetIgnore(false);

				//ここだけ_x区切りでまとめている
				string[] still_val = new string[3];
				// Field 3 is split on underscores: the first piece names the character and the
				// third is the still number.
				still_val = val [SaveDataConstNumber.INDEX_3].Split ('_');
				SaveDataConstNumber.CharacterName chara_num = SaveDataConstNumber.CharacterName.None;
				switch (still_val[0]) {
				case "Setsuna":
					chara_num = SaveDataConstNumber.CharacterName.Setsuna;
					break;
				case "Karuma":
					chara_num = SaveDataConstNumber.CharacterName.Karuma;
					break;
				case "Tayuta":
					chara_num = SaveDataConstNumber.CharacterName.Tayuta;
					break;
				case "Touya":
					chara_num = SaveDataConstNumber.CharacterName.Touya;
					break;
				case "Kisaragi":
					chara_num = SaveDataConstNumber.CharacterName.Kisaragi;
					break;
				default:
					chara_num = SaveDataConstNumber.CharacterName.None;
					break;
				}
				//リストに存在するキャラの時処理を行う
				if (chara_num != SaveDataConstNumber.CharacterName.None){
				int num = 1;
				// If the number does not parse, TryParse sets it to 0.
				int.TryParse(still_val[2], out num);
				tmp_still.chara = chara_num;
				tmp_still.num = num;
				// Kisaragi's stills are stored in Touya's row after three of Touya's own: Kisaragi
				// still 2 uses number 5, index 4.
				if (chara_num == SaveDataConstNumber.CharacterName.Kisaragi) {
					chara_num = SaveDataConstNumber.CharacterName.Touya;
					num += 3;
				}
				still_back.ChangeImage(CollectionMgr.resource.still[(int)chara_num,num - 1]);
				} else {
					still_back.ChangeImage (no_still);
				}
				still_text.color = new Color (1, 1, 1, 1);
				// While a still is open, text and names are routed to the still boxes; closing
				// switches back to the normal ones.
				text_scroll = obj_still_text.GetComponent<TextScroll>();
				name_text = obj_still_name.GetComponent<NameText>();
				is_still = true;

				//念のためもう一度処理を描いておく
				color.a = 0;
				still_text.color = color;
				still_name.color = color;
				obj_still_arrow.Pause();
				menu.MenuHide();
				name_text.Hide();
				text_scroll.Clear();

				still_back.FadeIn();

				// Waits in state -3 until the still fade ends.
				val_tag   = -3;
				break;

			case SaveDataConstNumber.STILL_CLOSE:
				still_back.GetComponent<IgnoreTap>().SetIgnore(true);
				still_text.color = new Color(1, 1, 1, 0);
				still_name.color = new Color(1, 1, 1, 0);
				name_text.Hide ();
				text_scroll.Clear ();
				
				text_scroll = obj_nomal_text.GetComponent<TextScroll>();
				name_text = obj_nomal_name.GetComponent<NameText>();
				is_still = false;
				if (!is_still && show_heroine) {
					heroine_back_alpha = 0f;
					heroine_back.color = new Color (1, 1, 1, heroine_back_alpha);
				}
				name_text.Hide ();
				text_scroll.Clear ();

				still_back.FadeOut();
				val_tag = -3;
				break;
			default:
				read_next = true;
				break;
			}
			break;
		case SaveDataConstNumber.DISPTYPE_HERO:
			int num_hero = 0;
			if (!string.IsNullOrEmpty (val [SaveDataConstNumber.INDEX_2])) {
				// The first letter of field 2 picks the character; an empty field leaves num_hero
				// at 0.
				switch (val [SaveDataConstNumber.INDEX_2][0]) {
					case 'K':	num_hero = (int)SaveDataConstNumber.CharacterName.Setsuna;		break;
					case 'T':	num_hero = (int)SaveDataConstNumber.CharacterName.Karuma;		break;
					case 'O':	num_hero = (int)SaveDataConstNumber.CharacterName.Tayuta;		break;
					case 'L':	num_hero = (int)SaveDataConstNumber.CharacterName.Touya;		break;
					case 'M':	num_hero = (int)SaveDataConstNumber.CharacterName.Kisaragi;		break;
					default:	num_hero = (int)SaveDataConstNumber.CharacterName.None;			break;
				}
			}
			// Ids up to Touya's value use a folder named after the character; greater ids use the
			// Mob folder.
			if (num_hero <= (int)SaveDataConstNumber.CharacterName.Touya) {
				boy.file_path = "Texture/Boy/" + (SaveDataConstNumber.CharacterName)num_hero + "/";
			} else {
				boy.file_path = "Texture/Boy/Mob/";
			}

			switch (val_1) {
			case SaveDataConstNumber.SIZE_LARGE:
				//大きめ
			case SaveDataConstNumber.SIZE_NORMAL:
				//標準
			case SaveDataConstNumber.SIZE_SMALL:
				//小さめ
				boy.SetSize (val_1);
				read_next = true;
				break;
			case SaveDataConstNumber.APPEAR:
				//出現
				boy.SetId (num_hero);
				boy.ChangeImage (Boy.Parts.body, val [SaveDataConstNumber.INDEX_2]);
				boy.Apear ();
				read_next = true;
				break;
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				//パーツ交換
				//val_1 - 3でオフセットに使用したい
				boy.ChangeImage ((Boy.Parts)(val_1 - 3), val [SaveDataConstNumber.INDEX_2]);
				read_next = true;
				break;
			case SaveDataConstNumber.HIDE:
				//非表示
				boy.Hide();
				read_next = true;
				break;
			default:
				read_next = true;
				break;
			}
			break;
		case SaveDataConstNumber.DISPTYPE_HEORINE:
			// With the heroine display off, -1 sends every heroine command to the default case.
			if (!show_heroine) {
				val_1 = -1;
			}
			//背景にヒロインの動く立ち絵を動的に表示する
			//立ち絵はfgm_rolの大きさ
			switch (val_1) {
			//体
			case SaveDataConstNumber.HEROINE_BODY:
				// Field 2 "none" passes no texture and sets the none flag instead of loading an
				// image.
				Change (obj_heroine_body, val [SaveDataConstNumber.INDEX_2] == none);
				break;
			//目
			case SaveDataConstNumber.HEROINE_EYE:
				Change (obj_heroine_eye, val [SaveDataConstNumber.INDEX_2] == none);
				break;
			//口
			case SaveDataConstNumber.HEROINE_MOUTH:
				Change(obj_heroine_mouth ,val [SaveDataConstNumber.INDEX_2] == none);
				break;
			//眉
			case SaveDataConstNumber.HEROINE_BROW:
				Change (obj_heroine_brow, val [SaveDataConstNumber.INDEX_2] == none);
				break;
			//エフェクトA
			case SaveDataConstNumber.HEROINE_EFFECT_A:
				//透明な画像を使用した時は，まることこうかんで
				Change (obj_heroine_effectA, val [SaveDataConstNumber.INDEX_2] == none);
				break;
			//エフェクトB
			case SaveDataConstNumber.HEROINE_EFFECT_B:
				Change (obj_heroine_effectB, val [SaveDataConstNumber.INDEX_2] == none);
				break;
			default:
				read_next = true;
				break;
			}
			read_next = true;	//　画像読み込みがない時はすぐに移動
			break;	
		case SaveDataConstNumber.DISPTYPE_BGM:
			switch (val_1) {
			case SaveDataConstNumber.BGM_PLAY:
				// The second argument is true only when not skipping.
				audio_ctrl.PlayBGM (Resources.Load (AudioController.bgm_path + val [SaveDataConstNumber.INDEX_2]) as AudioClip, !is_skip);
				break;
			case SaveDataConstNumber.BGM_STOP:
				audio_ctrl.StopBGM (!is_skip);
				break;
			}
			read_next = true;
			break;
		case SaveDataConstNumber.DISPTYPE_SE:
			// Sound effects are dropped while skipping.
			if (!is_skip) {
				audio_ctrl.PlaySE ((AudioController.SE_LIST)val_1);
			}
			read_next = true;
			break;
		case SaveDataConstNumber.DISPTYPE_FILE:
			// Execution continues from the first row of the named file.
			MoveFile (val [1]);
			read_next = true;
			break;
		case SaveDataConstNumber.DISPTYPE_CHOICE:
			audio_ctrl.PlaySE (choice_in);
			choices_mgr.SlideIn (val [1], val [2]);

			menu.OffSkip ();
			// Skip is switched off so the choice is always waited for in state -2.
			val_tag = -2;
			break;
		default:
			read_next = true;
			break;
		}
	}

	/// <summary>
	/// Loads the texture named in field 2 from the part's ChangeImage folder and hands it over;
	/// with none set nothing is loaded and null is passed.
	/// </summary>
	void Change(GameObject obj, bool none = false, bool boy_parts = false){
		change_image = obj.GetComponent<ChangeImage> ();
		Texture2D image = null;
		if (!none) {
			image = Resources.Load (change_image.file_path + val [SaveDataConstNumber.INDEX_2]) as Texture2D;
		}
		change_image.Change (image, none);
		read_next = true;	//　画像読み込みがない時はすぐに移動
	}

	void MoveFile(string file){
		// A missing file gives a reader over ",,," whose one row has tag -9 and is skipped, after
		// which the end-of-file path runs.
		TextAsset file_data = Resources.Load (file_path + file) as TextAsset;
		if (file_data != null) {
			sr = new StringReader (file_data.text);
		} else {
			sr = new StringReader (",,,");
		}
	}

	private class StillInfo {
		public SaveDataConstNumber.CharacterName chara;
		public int num;

		public StillInfo() {

		}
	}
}
