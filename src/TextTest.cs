/*
 * Test typewriter for the str entries. Each entry gets a newline after every LETTER_NUM
 * characters, up to LINE_NUM lines, and is revealed one character per escape_time. A mouse release
 * on a fully shown entry moves to the next one, wrapping back to the first. After the first full
 * pass, first_loop stays false, so entries that already hold newlines are not changed again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class TextTest : MonoBehaviour
{
	//1行の文字数
	public const int LETTER_NUM = 18;
	//行数
	public const int LINE_NUM = 3;
	public string[] str = { 
		"文字は18文字かける3行"
	};
	private Text text;
	private int str_length;
	private float time_elapsed;
	private float escape_time = 1.0f / 18.0f;
	private int letter;
	private int line;
	private bool first_loop = true;
	private StringBuilder sb;
	// Use this for initialization
	void Start()
	{
		text = GetComponent<Text>();
		letter = 1;
		line = 0;
		sb = new StringBuilder( str[line] );
		str_length = sb.Length;

		//改行挿入
		for ( int i = 0; i < LINE_NUM - 1; i++ ) {
			if ( LETTER_NUM * ( i + 1 ) < str_length ) {
				// The + i shifts each insert past earlier newlines: with 18, the first goes in at
				// 18 and the second at 36 + 1 = 37.
				sb.Insert( LETTER_NUM * ( i + 1 ) + i, "\n" );
			}
		}
		// The formatted text is stored back into the array, which is why later passes must not
		// insert again.
		str[line] = sb.ToString();
		str_length = str[line].Length;
		text.text = str[line].Substring( 0, letter );
		letter++;
	}

	// Update is called once per frame
	void Update()
	{
		time_elapsed += Time.deltaTime;
		if ( escape_time <= time_elapsed ) {
			if ( letter <= str_length ) {
				text.text = str[line].Substring( 0, letter );
				letter++;
				time_elapsed = 0.0f;
			}
		}

		if ( Input.GetMouseButtonUp( 0 ) )  {
			if ( str_length < letter ) {
				line++;
				if ( str.Length <= line ) {
					// Set after wrapping past the last entry; from then on, entries are shown as
					// stored.
					first_loop = false;
					line = 0;
				}
				if ( first_loop ) {
					sb = new StringBuilder( str[line] );
					str_length = sb.Length;
					//改行挿入
					for ( int i = 0; i < LINE_NUM - 1; i++ ) {
						if ( LETTER_NUM * ( i + 1 )  < str_length ) {
							sb.Insert( LETTER_NUM * ( i + 1 ) + i, "\n" );
						}
					}
					str[line] = sb.ToString();
				}
				str_length = str[line].Length;
				letter = 1;
			}
		}
	}
}
