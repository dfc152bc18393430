/*
 * Runs the rewarded-video flow. A tap opens the TV dialog. OK there sets show_ads, and Update then
 * waits until the "rewardedVideo" placement is ready or give_up_second passes. A ready ad is shown
 * with Result as callback, and a finished view grants one heart through GetHeartDialog. On timeout
 * the dialog switches to its failure image and text. The outcome is kept in a static field that
 * other code reads once through GetState.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ShowAds : MonoBehaviour
{
    public enum Stage
    {
        NONE = -1,
        SHOW = 0,
        FAILD = 1
    }
    public GameObject obj_dialog_tv;
    public GameObject obj_dialog_sd;
    Dialog dialog_tv;
    GetHeartDialog dialog_sd;
    /// <summary>
    /// Static, so it is shared by all instances; Start clears it.
    /// </summary>
    static bool show_ads;
    public GameObject obj_text_1;
    Text text;
    public float give_up_second;
    float time_elapsed;
    TapDetection tap;
    bool appear;
    Stage state;
    /// <summary>
    /// Holds the latest outcome until GetState consumes it; NONE means nothing new.
    /// </summary>
    static Stage result;
    // Use this for initialization
    void Start()
    {
        tap = GetComponent<TapDetection>();
        dialog_tv = obj_dialog_tv.GetComponent<Dialog>();
        dialog_sd = obj_dialog_sd.GetComponent<GetHeartDialog>();
        text = obj_text_1.GetComponent<Text>();
        time_elapsed = 0.0f;
        show_ads = false;

        SaveDataConstNumber.CharacterName character = DataManager.CharacterData.GetCaptureCharacter();
        string texture_path = "Texture/Salon/Dialog/";
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        string path = string.Empty;
        // A captured character uses its initial, e.g. 'K' → "Texture/Salon/Dialog/K_CM"; with no
        // character, "N_CM" is used.
        if (character != SaveDataConstNumber.CharacterName.None) path = texture_path + SalonMgr.boy_initial[(int)character] + "_CM";
        else path = texture_path + "N_CM";
        Texture2D temp = Resources.Load(path) as Texture2D;

        if (temp != null)
        {
            // Slot 1 is the ad prompt shown on tap; slot 0 is the failure image shown on timeout.
            dialog_tv.background[1] = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), pivot);
        }
        else
        {
            dialog_tv.background[1] = new Sprite();
        }
        state = Stage.SHOW;
        result = Stage.NONE;
        appear = false;
    }

    /// <summary>
    /// Called by Advertisement.Show when playback ends; only Finished grants the heart and opens
    /// the reward dialog.
    /// </summary>
    private void Result(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ads_finished");
                dialog_sd.Appear(1);
                HeartNum.item_data.PlusItem(SaveDataConstNumber.Itemname.heart, 1);
                appear = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("Ads_skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ads_failed");
                break;
        }
    }

    /// <summary>
    /// Returns the stored outcome and resets it to NONE, so a second call in the same frame gets
    /// NONE.
    /// </summary>
    public static Stage GetState()
    {
        Stage temp = result;
        result = Stage.NONE;
        return temp;
    }

    // Update is called once per frame
    void Update()
    {
        if (tap.IsTapped())
        {
            // Each tap restarts the flow in SHOW mode and hides the failure text.
            time_elapsed = 0.0f;
            state = Stage.SHOW;
            text.color = new Color(1, 1, 1, 0);
            dialog_tv.ChangeImage(1);
            dialog_tv.Appear();
        }
        if (show_ads)
        {
            // Time is only counted while waiting for the ad to become ready.
            time_elapsed += Time.deltaTime;
            if (Advertisement.IsReady("rewardedVideo"))
            {
                show_ads = false;
                var options = new ShowOptions { resultCallback = Result };
                Advertisement.Show("rewardedVideo", options);
                time_elapsed = 0.0f;
            }
            else if (give_up_second <= time_elapsed)
            {
                // With give_up_second 5, after 5 seconds of not-ready frames the dialog reopens
                // with image 0 and the state becomes FAILD.
                show_ads = false;
                dialog_tv.ChangeImage(0);
                dialog_tv.Appear();
                text.color = new Color(1, 1, 1, 1);
                state = Stage.FAILD;
                time_elapsed = 0.0f;
            }
        }

        if (appear)
        {
            Dialog.DialogResult sd_state = dialog_sd.GetState();

            if (sd_state == Dialog.DialogResult.OK)
            {
                dialog_sd.Hide();
                appear = false;
            }
        }

        // EXIT always reports FAILD. OK in SHOW starts the ad wait, and OK after a failure reports
        // FAILD. Both close the dialog.
        switch (dialog_tv.GetState())
        {
            case Dialog.DialogResult.EXIT:
                result = Stage.FAILD;
                text.color = new Color(1, 1, 1, 0);
                dialog_tv.Hide();
                break;
            case Dialog.DialogResult.OK:
                if (state == Stage.SHOW)
                {
                    show_ads = true;
                    result = Stage.SHOW;
                }
                else if (state == Stage.FAILD) result = Stage.FAILD;
                text.color = new Color(1, 1, 1, 0);
                dialog_tv.Hide();
                break;
            default:
                break;
        }
    }
}
