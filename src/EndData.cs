/*
 * Tracks the endings each character has cleared as one bit per ending in a 16-bit mask, plus a
 * name for each ending slot. The object is saved under the end_data key on every change.
 * Conditions END_1..END_5 map to bits 0..4 by subtracting END_1. Characters are accepted only when
 * they fall between Ichika and Rin in the enum. Outside that range the queries return false, 0 or
 * an empty string, and the setters do nothing.
 */
using System;
using UnityEngine;

//####エンディングのセーブクラス#####
[Serializable]
public class EndData {
    //エンディングを構造かしたもの
    public struct EndingData
    {
        /// <summary>
        /// Bit n set means END_1 plus n has been cleared; the mask starts at 0.
        /// </summary>
        public UInt16 ClearEndingInfo;

        public string[] EndingName;

        public int EndingNum;

        /// <summary>
        /// Allocates ending_num null name slots; EndingNum keeps that size for the bounds check in
        /// SaveEndingName.
        /// </summary>
        public EndingData(int ending_num)
        {
            ClearEndingInfo = 0;
            EndingName = new string[ending_num];
            EndingNum = ending_num;
        }
    }

    //保存するエンディングデータ
    [SerializeField]
    public EndData.EndingData[] CharacterEndingData;
    [SerializeField]
    private const UInt16 ZERO = 0;


    //#####コンストラクタ#####
    public EndData() {
        //フィールドを初期化
        CharacterEndingData = new EndingData[SaveDataConstNumber.ConstList.MAX_CHARACTER];//主人公1人、サブ4人の計5人

        for (int i = 0; i < SaveDataConstNumber.ConstList.MAX_CHARACTER; i++)
        {
            //全キャラ分のエンディング数に初期化
            CharacterEndingData[i] = new EndingData(SaveDataConstNumber.ConstList.MAX_ENDING_RANGE);
        }

        Debug.Log("EndDataのコンストラクタが呼ばれました");
    }

    //引数：キャラクター名,ルートの条件
    //返り値：達成済みの場合は<true>を返す
    public bool IsEndignClear(SaveDataConstNumber.CharacterName character_name ,StoryMapMgr.Conditions ending_no) {
        // Conditions outside END_1..END_5 report not cleared, and no shift is computed for them.
        if (ending_no < StoryMapMgr.Conditions.END_1 || ending_no > StoryMapMgr.Conditions.END_5)
        {
            return false;
        }

        // Example: END_3 gives a shift of 2, so scale is 0b100 and only bit 2 is tested. For a
        // character outside the range, target_info stays 0 and the result is false.
        UInt16 scale = (ushort)(1 << (ending_no - StoryMapMgr.Conditions.END_1));

        UInt16 target_info = 0;
        if (character_name >= SaveDataConstNumber.CharacterName.Ichika && character_name <= SaveDataConstNumber.CharacterName.Rin)
        {
            //指定キャラクターのエンディング情報を代入
            target_info = CharacterEndingData[(int)character_name].ClearEndingInfo;
        }

        return ((target_info & scale) != 0);
    }

    //引数：キャラクター名
    //返り値：エンディング回収率
    public int GetEndingPercent(SaveDataConstNumber.CharacterName character_name)
    {
        int clear_Flag_num = 0;

        if (character_name >= SaveDataConstNumber.CharacterName.Ichika && character_name <= SaveDataConstNumber.CharacterName.Rin)
        {


            // Counts the set bits across all MAX_ENDING_RANGE (16) positions of the mask.
            for (int i = 0; i < SaveDataConstNumber.ConstList.MAX_ENDING_RANGE; i++)
            {
                UInt16 ending_num = 1;
                ending_num <<= i;

                if ((CharacterEndingData[(int)character_name].ClearEndingInfo & ending_num) != 0)
                {
                    clear_Flag_num++;
                }
            }

            int size = SaveDataConstNumber.ConstList.MAIN_END_RANGE;

            // Characters at or after Hayate in the enum are measured against SUB_END_RANGE (3),
            // earlier ones against MAIN_END_RANGE (5). Two cleared endings therefore give 66 for
            // the first group and 40 for the second, because the percentage is truncated to int.
            if (character_name >= SaveDataConstNumber.CharacterName.Hayate)
            {
                size = SaveDataConstNumber.ConstList.SUB_END_RANGE;
            }

            //割合を返す
            return ((int)((double)clear_Flag_num / size * 100));
        }

        return 0;
    }

