/*
 * Plays the captured character's ending movie, then fades in a thanks image, waits for a tap on
 * it, and fades picture and audio out before loading the PlayAgain scene. Update runs a
 * three-state machine. Its first switch advances the state, and its second runs entry actions on
 * the frame the state changes, setting the fade step and restarting the shared Timer. Taps on the
 * image stay ignored until its fade-in has finished.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ending : MonoBehaviour
{
    VideoPlayer video;

    public GameObject thanks_image;
    Image image;
    TapDetection tap;
    IgnoreTap ignore;

    Timer timer;

    Color plus_color;

    public AudioSource audio;
    float plus_volume;

    public float fade_second = 1.5f;

    bool go_next_scene;
    public MediaPlayerCtrl MediaControl;
    StoryData story_data = new StoryData();

    enum State
    {
        ENDING,
        THANKS,
        FADEOUT
    }
    State state;

    void Awake()
    {
        
    }


    // Use this for initialization
    void Start()
    {
        story_data = DataManager.StoryData;
        tap = thanks_image.GetComponent<TapDetection>();
        ignore = thanks_image.GetComponent<IgnoreTap>();
        image = thanks_image.GetComponent<Image>();
        // Taps are blocked while the movie plays; THANKS lifts the block only after its fade-in
        // timer is up.
        ignore.SetIgnore(true);
        timer = gameObject.GetComponent<Timer>();

        go_next_scene = false;

        state = State.ENDING;

        string[] ed_movie = new string[]
        {
            "S_ed_movie.mp4" ,
            "K_ed_movie.mp4" ,
            "T_ed_movie.mp4" ,
            "O_ed_movie.mp4" ,
            "L_ed_movie.mp4"
        };

        // One movie a character, indexed by the captured character's enum value.
        MediaControl.m_strFileName = ed_movie[(int)DataManager.CharacterData.GetCaptureCharacter()];
        // BGM volume is kept as 0 to 100; e.g. 80 becomes 0.8 for the player.
        MediaControl.SetVolume(DataManager.ConfigData.GetBgmVolume() / 100f);
        MediaControl.Play();
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        float time = Time.deltaTime;
        State pre_state = state;
        switch (state)
        {
            case State.ENDING:
                if (MediaControl.IsEnd())
                {
                    state = State.THANKS;
                }
                break;

            case State.THANKS:
                if (!timer.IsTimeUp())
                {
                    // Only alpha grows, by 1/fade_second per second: with 1.5 seconds that is
                    // about 0.667 a second, reaching full at the end of the fade.
                    image.color += plus_color * time;
                }
                else
                {
                    if (tap.IsTapped())
                    {
                        state = State.FADEOUT;
                    }
                    else
                    {
                        ignore.SetIgnore(false);
                    }
                }
                break;

            case State.FADEOUT:
                if (!timer.IsTimeUp())
                {
                    image.color += plus_color * time;
                    audio.volume -= plus_volume * time;
                }
                else
                {
                    // Update keeps running while the scene loads asynchronously; the flag makes
                    // LoadSceneAsync happen once.
                    if (!go_next_scene)
                    {
                        go_next_scene = true;
                        SceneManager.LoadSceneAsync("PlayAgain");
                    }
                }
                break;
        }
        if (pre_state != state)
        {
            switch (state)
            {
                case State.THANKS:
                    plus_color = new Color(0, 0, 0,1 / fade_second);
                    timer.Set(fade_second);
                    timer.CountStart();
                    break;

                case State.FADEOUT:
                    // Fade-out darkens RGB at the same rate the fade-in raised alpha.
                    plus_color = new Color(-1 / fade_second, -1 / fade_second, -1 / fade_second, 0);
                    // Volume falls from the configured level to zero over fade_second, e.g. 80
                    // gives 0.8 / 1.5, about 0.533 per second.
                    plus_volume = DataManager.ConfigData.GetBgmVolume() / 100f / fade_second;
                    // Set is not called here; the duration set on entering THANKS is the one in
                    // force.
                    timer.CountStart();
                    break;
            }
        }
    }
}
