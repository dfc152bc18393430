/*
 * Controls the shop screen. On the first visit it loads the item description scene on top and
 * pauses its own Update until that dialog closes. After that, each frame it totals the heart cost
 * of every row's quantity and switches all plus buttons on or off together. On the decide button
 * it adds the chosen items, takes off the hearts and clears the rows. The return button loads the
 * scene stored in the static scene field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ShopMgr : MonoBehaviour {

    public  ShopItem[]  shop_item;      //アイテム自体を持つ

    private TapDetection tap;           //「決定」タップ判定
    private TapDetection return_button; //「戻る」ボタンタップ判定

    public static   int     MAX_ITEM_NUM =  99;         //持てる数は99個
    /// <summary>
    /// GoShop stores the active scene name here before loading the shop, so the return button goes
    /// back to where the player came from.
    /// </summary>
    public static   string  scene = "StoryMap";         //帰る場所

    private bool    IsShowItemDescription;

    // Use this for initialization
    void Start () {
        tap = GetComponent<TapDetection>();
        return_button = GameObject.Find("ReturnButton").GetComponent<TapDetection>();

        //アイテム説明をまだ見ていなかったらコルーチンスタート
        if (!DataManager.IsShowItemDescriptionDialog())
        {
            IsShowItemDescription = true;
            StartCoroutine("ItemDescriptionEndWait");
        }
        else
        {
            IsShowItemDescription = false;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        //アイテム説明が終わってから処理を動かす
        if (IsShowItemDescription)
        {
            return;
        }

        //どれだけハートがあるかを取得
        int   have_heart = HeartNum.item_data.GetItemData(SaveDataConstNumber.Itemname.heart);

        //ハートの計算で使う
        int   heart_num  = have_heart;

        //必要なハートの数を計算する必要がある。floatで取得は避けたいので
        for(int i = 0; i < shop_item.Length; i++)
        {
            // After the loop this holds the hearts left once every row's chosen quantity is paid
            // for.
            heart_num -= shop_item[i].GetNeedHeart();
        }

        //もうすでに買えない場合も込め強制的にアイテムを増やせない様にする
        int can_reset = 2;       //増やせない場合は減らす。

        foreach(ShopItem data in shop_item)
        {
            // can_reset starts at 2, so with two rows it reaches 0 when neither row can add one
            // more unit from the hearts left. For example, 20 hearts with costs of 10 and 8 chosen
            // leave 2, which is below both unit prices of 5 and 8.
            if (heart_num < data.GetBuyHeartNum())
            {
                //買えないので
                can_reset--;
            }
        }

        //ハートの数が、所持数以下だったら
        if (have_heart <= TotalHeartNum() || can_reset == 0)
        {
            foreach (ShopItem item in shop_item)
            {
                item.SetAblePlus(false);
            }
        }
        else
        {
            foreach (ShopItem item in shop_item)
            {
                item.SetAblePlus(true);
            }
        }

        //押されたら、ショップのところを便利にしたために大変なことに
        if(tap.IsTapped())
        {
            //アイテムを増やして、表示を00に戻す                                                           ハートはマイナスの値である
            foreach (ShopItem item in shop_item)
            {
                HeartNum.item_data.PlusItem(item.GetItemKind(), item.GetItemNum());         //アイテムを増やす
                // The heart change is negative, so the total cost is subtracted; the row is reset
                // only after this, because GetNeedHeart reads its quantity.
                HeartNum.item_data.PlusItem(SaveDataConstNumber.Itemname.heart, -item.GetNeedHeart());      //ハートを減らす
                item.ResetItem();                                                           //表記を戻す
            }
        }

        //押されたら、戻る
        if (return_button.IsTapped())
        {
            Load back_loader = GameObject.Find("LoadIcon").GetComponent<Load>();
            back_loader.LoadNextScene(scene);
        }
    }

    private int TotalHeartNum()
    {
        int heart = 0;
        //合計の必要数を取得する
        foreach (ShopItem data in shop_item)
        {
            heart += data.GetNeedHeart();
        }

        return heart;
    }

    private IEnumerator ItemDescriptionEndWait()
    {
        yield return SceneManager.LoadSceneAsync("ItemDescription", LoadSceneMode.Additive);

        //実行終わったら
        DialogClose close_sc = GameObject.Find("ItemDescriptionDialog").GetComponent<DialogClose>();
        close_sc.AddEvent(ItemDescriptionEndDialogClose);

        // Keeps the coroutine alive until ItemDescriptionEndDialogClose clears the flag.
        while (IsShowItemDescription)
            yield return null;
    }

    public void ItemDescriptionEndDialogClose()
    {
        IsShowItemDescription = false;
        DataManager.ShowEndItemDescriptionDialog();
    }
}
