/*
 * Records the stills each character has unlocked as bits of one 16-bit value per character, with
 * still number n stored in bit n-1. OnStillBit sets a bit and saves under the still_data key.
 * GetStillBit tests a single bit, and GetPerSentAllStillFlag counts the set bits against
 * ALL_STILL_NUM.
 */
using System;
using UnityEngine;

public class StillData {
    public struct Still
    {
        public Int16 still;
    }

    public Still[] characterstill;


    public StillData() {
        //配列の初期化
        characterstill = new Still[SaveDataConstNumber.ConstList.MAX_CHARACTER];
        for(int i = 0; i < SaveDataConstNumber.ConstList.MAX_CHARACTER; i++) {
            characterstill[i].still = 0;
        }

        Debug.Log("StillDataのコンストラクタが呼ばれました");
    }

    /// <summary>
    /// それぞれのキャラクターのスチルの取得率をパーセントで返すメソッド
    /// </summary>
    public int GetPerSentAllStillFlag(SaveDataConstNumber.CharacterName character_name)
    {
        float stillcount = 0;

        //スチルの回収率を見る
        for (int i = 0; i < 16; i++)
        {
            Int16 flag = 0;
            flag |= (Int16)(1 << i);

            if((characterstill[(int)character_name].still & flag) != 0)
            {
                stillcount++;
            }
        }

        // The count of set bits is divided by ALL_STILL_NUM (6) and truncated, so 3 set bits give
        // 50.
        return ((int)((stillcount / (double)SaveDataConstNumber.ConstList.ALL_STILL_NUM) * 100));

    }

    /// <summary>
    /// ステージクリア時にスチルフラグをたてるメソッド
    /// ビットうちでやる。
    /// </summary>
    public void OnStillBit(SaveDataConstNumber.CharacterName character, int still_num)
    {
        Int16 still_flag = characterstill[(int)character].still;
        // Converts the 1-based still number to a bit index: still 1 sets bit 0 (value 1) and still
        // 4 sets bit 3 (value 8).
        still_num -= 1;


        //引数のビット目のビットを１に
        still_flag |= (Int16)(1 << still_num);

        //スチルフラグを代入
        characterstill[(int)character].still = still_flag;

        DataManager.Save<StillData>(SaveDataConstNumber.DataKeyName.still_data, this);
    }

    /// <summary>
    /// スチル表示前にスチルビットを回収状態をチェック
    /// </summary>
    /// <returns>開放済みならtrue未開放ならfalse</returns>
    public bool GetStillBit(SaveDataConstNumber.CharacterName character_name, int still_num)
    {
        // Only still numbers 1..16 are accepted, one per bit of the field; anything else throws.
        if(still_num <= 0 || still_num > 16)
        {
            throw new Exception("GestillBitの引数が間違っています");
        }

        //ゼロビット目から格納しているので１減らす
        still_num--;
        //引数のビット目以外を０
        Int16 target_flag = (Int16)(1 << still_num);
        Int16 now_flag = characterstill[(int)character_name].still;

        //たっていなかったらfalse、たっていたらtrue
        return ((now_flag & target_flag) != 0);
    }

    //引数：キャラクター名
    //返り値：スチルフラグ
    public Int16 GetChapterFlag(SaveDataConstNumber.CharacterName character) {
        // Returns the character's whole still bit field unchanged.
        return (characterstill[(int)character].still);
    }
}
