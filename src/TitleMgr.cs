/*
 * Runs the title sequence as a state machine. The first visit waits, fades the blackout in, shows
 * the logo, fades out and waits again before the top screen, and later visits jump straight to the
 * top. At the top, if the finish_story flag for 0, 1 is set, the music plays with a timer for the
 * clip's length; the timer ending loads Movie, while a tap pauses the music and spawns a copy of
 * orijin_circle at the touch. If the flag is not set, Movie loads at once. Entry actions for each
 * state run in the second switch only on the frame the state changes.
 */
using static SaveDataConstNumber;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleMgr : MonoBehaviour
{
    public GameObject orijin_circle;
    public Image logo;
    public Blackout blackout;
    /// <summary>
    /// Static, so it survives scene loads: data setup and the intro run only the first time this
    /// scene starts in a session.
    /// </summary>
    public static bool first = true;
    public float wait_second = 1.0f;

    TapDetection tap;

    public AudioSource audio;

    Timer timer;

    //現在のシーン
    enum State
    {
        NONE,
        WAIT_1,
		BLACK,
        LOGO,
		FADEOUT,
        WAIT_2,
		TOP,

		GO_NEXT,
	}
	State state;

    //シーン開始時のデータ初期化
	void Awake ()
	{
		if (first)
		{
            //データの初期化
			DataManager.CheckStart();

            LoadThings.LoadResource();
        }

        tap = GetComponent<TapDetection>();
        timer = GetComponent<Timer>();

        audio.volume = DataManager.ConfigData.GetBgmVolume() / 100f;
        state = State.NONE;
	}

    //更新毎に処理を替える(状態を切り替えている)
	void Update ()
	{
		// Keeping the old state lets the block below run entry actions once per transition.
		State pre_state = state;

		switch (state)
		{
			case State.NONE:
				if (!first)
				{
					state = State.TOP;
				}
				else
				{
					first = false;
					state = State.WAIT_1;
				}
				break;
			case State.WAIT_1:
				if (timer.IsTimeUp())
				{
					state = State.BLACK;
				}
                break;
            case State.BLACK:
                if(blackout.IsGoNext())
                {
                    state = State.LOGO;
                }
                break;
            case State.LOGO:
                if (timer.IsTimeUp())
                {
                    state = State.FADEOUT;
                }
                break;
            case State.FADEOUT:
                if (blackout.IsGoNext())
                {
                    timer.Set(wait_second);
                    timer.CountStart();
                    state = State.WAIT_2;
                }
                break;
            case State.WAIT_2:
                if (timer.IsTimeUp())
                {
                    state = State.TOP;
                }
                break;
			case State.TOP:
				if (timer.IsTimeUp())
				{
					SceneManager.LoadSceneAsync("Movie");
					state = State.GO_NEXT;
				}
				if (tap.IsTapped())
				{
                    audio.Pause();
					Vector2 pos = (Vector2)GodTouch.GodTouch.GetPosition();
					GameObject newCircle = Instantiate(orijin_circle, pos, Quaternion.identity);
					newCircle.transform.SetParent(this.gameObject.transform);

					// GO_NEXT has no case in either switch, so after a tap or a Movie load the
					// machine does nothing further.
					state = State.GO_NEXT;
				}
				break;
		}

        if (state != pre_state)
        {
            switch (state)
            {
                case State.WAIT_1:
                    timer.Set(wait_second * 2);
                    timer.CountStart();
                    break;
                case State.BLACK:
                    logo.raycastTarget = true;
                    blackout.FadeIn();
                    break;
                case State.LOGO:
                    timer.Set(wait_second);
                    timer.CountStart();
                    break;
                case State.FADEOUT:
                    blackout.FadeOut();
                    break;
                case State.TOP:
                    StoryData story_data = DataManager.StoryData;
                    if (story_data.IsStoryOnBit(0, 1, CharacterName.None, FlagName.finish_story))
                    {
                        logo.color = new Color(1, 1, 1, 0);
                        logo.raycastTarget = false;
                        blackout.FadeIn();
                        // The timer matches the clip's length, so TOP loads Movie when the music
                        // would end without a tap.
                        timer.Set(audio.clip.length);
                        audio.Play();
                        timer.CountStart();
                    }
                    else
                    {
                        SceneManager.LoadSceneAsync("Movie");
                        // Setting the state inside the entry block means TOP's own update case
                        // never runs on this path.
                        state = State.GO_NEXT;
                    }
                    break;
            }
        }
	}
}
