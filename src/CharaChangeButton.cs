/*
 * Offers a switch of the captured character route through a shared Dialog. Start works out the
 * character from the parent object's name, a number starting at 1. It hides the button and sets
 * IgnoreTap for the current character, and for Kisaragi or Touya while their ending-data
 * conditions are unmet. Update opens the dialog on a tap and then polls it each frame while
 * on_dialog is set. On OK it changes the captured character and loads either Home_B or, when the
 * first story map is unread, NovelPart with a chapter 1, story 1 setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaChangeButton : MonoBehaviour {
	private enum Chara{
		セツナ,
		カルマ,
		タユタ,
		トウヤ,
		如月
	}

	private GameObject obj_dialog;
	private Dialog dialog;
	private TapDetection tap;
	private IgnoreTap ignore;
	private Image image;

	public GameObject obj_dialog_text;
	private SaveDataConstNumber.CharacterName character;
	private bool on_dialog;
	EndData end_data = new EndData (); 

	// Use this for initialization
	void Start () {
		obj_dialog = GameObject.Find( "Dialog" ).gameObject;
		dialog = obj_dialog.GetComponent<Dialog> ();
		tap = GetComponent<TapDetection> ();
		ignore = GetComponent<IgnoreTap> ();
		image = GetComponent<Image> ();

		string name = gameObject.transform.parent.gameObject.name;
		// A parent named "3" gives enum value 2; a name that is not an integer makes int.Parse
		// throw.
		character = (SaveDataConstNumber.CharacterName)( int.Parse (name) - 1 );
        Debug.Log(character);

		end_data = DataManager.EndingData;

		bool ev_3_clear = true;
		bool ev_4_clear = true;

		// This checks characters 0 to 3. ev_3_clear needs all four at 100 or more, and ev_4_clear
		// needs characters 0 to 2 each above 0. For example, percents 100, 100, 100, 50 leave
		// ev_3_clear false and ev_4_clear true.
		for (int i = 0; i <= 3; i++) {
			int end = end_data.GetEndingPercent ((SaveDataConstNumber.CharacterName)i);
			if (i <= 2 && end <= 0) {
				ev_4_clear = false;
			}
			if (end < 100) {
				ev_3_clear = false;
			}
		}

		if (character == Gauge.chara_data.GetCaptureCharacter ()) {
			// Alpha 0 with SetIgnore(true) hides the button; the first matching branch wins, so
			// the captured character is checked before the unlock rules.
			image.color = new Color (1, 1, 1, 0);
			ignore.SetIgnore (true);
		} else if (character == SaveDataConstNumber.CharacterName.Kisaragi && ev_3_clear == false) {
			image.color = new Color (1, 1, 1, 0);
			ignore.SetIgnore (true);
		} else if (character == SaveDataConstNumber.CharacterName.Touya && ev_4_clear == false) {
			image.color = new Color (1, 1, 1, 0);
			ignore.SetIgnore (true);
		} else {
			image.color = new Color (1, 1, 1, 1);
			ignore.SetIgnore (false);
		}
		on_dialog = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (tap.IsTapped ()) {
			on_dialog = true;
			// The cast to the local Chara enum uses the save enum's numeric value to pick the
			// shown name, so the two enums must list characters in the same order.
			obj_dialog_text.GetComponent<Text> ().text = (Chara)character + "のルートに変更しますか？\n\nストーリー解放状況は\nルートを変更しても\n記憶されます";
			Debug.Log ("------------------------------------------------" + on_dialog);
			dialog.Appear ();
		}

		if (on_dialog) {
			// NONE means no answer yet; any other result hides the dialog and clears on_dialog,
			// but only OK changes data.
			Dialog.DialogResult result = dialog.GetState ();
			if (result != Dialog.DialogResult.NONE) {
				if (result == Dialog.DialogResult.OK) {
					DataManager.CharacterData.ChangeCaptureCharacter (character);
					Gauge.old_gauge = -1;
					Debug.Log ("Change: " + character);
					Debug.Log (Gauge.chara_data.GetCaptureCharacter ());
					StoryData data = DataManager.StoryData;
					string scene;
					// ストーリーチャート上での仮対応
					if (data.IsStoryOnBit (1, 1, character, SaveDataConstNumber.FlagName.read_story_map)) {
						scene = "Home_B";
					} else {
						StoryInfo info = new StoryInfo ();
						info.chapter = 1;
						info.character = character;
						info.conditions = StoryMapMgr.Conditions.GAUGE_NONE;
						info.heart = 0;
						info.order = 1;
						info.story = 1;
						NovelPartMgr.story_info = new StoryInfo ();
						NovelPartMgr.story_info = info;
						NovelPartMgr.scene = "Tutorial_Home_B";
					
						scene = "NovelPart";

						data.SaveStoryInfo (SaveDataConstNumber.FlagName.release_story_map, info.character, info.chapter, info.story);
					}

					var load = GameObject.Find ("LoadIcon").GetComponent<Load> ();
					load.LoadNextScene (scene);
				}
				dialog.Hide ();
				Debug.Log ("------------------------------------------------" + on_dialog);
				on_dialog = false;
			}
		}
	}
}
