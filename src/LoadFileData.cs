/*
 * Its only behaviour is logging a message when an instance is constructed.
 */
using UnityEngine;

public class LoadFileData {

    public LoadFileData() {
        Debug.Log("LordFilenameのコンストラクタを呼びました");
    }
}
