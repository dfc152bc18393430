/*
 * Shows dialogue text one character at a time. Change replaces the player-name placeholder, wraps
 * the text into lines with SplitByteString under line-breaking rules, and restarts the reveal.
 * Update adds a character every escape_time. The first tap completes the text and the next sets
 * is_go_next, which callers poll along with the read-once IsTapped. Skip mode shows each text in
 * full at once. The flash indicator is enabled only while the full text waits for the next step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System.Linq;

public class TextScroll : MonoBehaviour
{
    //1行の文字数
    public int LETTER_NUM = 18;
    //行数
    public int LINE_NUM = 3;
    private string str = string.Empty;
    /// <summary>
    /// With letter at 0, this large start value keeps IsShowFullText false before the first Change.
    /// </summary>
    private int str_length = 999;
    private float time_elapsed;
    /// <summary>
    /// The default reveals about 18 characters per second.
    /// </summary>
    public float escape_time = 1.0f / 18.0f;
    public GameObject obj_collider;
    public Flash flash;
    public Color nomal_color = new Color(1f, 1f, 1f, 1f);
    public Color sub_color = new Color(100f / 255f, 200f / 255f, 255f / 255f, 1f);
    private Text text;

    private int letter;
    private StringBuilder sb;

    TapDetection tap;
    private bool is_started;
    private bool is_go_next;
    private bool tapped;
    private bool is_skip;
    
    private ConfigData config_data;

    void Start()
    {
        text = GetComponent<Text>();
        tap = obj_collider.GetComponent<TapDetection>();
        is_started = false;
        // True until the first Change, so Update reveals nothing and keeps the flash off.
        is_go_next = true;
        is_skip = false;

        config_data = DataManager.ConfigData;

        if (flash != null) flash.non_flash = true;
    }

    void Update()
    {
        // Taps are handled before the reveal: at letter 7 of 20, a tap sets letter to 20; the next
        // tick shows all 20 characters, and a further tap advances.
        if (tap.IsTapped())
        {
            Tapped();
            tapped = true;
        }

        if (is_started && !is_go_next)
        {
            // The rest of the block still runs this frame, but is_go_next now keeps it from
            // running again.
            if (is_skip)
            {
                letter = str_length;
                is_go_next = true;
                text.text = str;
            }
            time_elapsed += Time.deltaTime;

            if (escape_time <= time_elapsed)
            {
                // letter runs from 1 up to str_length; once it passes the end, the text is
                // complete and the flash is enabled.
                if (letter <= str_length)
                {
                    text.text = str.Substring(0, letter);
                    letter++;
                    time_elapsed = 0.0f;
                }
                else
                {
                    if (flash != null)
                    {
                        flash.non_flash = false;
                    }
                }
            }
        }
        // Keeps the indicator off before any text and after the reader moves on.
        if ((!is_started) || is_go_next)
        {
            if (flash != null) flash.non_flash = true;
        }

    }
    /// <summary>
    /// The first tap finishes the reveal; a tap on already-complete text marks it ready for the
    /// next step.
    /// </summary>
    private void Tapped()
    {
        if (IsShowFullText() == false)
        {
            letter = str_length;
        }
        else
        {
            is_go_next = true;
        }
    }
    /// <summary>
    /// Read-once: it reports a tap since the previous call and then clears.
    /// </summary>
    public bool IsTapped()
    {
        bool result = tapped;
        tapped = false;
        return result;
    }

    public string Change(string text_str)
    {
        is_go_next = false;

        str = text_str;
        // The five-asterisk placeholder is replaced by the player name before wrapping, so the
        // name's length counts toward line width.
        str = str.Replace("＊＊＊＊＊", config_data.GetPlayerName());
        // The byte budget per line is twice LETTER_NUM, i.e. 36 with the default 18.
        string[] result = SplitByteString(str, LETTER_NUM * 2);
        string temp = string.Empty;

        for (int i = 0; i < result.Length; i++)
        {
            temp += result[i];
            if (i < result.Length - 1)
            {
                // Lines are joined with "\n", with no newline after the last one.
                temp += "\n";
            }
        }
        str = temp;

        str_length = str.Length;
        if (is_skip)
        {
            letter = str_length;
            is_go_next = true;
        }
        else
        {
            // Starting at 1 shows the first character right away, then letter becomes 2 for
            // Update.
            letter = 1;
        }
        // Empty text is guarded because Substring(0, 1) on "" would throw.
        if (0 < str_length)
        {
            text.text = str.Substring(0, letter);
            letter++;
        }

        if (flash != null) flash.non_flash = true;

        if (is_started == false) is_started = true;

        return str;
    }

    /// <summary>
    /// Builds lines by adding characters to temp until their byte count reaches split_length. On an
    /// exact fit, an opening bracket is moved to the next line, and a following character that may
    /// not start a line is pulled onto this one. On overflow, a character that may not start a line
    /// stays on the current line; any other character starts the next one. A null string or a
    /// budget below 1 gives an empty array.
    /// </summary>
    public static string[] SplitByteString(string str, int split_length)
    {
        List<string> list = new List<string>();
        string temp = string.Empty;

        //禁則処理
        if (str == null || split_length < 1)
        {
            return list.ToArray();
        }

        for (int i = 0; i < str.Length; i++)
        {
            string next = str[i].ToString();
            // Example with budget 36: temp worth 34 plus a 2-byte character makes 36, the
            // exact-fit case; if the next character is '。' it joins too, so that line goes past
            // the budget.
            int total_byte = StringCut.GetByteCount(temp) + StringCut.GetByteCount(next);

            if (total_byte == split_length)
            {
                if (IsTabooEnd(str[i]))
                {
                    Debug.Log("TabooEnd: " + temp);
                    list.Add(temp);
                    temp = next;
                }
                else if (i + 1 < str.Length && IsTabooFirst(str[i + 1]))
                {
                    Debug.Log("TabooFirst_1: " + temp + next + str[i + 1]);
                    list.Add(temp + next + str[i + 1]);
                    temp = string.Empty;
                    // Skips the character just pulled onto the line so it is not added again.
                    i++;
                }
                else
                {
                    list.Add(temp + next);
                    Debug.Log("Nomal_1: " + temp + next);
                    temp = string.Empty;
                }
            }
            else if (total_byte > split_length)
            {
                // On overflow a no-line-start character is kept here, so the line exceeds the
                // budget rather than putting it first on the next line.
                if (IsTabooFirst(str[i]))
                {
                    list.Add(temp + next);
                    Debug.Log("TabooFirst_2: " + temp + next);
                    temp = string.Empty;
                }
                else
                {
                    list.Add(temp);
                    Debug.Log("Nomal_2: " + temp);
                    temp = next;
                }
            }
            else
            {
                temp += next;
            }
        }

        if (!string.IsNullOrEmpty(temp))
        {
            // Whatever is left after the loop becomes the last line.
            list.Add(temp);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Characters that may not begin a line: closing brackets, punctuation, small kana and
    /// prolonged-sound marks.
    /// </summary>
    private static bool IsTabooFirst(char letter)
    {
        char[] taboo =
        {
            ',', ')', ']', '、', '〉', '》', '」', '』', '】', '〗', '’', '”', '»', '）',
            'ゝ', 'ゞ', 'ー', '々', '〻', '‐', '゠', '–', '~', '〜', '～', '！', '？',
            '?', '!', '‼', '⁇', '⁈', '⁉', '♪',
            'ぁ', 'ぃ', 'ぅ', 'ぇ', 'ぉ', 'っ', 'ゃ', 'ゅ', 'ょ', 'ゎ', 'ゕ', 'ゖ',
            'ァ', 'ィ', 'ゥ', 'ェ', 'ォ', 'ッ', 'ャ', 'ュ', 'ョ', 'ヮ', 'ヵ', 'ヶ',
            'ㇰ', 'ㇱ', 'ㇲ', 'ㇳ', 'ㇴ', 'ㇵ', 'ㇶ', 'ㇷ', 'ㇸ', 'ㇹ', 'ㇺ', 'ㇻ', 'ㇼ', 'ㇽ', 'ㇾ', 'ㇿ',
            '・', ':', ';', '/', '。', '.'
        };
        return taboo.Any(c => c == letter);
    }
    /// <summary>
    /// Characters that may not end a line: opening brackets and quotes.
    /// </summary>
    private static bool IsTabooEnd(char letter)
    {
        char[] taboo =
        {
            '(', '[', '〈', '《', '「', '『', '【', '〖', '‘', '“', '｟', '«', '（'
        };
        return taboo.Any(c => c == letter);
    }
    public void Clear()
    {
        text.text = string.Empty;
        is_started = false;
    }

    public void SetColor(bool is_nomal_color)
    {
        // The current alpha is kept, so a fade in progress survives the colour switch.
        float alpha = text.color.a;
        if (is_nomal_color == false) text.color = new Color(sub_color.r, sub_color.g, sub_color.b, alpha);
        else text.color = new Color(nomal_color.r, nomal_color.g, nomal_color.b, alpha);
    }

    public bool IsShowFullText()
    {
        // True once letter has passed str_length, meaning the whole string is shown.
        if (str_length < letter)  return true;
        return false;
    }
    public bool IsGoNext()
    {
        return is_go_next;
    }

    public void SetSkip(bool skip)
    {
        is_skip = skip;
    }

    public void Hide(bool is_hide)
    {
        if(is_hide == false)
        {
            // Shows or hides the text box by setting the alpha of the parent's Image, which must
            // exist.
            transform.parent.gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            transform.parent.gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
    }
}
