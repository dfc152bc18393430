/*
 * Previews a male character built from stacked Images: body, eye, mouth, brow, two effects and
 * arm. These are chosen by boy, fashion, fashion difference, pattern and per-part ids that buttons
 * step through AddPartsId. Update compares each value with a b_ copy of the value last drawn. A
 * change of boy, fashion, fashion difference or pattern sets image_size_change, which forces the
 * body placement and every texture to be redone. A boy change first resizes and moves the Images
 * from per-boy tables, and a position change rescales and moves the body. A tap or click reopens
 * the button panel.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaceTestBoy : MonoBehaviour
{
    /// <summary>
    /// AddPartsId and GetPartsId index these fields 0 to 10 in declaration order, eye through boy,
    /// while Update's part lists put boy first.
    /// </summary>
    [Header("==編集中の部品ID==")]
    [SerializeField] private int eye = 1;               //--	目--
    [SerializeField] private int mouth = 1;             //--	口--
    [SerializeField] private int brow = 1;              //--	眉--
    [SerializeField] private int effect_a = 0;          //--	エフェクトA--
    [SerializeField] private int effect_b = 0;          //--	エフェクトB--
    [SerializeField] private int arm = 0;               //--	腕--
    [SerializeField] private int fashion = 0;           //--	衣装--
    [SerializeField] private int fashion_difference = 0;//--	衣装違い--
    [SerializeField] private int position = 0;          //--	寄せ引き--
    [SerializeField] private int pattern = 0;           //--	配置--
    [SerializeField] private int boy = 0;               //--	男--

    //==	表情の各部品==
    [SerializeField] private Image boy_obj;             //--	男--
    [SerializeField] private Image eye_obj;             //--	目--
    [SerializeField] private Image mouth_obj;           //--	口--
    [SerializeField] private Image brow_obj;            //--	眉--
    [SerializeField] private Image effect_a_obj;        //--	エフェクトA--
    [SerializeField] private Image effect_b_obj;        //--	エフェクトB--
    [SerializeField] private Image arm_obj;             //--	腕--

    /// <summary>
    /// Panel of edit buttons; a tap anywhere shows it and CloseButtonClick toggles it.
    /// </summary>
    [SerializeField] private GameObject button_list;
    //==	直前のIDを保存==
    private int b_eye = -1;             //--	目--
    private int b_mouth = -1;           //--	口--
    private int b_brow = -1;            //--	眉--
    private int b_effect_a = -1;        //--	エフェクトA--
    private int b_effect_b = -1;        //--	エフェクトB--
    private int b_arm = -1;             //--	腕--
    private int b_fashion = -1;         //--	衣装--
    private int b_fashion_difference = -1; //--	衣装違い--
    private int b_position = -1;        //--	寄せ引き--
    private int b_pattern = -1;         //--	配置--
    private int b_boy = -1;             //--	男--
    private float clear_time;
    // Use this for initialization
    void Start ()
	{
        clear_time = 0.0f;
    }
	
	// Update is called once per frame
	void Update ()
	{
        //==	編集中のIDリスト化==
        List<int> list_id = new List<int>()
        {
            boy, eye, mouth, brow, effect_a, effect_b, arm
        };

        // Ids last drawn, in the same order as list_id. The b_ fields start at -1, which no step
        // from AddPartsId can reach, so the first frame sees every part as changed.
        List<int> list_id_back = new List<int>()
        {
            b_boy,b_eye, b_mouth, b_brow, b_effect_a, b_effect_b, b_arm
        };

        //==	テクスチャを貼る予定のGameObject==
        List<Image> list_obj = new List<Image>()
        {
            boy_obj, eye_obj, mouth_obj, brow_obj, effect_a_obj, effect_b_obj, arm_obj
        };

        //==	画像の位置調整==
        bool image_size_change = false;
        // Every table below holds five rows, one per boy id 1 to 5, read as [boy - 1]. A boy id
        // outside that range leaves sizes and positions as they were but still marks the change.
        if(b_boy != boy)
        {
            //==	画像のサイズ調整==
            Vector2[] pixel_size = new Vector2[]
            {
                new Vector2(1008,2940) ,new Vector2(1300,3054), new Vector2(1300,3054), new Vector2(1300,3054), new Vector2(1300,3054)
            };

            //==	画像の配置調整(背景)==
            Vector3[] position_change_back = new Vector3[]
            {
                new Vector3(-10,1080,0) ,new Vector3(74,947,0), new Vector3(64,1100,0), new Vector3(74,947,0), new Vector3(74,947,0)
            };

            //==	画像のサイズ調整==
            Vector2[] pixel_size_size = new Vector2[]
            {
                new Vector2(590,604) ,new Vector2(666,816), new Vector2(708,672), new Vector2(666,816), new Vector2(666,816)
            };

            //==	画像の配置調整(Hs)==
            Vector3[] position_change = new Vector3[]
            {
                new Vector3(-80,-45,0) ,new Vector3(88,-247,0), new Vector3(16,-261,0), new Vector3(88,-247,0), new Vector3(88,-247,0)
            };

            //==	画像のサイズ調整==
            Vector2[] pixel_size_arm = new Vector2[]
            {
                new Vector2(1614,2150) ,new Vector2(1700,2560), new Vector2(2000,2532), new Vector2(1700,2560), new Vector2(1700,2560)
            };

            // Index 0 is the body and is only resized. Index 6 is the arm and takes pixel_size_arm
            // with position_change. Indices 1 to 5 are the face parts and share pixel_size_size
            // with position_change_back.
            for (int i = 0; i < list_obj.Count; i++)
            {
                //==	背景==
                if (i == 0 )
                {
                    if (boy >= 1 && boy <= 5)
                    {
                        RectTransform source = ((Component)list_obj[i]).GetComponent<RectTransform>();
                        // E.g. boy 3 reads row 2, a body size of 1300 by 3054.
                        source.sizeDelta = pixel_size[boy -1]; 
                    }

                    //==	Hs==
                }else if (i == 6)
                {
                    if (boy >= 1 && boy <= 5)
                    {
                        RectTransform source = ((Component)list_obj[i]).GetComponent<RectTransform>();
                        source.sizeDelta = pixel_size_arm[boy - 1];
                        source.localPosition = position_change[boy-1];
                    }
                }
                else
                {
                    if (boy >= 1 && boy <= 5)
                    {
                        RectTransform source = ((Component)list_obj[i]).GetComponent<RectTransform>();
                        source.sizeDelta = pixel_size_size[boy -1];
                        source.localPosition = position_change_back[boy -1];
                    }
                }
            }

            // b_boy is stored here so this block runs once per boy change; image_size_change then
            // carries the change to the blocks below.
            b_boy = boy;
            image_size_change = true;
        }

        // Fashion, fashion difference and pattern only select textures. A change to any of them,
        // or a boy change, raises image_size_change, which re-applies the body placement and
        // reloads every part.
        if(b_fashion != fashion || b_fashion_difference != fashion_difference || b_pattern != pattern || image_size_change)
        {
            b_fashion = fashion;
            b_pattern = pattern;
            b_fashion_difference = fashion_difference;
            image_size_change = true;
        }

        // Both tables hold three rows per boy, for position 1, 2 and 3, read at (boy - 1) * 3 +
        // position - 1. For example, boy 2 with position 3 gives row 5: scale 0.43 and offset
        // (-10, 17, 0).
        if(b_position != position || image_size_change)
        {
            RectTransform source = ((Component)boy_obj).GetComponent<RectTransform>();
            Vector3[] scale_size = new Vector3[]
            {
                //--	寄せ所--
                new Vector3(1,1,1), new Vector3(0.6f,0.6f,0.6f), new Vector3(0.5f,0.5f,0.5f), //--	摂--
                new Vector3(1f,1f,1f), new Vector3(0.55f,0.55f,0.55f), new Vector3(0.43f,0.43f,0.43f), //--	狩魔--
                new Vector3(1,1,1), new Vector3(0.55f,0.55f,0.55f), new Vector3(0.4f,0.4f,0.4f), //--	太右田--
                new Vector3(1f,1f,1f), new Vector3(0.55f,0.55f,0.55f), new Vector3(0.43f,0.43f,0.43f), //--	桐灯--
                new Vector3(1,1,1), new Vector3(0.53f,0.53f,0.53f), new Vector3(0.43f,0.43f,0.43f)//--	如月--
            };

            Vector3[] position_change = new Vector3[]
            {
                //--	摂--
                new Vector3(63,-670,0), new Vector3(41,-272,0), new Vector3(35,-128,0), //--	狩魔--
                new Vector3(-54,-670,0), new Vector3(-20,-154,0), new Vector3(-10,17,0), //--	太右田--
                new Vector3(0, -798, 0), new Vector3(0, -212, 0), new Vector3(20, -30,0), //--	桐灯--
                new Vector3(-54, -670, 0), new Vector3(-20, -154, 0), new Vector3(-10, 17, 0), //--	如月--
                new Vector3(-54, -670, 0), new Vector3(-20, -154, 0), new Vector3(-10, 17, 0)
            };

            // Fallback when position or boy is out of range, e.g. the default position 0: row 1's
            // scale 0.6 and offset (41, -272, 0).
            Vector3 scale = scale_size[1];

            if (position >= 1 && position <= 3 && boy >= 1 && boy <= 5)
            {
                scale = scale_size[(boy - 1) * 3 + position -1];
                source.localPosition = position_change[(boy - 1) * 3 + position -1];
                source.localScale = scale;
            }
            else
            {
                source.localScale = scale;
                source.localPosition = position_change[1];
            }
            b_position = position;
        }

        //==	編集中のIDリスト==
        for (int i = 0; i < list_id.Count; i++)
        {
            //==	変更があるかどうかの判定==
            if (list_id_back[i] != list_id[i]|| image_size_change)
            {
                // Runs for a part whose id differs from the last drawn one, or for every part when
                // image_size_change is set.
                Texture2D loaded_texture = null;

                //==	ファイルパスの生成==
                int set_id = list_id[i];
                // The body ignores its list id, which is the boy number, and takes its texture
                // number from the fashion settings instead.
                int set_fashion = fashion;
                if(i == 0)      //==背景==
                {
                    //==	夏服はないため=男番号は２固定で衣装違いで着せる==
                    if(boy == 2)
                    {
                        // Boy 2 always uses fashion 1 for the body and arm. The body's number
                        // comes from the fashion value, so fashion 3 gives body number (1 - 1) *
                        // 10 + 3 = 3.
                        set_fashion = 1;
                        set_id = fashion;
                    }
                    else
                    {
                        // Other boys keep their fashion and use fashion_difference as the body
                        // number.
                        set_id = fashion_difference;
                    }
                }
                else if(i==6 && boy == 2)   //==Hs==
                {
                    //==	夏服はないため=男番号は２固定で衣装違いで着せる==
                    set_fashion = 1;
                }
                // i + 1 maps the list index to MakePartsName's part numbering, 1 body through 7
                // arm.
                string texture_path_name = MakePartsName(boy, set_fashion, pattern, i +1,set_id);
                loaded_texture = Resources.Load(texture_path_name) as Texture2D;

                //==テクスチャがあるかどうか==
                if (loaded_texture != null)
                {
                    //==テクスチャを貼る==
                    list_obj[i].gameObject.GetComponent<Image>().color = new Color(1,1,1,1);
                    // A fresh sprite is built on each reload. When no texture is found, the else
                    // branch keeps the old sprite but sets alpha 0, so the part vanishes while
                    // staying active.
                    list_obj[i].sprite = Sprite.Create(loaded_texture, new Rect(0, 0, loaded_texture.width, loaded_texture.height), new Vector2(0.5f, 0.5f));
                }
                else
                {
                    //==	画像がない場合は消す==
                    list_obj[i].gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }

                // Records the drawn value; index 0 records boy, matching list_id. Fashion,
                // difference, pattern and position were recorded above.
                switch (i)
                {
                    case 0:
                        b_boy = boy;
                        break;

                    case 1:
                        b_eye = eye;
                        break;

                    case 2:
                        b_mouth = mouth;
                        break;

                    case 3:
                        b_brow = brow;
                        break;

                    case 4:
                        b_effect_a = effect_a;
                        break;

                    case 5:
                        b_effect_b = effect_b;
                        break;

                    case 6:
                        b_arm = arm;
                        break;
                }
            }
        }

        //==男の絵描写のためのタッチコントローラー==
        bool tap = false;
        // On Android and iOS a tap is a first touch that has just begun; on every other platform
        // it is a left mouse press.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                tap = true;
            }
        }
        else  //==EditorのみpcPlayerとしているため==
        {
            if (Input.GetMouseButtonDown(0))
            {
                tap = true;
            }
        }

        //==	タップすると表示する==
        if (tap)
        {

            // A tap only opens the panel; closing is left to CloseButtonClick.
            if (!button_list.activeSelf)
            {
                button_list.SetActive(true);
            }
        }        
    }

    //==	変更作業==
    public void AddPartsId(int parts_id, int add)
    {
        //==	編集中のIDリスト==
        List<int> list_id = new List<int>()
        {
            eye, mouth, brow, effect_a, effect_b, arm, fashion, fashion_difference, position, pattern,boy
        };

        //==	マイナスになる場合は変更を行わない==
        if (list_id[parts_id] + add < 0 )
        {
            // No upper limit is checked, e.g. position 3 plus 1 stores 4, and Update then falls
            // back to the default body placement. parts_id must be 0 to 10, or the list indexer
            // throws.
            return;
        }

        // The list holds copies, so the chosen field is updated here by index.
        if (parts_id == 0)
        {
            eye += add;
        }
        else if (parts_id == 1)
        {
            mouth += add;
        }
        else if (parts_id == 2)
        {
            brow += add;
        }
        else if (parts_id == 3)
        {
            effect_a += add;
        }
        else if (parts_id == 4)
        {
            effect_b += add;
        }
        else if (parts_id == 5)
        {
            arm += add;
        }
        else if (parts_id == 6)
        {
            fashion += add;
        }
        else if (parts_id == 7)
        {
            fashion_difference += add;
        }
        else if (parts_id == 8)
        {
            position += add;
        }
        else if (parts_id == 9)
        {
            pattern += add;
        }
        else if (parts_id == 10)
        {
            boy += add;
        }
    }

    //==	ファイルパスの生成==
    private string MakePartsName(int boy_id,int fashion_id, int pattern_id, int parts_id, int parts_no)
    {

        // Each lookup list has an empty entry 0, so the 1-based ids index it directly.
        List<string> base_boy_no = new List<string>
        {
            String.Empty,
            "Texture/Boy/Setsuna/",
            "Texture/Boy/Karuma/",
            "Texture/Boy/Tayuta/",
            "Texture/Boy/Touya/",
            "Texture/Boy/Kisaragi/"

        };

        List<string> boy_no = new List<string>
        {
            String.Empty,
            "S_",
            "K_",
            "T_",
            "O_",
            "L_"
        };
           
        List<string> pattern = new List<string>
        {
            String.Empty,
            "A",
            "B"
        };

        List<string> parts_name = new List<string>
        {
            String.Empty,
            "body",
            "eye",
            "mouth",
            "brow",
            "effectA",
            "effectB",
            "arm"
        };

        //==範囲外の場合は空白を返す==
        if(boy_id < 1 || boy_id > 5)
        {
            return String.Empty;
        }
        if (pattern_id < 1 || pattern_id > 2)
        {
            return String.Empty;
        }

        // fashion_id is checked for every part, so fashion 0, the default, gives an empty path for
        // each part except the body and arm of boy 2, where Update forces fashion 1.
        if (fashion_id < 1)
        {
            return String.Empty;
        }

        if (parts_id < 1 || parts_id > 7)
        {
            return String.Empty;
        }

        string fash_par_id = String.Empty;
        // Face parts 2 to 6 use their id as the number. Body (1) and arm (7) fold the fashion in
        // as (fashion_id - 1) * 10 + parts_no, so fashion 2 with arm 3 gives "013".
        if(parts_id > 1 && parts_id < 7)
        {
            fash_par_id = string.Format("{0:000}", parts_no);
        }
        else
        {
            fash_par_id = string.Format("{0:000}", (fashion_id-1)*10 + parts_no);
        }

            // E.g. boy 1, pattern 2, arm, number 13 joins base_boy_no[1] + "S_" + "B" + "arm" +
            // "013".
            return base_boy_no[boy_id] + boy_no[boy_id] + pattern[pattern_id] + parts_name[parts_id] + fash_par_id;

    }


    //==編集中の部品IDの取得==
    public int GetPartsId(int parts_id)
    {
        // Same 0 to 10 order as AddPartsId; other indices return 0.
        if (parts_id == 0)
        {
            return eye;
        }
        else if (parts_id == 1)
        {
            return mouth;
        }
        else if (parts_id == 2)
        {
            return brow;
        }
        else if (parts_id == 3)
        {
            return effect_a;
        }
        else if (parts_id == 4)
        {
            return effect_b;
        }
        else if (parts_id == 5)
        {
            return arm;
        }
        else if (parts_id == 6)
        {
            return fashion;
        }
        else if (parts_id == 7)
        {
            return fashion_difference;
        }
        else if (parts_id == 8)
        {
            return position;
        }
        else if (parts_id == 9)
        {
            return pattern;
        }
        else if (parts_id == 10)
        {
            return boy;
        }

        //==	ここまでくることはない==
        return 0;
    }

    public void CloseButtonClick()
    {
        // Toggles the panel, so the same button both hides and shows it.
        if (button_list.activeSelf)
        {
            button_list.SetActive(false);
        }
        else
        {
            button_list.SetActive(true);
        }
    }
}