    /// <summary>
    /// ステージクリア時にエンディングをクリアフラグをたてるメソッド
    /// ビットうちでやる。
    /// </summary>
    public void SaveClearEnding(SaveDataConstNumber.CharacterName character_name, StoryMapMgr.Conditions ending_no)
    {
        //主人公番号が引数に正しいものがはいっていたら
        if(character_name >= SaveDataConstNumber.CharacterName.Ichika && character_name <= SaveDataConstNumber.CharacterName.Rin)
        {
            //エンディングの番号が3〜7以内以外は何もしない
            if(ending_no < StoryMapMgr.Conditions.END_1 || ending_no > StoryMapMgr.Conditions.END_5)
            {
                return;
            }

            // Rebases the condition to a 0-based bit index, so END_2 becomes 1. OR-ing an already
            // set bit changes nothing, but the object is still saved.
            ending_no = (StoryMapMgr.Conditions)(ending_no - StoryMapMgr.Conditions.END_1);

            //保存している変数に引数に入っているビットをくわえる
            CharacterEndingData[(int)character_name].ClearEndingInfo |= (UInt16)(1 << (int)ending_no);

            DataManager.Save<EndData>(SaveDataConstNumber.DataKeyName.end_data, this);
        }		
    }

    /// <summary>
    /// キャラクター名とエンドフラグを引数に指定し、
    /// エンディングの名前を取得するメソッド
    /// エンドフラグの値が間違っていたら例外を投げる
    /// </summary>
    public string GetEndingName(SaveDataConstNumber.CharacterName character_name ,StoryMapMgr.Conditions ending_no)
    {
        if (character_name >= SaveDataConstNumber.CharacterName.Ichika && character_name <= SaveDataConstNumber.CharacterName.Rin)
        {
            if(ending_no < StoryMapMgr.Conditions.END_1 || ending_no > StoryMapMgr.Conditions.END_5)
            {
                // For a valid character an invalid condition throws, while an invalid character
                // returns an empty string without the condition being checked.
                throw new Exception("GetEndNameの引数の内容が間違っています");
            }
            else
            {
                int end_no = ending_no - StoryMapMgr.Conditions.END_1;
                // Slots never written by SaveEndingName still hold the null that the constructor's
                // array started with.
                return CharacterEndingData[(int)character_name].EndingName[end_no];
            }
        }
        else
        {
            return string.Empty;
        }
    }

    //引数：キャラクター名
    //返り値：なし
    public void ResetEndingInfo(SaveDataConstNumber.CharacterName character_name) {
        if(character_name >= SaveDataConstNumber.CharacterName.Ichika && character_name <= SaveDataConstNumber.CharacterName.Rin)
        {
            // Clears every ending bit for this character only; the ending names are kept.
            CharacterEndingData[(int)character_name].ClearEndingInfo = 0;
            DataManager.Save<EndData>(SaveDataConstNumber.DataKeyName.end_data, this);
        }
    }

    //引数：キャラクター名,エンディングナンバー,エンディングネーム
    //返り値：なし
    public void SaveEndingName(SaveDataConstNumber.CharacterName character_name, int ending_no, string ending_name) {
        //エンディングナンバーを1減らす
        ending_no--;
        //キャラクター名が決められた値ならキャラクターのensndingnameのending_noに決められた名前を格納
        if(character_name >= SaveDataConstNumber.CharacterName.Ichika && character_name <= SaveDataConstNumber.CharacterName.Rin)
        {
            // ending_no arrives 1-based and was decremented above, so 1 writes slot 0. Values
            // outside 1..EndingNum are ignored and nothing is saved.
            if(ending_no >= 0 && ending_no < CharacterEndingData[(int)character_name].EndingNum)
            {
                CharacterEndingData[(int)character_name].EndingName[ending_no] = ending_name;
                DataManager.Save<EndData>(SaveDataConstNumber.DataKeyName.end_data, this);
            }
        }
    }
}
