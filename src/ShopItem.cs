/*
 * Runs one purchase row of the shop: a quantity counter with plus and minus buttons, the number
 * already owned, and the heart price per unit. The chosen quantity lives only in the item_num
 * text, which Update parses, adjusts from button taps, clamps and writes back every frame. ShopMgr
 * reads GetItemNum and GetNeedHeart to total the cost, and it can switch off the plus button
 * through SetAblePlus.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {
    //どのタイミングでエフェクトが消えるか不明なので、エディター上から渡してください
    public GameObject   obj_have_num;       //どれくらい所持しているか表示する部分
    public GameObject   obj_item_num;       //何個買うか表示する部分

    private Text        have_num;           //エディターで指定させるのが面倒なので、Startで取得してください
    private Text        item_num;           //上に同じく

    private GameObject  obj_plus;           //アイテムの数を増やすためのsprite
    private GameObject  obj_minus;          //アイテムの数を減らすためのsprite

    private TapDetection tap_plus;
    private TapDetection tap_minus;         //タッチ判定
    
    /// <summary>
    /// Set true in Start and by SetAblePlus; Update only ever clears it, so once it is off it stays
    /// off until ShopMgr turns it back on.
    /// </summary>
    private bool        able_plus;          //増やすことが出来るかどうか
    private bool        able_minus;         //減らすことが出来るかどうか

    public SaveDataConstNumber.Itemname item = SaveDataConstNumber.Itemname.candy;  //アイテムは飴玉と治療器具を実装予定

    public int  plus_num    = 1;    //一回に増やす量を変更したい場合は変更してください
    /// <summary>
    /// Hearts per unit; this is the price shown under Heart/Need and used in every heart check.
    /// </summary>
    public int  need_heart  = 5;    //いくつハートがいるか

	// Use this for initialization
	void Start () {
        have_num        = obj_have_num.GetComponent<Text>();            //二つほど持っていれば、取得してください
        item_num        = obj_item_num.GetComponent<Text>();
        obj_plus        = gameObject.transform.Find("Plus").gameObject; //アップ
        obj_minus       = gameObject.transform.Find("Minus").gameObject;    //ダウン

        tap_plus         = obj_plus.GetComponent<TapDetection>();       //アップ
        tap_minus        = obj_minus.GetComponent<TapDetection>();      //ダウン

        gameObject.transform.Find("Heart/Need").gameObject.GetComponent<Text>().text = "x" + need_heart;    //必要なハート数を設定する
        able_plus       = true;         //増やすボタンを使えるか
    }

    // Update is called once per frame
    void Update () {
        //持っている数を取得
        int have = HeartNum.item_data.GetItemData(item);
        // PadLeft keeps two digits, so 7 becomes 07; three-digit values are shown as they are.
        have_num.text = have.ToString().PadLeft(2, '0');
        
        //持っているハート数を取得

        int heart = HeartNum.item_data.GetItemData(SaveDataConstNumber.Itemname.heart);

        //表示している数字の数によって、増やすことが出来るかの判定を行う
        int  num    = int.Parse(item_num.text);

        //減らすボタンを押せるかどうか
        if (num <= 0) 
        {
            able_minus = false;
        }
        else
        {
            able_minus = true;
        }

        //増やすボタンを押せるかどうか
        if (ShopMgr.MAX_ITEM_NUM <= num + have)
        {
            //ボタンを押せない
            able_plus = false;
        }
        else if (heart < num * need_heart)
        {
            //ボタンが押せない
            able_plus = false;
        }

        //使えるかどうかにより、オブジェクトの色を変更
        if (able_plus)
        {
            //使える
            obj_plus.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            tap_plus.down_to_change = true;
        }
        else
        {
            //使えない
            obj_plus.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            tap_plus.down_to_change = false;
        }

        if (able_minus)
        {
            //使える
            obj_minus.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            tap_minus.down_to_change = true;
        }
        else
        {
            //使えない
            tap_minus.down_to_change = false;
            obj_minus.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        }

        //押されたときに動く
        if (tap_plus.IsTapped() && able_plus)
        {
            //数を増やす
            num = int.Parse(item_num.text) + plus_num;

            Debug.Log("Plus: " + num);
        }
        else if (tap_minus.IsTapped() && able_minus)
        {
            //数を減らす
            num = int.Parse(item_num.text) - plus_num;

            Debug.Log("Minus: " + num);
        }

        //最大値と最小値は、不正な値にならないように調整
        if (ShopMgr.MAX_ITEM_NUM <  num + have)
        {
            //最大値から持ち数を引く
            num = ShopMgr.MAX_ITEM_NUM - have;
        }
        else if (heart < num * need_heart)
        {
            num = heart / need_heart;
        }
        else if (num < 0)
        {
            //数を0にする
            num = 0;
        }

        //設定を行う
        item_num.text = num.ToString().PadLeft(2, '0');

        Debug.Log("Num: " + num);
    }

    /// <summary>
    /// アイテムの個数自体を返却する
    /// </summary>
    /// <returns>int</returns>
    public int GetItemNum()
    {
        return int.Parse(item_num.text);
    }

    /// <summary>
    /// 必要なハートの量を返却する
    /// </summary>
    /// <returns>必要なハートの数</returns>
    public int GetNeedHeart()
    {
        // Total price of the current quantity; 3 units at 5 hearts give 15.
        return GetItemNum() * need_heart;
    }

    /// <summary>
    /// 表示を00に戻す
    /// </summary>
    public void ResetItem()
    {
        // Only the display is reset; the next Update parses this back to 0.
        item_num.text = "00";
    }

    /// <summary>
    /// アイテムの種類を言ってもらう
    /// </summary>
    /// <returns></returns>
    public SaveDataConstNumber.Itemname GetItemKind()
    {
        return item;
    }

    /// <summary>
    /// 増やすことが出来るかをセットする
    /// </summary>
    public void SetAblePlus(bool able)
    {
        able_plus = able;
    }

    /// <summary>
    /// 購入に必要なHeart数を返却
    /// </summary>
    /// <returns>整数</returns>
    public int GetBuyHeartNum()
    {
        return need_heart;
    }
}
