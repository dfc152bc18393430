/*
 * After the ending, waits a few seconds, then offers two choices: go to the Karute scene or replay
 * the captured character's story from chapter 1. Update runs a WAIT, CHOISE, FADEOUT, GONEXT state
 * machine that shares one Timer. The choice sets next_scene, the text and buttons fade out, and
 * the Load component on the LoadIcon object loads the chosen scene. Button raycasts are on only
 * from the end of WAIT until a choice is made.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayAgain : MonoBehaviour
{
    //--	もう一回する--

    private enum State
    {
        WAIT,
        CHOISE,
        FADEOUT,
        GONEXT
    }
    State state;

    public Text text;
    public GameObject obj_charaselect;
    public GameObject obj_playagain;

    private TapDetection charaselect;
    private TapDetection playagain;

    private Image charaselect_image;
    private Image playagain_image;

    public float second = 3;

    private Timer timer;

    private float plus_alpha;

    private string next_scene = string.Empty;

	// Use this for initialization
	void Start ()
    {
        charaselect = obj_charaselect.GetComponent<TapDetection>();
        playagain = obj_playagain.GetComponent<TapDetection>();

        charaselect_image = obj_charaselect.GetComponent<Image>();
        playagain_image = obj_playagain.GetComponent<Image>();
        charaselect_image.raycastTarget = false;
        playagain_image.raycastTarget = false;

        timer = gameObject.GetComponent<Timer>();
        timer.Set(second);
        timer.CountStart();

        // Alpha step per second for the fade-out: with second = 3 it is about 0.333, taking alpha
        // from 1 to 0 in three seconds.
        plus_alpha = 1 / second;
        state = State.WAIT;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // pre_state lets the second switch run entry actions on the frame a state is entered.
        State pre_state = state;
        float time = Time.deltaTime;
	    switch(state)
        {
            case State.WAIT:
                if(timer.IsTimeUp())
                {
                    // Shown at once at full alpha; only the fade-out is gradual.
                    text.color = new Color(1, 1, 1, 1);

                    charaselect_image.color = new Color(1, 1, 1, 1);
                    playagain_image.color = new Color(1, 1, 1, 1);

                    charaselect_image.raycastTarget = true;
                    playagain_image.raycastTarget = true;

                    state = State.CHOISE;
                }
                break;

            case State.CHOISE:
                if(charaselect.IsTapped())
                {
                    // Character select wins if both are tapped in one frame, since it is checked
                    // first.
                    next_scene = "Karute";
                    state = State.FADEOUT;
                }
                else if(playagain.IsTapped())
                {
                    // Replay begins at chapter 1, story 1, order 1 with heart 0, for the character
                    // captured now.
                    StoryInfo info = new StoryInfo();
                    info.chapter = 1;
                    info.character = DataManager.CharacterData.GetCaptureCharacter();
                    info.conditions = StoryMapMgr.Conditions.GAUGE_NONE;
                    info.heart = 0;
                    info.order = 1;
                    info.story = 1;
                                        
                    NovelPartMgr.story_info = new StoryInfo();
                    NovelPartMgr.story_info = info;
                    NovelPartMgr.scene = "StoryMap";

                    //==ストーリーを解放==
                    DataManager.StoryData.SaveStoryInfo(SaveDataConstNumber.FlagName.release_story_map, info.character, info.chapter, info.story);
                    
                    next_scene = "NovelPart";

                    state = State.FADEOUT;
                }
                break;

            case State.FADEOUT:
                if (timer.IsTimeUp())
                {
                    text.color = new Color(1, 1, 1, 0);

                    charaselect_image.color = new Color(1, 1, 1, 0);
                    playagain_image.color = new Color(1, 1, 1, 0);
                    // Needs an active object named LoadIcon with a Load component in the scene.
                    Load load = GameObject.Find("LoadIcon").GetComponent<Load>();
                    load.LoadNextScene(next_scene);
                    // GONEXT has no case, so after this Update does nothing and the load is
                    // requested once.
                    state = State.GONEXT;
                }
                else
                {
                    // Only alpha is lowered on all three; RGB stays white.
                    text.color -= new Color(0, 0, 0, plus_alpha) * time;
                    charaselect_image.color -= new Color(0, 0, 0, plus_alpha) * time;
                    playagain_image.color -= new Color(0, 0, 0, plus_alpha) * time;
                }
                break;
        }
        if(pre_state != state)
        {
            switch(state)
            {
                case State.CHOISE:
                    break;

                case State.FADEOUT:
                    // Raycasts go off again so the fading buttons take no taps.
                    charaselect_image.raycastTarget = false;
                    playagain_image.raycastTarget = false;
                    // Set is not called again; the only Set is in Start, with second.
                    timer.CountStart();
                    break;
            }
        }

    }
}
