/*
 * Builds and refreshes the shelf of Book objects for the character chosen on the collection
 * screen. The selection lives in the static collection_character, which Tag writes when tapped.
 * Each Update compares it with old_collection_character and, on a change, calls Set to rebuild or
 * refresh the books and SpecialBookSetting to show or hide the two special books. The statics
 * survive scene reloads, so the last selection and the scroll position in now_pos carry over to
 * the next visit. story_data and end_data are static so each Book can read them while it is being
 * set up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookMgr : MonoBehaviour {

  // 選択中
  public static SaveDataConstNumber.CharacterName collection_character = SaveDataConstNumber.CharacterName.None;
  /// <summary>
  /// Starts at 9, outside the character range 0–4, so the first Start reads the captured character
  /// from save data. Later visits keep whatever value the last Set left here.
  /// </summary>
  public static int old_collection_character = 9;
  // 表示中の座標
  public static Vector2 now_pos = new Vector2(360, -640);
  private static Vector2 def_pos = new Vector2(360, -640);

  public static StoryData story_data;
  public static EndData end_data;
  
  public GameObject book_origin;
  public GameObject book_day_dream;
  public GameObject book_escape;

  public int start_x;
  public int dist_x = 102;

  public int touya_start_x;
  public int touya_dist_x = 102;

  /// <summary>
  /// The Y of each shelf row; story books use their row index, while ending books use the 1-based
  /// row from end_pos_main.
  /// </summary>
  public int[] book_stage_y = new int[5];

  public int story_count_zero = 4;
  public int story_count_sub;
  public int[] story_count_main = new int[5];

  /// <summary>
  /// x is a 1-based column and y is a 1-based row that also serves as the chapter; entry k becomes
  /// ending k+1. For (3, 2) the book goes at start_x + 2·dist_x on book_stage_y[1], as chapter 2.
  /// </summary>
  public Vector2[] end_pos_main = new Vector2[5];

  private Image image;

  private LinkedList<Book> book_list = new LinkedList<Book>();

  private RectTransform rectra;
  // Use this for initialization

  private GameObject day_dream;
  private GameObject escape;

  private bool IsClearDayDream;
  private bool IsClearEscape;
	void Start () {
    // These must be assigned before Set runs, because every Book.SetPos calls SetState, which
    // reads them.
    story_data = DataManager.StoryData;
    end_data = DataManager.EndingData;
    image = GetComponent<Image>();

    if(old_collection_character > 4)
    {
      collection_character = DataManager.CharacterData.GetCaptureCharacter();
    }

    rectra = GetComponent<RectTransform>();

    rectra.localPosition = now_pos;
    // force makes the grouped cases rebuild even when the stored selection is in the same group,
    // because book_list is new and empty each time the scene loads.
    Set(collection_character, true);

    InitSpcialBook();
    SpecialBookSetting();
	}
	
	// Update is called once per frame
	void Update () {
    if(old_collection_character != (int)collection_character)
    {
      Debug.Log("Reset< old: " + (SaveDataConstNumber.CharacterName)old_collection_character + " new :" + collection_character + ">");
      Set(collection_character);
      SpecialBookSetting();
    }
    now_pos = rectra.localPosition;
	}

  private void Set(SaveDataConstNumber.CharacterName character, bool force=false)
  {
    rectra.localPosition = def_pos;

    switch(character)
    {
      // With no character selected, this builds a single row of story_count_zero books with
      // chapter 0 and stories numbered from 1 upward.
      case SaveDataConstNumber.CharacterName.None:

        // 生成物チェック
        foreach(Book book_obj in book_list)
        {
          book_obj.Destroy();
        }

        book_list.Clear();

        int stage = 0;
        for(int i = 0;i < story_count_zero;++i)
        {
          GameObject book_obj = Instantiate(book_origin, new Vector2(), Quaternion.identity);
          book_obj.transform.SetParent(this.gameObject.transform);
          Book book_script = book_obj.GetComponent<Book>();
          book_script.SetPos(new Vector2(start_x + dist_x * i, book_stage_y[stage]), stage, i + 1);
          book_list.AddLast(book_script);
        }
        break;

      // These three characters share one layout. The books are rebuilt only on a forced call or
      // when the previous selection was outside 0–2; otherwise the existing books just re-read
      // their state.
      case SaveDataConstNumber.CharacterName.Setsuna:
      case SaveDataConstNumber.CharacterName.Karuma:
      case SaveDataConstNumber.CharacterName.Tayuta:

        // 再利用しないなら処理するな
        if(force || old_collection_character < 0 || old_collection_character > 2)
        {
          // 生成物チェック
          foreach(Book book_obj in book_list)
          {
            book_obj.Destroy();
          }

          book_list.Clear();

          for(int i_stage = 0;i_stage < story_count_main.Length;++i_stage)
          {
            for(int j = 0;j < story_count_main[i_stage];++j)
            {
              GameObject book_obj = Instantiate(book_origin, new Vector2(), Quaternion.identity);
              book_obj.transform.SetParent(this.gameObject.transform);
              Book book_script = book_obj.GetComponent<Book>();
              book_script.SetPos(new Vector2(start_x + dist_x * j, book_stage_y[i_stage]), i_stage + 1, j + 1);
              book_list.AddLast(book_script);
            }
          }

          for(int k = 0;k < end_pos_main.Length;++k)
          {
            GameObject book_obj_end = Instantiate(book_origin, new Vector2(), Quaternion.identity);
            book_obj_end.transform.SetParent(this.gameObject.transform);
            Book book_script_end = book_obj_end.GetComponent<Book>();
            book_script_end.SetPos(new Vector2(start_x + dist_x * ((int)end_pos_main[k].x - 1), book_stage_y[(int)end_pos_main[k].y - 1]), (int)end_pos_main[k].y, k + 1, true);
            book_list.AddLast(book_script_end);
          }
        }
        else
        {
          foreach(Book obj_script in book_list)
          {
            obj_script.SetState();
          }
        }
        break;

      // 白峯系列
      case SaveDataConstNumber.CharacterName.Touya:
      case SaveDataConstNumber.CharacterName.Kisaragi:
        if(force || old_collection_character < 3 || old_collection_character > 4)
        {
          int stage_t = 0;
          // 生成物チェック
          foreach(Book book_obj in book_list)
          {
            book_obj.Destroy();
          }

          book_list.Clear();

          for(int i = 0;i < story_count_sub;++i)
          {
            GameObject book_obj = Instantiate(book_origin, new Vector2(), Quaternion.identity);
            book_obj.transform.SetParent(this.gameObject.transform);
            Book book_script = book_obj.GetComponent<Book>();
            // stage_t stays 0, so every book sits on the first row as chapter 1.
            book_script.SetPos(new Vector2(start_x + dist_x * i, book_stage_y[stage_t]), stage_t + 1, i + 1);
            book_list.AddLast(book_script);
          }

          for(int i = 0;i < 3;++i)
          {
            GameObject book_obj_end = Instantiate(book_origin, new Vector2(), Quaternion.identity);
            book_obj_end.transform.SetParent(this.gameObject.transform);
            Book book_script_end = book_obj_end.GetComponent<Book>();
            // The three ending books continue the same row after the story books. With
            // story_count_sub of 5, they take columns 5, 6 and 7 as END_1 to END_3.
            book_script_end.SetPos(new Vector2(start_x + dist_x * (i + story_count_sub), book_stage_y[stage_t]), stage_t + 1, i + 1, true);
            book_list.AddLast(book_script_end);
          }
        }
        else
        {
          foreach(Book book_obj in book_list)
          {
            book_obj.SetState();
          }
        }
        break;
    }

    // Recorded after the books are built, so the next Update sees no change and does not rebuild
    // again.
    old_collection_character = (int)collection_character;
    rectra.localPosition = now_pos;
  }

  /// <summary>
  /// Places the escape book near the top and the day_dream book near the bottom, both hidden. The
  /// two clear flags are read only once here, so SpecialBookSetting uses the save state from when
  /// the scene started.
  /// </summary>
  private void InitSpcialBook()
  {
    GameObject[] special = new GameObject[2];
    Vector2[] pos = new Vector2[2]{new Vector2(539, 508), new Vector2(539, -516)};
    // 特殊本ごとに必須条件
    SaveDataConstNumber.CharacterName[] required_heroine = new SaveDataConstNumber.CharacterName[
      2] {SaveDataConstNumber.CharacterName.Karuma, SaveDataConstNumber.CharacterName.Tayuta};
    StoryMapMgr.Conditions[] required_heroine_route = new StoryMapMgr.Conditions[
      2]{StoryMapMgr.Conditions.END_1, StoryMapMgr.Conditions.END_2};
    
    escape = Instantiate(book_escape, pos[0], Quaternion.identity);
    day_dream = Instantiate(book_day_dream, pos[1], Quaternion.identity);
    special[0] = escape;
    special[1] = day_dream;

    for(int i = 0;i < 2;++i)
    {
      special[i].transform.SetParent(this.gameObject.transform);
      special[i].GetComponent<RectTransform>().localScale = new Vector2(1, 1);
      // Instantiate placed the object at pos in world space, and SetParent keeps that world
      // position, so the local position has to be set again here.
      special[i].transform.localPosition = pos[i];
      special[i].SetActive(false);
    }

    IsClearEscape = end_data.IsEndignClear(SaveDataConstNumber.CharacterName.Karuma, StoryMapMgr.Conditions.END_1);
    IsClearDayDream = end_data.IsEndignClear(SaveDataConstNumber.CharacterName.Tayuta, StoryMapMgr.Conditions.END_2);
  }

  /// <summary>
  /// Hides both books first. Escape reappears only for Karuma with END_1 cleared, and day_dream
  /// only for Tayuta with END_2 cleared.
  /// </summary>
  private void SpecialBookSetting()
  {
    day_dream.SetActive(false);
    escape.SetActive(false);

    if(collection_character == SaveDataConstNumber.CharacterName.Karuma)
    {
      if(IsClearEscape)
      {
        escape.SetActive(true);
      }
      else
      {
        escape.SetActive(false);
      }
    }
    else if(collection_character == SaveDataConstNumber.CharacterName.Tayuta)
    {
      if(IsClearDayDream)
      {
        day_dream.SetActive(true);
      }
      else
      {
        day_dream.SetActive(false);
      }
    }
  }
}
