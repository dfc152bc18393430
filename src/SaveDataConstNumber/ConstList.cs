/*
 * Compile-time limits and defaults used by the save classes, nested in the partial
 * SaveDataConstNumber class. MAX_CHARACTER sizes the per-character arrays in CharacterData,
 * EndData and StillData. MAX_HEART_NUM and HEAR_GET_TIME (minutes) drive the heart schedule in
 * SalonData. MAX_ENDING_RANGE sizes each character's ending-name array and bit scan, while
 * MAIN_END_RANGE and SUB_END_RANGE are the totals used for percentages.
 */
using System;
using UnityEngine;

public static partial class SaveDataConstNumber{
    /// <summary>
    /// Shared limits and defaults of the save classes.
    /// </summary>
    public class ConstList {
        //メインキャラクターの人数
        public const int MAIN_CHARACTER = 3;
        //サブキャラクターの人数
        public const int SUB_CHARACTER = 2;
        //使われるキャラクターの最大数
        public const int MAX_CHARACTER = 5;
        //最大チャプター数
        public const int CHAPTER_NUM = 32;
        //最大ストーリー数
        public const int STORY_NUM = 16;
        //ストーリー分岐最大数
        public const int STORY_STATUS_NUM = 3;
        //最大数
        public const UInt32 MAX_UINT = 0xffffffff;
        //ゼロの意味(ゼロは拡張できる)
        public const UInt32 ZERO = 0x0;
        //キャラクターの最大値
        public const int CHARACTER_NUM = 5;
        //デフォルトのスチルの数
        public const int DEFAULT_STILL_NUM = 0;
        //全てのスチルの数
        public const int ALL_STILL_NUM = 6;

        //アプリケーションに保存できるハートの最大数（この値が大きくなると表示用のハートデータをもう一つ宣言する必要在り）
        public const int MAX_HEART_NUM = 3;
        //ハート数一時分増やすのにかかる時間
        public const int HEAR_GET_TIME = 60;

        //アイテムの初期値(全てのアイテムで使う)
        public const int DEFAULT_CAPSULE = 0;
        /// <summary>
        /// All three item kinds start at zero; ItemData applies these in its constructor and again
        /// in ResetItem.
        /// </summary>
        public const int DEFAULT_CANDY = 0;
        public const int DEFAULT_HEART = 0;
        //アイテムの最大数
        public const int MAX_NUM_ITEM = 999;
        //アイテムの種類数
        public const int TYPE_NUM_ITEM = 3;

        //メインキャラクターのエンディングの数
        public const int MAIN_END_RANGE = 5;
        //サブキャラクターのエンディングの数
        public const int SUB_END_RANGE = 3;
        //最大のエンディング数（エンディングはメインキャラクターのが一番多い為メインの数を指定しておく）
        public const int MAX_ENDING_RANGE = 16;

        //初めてゲームを起動するかチェック用（初期値）
        public const bool DEFAULT_IS_FIRST = true;
        //プレイヤーの名前　初期値
        public const string DEFAULT_PLAYER_NAME = "イチカ";

        //BGMとSEの音量　初期値
        public const int DEFAULT_BGM_VOLUME = 50;
        /// <summary>
        /// ConfigData's constructor copies this value and the BGM default; its volume setters store
        /// later values as given.
        /// </summary>
        public const int DEFAULT_SE_VOLUME = 50;
        //プレイヤーの名前を表示するかどうか(初期値)
        public const bool DEFAULT_SHOW_PLAYER = true;

        //設定画面音量の最大値
        public const int MAX_VOLUME = 100;
        //プレイヤー名のバイト数の最大値
        public const int MAX_NAME_BYTE = 10;

        //使われるキャラクターの最大数
        public const int DEFAULT_CHARACTER_NUM = 5;

        //好感度の初期値
        public const int DEFAULT_GAUGE_NUM = 50;
        //好感度の最大値
        public const int MAX_GAUGE_NUM = 100;
        //好感度の最小値
        public const int MIN_GAUGE_NUM = 0;
    };
}
