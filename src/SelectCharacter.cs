/*
 * Lets the player pick a character from an infinite scroll, confirm it in a dialog and then start
 * that character's route. Update reads the scroll's rotation every frame as the current character.
 * A tap fills the dialog with the matching Chara name and opens it. BGM starts from a coroutine
 * after a 0.2 s wait, and the audio instance is fetched only after that wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectCharacter : MonoBehaviour {
	public GameObject obj_scroll_infite;
	ScrollInfinite scroll_infinite;

	GameObject obj_dialog;
	Dialog dialog;

	TapDetection tap;
	IgnoreTap ignore;
	Image image;

	public GameObject obj_dialog_charaname;

	public string scene;

	private enum Chara
    {
        兎野田セツナ, 春宮カルマ, 関ヶ丘タユタ, 香山トウヤ, 如月,
    };

    SaveDataConstNumber.CharacterName character;

    public AudioClip BGM;
    AudioController audio_ctrl;

	void Start () {
		scroll_infinite = obj_scroll_infite.GetComponent<ScrollInfinite>();

		obj_dialog = GameObject.Find("Dialog").gameObject;
		dialog = obj_dialog.GetComponent<Dialog>();

		tap = GetComponent<TapDetection>();
		ignore = GetComponent<IgnoreTap>();
		image = GetComponent<Image>();
		StartCoroutine("PlayBGM");
	}
	
	// Update is called once per frame
	void Update () {
        character = (SaveDataConstNumber.CharacterName)scroll_infinite.GetRotate();
		if(tap.IsTapped()) {
			// The character value is cast to Chara, so rotation index n shows the n-th Chara name.
			obj_dialog_charaname.GetComponent<Text>().text = ((Chara)character).ToString();
			dialog.Appear();
		}

        Dialog.DialogResult result = dialog.GetState();
        if (result != Dialog.DialogResult.NONE)
        {
            if (result == Dialog.DialogResult.OK)
            {
                DataManager.CharacterData.ChangeCaptureCharacter(character);
                Gauge.old_gauge = -1;
                StoryData story_data = DataManager.StoryData;
                string next_scene;
                // If the read_story_map flag for chapter 1, story 1 is saved, the player goes
                // straight to the scene field. Otherwise chapter 1, story 1 of the novel is queued
                // with Tutorial_Home_B to follow, and NovelPart is loaded first.
                if (story_data.IsStoryOnBit(1, 1, character, SaveDataConstNumber.FlagName.read_story_map))
                {
                    next_scene = scene;
                }
                else
                {
                    StoryInfo story_info = new StoryInfo();
                    story_info.chapter = 1;
                    story_info.character = character;
                    story_info.conditions = StoryMapMgr.Conditions.GAUGE_NONE;
                    story_info.heart = 0;
                    story_info.order = 1;
                    story_info.story = 1;
                    NovelPartMgr.story_info = new StoryInfo();
                    NovelPartMgr.story_info = story_info;
                    NovelPartMgr.scene = "Tutorial_Home_B";
                    next_scene = "NovelPart";
                }
                Load load = GameObject.Find("LoadIcon").GetComponent<Load>();
                load.LoadNextScene(next_scene);
            }

            // The dialog closes on any result, including after a load has started.
            dialog.Hide();
        }
	}

	private IEnumerator PlayBGM()
	{
		yield return new WaitForSeconds(0.2f);
		audio_ctrl = AudioController.instance;
		audio_ctrl.PlayBGM(BGM, false);
	}
}
