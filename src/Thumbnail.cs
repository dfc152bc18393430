/*
 * One gallery cell. SetInfo maps the cell's row and column to a still flag and, only when that
 * flag is set, shows the thumbnail sprite, makes it opaque and accepts taps. Update latches any
 * tap, and IsTapped returns the latch and clears it, so ThumbnailMgr sees each tap only once.
 */
using UnityEngine;

using UnityEngine.UI;

public class Thumbnail : MonoBehaviour {
  
  public SaveDataConstNumber.CharacterName character;
  public int number;

  private TapDetection tap;
  private IgnoreTap ignore;

  private bool tapped;

	// Use this for initialization
	void Start () {
    tap = GetComponent<TapDetection>();
    ignore = GetComponent<IgnoreTap>();
    GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

    tapped = false;
	}
	
	void Update()
  {
    if(tap.IsTapped())
    {
      tapped = true;
    }
  }

  //=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=--=-=-
  public void SetInfo(SaveDataConstNumber.CharacterName still_character, int still_number)
  {
    character = still_character;
    number = still_number;
    Debug.Log("thum: "+character+", "+ number);

    bool state = false;
    // わざと
    if(still_character >= SaveDataConstNumber.CharacterName.Touya && number + 1 > 3)
    {
      // Row 3, columns 3–5 are Kisaragi's stills 1–3; for example, number 4 reads Kisaragi's still
      // 2.
      state = ThumbnailMgr.still_data.GetStillBit(SaveDataConstNumber.CharacterName.Kisaragi, (number - 3) + 1);
    }
    else
    {
      state = ThumbnailMgr.still_data.GetStillBit(character, (number + 1));
    }

    if(state)
    {
      GetComponent<Image>().sprite = CollectionMgr.resource.thumbnail[(int)still_character, still_number];
      GetComponent<Image>().color = new Color(1, 1, 1, 1);
      GetComponent<IgnoreTap>().SetIgnore(false);
    }
  }

  public bool IsTapped()
  {
    bool ret = tapped;
    tapped = false;
    return ret;
  }
}
