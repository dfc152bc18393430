/// <summary>
/// Save keys, names and the scenario row constants that ConstList's callers read.
/// </summary>
public static partial class SaveDataConstNumber {
    //キャラクター（最初の六つが本来の名前。ToString はファイルパスに使われる）
    public enum CharacterName {
        Setsuna = 0, Karuma = 1, Tayuta = 2, Touya = 3, Kisaragi = 4, None = 5,
        /// <summary>
        /// Ichika, Rin and Hayate reuse the values of Setsuna, Kisaragi and Touya, so each of those
        /// numbers has two names; None (5) has one.
        /// </summary>
        Ichika = Setsuna, Rin = Kisaragi, Hayate = Touya
    }

    //StoryData の三つのビット列
    public enum FlagName { release_story_map = 0, read_story_map = 1, clear_story_map = 1, finish_story = 2 }

    /// <summary>
    /// Values run capsule 0, candy 1, heart 2; the scene builders put these names into picture
    /// paths, so renaming a member changes the files looked up.
    /// </summary>
    public enum Itemname { capsule, candy, heart }

    /// <summary>
    /// One save key per kind of data, from config_data (0) to salon_data (6).
    /// </summary>
    public enum DataKeyName { config_data, story_data, item_data, still_data, character_data, end_data, salon_data }

    //シナリオの一行は "tag,arg1,arg2,text"
    public const int INDEX_2 = 2;
    /// <summary>
    /// Counting fields from zero, INDEX_2 is arg2 and INDEX_3 the text.
    /// </summary>
    public const int INDEX_3 = 3;

    /// <summary>
    /// The ten display kinds run 0 to 9 with no gaps.
    /// </summary>
    public const int DISPTYPE_TEXT = 0;
    public const int DISPTYPE_BG = 1;
    public const int DISPTYPE_GAUGE = 2;
    public const int DISPTYPE_STILL = 3;
    public const int DISPTYPE_HERO = 4;
    public const int DISPTYPE_HEORINE = 5;
    public const int DISPTYPE_BGM = 6;
    public const int DISPTYPE_SE = 7;
    public const int DISPTYPE_FILE = 8;
    public const int DISPTYPE_CHOICE = 9;

    public const int TEXT_TYPE_NAMED = 0;
    public const int TEXT_TYPE_NAMED_NO_HERO = 1;
    public const int TEXT_TYPE_TERM = 2;

    public const int NAMEBOX_PLAYER = 0;
    public const int NAMEBOX_HEROINE = 1;

    public const int BG_SCENE_CHANGEIMAGE = 0;
    public const int BG_SCENE_BLACKOUT = 1;
    public const int BG_SCENE_BLACKOUT_WAIT = 2;
    public const int BG_SCENE_BLACKOUT_END = 3;

    public const int GAUGE_MINOS = 0;
    public const int GAUGE_PLUS = 1;

    public const int STILL_OPEN = 0;
    public const int STILL_CLOSE = 1;

    /// <summary>
    /// SIZE_* take 0 to 2, APPEAR 3 and HIDE 10, so all five differ.
    /// </summary>
    public const int SIZE_LARGE = 0;
    public const int SIZE_NORMAL = 1;
    public const int SIZE_SMALL = 2;
    public const int APPEAR = 3;
    public const int HIDE = 10;

    public const int HEROINE_BODY = 0;
    public const int HEROINE_EYE = 1;
    public const int HEROINE_MOUTH = 2;
    public const int HEROINE_BROW = 3;
    public const int HEROINE_EFFECT_A = 4;
    public const int HEROINE_EFFECT_B = 5;

    public const int BGM_PLAY = 0;
    public const int BGM_STOP = 1;
}
