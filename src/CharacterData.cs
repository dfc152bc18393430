/*
 * Holds one gauge value per character and the currently captured character. After every change it
 * writes the whole object back through DataManager.Save under the character_data key. The
 * constructor sizes the gauge array by MAX_CHARACTER and fills it with DEFAULT_GAUGE_NUM, so
 * CharacterName values cast to int index it directly.
 */
using UnityEngine;

public class CharacterData
{
    public int[] character_status;
    public SaveDataConstNumber.CharacterName CaptureCharacter;

    //コンストラクタ
    public CharacterData()
    {
        character_status = new int[SaveDataConstNumber.ConstList.MAX_CHARACTER];

        for(int i = 0; i < SaveDataConstNumber.ConstList.MAX_CHARACTER; i++)
        {
            character_status[i] = SaveDataConstNumber.ConstList.DEFAULT_GAUGE_NUM;
        }

        CaptureCharacter = SaveDataConstNumber.CharacterName.None;
    }

    public SaveDataConstNumber.CharacterName GetCaptureCharacter()
    {
        return CaptureCharacter;
    }

    /// <summary>
    /// 指定するキャラクターのゲージの数値を返すメソッド
    /// </summary>
    public int Getgauge(SaveDataConstNumber.CharacterName character_name)
    {
        // The enum value is the array index, so it must lie in 0..MAX_CHARACTER-1 or the access
        // throws IndexOutOfRangeException.
        return (character_status[((int)character_name)]);
    }

    /// <summary>
    /// 指定するキャラクターのゲージを変更するメソッド
    /// </summary>
    public void ChangeGauge(SaveDataConstNumber.CharacterName character_name, int gauge_num)
    {

        Debug.Log("ChangeGauge呼ばれました:" + character_status[((int)character_name)] + " → " + gauge_num);

        //ゲージを少なくなったとき
        if (gauge_num < SaveDataConstNumber.ConstList.MIN_GAUGE_NUM)
        {
            character_status[((int)character_name)] = SaveDataConstNumber.ConstList.MIN_GAUGE_NUM;
            DataManager.Save<CharacterData>(SaveDataConstNumber.DataKeyName.character_data, this);
        }
        //ゲージを増やしたとき
        else if (gauge_num > SaveDataConstNumber.ConstList.MAX_GAUGE_NUM)
        {
            character_status[((int)character_name)] = SaveDataConstNumber.ConstList.MAX_GAUGE_NUM;
            DataManager.Save<CharacterData>(SaveDataConstNumber.DataKeyName.character_data, this);
        }
        else
        {
            character_status[((int)character_name)] = gauge_num;
            DataManager.Save<CharacterData>(SaveDataConstNumber.DataKeyName.character_data, this);
        }
    }

    /// <summary>
    /// 現在開放されているキャラクターをかえるメソッド
    /// </summary>
    public void ChangeCaptureCharacter(SaveDataConstNumber.CharacterName character_name)
    {
        CaptureCharacter = character_name;
        DataManager.Save<CharacterData>(SaveDataConstNumber.DataKeyName.character_data, this);
    }


}
