/*
 * Plays the opening movie and moves on when it ends or is skipped. A double tap returns to Title_B
 * if the finish_story flag is already saved; otherwise it pauses the movie and opens a confirm
 * dialog. OK skips ahead, and any other result resumes. go_next_scene stops all handling once a
 * scene change starts.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class MovieMgr : MonoBehaviour {
	StoryData story_data = new StoryData();

	public GameObject obj_dialog;
	Dialog dialog;

	VideoPlayer video;
	[SerializeField]
	GameObject video_manager;
	MediaPlayerCtrl media_player;

	TapDetection tap;
	bool on_dialog;
	bool go_next_scene;

	// Use this for initialization
	void Start () {
		story_data = DataManager.StoryData;
		dialog = obj_dialog.GetComponent<Dialog>();
		tap = GetComponent<TapDetection>();
		on_dialog = false;
		go_next_scene = false;
		media_player = video_manager.GetComponent<MediaPlayerCtrl>();
		// Config volume is stored out of 100; for example, 80 becomes 0.8.
		media_player.SetVolume(DataManager.ConfigData.GetBgmVolume() / 100f);
		media_player.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if (!go_next_scene)
		{
			// ダブルタップでメインメニューに戻る
			GodTouch.GodPhase phase = GodTouch.GodTouch.GetPhase();
			if (phase == GodTouch.GodPhase.Double)
			{
				if (story_data.IsStoryOnBit(0, 1, SaveDataConstNumber.CharacterName.None,
					SaveDataConstNumber.FlagName.finish_story))
				{
					// すでに見終わったときは、タイトルへ
					SceneManager.LoadSceneAsync("Title_B");
					go_next_scene = true;
				}
				else if (!dialog.IsAppear())
				{
					// すでに見終わっていないときは、ダイアログを表示して動画中断
					media_player.Pause();
					on_dialog = true;
					dialog.Appear();
				}
			}

			Dialog.DialogResult result = dialog.GetState();
			if (result != Dialog.DialogResult.NONE)
			{
				if (result == Dialog.DialogResult.OK)
				{
					// スキップ
					SceneChange();
					go_next_scene = true;
				}
				else
				{
					// 続きからの再生
					media_player.Play();
					on_dialog = false;
					dialog.Hide();
				}
			}

			// While the dialog is open, the end of the movie is not acted on.
			if (!on_dialog && media_player.IsEnd())
			{
				if (story_data.IsStoryOnBit(0, 1, SaveDataConstNumber.CharacterName.None,
					SaveDataConstNumber.FlagName.finish_story))
				{
					SceneManager.LoadSceneAsync("Title_B");
				}
				else
				{
					SceneChange();
					go_next_scene = true; ;
				}
				go_next_scene = true;
			}
		}
	}

	void SceneChange()
	{
		// Sets chapter 0, story 1, order 1 with no character as the next novel entry, with
		// Tutorial_Map as the scene after it. It saves the release_story_map flag for that story
		// and loads NameInput through the LoadIcon object, which must exist in the scene.
		StoryInfo info = new StoryInfo();
		info.chapter = 0;
		info.character = SaveDataConstNumber.CharacterName.None;
		info.conditions = StoryMapMgr.Conditions.GAUGE_NONE;
		info.heart = 0;
		info.order = 1;
		info.story = 1;
		NovelPartMgr.story_info = new StoryInfo();
		NovelPartMgr.story_info = info;
		NovelPartMgr.scene = "Tutorial_Map";
		story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.release_story_map,
			SaveDataConstNumber.CharacterName.None, 0, 1);
		Load load = GameObject.Find("LoadIcon").GetComponent<Load>();
		load.LoadNextScene("NameInput");
	}
}
