/*
 * Draws the captured character on the home screen from layered part images and pairs each pose
 * with a line of text. Start collects the body Image and the six child Images named after Parts,
 * places the object from NovelPartMgr's part data, and caches boy_pattern CSV lines for the
 * current chapter. ChangePattern picks one line at random and applies it. It runs again whenever
 * the TextScroll reports a tap while ready for the next line.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeMgr : MonoBehaviour {
	private enum Parts {
		body,
		arm,
		brow,
		eye,
		mouth,
		effect_A,
		effect_B,
		PARTS_MAX
	}

	public Vector3 offset = new Vector3( -100, 0, 0);
	public int boy_pattern = 3;
	public string none = "none";
	public TextScroll scroll;

	private string[] pattern_data;
	private Image[] boy;
	private string file_path_plus;
	private int old_num;

	// Use this for initialization
	void Start () {
		pattern_data = new string[ boy_pattern ];

		boy = new Image[7];
		boy[0] = GetComponent<Image> ();
		for (int i = 0; i < (boy.Length - 1); i++) {
			// Children must be named arm through effect_B exactly; a missing child makes Find
			// return null and this line throws.
			boy[(i + 1)] = gameObject.transform.Find ( ( (Parts)( i + 1 ) ).ToString() ).gameObject.GetComponent<Image> ();
		}

		CharacterData chara_data = DataManager.CharacterData;
		SaveDataConstNumber.CharacterName capture_character = chara_data.GetCaptureCharacter ();
		StoryData story_data = DataManager.StoryData;
		int[] current_story = story_data.GetCurrentStory (capture_character);

		Boy b = GetComponent<Boy> ();
		b.SetSize ( 1 );
		Debug.Log ("Boy: " + capture_character );
		b.SetId ((int)(capture_character));

		RectTransform rectra = GetComponent<RectTransform> ();
		rectra.localPosition = NovelPartMgr.parts_data [(int)(capture_character)].body [1].pos + offset;

		TextAsset t = Resources.Load ( "HomeBoy/" + capture_character + "_Home" ) as TextAsset;
		if (t != null) {
			StringReader tr = new StringReader ( t.text );
			for (int i = 0; i < ( ( current_story [ 0 ] - 1 ) * boy_pattern ); i++) {
				if (tr.Peek () > -1) {
					tr.ReadLine ();
				}
			}
			for (int i = 0; i < boy_pattern; i++) {
				// Missing lines get eight empty fields, as with no file, so Split below still works.
				pattern_data [ i ] = ",,,,,,,";
				if (tr.Peek () > -1) {
					pattern_data [ i ] = tr.ReadLine ();
				}
			}
		} else {
			for (int i = 0; i < boy_pattern; i++) {
				pattern_data [ i ] = ",,,,,,,";
			}
		}

		file_path_plus = "Texture/Boy/" + capture_character + "/" + SalonMgr.boy_initial [ (int)(capture_character) ] + "_";

		old_num = -1;

		ChangePattern ();
	}
	
	// Update is called once per frame
	void Update () {
		if ( scroll.IsGoNext()
			&& scroll.IsTapped() ) {
			ChangePattern ();
		}
	}

	private void ChangePattern () {
		int num;

		while (true) {
			// Rerolls until it differs from the last pattern, unless there is only one pattern.
			num = (int)((UnityEngine.Random.value * 100) % boy_pattern);
			if (num != old_num || boy_pattern == 1) {
				break;
			}
		}

		// Fields 0 to 6 name a texture for each Image in boy, and field 7 goes to the scroll, so
		// every line needs at least eight fields.
		string[] part = pattern_data [num].Split (","[0]);

		// Resourcesから表情　パターンに一致するパーツのTextureを取得、変更

		Texture2D t;
		Vector2 pivot = new Vector2 (0.5f, 0.5f);
		for (int i = 0; i < boy.Length; i++) {
			t = null;
			// An empty or unmatched field loads no texture, so that part is cleared and set to
			// alpha 0 instead of keeping the previous sprite.
			t = Resources.Load( file_path_plus + part[i] ) as Texture2D;
			if (t != null) {
				boy[i].sprite = Sprite.Create (t, new Rect (0, 0, t.width, t.height), pivot);
				boy[i].color = new Color (1, 1, 1, 1);
			} else {
				boy[i].sprite = null;
				boy[i].color = new Color (1, 1, 1, 0);
			}
		}

		scroll.Change (part [boy.Length]);

		old_num = num;
	}
}
