/*
 * A shelf book that shows one story or ending for the selected character and opens it when tapped.
 * BookMgr calls SetPos, which stores the chapter and story (and, for ending books, an ending
 * condition), spawns the label and then calls SetState. SetState reads BookMgr's selected
 * character and the save data to choose the label, the sprite and whether taps are ignored. SetPos
 * has to come before SetState, because SetState writes to the label that SetPos creates. In
 * Update, a tap on a finished book hands its StoryInfo to NovelPartMgr and loads the NovelPart
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book : MonoBehaviour {
  
  public GameObject text_origin;

  public Sprite image_closed;
  /// <summary>
  /// Indexed by the character value plus one, both in SetState and in Update.
  /// </summary>
  public Sprite[] image_open_list;

  public Sprite end_image_closed;
  public int offset_y;

  public int font_size = 40;

  private Image image;
  private GameObject text_obj;
  private Text text;

  private TapDetection tap;
  private IgnoreTap ignore;

  /// <summary>
  /// SetPos fills in the chapter, story and conditions, and SetState fills in the character; the
  /// whole object is handed to NovelPartMgr on a tap.
  /// </summary>
  private StoryInfo info = new StoryInfo();

  private bool end;
  private bool finish_story;

  /// <summary>
  /// Each index equals the numeral's value, 0 through 10, which is how ToKanji looks them up.
  /// </summary>
  private static char[] kanji = new char[]{ '零', '一', '二', '三', '四', '五', '六', '七', '八', '九', '十' };
	
	// Use this for initialization
	void Start () {
    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
    image = GetComponent<Image>();
    tap = GetComponent<TapDetection>();
    ignore = GetComponent<IgnoreTap>();
	}
	
	// Update is called once per frame
	void Update () {
		// Taps are acted on only while finish_story is set, so a locked book does nothing even
		// when it is tapped.
		if(tap.IsTapped() && finish_story)
    {
      Debug.Log("Finish: " + finish_story);
      Debug.Log("Bookshelf: " + info.story);
      NovelPartMgr.story_info = new StoryInfo();
      NovelPartMgr.story_info = info;
      NovelPartMgr.scene = "Bookshelf";

      // Find needs an active object named LoadIcon in the scene; without one, the GetComponent
      // call on the result throws.
      Load load_script = GameObject.Find("LoadIcon").GetComponent<Load>();
      load_script.LoadNextScene("NovelPart");
    }

    if(image.sprite == image_open_list[(int)info.character + 1] || image.sprite == image_open_list[(int)info.character + 1])
    {
      tap.down_to_change = true;
    }
    else
    {
      tap.down_to_change = false;
    }
	}

  public void SetPos(Vector2 pos, int chapter_num, int story_num, bool is_end=false)
  {
    gameObject.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y, 0);
    info.chapter = chapter_num;
    info.story = story_num;
    
    end = is_end;
    if(end)
    {
      // Ending books turn the story number into a condition value: story 1 becomes END_1, story 2
      // becomes END_2, and so on.
      info.conditions = StoryMapMgr.Conditions.END_1 + (story_num - 1);
    }

    text_obj = Instantiate(text_origin, new Vector2(), Quaternion.identity);
    text_obj.transform.SetParent(this.gameObject.transform);
    text_obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    text_obj.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -90);
    text_obj.GetComponent<RectTransform>().localPosition = new Vector3(0, offset_y, 0);
    text = text_obj.GetComponent<Text>();
    text.fontSize = font_size;

    SetState();
  }

  public void SetState()
  {
    info.character = BookMgr.collection_character;

    if(!end)
    {
      finish_story = BookMgr.story_data.IsStoryOnBit(info.chapter, info.story, info.character, SaveDataConstNumber.FlagName.finish_story);
      // For chapter 2, story 3 this builds the numeral for two, then 章, then the numeral for
      // three, then 話.
      text.text = ToKanji(info.chapter) + "章" + ToKanji(info.story) + "話";
    }
    else
    {
      Debug.Log(info.character +": "+ info.conditions);
      finish_story = BookMgr.end_data.IsEndignClear(info.character, info.conditions);
  
      if(!finish_story)
      {
        text.text = "エンディング";
      }
      else
      {
        text.text = BookMgr.end_data.GetEndingName(info.character, info.conditions);
      }
    }

    if(finish_story)
    {
      if(!end)
      {
        gameObject.GetComponent<Image>().sprite = image_open_list[(int)info.character + 1];
      }
      else
      {
        gameObject.GetComponent<Image>().sprite = image_open_list[(int)info.character + 1];
      }

      gameObject.GetComponent<IgnoreTap>().SetIgnore(false);
    }
    else
    {
      if(!end)
      {
        gameObject.GetComponent<Image>().sprite = image_closed;
      }
      else
      {
        gameObject.GetComponent<Image>().sprite = end_image_closed;
      }

      gameObject.GetComponent<IgnoreTap>().SetIgnore(true);
    }
  }

  private char ToKanji(int num)
  {
    // Only 0–10 have numerals, so a chapter or story of 11 shows the full-width question mark
    // instead.
    if(num < 0 || num > 10)
    {
      return '？';
    }
    return kanji[num];
  }

  public void Destroy()
  {
    Destroy(gameObject);
  }
}
