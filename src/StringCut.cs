/*
 * Cuts strings to a byte budget. Characters up to '~', the yen sign, the overline and the
 * halfwidth katakana block count as one byte, and every other character counts as two.
 */
using UnityEngine;

/// <summary>
/// ItemDescription内で使われているスクリプト
/// </summary>
[RequireComponent(typeof(StringCut))]
public class StringCut : MonoBehaviour {

	#region 初期化処理、更新処理
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	#endregion

	#region Cutメソッド 指定したbyte数に収まらない文字は削除する
	/// <summary>
	/// Adds characters while they fit. For "abあ" with a budget of 3, "ab" counts 2, and adding "あ"
	/// gives 4, so "ab" is returned. For "aあ" the count reaches exactly 3, so "aあ" is returned.
	/// </summary>
	public static string Cut(string str, int byte_length) {
		string ret = string.Empty;
		// A null string or a budget below 1 gives an empty string.
		if (str == null || byte_length < 1) {
			return string.Empty;
		}
		for (int i = 0; i < str.Length; ++i) {
			string chara = str[i].ToString();
			int length = GetByteCount(ret + chara);
			if (length == byte_length) {
				return ret + chara;
			}
			if (length > byte_length) {
				return ret;
			}
			ret += chara;
		}

		return ret;
	}
	#endregion

	#region GetByteCountメソッド 戻り値：指定した文字列が何byteあるかを返す
	//文字数からbyte数に変換する
	public static int GetByteCount(string str) {
		int byte_length = 0;
		int size = str.Length;
		// Counts per UTF-16 unit, so a surrogate pair counts as 4 and control characters count as
		// 1.
		for (int i = 0; i < size; ++i) {
			//1byte文字
			if (str[i] <= '~' || str[i] == '¥'/*バックスラッシュ*/ || str[i] == '‾'
				|| (0xff61 <= str[i] && str[i] <= 0xff9f)) {
				++byte_length;
			}
			//2byte文字
			else {
				byte_length += 2;
			}
		}
		return byte_length;
	}
	#endregion
}
