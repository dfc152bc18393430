/*
 * Previews heroine expressions by stacking five part images (eye, mouth, brow and two effects),
 * each chosen by an editable id. Update turns every id into a Resources texture path each frame
 * and shows or hides the matching Image. AddPartsId and GetPartsId let buttons step and read the
 * ids by index 0 to 4. Update and AddPartsId each carry the same per-part maximum table, 19, 12,
 * 6, 3, 4, so the two copies must be kept in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaceTest : MonoBehaviour
{
    //==	編集中の部品ID==
    [SerializeField]private int eye = 1;            //==	目==
    [SerializeField]private int mouth = 1;          //==	口==
    [SerializeField]private int brow = 1;           //==	眉==
    [SerializeField]private int effect_a = 0;       //==	エフェクトA==
    [SerializeField]private int effect_b = 0;       //==	エフェクトB==

    //==	表情の各部品==
    [SerializeField] private Image eye_obj;
    [SerializeField] private Image mouth_obj;
    [SerializeField] private Image brow_obj;
    [SerializeField] private Image effect_a_obj;
    [SerializeField] private Image effect_b_obj;

    // Use this for initialization
    void Start ()
	{
    }
	
	// Update is called once per frame
	void Update ()
	{
        //==	編集中のIDリスト化==
        List<int> list_id = new List<int>()
        {
            eye, mouth, brow, effect_a, effect_b
        };

        //==	最大値保存リスト==
        List<int> list_id_max = new List<int>()
        {
            19, 12, 6, 3, 4
        };

        //==	テクスチャを貼る予定のGameObject==
        List<Image> list_obj = new List<Image>()
        {
            eye_obj, mouth_obj, brow_obj, effect_a_obj, effect_b_obj
        };

        //==	テクスチャのパス==
        List<string> list_name = new List<string>()
        {
            "H_eye", "H_mouth", "H_brow", "H_effectA", "H_effectB"
        };

        // A part is drawn only when its id lies in 1..max; 0 is the no-part value, which both
        // effects start with.
        for (int i = 0; i < 5; i++)
        {
            //==	表示すべきパーツがあるか==
            if (list_id[i] != 0 && list_id[i] >= 0 && list_id[i] <= list_id_max[i])
            {
                Texture2D loaded_texture =  null;
                // The id is zero-padded to three digits, e.g. eye 7 gives
                // "Texture/NovelPart/Heroine/H_eye007".
                string texture_path_name = "Texture/NovelPart/Heroine/" + list_name[i] + string.Format("{0:000}", list_id[i]);

                // Textures are reloaded every frame, but a new sprite is made only when the part's
                // texture has changed.
                loaded_texture = Resources.Load(texture_path_name) as Texture2D;

                //==テクスチャがあるかどうか==
                if(loaded_texture != null && (list_obj[i].sprite == null || list_obj[i].sprite.texture != loaded_texture))
                {
                    //==テクスチャを貼る==
                    list_obj[i].gameObject.SetActive(true);
                    // If the load returns null, nothing here runs, so the previous sprite and
                    // active state are kept.
                    list_obj[i].sprite = Sprite.Create(loaded_texture, new Rect(0, 0, loaded_texture.width, loaded_texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            else
            {
                // Zero or out-of-range ids clear and hide the part.
                list_obj[i].sprite = null;
                list_obj[i].gameObject.SetActive(false);
            }
        }
	}

    //==	部品の変更==
    public void AddPartsId(int parts_id,int add)
    {
        //==	編集中のIDリスト==
        List<int> list_id = new List<int>()
        {
            eye, mouth, brow, effect_a, effect_b
        };

        //==	最大値保存リスト==
        List<int> list_id_max = new List<int>()
        {
            19, 12, 6, 3, 4
        };

        //==	-1になるのと、最大値をこえる場合は変更を行わない==
        if (list_id[parts_id] + add < 0 || list_id[parts_id] + add > list_id_max[parts_id])
        {
            // Steps that would leave 0..max are dropped, not clamped: brow at 6 plus 1 would be 7,
            // so brow stays 6. parts_id must be 0 to 4, or the list indexer throws.
            return;
        }

        // The list holds copies of the ints, so the matching field is updated here by index.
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
    }

    //==	編集中の部品IDの取得==
    public int GetPartsId(int parts_id)
    {
        // Any index outside 0 to 4 returns 0.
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

        //==	ここまでくることはない==
        return 0;
    }
}
