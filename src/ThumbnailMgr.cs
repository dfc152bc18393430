/*
 * Builds the still gallery grid and shows the full still when a thumbnail is tapped. Start copies
 * the save data into the static still_data before creating any thumbnails, because
 * Thumbnail.SetInfo reads it. Rows 0–2 are always built, and row 3 only once Touya's first still
 * is unlocked. Update opens the first tapped thumbnail's still in obj_still and hides
 * return_button; tapping the still hides it again and brings the button back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThumbnailMgr : MonoBehaviour {

  public static StillData still_data = new StillData();

  public GameObject obj_still;
  public GameObject obj_thumbnail;
  public Vector2 start_pos;
  public Vector2 dist;

  private TapDetection still_tap;

  [SerializeField]
  private GameObject return_button;

  private LinkedList<Thumbnail> thumbnail = new LinkedList<Thumbnail>();

  // Use this for initialization
  void Start () {
    still_data = DataManager.StillData;

    for(int i = 0; i <= 2; ++i)
    {
      for(int j = 0; j < 6; ++j)
      {
        GameObject obj = Instantiate(obj_thumbnail, new Vector2(), Quaternion.identity);
        obj.transform.SetParent(this.gameObject.transform);
        // Cell (row i, column j) sits at start_pos plus dist scaled by j on x and by i on y. For
        // example, row 1, column 2 is at (start_pos.x + 2·dist.x, start_pos.y + dist.y).
        obj.GetComponent<RectTransform>().localPosition = new Vector3(start_pos.x + dist.x * j, start_pos.y + dist.y * i, 0);
        Debug.Log(start_pos.x + dist.x * j);

        Thumbnail script = obj.GetComponent<Thumbnail>();
        SaveDataConstNumber.CharacterName character = (SaveDataConstNumber.CharacterName)i;
        int index = j;
        script.SetInfo(character, index);
        thumbnail.AddLast(script);
      }
    }

    // 白峰...
    if(still_data.GetStillBit(SaveDataConstNumber.CharacterName.Touya, 1))
    {
      int stage = 3;
      for(int j = 0; j < 6; ++j)
      {
        GameObject obj = Instantiate(obj_thumbnail, new Vector2(), Quaternion.identity);
        obj.transform.SetParent(this.gameObject.transform);
        obj.GetComponent<RectTransform>().localPosition = new Vector3(start_pos.x + dist.x * j, start_pos.y + dist.y * stage, 0);
        Debug.Log(start_pos.x + dist.x * j);

        Thumbnail script = obj.GetComponent<Thumbnail>();
        SaveDataConstNumber.CharacterName character = (SaveDataConstNumber.CharacterName)stage;
        int index = j;
        script.SetInfo(character, index);
        thumbnail.AddLast(script);
      }
    }

    still_tap = obj_still.GetComponent<TapDetection>();
  }
  
  // Update is called once per frame
  void Update () {

    foreach(Thumbnail script in thumbnail)
    {
      if(script.IsTapped())
      {
        obj_still.GetComponent<Image>().sprite = CollectionMgr.resource.still[(int)script.character, script.number];
        obj_still.GetComponent<IgnoreTap>().SetIgnore(false);
        obj_still.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        return_button.SetActive(false);
        // Only the first tapped thumbnail is handled in a frame; any later ones keep their latch
        // until the next Update.
        break;
      }
    }

    if(still_tap.IsTapped())
    {
      obj_still.GetComponent<IgnoreTap>().SetIgnore(true);
      obj_still.GetComponent<Image>().color = new Color(1, 1, 1, 0);
      return_button.SetActive(true);
    }
  }
}
