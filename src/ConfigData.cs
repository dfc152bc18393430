/*
 * Keeps the player name, BGM and SE volumes and the show-player flag in one Config struct, which
 * the constructor seeds with ConstList defaults. The getters read the struct. Each Change method
 * writes one field and then saves the whole object under the config_data key.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigData {

    public struct Config
    {
        public string player_name;
        public int bgm_volume;
        public int se_volume;
        public bool show_player;
    }

    /// <summary>
    /// Config is a struct stored by value in this field, so the Change methods write its members in
    /// place through config.
    /// </summary>
    public Config config;

    //ゲーム立ち上げからシーン遷移せずゲームを落とすと設定データがロードされない
    //ゲームを立ち上げた段階で呼ぶ必要があり
    public ConfigData() {
        //初期化
        config.player_name = SaveDataConstNumber.ConstList.DEFAULT_PLAYER_NAME;
        config.se_volume = SaveDataConstNumber.ConstList.DEFAULT_SE_VOLUME;
        config.bgm_volume = SaveDataConstNumber.ConstList.DEFAULT_BGM_VOLUME;
        //プレイヤーを表示する
        config.show_player = SaveDataConstNumber.ConstList.DEFAULT_SHOW_PLAYER;

        Debug.Log("ConfigDataのコンストラクタが呼ばれました");
    }

    public string GetPlayerName() {
        return (config.player_name);
    }

    public int GetSeVolume() {
        return (config.se_volume);
    }

    public int GetBgmVolume()
    {
        return (config.bgm_volume);
    }

    public bool IsShowPlayer() {
        return config.show_player;
    }

    //引数：名前
    //返り値：変更成功true,10バイトを超える場合の返り値：false
    public bool ChangeName(string name) {
        // The name is rejected before the field is touched when StringCut.GetByteCount exceeds
        // MAX_NAME_BYTE (10), so an over-long name leaves both the stored name and the save
        // unchanged.
        if (StringCut.GetByteCount(name) > SaveDataConstNumber.ConstList.MAX_NAME_BYTE) return false;
        config.player_name = name;
        DataManager.Save<ConfigData>(SaveDataConstNumber.DataKeyName.config_data, this);
        return true;
    }

    //引数：SE音量、返り値：なし
    public void ChangeSeVolume(int volume) {
        // The volume is stored and saved as given, with no comparison against MAX_VOLUME.
        config.se_volume = volume;
        DataManager.Save<ConfigData>(SaveDataConstNumber.DataKeyName.config_data, this);
    }
    //引数：BGM音量、返り値：なし
    public void ChangeBgmVolume(int volume) {
        config.bgm_volume = volume;
        DataManager.Save<ConfigData>(SaveDataConstNumber.DataKeyName.config_data, this);
    }
    //引数：プレイヤー表示の有無、返り値：なし
    public void ChangeShowPlayer(bool IsShow) {
        config.show_player = IsShow;
        DataManager.Save<ConfigData>(SaveDataConstNumber.DataKeyName.config_data, this);
    }
}
