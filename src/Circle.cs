/*
 * Grows this white Image from scale 1 toward max_scale over second seconds. It then picks the next
 * scene from the saved story progress and asks the LoadIcon's Load component to load it a single
 * time.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
	private RectTransform rectra;
	public float second = 0.5f;
	private float time_elapsed = 0;

	public float max_scale = 30;
	private float plus_scale;

	bool go_next;

	void Start ()
	{
		this.gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color (1, 1, 1, 1);

		rectra = GetComponent<RectTransform> ();
		rectra.localScale = new Vector3 (1, 1, 1);

		// Growth per second, so that the scale reaches max_scale after second seconds: with
		// max_scale 30 and second 0.5, (30 - 1) / 0.5 = 58 per second on x and y, with z left
		// alone.
		plus_scale = (max_scale - 1) / second;

		time_elapsed = 0;
		go_next = false;
	}

	// Update is called once per frame
	void Update ()
	{
		float deltaTime = Time.deltaTime;
		time_elapsed += deltaTime;

		if (!go_next && second < time_elapsed) {
			time_elapsed = 0;

			string scene = "Home_B";

			StoryData story_data = DataManager.StoryData;

			// The second element of the current story decides the scene. Values 1 to 3 go to
			// Tutorial_Map, 4 goes to Tutorial_Salon while fewer than 3 hearts are held, and
			// anything else depends on the Finish_Tutorial key and the captured character.
			switch (story_data.GetCurrentStory (SaveDataConstNumber.CharacterName.None) [1]) {
			case 1:
			case 2:
			case 3:
				scene = "Tutorial_Map";
				break;
			case 4:
				if (DataManager.UseSaveData<ItemData> (SaveDataConstNumber.DataKeyName.item_data).GetItemData (SaveDataConstNumber.Itemname.heart) < 3) {
					scene = "Tutorial_Salon";
				} else {
					scene = "Tutorial_Map";
				}
				break;
			default:
				SaveDataConstNumber.CharacterName capture_character = DataManager.CharacterData.GetCaptureCharacter ();

				if (!PlayerPrefs.HasKey ("Finish_Tutorial")) {
					if (capture_character == SaveDataConstNumber.CharacterName.None) {
						scene = "SelectCharacter";
					} else {
						scene = "Tutorial_Home_B";
					}
				} else if (capture_character != SaveDataConstNumber.CharacterName.None && !DataManager.StoryData.IsStoryOnBit (1, 1, capture_character, SaveDataConstNumber.FlagName.read_story_map)) {
					// A captured character whose chapter 1 story 1 map has not been read is sent
					// to NovelPart with that story, set to return to StoryMap, and that story's
					// release_story_map flag is saved as well.
					StoryInfo info = new StoryInfo ();
					info.chapter = 1;
					info.character = capture_character;
					info.conditions = StoryMapMgr.Conditions.GAUGE_NONE;
					info.heart = 0;    //メニューが変わるだけだから0
					info.order = 1;
					info.story = 1;

					NovelPartMgr.story_info = new StoryInfo ();
					NovelPartMgr.story_info = info;
					NovelPartMgr.scene = "StoryMap";

					scene = "NovelPart";

					story_data.SaveStoryInfo (SaveDataConstNumber.FlagName.release_story_map, info.character, info.chapter, info.story);
				} else {
					scene = "Home_B";
				}
				break;
			}

			Load load = GameObject.Find ("LoadIcon").GetComponent<Load> ();
			load.LoadNextScene (scene);

			// Setting go_next keeps the scene choice from running again on later frames.
			go_next = true;
		} else {
			rectra.localScale += new Vector3(plus_scale, plus_scale, 0)*deltaTime;
		}

	}
}
