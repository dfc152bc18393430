/*
 * A single persistent AudioController owns the two AudioSource components on its object. Index 0
 * loops background music and index 1 plays one-shot effects. Each frame, Update reads the active
 * scene name and re-applies the configured volumes. When the scene changes, Update stops base_BGM
 * or restarts it according to stop_scene. Update also drives the fade ramps that FadeIn and
 * FadeOut start, and it performs the stop that StopBGM(true) requests once the fade has ended.
 * SE_LIST values index se_clip, which LoadSound fills, so LoadSound must run before
 * PlaySE(SE_LIST).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AudioController : MonoBehaviour {
	public static string bgm_path = "BGM/";
	public static string se_path = "SE/";
	/// <summary>
	/// Values from tap_01 upward are 0-based indexes into se_clip, so this order must match the
	/// line order of the se_list text resource. none (-1) makes PlaySE do nothing.
	/// </summary>
	public enum SE_LIST {
		none = -1,
		tap_01,
		tap_02,
		salon_tap,
		cancel,
		heart_get,
		choice_in,
		nyu3,
		tirin1,
		heart1,
		door_wood_knock1,
		door_wood_knock2,
		classroom_door_open1,
		door_open1,
		mobile_phone_vibration1,
		don_1,
		school_chime1,
		teardrop1
	};

	private static AudioController my_instance;

	private string scene;
	private string old_scene;
	private float time_elapsed;
	private float plus_volume;
	/// <summary>
	/// Length of every fade ramp in seconds; FadeIn and FadeOut divide by it, so it must be
	/// positive.
	/// </summary>
	public float fade_second = 0.5f;
	private bool is_fade_in;
	private bool is_fade_out;

	public string[] stop_scene = { "Ending", "PlayAgain", "Movie", "NameInput", "NovelPart", "SelectCharacter", "Title_B" };
	public AudioClip base_BGM;

	/// <summary>
	/// Filled from GetComponents in component order and indexed by BGM and SE, so this object needs
	/// at least two AudioSource components.
	/// </summary>
	private AudioSource[] audio_sourse;
	private const int BGM = 0;
	private const int SE = 1;
	public static AudioClip[] se_clip;
	/// <summary>
	/// Set only by a fading StopBGM; Update stops the source once IsGoNext reports no fade running.
	/// </summary>
	private bool bgm_stop;

	/// <summary>
	/// Line N of se_list becomes se_clip[N]. A name with no matching clip leaves that slot null.
	/// The se_list text resource must exist.
	/// </summary>
	public static void LoadSound() {
		TextAsset my_textasset = Resources.Load("se_list") as TextAsset;
		System.IO.StringReader textreader = new System.IO.StringReader(my_textasset.text);

		List<string> list = new List<string>();
		// Blank lines are kept too, so every line still takes its index.
		while (textreader.Peek() > -1) {
			list.Add(textreader.ReadLine());
		}

		se_clip = new AudioClip[list.Count];

		for (int i = 0; i < se_clip.Length; ++i) {
			AudioClip audio;
			audio = Resources.Load(se_path + list[i]) as AudioClip;
			if (audio != null) {
				se_clip[i] = audio;
			}
		}
	}
    /// <summary>
    /// Finds the first AudioController in the loaded scenes and caches it; logs a message and
    /// returns null when there is none.
    /// </summary>
    public static AudioController instance {
        get {
            if (my_instance == null) {
                my_instance = (AudioController)FindObjectOfType(typeof(AudioController));
                if (my_instance == null) {
                    Debug.Log("オブジェクトがありません");
                    return null;
                }
            }
            return my_instance;
        }
    }
	void Awake() {
        // A second controller, for example one placed in a scene loaded later, destroys itself, so
        // the first one kept by DontDestroyOnLoad stays the only one.
        if( this != instance ){
            GameObject go = this.gameObject;
            Destroy(this);
            Destroy(go);
            go = null;
            return;
        }
        
        audio_sourse = GetComponents<AudioSource>();

		audio_sourse[BGM].loop = true;

		// "None" makes the first Update treat the current scene as newly entered.
		old_scene = "None";
		bgm_stop = false;
		is_fade_in = false;
		is_fade_out = false;
		
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

		if (scene != "NovelPart") { //Novelシーンは別の方法で設定する
			UpdateVolume();
		}

		// Parsed as (not Tutorial_Salon and leaving a stop scene) or leaving Tutorial_Salon or
		// Salon. For example, going from Title_B to Salon restarts base_BGM. Entering Item never
		// touches the music.
		if (old_scene != scene) {
			bool stop_scene_check = stop_scene.Any(s => s == scene);
			bool stop_scene_prev_check = stop_scene.Any(s => s == old_scene);

			if (stop_scene_check) {
				if (this.IsPlayingBGM()) {
					this.StopBGM();
				}
			}
			else if (scene != "Item") {
				if (scene != "Tutorial_Salon" && stop_scene_prev_check || (old_scene == "Tutorial_Salon" || old_scene == "Salon")) {
					if (this.IsPlayingBGM()) {
						this.StopBGM();
					}
					this.PlayBGM(base_BGM);
				}
			}
		}

		// time_elapsed grows on every frame; FadeIn and FadeOut reset it to start a ramp.
		float deltatime = Time.deltaTime;
		this.time_elapsed += deltatime;
		// With volume 0.8 and fade_second 0.5, the rate is 1.6 per second, so about 0.5 s of
		// frames bring it to 0. After that the volume is pinned exactly to 0 and both flags are
		// cleared.
		if (this.is_fade_out) {
			if (this.time_elapsed <= this.fade_second) {
				audio_sourse[BGM].volume -= plus_volume * deltatime;
			}
			else {
				this.time_elapsed = 0.0f;
				is_fade_in = false;
				is_fade_out = false;

				audio_sourse[BGM].volume = 0.0f;
			}
		}
		else if (this.is_fade_in) {
			if (this.time_elapsed <= this.fade_second) {
				audio_sourse[BGM].volume += plus_volume * deltatime;
			}
			else {
				this.time_elapsed = 0.0f;
				is_fade_out = false;
				is_fade_in = false;

				audio_sourse[BGM].volume = DataManager.ConfigData.GetBgmVolume() / 100.0f;
			}
		}
		// The stop is deferred until no fade is running, so the fade-out stays audible.
		if (bgm_stop && this.IsGoNext()) {
			audio_sourse[BGM].Stop();
			bgm_stop = false;
		}

		this.old_scene = scene;
	}
	/// <summary>
	/// With fade the clip starts at volume 0 and rises to the configured level. A fading StopBGM
	/// still running is cancelled, so it does not stop the new clip.
	/// </summary>
	public void PlayBGM(AudioClip audio, bool fade = false) {
		bgm_stop = false;
		this.is_fade_out = false;
		audio_sourse[BGM].clip = audio;
		audio_sourse[BGM].Play();
		if (!fade) {
			// The configured value is divided by 100, so 80 becomes a source volume of 0.8.
			audio_sourse[BGM].volume = DataManager.ConfigData.GetBgmVolume() / 100.0f;
		}
		else {
			this.FadeIn();
		}
	}
    
	/// <summary>
	/// Without fade the music stops at once. With fade the volume ramps to 0 first, and Update
	/// stops the source afterwards.
	/// </summary>
	public void StopBGM(bool fade = false) {
		if (!fade) {
			audio_sourse[BGM].Stop();
		}
		else {
			bgm_stop = true;
			this.FadeOut();
		}
	}
    
	public void PlaySE(AudioClip audio) {
		audio_sourse[SE].PlayOneShot(audio);
	}
	public void PlaySE(AudioController.SE_LIST se) {
		if (se != SE_LIST.none) {
			audio_sourse[SE].PlayOneShot(se_clip[(int)se]);
		}
	}
    
	public bool IsPlayingSE() {
		return audio_sourse[SE].isPlaying;
	}
	public bool IsPlayingBGM() {
		return audio_sourse[BGM].isPlaying;
	}

	/// <summary>
	/// Update calls this every frame outside NovelPart, so there the values set by ChangeVolumeBGM
	/// or ChangeVolumeSE hold only until the next frame.
	/// </summary>
	public void UpdateVolume() {
		ConfigData conf_data = DataManager.ConfigData;

		audio_sourse[BGM].volume = conf_data.GetBgmVolume() / 100.0f;
		audio_sourse[SE].volume = conf_data.GetSeVolume() / 100.0f;
	}
	public void ChangeVolumeBGM(float volume) {
		this.audio_sourse[BGM].volume = volume;
	}
	public void ChangeVolumeSE(float volume) {
		this.audio_sourse[SE].volume = volume;
	}

	public void FadeOut() {
		this.is_fade_out = true;
		this.time_elapsed = 0.0f;
		// Rate that takes the current volume to 0 in fade_second.
		plus_volume = audio_sourse[BGM].volume / this.fade_second;
	}
	/// <summary>
	/// With a configured 60 and fade_second 0.5, the volume rises at 1.2 per second from 0 up to
	/// 0.6.
	/// </summary>
	public void FadeIn() {
		this.is_fade_in = true;
		this.time_elapsed = 0.0f;
		plus_volume = DataManager.ConfigData.GetBgmVolume() / 100.0f / this.fade_second;
		audio_sourse[BGM].volume = 0.0f;
	}

	public bool IsGoNext() {
		if (!this.is_fade_out && !this.is_fade_in) {
			return true;
		}
		return false;
	}
    
    /// <summary>
    /// Destroys only the cached component, not its GameObject.
    /// </summary>
    public void InstanceDestroy()
    {
        Destroy(my_instance);
    }
}
