/*
 * Holds a single private Log(int) helper with an empty body.
 */
using UnityEngine;

public static class DebugRapper {
	private static void Log(int var_num){ //引数に変数を渡すだけで、何も起こらない実装
	}
}
