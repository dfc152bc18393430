/*
 * Stores counts for three item kinds in an int array indexed by the Itemname enum cast to int. The
 * object is saved under the item_data key whenever a count changes. The constructor and ResetItem
 * set the same defaults, pairing indices 0, 1 and 2 with the capsule, candy and heart constants.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemData {

    //アイテムデータ
    [SerializeField]
    public int[] item;

    [SerializeField]
    public ItemData() {
        item = new int[SaveDataConstNumber.ConstList.TYPE_NUM_ITEM];

        item[0] = SaveDataConstNumber.ConstList.DEFAULT_CAPSULE;
        item[1] = SaveDataConstNumber.ConstList.DEFAULT_CANDY;
        item[2] = SaveDataConstNumber.ConstList.DEFAULT_HEART;

        Debug.Log("ItemDataのコンストラクタが呼ばれました");
    }

    //引数;アイテム名
    //返り値;アイテムの所有数
    public int GetItemData(SaveDataConstNumber.Itemname item_name) {
        return (item[(int)item_name]);
    }

    //引数：アイテム名,数值加算
    //返り値：アイテムが上限を超えたらfalseを返す
    public bool PlusItem(SaveDataConstNumber.Itemname item_name, int plus_num) {
        // An addition past MAX_NUM_ITEM (999) stores 999, still saves, and returns false. For
        // example, holding 995 and adding 10 stores 999.
        if (GetItemData(item_name) + plus_num > SaveDataConstNumber.ConstList.MAX_NUM_ITEM)
        {

            item[(int)item_name] = SaveDataConstNumber.ConstList.MAX_NUM_ITEM;
            DataManager.Save<ItemData>(SaveDataConstNumber.DataKeyName.item_data, this);
            return (false);
        }
        item[(int)item_name] += plus_num;
        Debug.Log(item[(int)item_name]);
        DataManager.Save<ItemData>(SaveDataConstNumber.DataKeyName.item_data, this);
        return (true);
    }

    //引数：アイテム名
    //返り値：成功したらtrue
    public bool MinusItem(SaveDataConstNumber.Itemname item_name, int minus_num) {
        // A removal that would go below zero leaves the count unchanged, skips the save and
        // returns false.
        if (GetItemData(item_name) - minus_num < 0)
        {
            return (false);
        }
        item[(int)item_name] -= minus_num;
        DataManager.Save<ItemData>(SaveDataConstNumber.DataKeyName.item_data, this);
        return (true);
    }

    //引数：なし
    //返り値：なし
    public void ResetItem() {
        item[0] = SaveDataConstNumber.ConstList.DEFAULT_CAPSULE;
        item[1] = SaveDataConstNumber.ConstList.DEFAULT_CANDY;
        item[2] = SaveDataConstNumber.ConstList.DEFAULT_HEART;
        DataManager.Save<ItemData>(SaveDataConstNumber.DataKeyName.item_data, this);
    }
}
