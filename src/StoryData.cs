/*
 * Records story progress as bit masks, where bit n-1 stands for episode n. For each FlagName
 * entry, such as read_story_map, clear_story_map and release_story_map, there is a prologue mask,
 * one 32-bit mask per chapter for each main character, and one mask per sub character. The write
 * methods set a bit, fill a whole chapter or clear it, and save the object through DataManager
 * after each call. The read methods scan these masks for the current position as a {chapter,
 * episode} pair: clear masks decide the chapter and read masks decide the next episode.
 */
using UnityEngine;
using System;

[Serializable]
public class StoryData
{
    /// <summary>
    /// Three entries, one for each FlagName value used as an index. Each entry is a struct, so code
    /// writes through story_flag[i] to change the stored element rather than a copy.
    /// </summary>
    [SerializeField]
    public StoryFlag[] story_flag;     //物語の情報を格納

    /// <summary>
    /// 初期化
    /// </summary>
    public StoryData()
    {
        //一つ目はどこまで読んだかの記録を保持
        //二つ目はどこまでクリアしたのかの記録を保持
        //三つ目は二つ目の記録をリセットが行われたときに表示を行うために保持
        //初期化
        story_flag = new StoryFlag[3];
        // new uint[] is zero-filled, so every episode starts unread, uncleared and unreleased
        // before the next step.
        for (int i = 0; i < 3; i++)
        {
            story_flag[i].chapter_zero   = 0;
            story_flag[i].setuna         = new   uint[SaveDataConstNumber.ConstList.CHAPTER_NUM];
            story_flag[i].karuma         = new   uint[SaveDataConstNumber.ConstList.CHAPTER_NUM];
            story_flag[i].tayuta         = new   uint[SaveDataConstNumber.ConstList.CHAPTER_NUM];
            story_flag[i].sub_character = new   uint[SaveDataConstNumber.ConstList.SUB_CHARACTER];
        }


        //マップが最初は一つ解放されているので。
        story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].karuma[0] |= 0x0001;
        // Bit 0 of chapter index 0 releases episode 1 of chapter 1 for each main character; sub
        // characters and the prologue start with nothing released.
        story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].setuna[0] |= 0x0001;
        story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].tayuta[0] |= 0x0001;


        Debug.Log("StoryDataのコンストラクタが呼ばれました");
    }

    /// <summary>
    /// 物語の情報を保存するときに呼び出す
    /// </summary>
    /// <param name="character">どのキャラクターの物語か</param>
    /// <param name="chapter">何章か。序章は0</param>
    /// <param name="story">その章の何話か</param>
    public void SaveStoryInfo(SaveDataConstNumber.FlagName flag_name, SaveDataConstNumber.CharacterName character, int chapter, int story)
    {
        // Accepts chapters 0 to CHAPTER_NUM; after the shift to 0-based, the main character arrays
        // are indexed 0 to CHAPTER_NUM-1.
        if (chapter > SaveDataConstNumber.ConstList.CHAPTER_NUM || chapter < 0)
        {
            throw new System.Exception("OnStoryBitFlagの引数の内容が間違っています");
        }
        // Episode n becomes bit n-1; C# takes a uint shift count mod 32, so only episodes 1 to 32
        // map to distinct bits.
        story -= 1;     //入ってくる引数は1から始まるのでインデックスとあわせるため
        
        //序章の場合は特別にビットフラグを立てる
        if (chapter == 0)
        {
            if (character != SaveDataConstNumber.CharacterName.None)
            {
                throw new System.Exception("OnStoryBitFlagの引数の内容が間違っています");
            }
            // Episode 3 sets bit 2, which is 0x4. The method goes on after this, but with
            // character None the switch below reaches default and touches nothing else.
            story_flag[(int)flag_name].chapter_zero = story_flag[(int)flag_name].chapter_zero | (uint)0x01 << story;
           
        }

        // Chapter 2 becomes index 1; for the prologue this gives -1, which is never used because
        // None has no case.
        chapter -= 1;   //１から開始なので調整

        //キャラクター分ける
        switch (character)
        {
            case SaveDataConstNumber.CharacterName.Setsuna:
                story_flag[(int)flag_name].setuna[chapter] = story_flag[(int)flag_name].setuna[chapter] | (uint)0x01 << story;
                break;
            case SaveDataConstNumber.CharacterName.Karuma:
                // Karuma chapter 2 episode 3 ORs karuma[1] with 1 << 2 = 0x4, leaving the bits of
                // other episodes as they are.
                story_flag[(int)flag_name].karuma[chapter] = story_flag[(int)flag_name].karuma[chapter] | (uint)0x01 << story;
                break;
            case SaveDataConstNumber.CharacterName.Tayuta:
               story_flag[(int)flag_name].tayuta[chapter] = story_flag[(int)flag_name].tayuta[chapter] | (uint)0x01 << story;
                break;
            // Sub characters have a single mask each, so the chapter number plays no part in where
            // their bit goes.
            case SaveDataConstNumber.CharacterName.Touya:
            case SaveDataConstNumber.CharacterName.Kisaragi:
                 // Touya and Kisaragi map onto sub_character[0] and [1] by subtracting the number
                 // of main characters from their enum value, as they follow those in the enum.
                 story_flag[(int)flag_name].sub_character[(int)character - SaveDataConstNumber.ConstList.MAIN_CHARACTER] = story_flag[(int)flag_name].sub_character[(int)character - SaveDataConstNumber.ConstList.MAIN_CHARACTER] | (uint)0x01 << story;
                break;
            default:
                break;
        }

        //保存
        DataManager.Save<StoryData>(SaveDataConstNumber.DataKeyName.story_data, this);
    }

    /// <summary>
    /// 第n章のクリアビットを立てます。
    /// </summary>
    /// <param name="flag_name">どのビットにクリアビットを立てるのか</param>
    /// <param name="character">キャラクター名</param>
    /// <param name="chapter">章</param>
    public void ChapterClear(SaveDataConstNumber.FlagName flag_name, SaveDataConstNumber.CharacterName character, int chapter )
    {
        // Same range and prologue rule as SaveStoryInfo, but the whole mask is filled, which marks
        // every episode of the chapter at once.
        if (chapter > SaveDataConstNumber.ConstList.CHAPTER_NUM || chapter < 0)
        {
            throw new System.Exception("ChapterClearの引数の内容が間違っています");
        }

        //序章の場合は特別に処理
        if (chapter == 0)
        {
            if (character != SaveDataConstNumber.CharacterName.None)
            {
                throw new System.Exception("ChapterClearの引数の内容が間違っています");
            }
            // Clearing a chapter sets all 32 bits, and ClearChapterCount treats MAX_UINT as the
            // mark of a finished chapter.
            story_flag[(int)flag_name].chapter_zero = SaveDataConstNumber.ConstList.MAX_UINT;
        }

        chapter -= 1;   //1から開始なので調整

        //キャラクター分ける
        switch (character)
        {
            case SaveDataConstNumber.CharacterName.Setsuna:
                // MAX_UINT is the value ClearChapterCount looks for, so this is what lets
                // GetMainCharacterCurrent move on to the next chapter.
                story_flag[(int)flag_name].setuna[chapter] = SaveDataConstNumber.ConstList.MAX_UINT;
                break;
            case SaveDataConstNumber.CharacterName.Karuma:
                story_flag[(int)flag_name].karuma[chapter] = SaveDataConstNumber.ConstList.MAX_UINT;
                break;
            case SaveDataConstNumber.CharacterName.Tayuta:
               story_flag[(int)flag_name].tayuta[chapter] = SaveDataConstNumber.ConstList.MAX_UINT;
                break;
            case SaveDataConstNumber.CharacterName.Touya:
            case SaveDataConstNumber.CharacterName.Kisaragi:
               story_flag[(int)flag_name].sub_character[(int)character - SaveDataConstNumber.ConstList.MAIN_CHARACTER] = SaveDataConstNumber.ConstList.MAX_UINT;
                break;
            default:
                break;
        }

        //保存
        DataManager.Save<StoryData>(SaveDataConstNumber.DataKeyName.story_data, this);
    }

    /// <summary>
    /// チャプターをリセットします
    /// </summary>
    /// <param name="flag_name">どのビット列をリセットするか</param>
    /// <param name="character">キャラクター</param>
    /// <param name="chapter">章</param>
    public void ChapterReset(SaveDataConstNumber.FlagName flag_name, SaveDataConstNumber.CharacterName character, int chapter)
    {
        if (chapter > SaveDataConstNumber.ConstList.CHAPTER_NUM || chapter < 0)
        {
            throw new System.Exception("AllOffChaperBitFlagの引数の内容が間違っています");
        }

        //序章の場合は特別に処理
        if (chapter == 0)
        {
            if (character != SaveDataConstNumber.CharacterName.None)
            {
                throw new System.Exception("AllOffChaperBitFlagの引数の内容が間違っています");
            }
            // ZERO empties the prologue mask; with None there is no reopen step below.
            story_flag[(int)flag_name].chapter_zero = SaveDataConstNumber.ConstList.ZERO;
        }

        chapter -= 1;   //1から開始なので調整

        //キャラクター分ける
        switch (character)
        {
            case SaveDataConstNumber.CharacterName.Setsuna:
                story_flag[(int)flag_name].setuna[chapter] = SaveDataConstNumber.ConstList.ZERO;
                break;
            case SaveDataConstNumber.CharacterName.Karuma:
                story_flag[(int)flag_name].karuma[chapter] = SaveDataConstNumber.ConstList.ZERO;
                break;
            case SaveDataConstNumber.CharacterName.Tayuta:
                story_flag[(int)flag_name].tayuta[chapter] = SaveDataConstNumber.ConstList.ZERO;
                break;
            case SaveDataConstNumber.CharacterName.Touya:
            case SaveDataConstNumber.CharacterName.Kisaragi:
                story_flag[(int)flag_name].sub_character[(int)character - SaveDataConstNumber.ConstList.MAIN_CHARACTER] = SaveDataConstNumber.ConstList.ZERO;
                break;
            default:
                break;
        }

        //Resetされるのは、どれまで進んだかの記録なのでそのマップも初期状態に戻す。
        if (flag_name == SaveDataConstNumber.FlagName.release_story_map)
        {
            //キャラクター分ける
            switch (character)
            {
                // Whatever chapter was reset, bit 0 of chapter index 0 is set again, so episode 1
                // of chapter 1 stays released; sub characters get no such step.
                case SaveDataConstNumber.CharacterName.Setsuna:
                    story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].setuna[0] |= 0x0001;
                    break;
                case SaveDataConstNumber.CharacterName.Karuma:
                    story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].karuma[0] |= 0x0001;
                    break;
                case SaveDataConstNumber.CharacterName.Tayuta:
                    story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].tayuta[0] |= 0x0001;
                    break;
            }
        }

        //保存
        DataManager.Save<StoryData>(SaveDataConstNumber.DataKeyName.story_data, this);
    }

    /// <summary>
    /// 現在の序章のクリア状況を取得
    /// </summary>
    /// <param name="character_name"></param>
    /// <returns></returns>
    public int[] GetCurrentStoryChapter0(SaveDataConstNumber.CharacterName character_name)
    {
        int[] chapter_story = new int[2];
        // Scans bits 15 down to 0 of the released prologue mask for the highest set bit. Bits
        // above 15 are not looked at, and if none is set the loop still stops at 0.
        int story = 15;
        uint story_flag = 0x00000000;
        uint divider;
        //そのフラグのビット列を取得
        story_flag = this.story_flag[(int)SaveDataConstNumber.FlagName.release_story_map].chapter_zero;
        divider = (uint)0x00000001 << story;

        //クリアしているビットを探す
        for (; (story_flag & divider) == 0 && story != 0; divider >>= 1, story--)
            ;

        //そのビットからの次のビットがクリアしているか
        if (IsStoryOnBit(0, story + 1, SaveDataConstNumber.CharacterName.None, SaveDataConstNumber.FlagName.read_story_map))
        {
            // IsStoryOnBit(0, story + 1) tests bit story, the same bit just found, in the read
            // mask. For example, released bits 0 to 2 give story 2; if episode 3 is read the
            // result is {1, 4}, otherwise {1, 3}.
            story += 1;        //読んでいたら一個扱いを進める
        }

        //何章で何話か
        chapter_story[0] = 1;
        // Returns chapter 1 with a 1-based episode, unlike GetChapterZeroCurrent, which returns
        // chapter 0.
        chapter_story[1] = story + 1;

        return chapter_story;
    }

    /// <summary>
    /// 最後のクリア記録を数える(主人公は)
    /// </summary>
    /// <param name="character">キャラクター</param>
    /// <returns>第何章か、第何話か</returns>
    public int[] GetChapterZeroCurrent(SaveDataConstNumber.CharacterName character)
    {
        int[] chapter_story = new int[2];
        int story = 15;
        uint story_flag = 0x00000000;
        uint divider;
        //そのフラグのビット列を取得
        story_flag = this.story_flag[(int)SaveDataConstNumber.FlagName.clear_story_map].chapter_zero;   //どうやら、clear_story_mapなら序章もクリアビットを建てるらしい。
        // Same scan as GetCurrentStoryChapter0, but over the clear mask, with the read check made
        // on the found bit.
        divider = (uint)0x00000001 << story;

        //クリアしているビットを探す
        for (; (story_flag & divider) == 0 && story != 0; divider >>= 1, story--)
            ;

        //そのビットからの次のビットがクリアしているか
        if (IsStoryOnBit(0, story + 1, SaveDataConstNumber.CharacterName.None, SaveDataConstNumber.FlagName.read_story_map)) 
        {
            story += 1;        //読んでいたら一個扱いを進める
        }

        //何章で何話か
        chapter_story[0] = 0;         //序章は0なので
        // A highest cleared bit of 4 with episode 5 read gives {0, 6}.
        chapter_story[1] = story + 1;

        return chapter_story;
    }

    /// <summary>
    /// 現在のストーリー進行度を取得
    /// </summary>
    /// <param name="character_name">どのキャラクターか</param>
    /// <returns>第〇章、若しくは、序章で、第〇話か</returns>
    public int[]  GetCurrentStory(SaveDataConstNumber.CharacterName character_name)
    {
        int[] chapter_story = new int[2];

        // A value outside the enum gets {0, 0} back.
        switch (character_name)
        {
            case SaveDataConstNumber.CharacterName.None:
                // None stands for the prologue here, answered from the clear mask.
                chapter_story = GetChapterZeroCurrent(character_name);
                break;
            case SaveDataConstNumber.CharacterName.Setsuna:
            case SaveDataConstNumber.CharacterName.Karuma:
            case SaveDataConstNumber.CharacterName.Tayuta:
                chapter_story = GetMainCharacterCurrent(character_name);
                break;
            case SaveDataConstNumber.CharacterName.Touya:
            case SaveDataConstNumber.CharacterName.Kisaragi:
                chapter_story = GetSubCharacterCurrent(character_name);
                break;
            default:
                break;
        }
        return chapter_story;
    }

    /// <summary>
    /// 主人公たちのいずれかのキャラクターの直近のクリア記録を取得する
    /// </summary>
    /// <param name="character">キャラクター</param>
    /// <returns>第何章か、第何話か</returns>
    public int[] GetMainCharacterCurrent(SaveDataConstNumber.CharacterName character)
    {
        int[] chapter_story = new int[2];
        int chapter         = 0;
        int story           = 0;

        //章を数えます
        switch (character)
        {
            case SaveDataConstNumber.CharacterName.Setsuna:
                // chapter is the 0-based index of the first chapter that is not fully cleared.
                chapter = ClearChapterCount(story_flag[(int)SaveDataConstNumber.FlagName.clear_story_map].setuna);
                break;
            case SaveDataConstNumber.CharacterName.Karuma:
                chapter = ClearChapterCount(story_flag[(int)SaveDataConstNumber.FlagName.clear_story_map].karuma);
                break;
            case SaveDataConstNumber.CharacterName.Tayuta:
                chapter = ClearChapterCount(story_flag[(int)SaveDataConstNumber.FlagName.clear_story_map].tayuta);
                break;
        }


        //話数を数えます
        switch (character)
        {
            case SaveDataConstNumber.CharacterName.Setsuna:
                // chapter + 1 converts back to the 1-based chapter that ClearStoryCount and
                // IsStoryOnBit expect.
                story = ClearStoryCount(SaveDataConstNumber.CharacterName.Setsuna, chapter + 1, SaveDataConstNumber.FlagName.read_story_map);
                break;
            case SaveDataConstNumber.CharacterName.Karuma:
                story = ClearStoryCount(SaveDataConstNumber.CharacterName.Karuma, chapter + 1, SaveDataConstNumber.FlagName.read_story_map);
                break;
            case SaveDataConstNumber.CharacterName.Tayuta:
                story = ClearStoryCount(SaveDataConstNumber.CharacterName.Tayuta, chapter + 1, SaveDataConstNumber.FlagName.read_story_map);
                break;
        }


        //数えます
        chapter_story[0] = chapter + 1;
        // If setuna clear[0] is full, clear[1] is not, and read[1] has bits 0 and 1 set, chapter
        // is 1 and story is 2, so the result is {2, 3}, the next unread episode of chapter 2.
        chapter_story[1] = story + 1;

        return chapter_story;
    }

    /// <summary>
    /// ビット列から、最後のクリアを行っている章を数えます
    /// </summary>
    /// <param name="chapter_list">どのビット列を調べるか</param>
    /// <returns>何章か</returns>
    private int ClearChapterCount(uint[] chapter_list)
    {
        // Counts leading chapters whose mask is all ones, so masks {MAX, MAX, 0x3} give 2; the
        // scan ends at index 31 at the latest.
        int chapter = 0;

        //ビットを調べています
        for (; chapter_list[chapter] == SaveDataConstNumber.ConstList.MAX_UINT && chapter != 31; chapter++)
            ;
        return chapter;
    }

    /// <summary>
    /// ビット列から、最後のクリアを行っている話数を数えます。
    /// </summary>
    /// <param name="chapter">何章か</param>
    /// <returns>第何話か</returns>
    private int ClearStoryCount(SaveDataConstNumber.CharacterName name, int chapter, SaveDataConstNumber.FlagName flag_name)
    {
        // Stops at episode 32, the last bit, so a fully set chapter does not wrap the shift.
        int story = 0;
        //話数を調べてます
        for (; story != 31 && IsStoryOnBit(chapter, story + 1, name, flag_name); story++)
            ;

        // Counts set bits from episode 1 up to the first gap: 0x7 gives 3, and 0x5 gives 1 because
        // bit 1 is clear.
        return story;
    }

    /// <summary>
    /// サブキャラクターのクリア記録を調べます。
    /// </summary>
    /// <param name="character">キャラクター</param>
    /// <returns>第何章か、第何話か</returns>
    public int[] GetSubCharacterCurrent(SaveDataConstNumber.CharacterName character)
    {
        int[] chapter_story = new int[2];
        // Stays 15 for a character other than Touya or Kisaragi, which gives {1, 16}.
        int story = 15;
        
        //ビットを数えています
        switch (character)
        {
            case SaveDataConstNumber.CharacterName.Touya:
                // The chapter argument 1 is ignored for sub characters, whose single mask
                // IsStoryOnBit reads directly.
                story = ClearStoryCount(SaveDataConstNumber.CharacterName.Touya, 1, SaveDataConstNumber.FlagName.read_story_map);
                break;
            case SaveDataConstNumber.CharacterName.Kisaragi:
                story = ClearStoryCount(SaveDataConstNumber.CharacterName.Kisaragi, 1, SaveDataConstNumber.FlagName.read_story_map);
                break;
        }

        chapter_story[0] = 1;
        // Always chapter 1, with the episode after the consecutive read ones.
        chapter_story[1] = story + 1;

        return chapter_story;
    }

    /// <summary>
    /// 物語が見終わっているかどうか
    /// </summary>
    /// <param name="character_name">どのキャラクター</param>
    /// <param name="chapter">何章か。序章は０</param>
    /// <param name="story">その章の何話か</param>
    /// <returns>読み終わっているときは ture</returns>
    public bool IsStoryOnBit(int chapter, int story
            , SaveDataConstNumber.CharacterName character_name, SaveDataConstNumber.FlagName flag_name)
    {
        uint story_flag = 0x00000000;
        // Episode n tests bit n-1, so episode 3 gives divider 0x4.
        uint divider    = (uint)0x0001 << (story -1);
        
        // For the prologue the mask comes from chapter_zero, and only the default case below keeps
        // it, so chapter 0 must go with None. With a main character the index would be -1 and the
        // array access throws.
        if (chapter == 0)
        {
            story_flag = this.story_flag[(int)flag_name].chapter_zero;
        }

        chapter -= 1;       //１から開始は、扱いにくいので

        switch (character_name)
        {
            case SaveDataConstNumber.CharacterName.Setsuna:
                story_flag = this.story_flag[(int)flag_name].setuna[chapter];
                break;
            case SaveDataConstNumber.CharacterName.Karuma:
                story_flag = this.story_flag[(int)flag_name].karuma[chapter];
                break;
            case SaveDataConstNumber.CharacterName.Tayuta:
                story_flag = this.story_flag[(int)flag_name].tayuta[chapter];
                break;
            case SaveDataConstNumber.CharacterName.Touya:
                story_flag = this.story_flag[(int)flag_name].sub_character[(int)character_name - SaveDataConstNumber.ConstList.MAIN_CHARACTER];
                break;
            case SaveDataConstNumber.CharacterName.Kisaragi:
                story_flag = this.story_flag[(int)flag_name].sub_character[(int)character_name - SaveDataConstNumber.ConstList.MAIN_CHARACTER];
                break;
            // For None this keeps the prologue mask when chapter was 0; otherwise the mask is
            // still 0 and the result is false.
            default:
                break;
        }
        
        return !((story_flag & divider) == 0x00);
    }

    [SerializeField]
    public struct StoryFlag
    {
        /// <summary>
        /// A set bit n-1 means prologue episode n carries this flag.
        /// </summary>
        public uint chapter_zero;   //序章
        /// <summary>
        /// One mask per chapter, at index chapter - 1, with each bit an episode of that chapter.
        /// </summary>
        public uint[] setuna;       //章ごとに一話のビットを持つ
        public uint[] karuma;
        public uint[] tayuta;
        /// <summary>
        /// One mask per sub character, at index enum value - MAIN_CHARACTER, with no chapters.
        /// </summary>
        public uint[] sub_character;    //サブキャラの物語の情報
    }
}
