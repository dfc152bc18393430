using UnityEngine;
using UnityEngine.UI;

public class HeartNum : MonoBehaviour {

    private Text text;
    /// <summary>
    /// Static, so ShopItem and ShopMgr read the same item data. It is refreshed from DataManager
    /// every frame by any active HeartNum.
    /// </summary>
    public static ItemData item_data = new ItemData();

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        //現在のデータを引っこ抜いてくる。
        item_data = DataManager.ItemData;

        //ハートの数を表示する
        text.text = item_data.GetItemData(SaveDataConstNumber.Itemname.heart).ToString();
    }

}
