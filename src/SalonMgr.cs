/*
 * Holds the salon's shared sprite sets and starts its BGM. LoadResource fills the static resource
 * with three frame sets (A, B, C) for each of five characters, loaded from Resources by path. It
 * must run before BoyAnim reads resource.sd_A/B/C. Character indexes follow boy_initial's order,
 * which is also how CharacterName values are cast to indexes elsewhere.
 */
using UnityEngine;

public class SalonMgr : MonoBehaviour
{
    //調整用====================================
    public AudioClip BGM;
    //================================================

    static public char[] boy_initial = new char[]
    {
        'S',
        'K',
        'T',
        'O',
        'L',
    };

    /// <summary>
    /// Frame counts per animation set.
    /// </summary>
    public const int SD_A_NUM = 8;
    public const int SD_B_NUM = 10;
    public const int SD_C_NUM = 24;

    public class SalonResource
    {
        /// <summary>
        /// Indexed as [character][frame]; the character index matches boy_initial.
        /// </summary>
        public Sprite[][] sd_A;
        public Sprite[][] sd_B;
        public Sprite[][] sd_C;
        public Sprite[] tv;
    }

    static public string file_path = "Texture/Salon/";
    static public SalonResource resource = new SalonResource();

    AudioController audio_ctrl;

    static public void LoadResource()
    {
        // The size 5 has to match boy_initial's length, because each loop reads boy_initial[i] for
        // every slot.
        resource.sd_A = new Sprite[5][];
        resource.sd_B = new Sprite[5][];
        resource.sd_C = new Sprite[5][];

        Vector2 pivot = new Vector2(0.5f, 0.5f);
        for (int i = 0; i < resource.sd_A.Length; i++)
        {
            resource.sd_A[i] = new Sprite[SD_A_NUM];
            for (int j = 0; j < resource.sd_A[i].Length; j++)
            {
                // For i = 1 and j = 0 this builds "Texture/Salon/K_SD_A/K_SD_A_00001"; the frame
                // number is 1-based and padded to five digits.
                string path = file_path + boy_initial[i] + "_SD_A/" + boy_initial[i]
                    + "_SD_A_" + (j + 1).ToString().PadLeft(5, '0');
                Texture2D temp = Resources.Load(path) as Texture2D;


                if (temp != null)
                {
                    resource.sd_A[i][j] = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), pivot);
                }
                else
                {
                    // A missing file becomes an empty sprite, so every set keeps its fixed frame
                    // count.
                    resource.sd_A[i][j] = new Sprite();
                }
            }
        }
        for (int i = 0; i < resource.sd_B.Length; i++)
        {
            resource.sd_B[i] = new Sprite[SD_B_NUM];
            for (int j = 0; j < resource.sd_B[i].Length; j++)
            {
                string path = file_path + boy_initial[i] + "_SD_B/" + boy_initial[i]
                    + "_SD_B_" + (j + 1).ToString().PadLeft(5, '0');
                Texture2D temp = Resources.Load(path) as Texture2D;

                if (temp != null)
                {
                    resource.sd_B[i][j] = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), pivot);
                }
                else
                {
                    resource.sd_B[i][j] = new Sprite();
                }
            }
        }
        for (int i = 0; i < resource.sd_C.Length; i++)
        {
            resource.sd_C[i] = new Sprite[SD_C_NUM];
            for (int j = 0; j < resource.sd_C[i].Length; j++)
            {
                string path = file_path + boy_initial[i] + "_SD_C/" + boy_initial[i]
                    + "_SD_C_" + (j + 1).ToString().PadLeft(5, '0');
                Texture2D temp = Resources.Load(path) as Texture2D;

                if (temp != null)
                {
                    resource.sd_C[i][j] = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), pivot);
                }
                else
                {
                    resource.sd_C[i][j] = new Sprite();
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        audio_ctrl = AudioController.instance;
        // Starts this scene's BGM clip through the shared AudioController as soon as the salon
        // starts.
        audio_ctrl.PlayBGM(BGM, false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
