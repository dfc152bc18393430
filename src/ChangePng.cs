/*
 * Shows the images listed one per line in the text asset SolvetoText as this object's sprite.
 * Start reads all lines, shows the first and leaves the shared index i at the next; each Space
 * press in Update shows entry i and advances it, wrapping after the last line.
 */
using UnityEngine;
using System.Collections;
using System.IO;//file読み込む
using System.Text;//文字コード
using UnityEngine.UI;

public class ChangePng : MonoBehaviour {
    public Texture2D solveto;
    SpriteRenderer _sprite;

    ArrayList list;
    /// <summary>
    /// Cached count for the wrap check; the list only changes in Start.
    /// </summary>
    int list_length;
    /// <summary>
    /// Next entry to show: with three lines, Start shows 0, presses show 1 and 2, and the next
    /// press wraps i to 0.
    /// </summary>
    int i;
    public string file_path = "SolvetoPng/";

    public int width = 1152;
    public int height = 2048;

    string line = string.Empty;

    // Use this for initialization
    void Start () {
        //テキストの中をロードする
        using (StringReader sr = new StringReader((Resources.Load("SolvetoText") as TextAsset).text)) {
            list = new ArrayList();
            while((line = sr.ReadLine()) != null)
            {
                list.Add(line);
                Debug.Log(line);
            }
        }

        list_length = list.Count;
        Debug.Log(list.Count);//デバック
        Debug.Log(list[0]);//デバック
        i = 0;
        _sprite = GetComponent<SpriteRenderer>();

        if (list_length <= i)
        {
            i = 0;
        }

        //アセットフォルダの中取っている
        solveto = Resources.Load(file_path + list[i]) as Texture2D;
        Debug.Log(file_path + list[i]);
        Debug.Log(solveto);
        // The sprite takes a width by height pixel rect from the texture's bottom-left corner,
        // pivoted at its center.
        _sprite.sprite = Sprite.Create(solveto, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

        Debug.Log(_sprite.sprite);

        //次のためにiインクリメント
        i++;

    }

    // Update is called once per frame
    void Update () {
	    if(Input.GetKeyDown(KeyCode.Space))
        {
            //押されたよ
            Debug.Log("すぺーすおされたよ！");
            if(list_length <= i)
            {
                i = 0;
            }

            // Each line names a file under Resources/SolvetoPng, given without its extension.
            solveto = Resources.Load(file_path + list[i]) as Texture2D;

            //これで画像の差し替えできた
            _sprite.sprite = Sprite.Create(solveto, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

            Debug.Log(_sprite.sprite);

            //次のためにiインクリメント
            i++;
        }
	}

}
