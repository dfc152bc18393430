/*
 * Loads the gallery sprites and ending names into statics, and sets this object's image to the
 * thumbnail of a random unlocked still. LoadResource fills resource.thumbnail and resource.still,
 * which Thumbnail and ThumbnailMgr index, so it has to run before those are set up. Both arrays
 * have four rows: rows 0–2 hold one character each, and row 3 is shared, with Touya's three images
 * in columns 0–2 and Kisaragi's in columns 3–5.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Xml.Serialization;
using System.IO;

public class CollectionMgr : MonoBehaviour {

  // Static
  public static StillData still_data = new StillData();
  public static CollectionResource resource = new CollectionResource();

  // public
  public const int STILL_NUM = 6;

  // private
  private Image image;
  private TapDetection tap;

  public class CollectionResource
  {
    public Sprite[,] thumbnail;
    public Sprite[,] still;
    public Sprite[] bookshelf;
  }
  // ここから静的関数
  public static void LoadResource()
  {
    resource.thumbnail = new Sprite[4, STILL_NUM];
    resource.still = new Sprite[4, STILL_NUM];

    Vector2 dot = new Vector2(0.5f, 0.5f);

    // ここのコードがマジであれ（ここから）
    // Thum
    for(int k=0; k<resource.thumbnail.GetLength(0); k++)
    {
      for(int j=0; j<resource.thumbnail.GetLength(1); j++)
      {
        SaveDataConstNumber.CharacterName character = (SaveDataConstNumber.CharacterName)k;
        int index = j;
        
        if(character > SaveDataConstNumber.CharacterName.Tayuta)
        {
          if(index < 3)
          {
            character = SaveDataConstNumber.CharacterName.Touya;
          }
          else
          {
            character = SaveDataConstNumber.CharacterName.Kisaragi;
            index = j - 3;
          }
        }
        // File numbers are 1-based and padded to three digits. For example, row 3, column 4
        // becomes Kisaragi with index 2, so the path ends in _thum_002.
        index += 1;

        string url = "Texture/StillGallery/" + character + "_thum_" + index.ToString().PadLeft(3, '0');
				Texture2D t = Resources.Load(url) as Texture2D;
        // If a texture is missing, t is null and t.width throws, which stops the rest of the load.
        resource.thumbnail[k, j] = Sprite.Create(t, new Rect(0, 0, t.width, t.height), dot); 
      }
    }

    // Stiil
    for(int k=0; k<resource.still.GetLength(0); k++)
    {
      for(int j=0; j<resource.still.GetLength(1); j++)
      {
        SaveDataConstNumber.CharacterName character = (SaveDataConstNumber.CharacterName)k;
        int index = j;
        
        if(character > SaveDataConstNumber.CharacterName.Tayuta)
        {
          if(index < 3)
          {
            character = SaveDataConstNumber.CharacterName.Touya;
          }
          else
          {
            character = SaveDataConstNumber.CharacterName.Kisaragi;
            index = j - 3;
          }
        }
        index += 1;

        string url = "Texture/Still/" + character + "_still_" + index.ToString().PadLeft(3, '0');
				Texture2D t = Resources.Load(url) as Texture2D;
        resource.still[k, j] = Sprite.Create(t, new Rect(0, 0, t.width, t.height), dot); 
      }
    }
    // ここまで

    // EndName
    EndData end_script = DataManager.EndingData;
    // Lines are read in order, five per character for characters 0–4, with ending numbers 1–5; the
    // seventh line, for example, becomes character 1, ending 2. Once the text runs out, Peek
    // returns -1 and the remaining slots are skipped.
    TextAsset text_csv = Resources.Load("EndName") as TextAsset;
    StringReader reader = new StringReader(text_csv.text);
    for(int i = 0;i <= 4;++i)
    {
      for(int j = 1;j <= 5;++j)
      {
        if(reader.Peek() > -1)
        {
          string name = reader.ReadLine();
          // ゲーム開始時はリセットして読み込むので、毎回呼び出す
          end_script.SaveEndingName((SaveDataConstNumber.CharacterName)i, j, name);
          Debug.Log("EndName: " + name);
        }
      }
    }
  }
	// Use this for initialization
	void Start () {
    image = GetComponent<Image>();
    tap = GetComponent<TapDetection>();

    StillData data = DataManager.StillData;
    int num = 0;
    for(int i = 0; i <= 4; ++i)
    {
      num += data.GetPerSentAllStillFlag((SaveDataConstNumber.CharacterName)i);
    }

    if(num > 0)
    {
      int index = 0;
      int j = 0;
      int k = 0;

      do
      {
        // Draws a number from 0 to 29 and splits it into character j (0–4) and still k (0–5). For
        // example, 17 gives j = 2 and k = 5, which is checked as still 6. The draw repeats until
        // it finds a set bit.
        index = Random.Range(0, 30);
        j = index / 6;
        k = index % 6;
      }while(!(data.GetStillBit((SaveDataConstNumber.CharacterName)j, (k + 1))));

      // Kisaragi's stills sit in Touya's row after Touya's own three, as Thumbnail maps them.
      if (j == (int)SaveDataConstNumber.CharacterName.Kisaragi) { j = (int)SaveDataConstNumber.CharacterName.Touya; k += 3; }
      image.sprite = resource.thumbnail[j, k];
    }
    else
    {
      image.sprite = null;
    }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
