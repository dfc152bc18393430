/*
 * A character tab on the collection screen. Tapping it writes its character into
 * BookMgr.collection_character, which BookMgr picks up on its next Update. Start decides once,
 * from ending percentages, whether the Touya and Kisaragi tabs are unlocked; a locked tab is made
 * transparent, ignores taps and keeps its sprite. Every unlocked tab compares itself with the
 * shared selection each frame, so only the selected tab shows image_hilight.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tag : MonoBehaviour {
  
  public SaveDataConstNumber.CharacterName character;
  public Sprite image_nomal;
  public Sprite image_hilight;

  // For KisaragiRoot
  private bool kisaragi_root = true;

  private bool touya_root = true;

  // For Tap Function
  private TapDetection tap;
  private IgnoreTap ignore;

  private Image image;

	// Use this for initialization
	void Start () {
    tap = GetComponent<TapDetection>();
    ignore = GetComponent<IgnoreTap>();
    image = GetComponent<Image>();

    EndData data = DataManager.EndingData;
    kisaragi_root = true;
    touya_root = true;
    // Touya needs some ending progress for each of characters 0–2, and Kisaragi needs 100% for
    // each of 0–3. With percents of 50, 0, 100 and 100, both tabs stay locked.
    for(int i = 0;i <= 3; ++i)
    {
      int percent = data.GetEndingPercent((SaveDataConstNumber.CharacterName)i);
      // なんとなく白峯のぼたんが点灯する条件
      if(i <= 2 && percent <= 0)
      {
        touya_root = false;
      }
      if(percent < 100)
      {
        kisaragi_root = false;
      }
    }

    // わざと変
    if(character == SaveDataConstNumber.CharacterName.Kisaragi)
    {
      if(!kisaragi_root)
      {
        image.color = new Color(1, 1, 1, 0);
        ignore.SetIgnore(true);
      }
      else
      {
        image.color = new Color(1, 1, 1, 1);
        ignore.SetIgnore(false);
      }
    }
    else if(character == SaveDataConstNumber.CharacterName.Touya)
    {
      if(!touya_root)
      {
        image.color = new Color(1, 1, 1, 0);
        ignore.SetIgnore(true);
      }
      else
      {
        image.color = new Color(1, 1, 1, 1);
        ignore.SetIgnore(false);
      }
    }
    else
    {
      image.color = new Color(1, 1, 1, 1);
      ignore.SetIgnore(false);
    }
	}
	
	// Update is called once per frame
	void Update () {
    if(tap.IsTapped())
    {
      BookMgr.collection_character = character;
    }

    // わざと変
    if(character != SaveDataConstNumber.CharacterName.Touya && character != SaveDataConstNumber.CharacterName.Kisaragi
    || (character == SaveDataConstNumber.CharacterName.Touya && touya_root)
    || (character == SaveDataConstNumber.CharacterName.Kisaragi && kisaragi_root))
    {
      if(BookMgr.collection_character == character)
      {
        image.sprite = image_hilight;
      }
      else
      {
        image.sprite = image_nomal;
      }
    }
	}
}
