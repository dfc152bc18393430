/*
 * Game save data is kept as LitJson strings in PlayerPrefs. Typed properties and UseSaveData read
 * and deserialize a key on each access, and Save serializes a value back. CheckStart seeds default
 * objects once, through StartData. Small PlayerPrefs values also track a once-per-day share
 * button, a three-step share reward state and an item description dialog flag.
 */
using UnityEngine;
using LitJson;

// ************
// データ管理
// ************
public static class DataManager
{
	// I - 静的データ
	//===========================

	// データ取得
	public static StillData StillData {
		// Each getter deserializes a fresh object on every read, so edits to a returned object
		// reach PlayerPrefs only through a write such as Save; a missing key reads as an empty
		// string.
		get {
			string still_data_str = PlayerPrefs.GetString("still_data");
			return JsonMapper.ToObject<StillData>(still_data_str);
		}
	}
	public static LoadFileData LoadFileData {
		get {
			string load_file_data_str = PlayerPrefs.GetString("load_file_data");
			return JsonMapper.ToObject<LoadFileData>(load_file_data_str);
		}
	}
	public static ItemData ItemData {
		get {
			string item_data_str = PlayerPrefs.GetString("item_data");
			return JsonMapper.ToObject<ItemData>(item_data_str);
		}
	}
	public static ConfigData ConfigData {
		get {
			string config_data_str = PlayerPrefs.GetString("config_data");
			return JsonMapper.ToObject<ConfigData>(config_data_str);
		}
	}
	public static CharacterData CharacterData {
		get {
			string character_data_str = PlayerPrefs.GetString("character_data");
			return JsonMapper.ToObject<CharacterData>(character_data_str);
		}
	}
	public static SalonData SalonData {
		get {
			string salon_data_str = PlayerPrefs.GetString("salon_data");
			return JsonMapper.ToObject<SalonData>(salon_data_str);
		}
	}
	public static EndData EndingData {
		get {
			string end_data_str = PlayerPrefs.GetString("end_data");
			return JsonMapper.ToObject<EndData>(end_data_str);
		}
	}
	public static StoryData StoryData {
		get {
			// Unlike the getters above, this key comes from the DataKeyName enum instead of a
			// literal.
			string story_data_str = PlayerPrefs.GetString(SaveDataConstNumber.DataKeyName.story_data.ToString());
			return JsonMapper.ToObject<StoryData>(story_data_str);
		}
	}
	

	
	// II - セーブ処理
	//=========================

	// 初起動チェック
	public static void CheckStart(){
		// Init is set only after StartData finishes, so defaults are written once and later
		// launches keep existing progress.
		if (!PlayerPrefs.HasKey("Init")) {
			StartData ();

			PlayerPrefs.SetInt ("Init", 1);
		}
	}

	// 初期化
	public static void StartData(){
		// Overwrites config, story, item, still, character, end and salon data with new default
		// objects, resetting any saved progress.
		var write_data = JsonMapper.ToJson(new ConfigData());
		PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.config_data.ToString(), write_data);
		write_data = JsonMapper.ToJson(new StoryData());
		PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.story_data.ToString(), write_data);
		PlayerPrefs.Save();

		write_data = JsonMapper.ToJson(new ItemData());
		PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.item_data.ToString(), write_data);
		PlayerPrefs.Save();

		write_data = JsonMapper.ToJson(new StillData());
		PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.still_data.ToString(), write_data);
		PlayerPrefs.Save();

		write_data = JsonMapper.ToJson(new CharacterData());
		PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.character_data.ToString(), write_data);
		PlayerPrefs.Save();

		write_data = JsonMapper.ToJson(new EndData());
		PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.end_data.ToString(), write_data);
		PlayerPrefs.Save();

        write_data = JsonMapper.ToJson(new SalonData());
        PlayerPrefs.SetString(SaveDataConstNumber.DataKeyName.salon_data.ToString(), write_data);
        PlayerPrefs.Save();
	}

    public static void pushlog<T>(SaveDataConstNumber.DataKeyName save_data_name)
    {
        string log = PlayerPrefs.GetString(save_data_name.ToString());
        Debug.Log(log);
    }

	// 汎用データ取得
	public static T UseSaveData<T>(SaveDataConstNumber.DataKeyName save_data_name){
		// Deserializes the key named by the enum value into T, so T must match the type saved
		// under that key.
		string json = PlayerPrefs.GetString(save_data_name.ToString());
		return JsonMapper.ToObject<T>(json);
	}

	// 汎用データ保存
	public static void Save<T>(SaveDataConstNumber.DataKeyName save_data_name, T value){
		// Does not call PlayerPrefs.Save, so this write is flushed later by Unity or by another
		// method's Save call.
		string write_data = JsonMapper.ToJson(value);
		PlayerPrefs.SetString(save_data_name.ToString(), write_data);
	}

    public static bool CanUseShareButton()
    {
        // A fixed past default makes a missing timestamp count as another day; the time is written
        // and parsed in the current culture's format.
        var last_time_str = PlayerPrefs.GetString("UseShareTime", (new System.DateTime(2000, 1, 1)).ToString());
        var now = System.DateTime.Now;
        var last_time = System.DateTime.Parse(last_time_str);
        // Compares calendar dates in local time, not elapsed hours: a share at 23:59 allows
        // another at 00:01.
        if(now.Day != last_time.Day || now.Month != last_time.Month || now.Year != last_time.Year) {
            return true;
        }
        return false;
    }

    public static void UpdateUseShareButtonTime()
    {
        var now = System.DateTime.Now;
        PlayerPrefs.SetString("UseShareTime", now.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stored as an int under ShareRewardStep; ShareStart, ApplyBack and GotShareReward move it
    /// between these values.
    /// </summary>
    private enum ShareStep
    {
        WAIT,
        ShareStart,
        ApplyBack,
    }

    public static bool CanGetShareReward()
    {
        // A missing key reads as WAIT, so the reward is claimable only after ApplyBack has set the
        // step.
        if(PlayerPrefs.GetInt("ShareRewardStep", (int)ShareStep.WAIT) == (int)ShareStep.ApplyBack) {
            return true;
        }
        return false;
    }

    public static bool IsShareStart()
    {
        if(PlayerPrefs.GetInt("ShareRewardStep", (int)ShareStep.WAIT) == (int)ShareStep.ShareStart) {
            return true;
        }
        return false;        
    }

    public static void ShareStart()
    {
        PlayerPrefs.SetInt("ShareRewardStep", (int)ShareStep.ShareStart);
    }

    public static void ApplyBack()
    {
        PlayerPrefs.SetInt("ShareRewardStep", (int)ShareStep.ApplyBack);
    }

    public static void GotShareReward()
    {
        PlayerPrefs.SetInt("ShareRewardStep", (int)ShareStep.WAIT);
    }

    public static void ShowEndItemDescriptionDialog()
    {
        PlayerPrefs.SetInt("ShowEndItemDescription", 1);
    }

    public static bool IsShowItemDescriptionDialog()
    {
        if(PlayerPrefs.GetInt("ShowEndItemDescription", 0) != 0) {
            return true;
        }
        return false;
    }
}
