/*
 * Lets the player enter a name in a dialog that opens on the first frame. On OK it saves the name
 * and display option, queues the first story and loads the next scene. ChangeName trims the field
 * to max_byte through StringCut.Cut and replaces an empty or banned name with def_name. The banned
 * list is static and is filled by LoadTabooName.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class NameInputMgr : MonoBehaviour {
	public GameObject obj_input_field;
	public string def_name = "イチカ";
	public GameObject obj_button;

	public string scene;

	public static List<string> taboo_name = new List<string>();
	public static void LoadTabooName()
	{
		TextAsset textAsset = Resources.Load("TabooName/taboo_name") as TextAsset;
		StringReader reader = new StringReader(textAsset.text);
		// Each line of the taboo_name text asset is one entry. Entries are appended without
		// clearing, so a second call adds duplicates.
		while(reader.Peek() > -1)
		{
			string text = reader.ReadLine();
			NameInputMgr.taboo_name.Add(text);
		}
	}

	public int max_byte = 10;

	InputField input_field;
	TapDetection button;

	Dialog dialog;

	bool first;

	// Use this for initialization
	void Start () {
		input_field = obj_input_field.GetComponent<InputField>();
		ConfigData config_data = DataManager.ConfigData;
		input_field.text = def_name;
		Debug.Log(config_data.GetPlayerName());
		button = obj_button.GetComponent<TapDetection>();
		dialog = GetComponent<Dialog>();
		first = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (first)
		{
			dialog.Appear();
			first = false;
		}
		if(dialog.GetState() == Dialog.DialogResult.OK)
		{
			dialog.Hide();
			ConfigData config_data = DataManager.ConfigData;
			config_data.ChangeName(input_field.text);
			// The show-player setting is stored as the opposite of the button's on state.
			config_data.ChangeShowPlayer(!button.IsOn());
			Debug.Log("Field: " + input_field.text);
			Debug.Log("NewName: " + config_data.GetPlayerName());
			// 登場人物
			StoryInfo story = new StoryInfo();
			story.character = SaveDataConstNumber.CharacterName.None;
			story.chapter = 0;
			story.story = 1;
			story.order = 1;
			story.conditions = StoryMapMgr.Conditions.GAUGE_NONE;
			story.percent = 0;
			story.heart = 0;
			// Queues chapter 0, story 1, order 1 with no character and zero percent and heart,
			// followed by Tutorial_Map, and saves its release flag before loading.
			NovelPartMgr.story_info = story;
			NovelPartMgr.scene = "Tutorial_Map"; // 次のシーン名
												 // 物語解放
			StoryData story_data = DataManager.StoryData;
			story_data.SaveStoryInfo(SaveDataConstNumber.FlagName.release_story_map,
				story.character, story.chapter, story.story);
			Load load = GameObject.Find("LoadIcon").GetComponent<Load>();
			load.LoadNextScene(scene);
		}
	}

    public void ChangeName()
    {
        input_field.text = StringCut.Cut(input_field.text, max_byte);
		// Only exact, whole-string matches against the list are rejected.
		if (string.IsNullOrEmpty(input_field.text) || taboo_name.Any(c => c == input_field.text))
		{
			input_field.text = def_name;
		}
        Debug.Log("cut_str : " + input_field.text);
        DataManager.ConfigData.ChangeName(input_field.text);
    }
}
