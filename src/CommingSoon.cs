/*
 * Shows a per-character image that brightens toward white over fade_second seconds. It then waits
 * for a tap, which wipes all PlayerPrefs and returns to the Title_B scene. Start picks the texture
 * and starts the timer. Update adds colour each frame until the timer is up, then enables the
 * flash and polls the tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CommingSoon : MonoBehaviour
{
    private bool can_tap;
    private Timer timer;
    private Color plus_color;

    public AudioClip BGM;
    public Flash flash;
    public float fade_second = 3;

	void Start ()
    {
        //タイトルの背景設定
        SaveDataConstNumber.CharacterName character_name = DataManager.CharacterData.GetCaptureCharacter();
        // The enum value is shifted by one and zero-padded to three digits, so value 0 loads
        // "Texture/CommingSoon/commingsoon001".
        string texture_path_name = "Texture/CommingSoon/" + "commingsoon" + ((int)character_name + 1).ToString().PadLeft(3, '0');
        Texture2D texture = Resources.Load(texture_path_name) as Texture2D;
        gameObject.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        can_tap = false;

        flash.non_flash = true;
        // Adding 1/fade_second per second to each RGB channel raises them by 1 over the whole
        // fade; with 3 seconds that is about 0.333 a second.
        plus_color = new Color(1 / fade_second, 1 / fade_second, 1 / fade_second, 0);
        timer = gameObject.GetComponent<Timer>() as Timer;
        timer.Set(fade_second);

        AudioController.instance.PlayBGM(BGM, false);

        timer.CountStart();
    }


	void Update ()
    {
        if (timer.IsTimeUp())
        {
            // Set to white outright once time is up, so the final colour does not depend on how
            // the per-frame steps added up.
            gameObject.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f);
            flash.non_flash = false;
            if (gameObject.GetComponent<TapDetection>().IsTapped())
            {
                // Every saved key is cleared before going back to the title.
                PlayerPrefs.DeleteAll();
                TitleMgr.first = true;
                SceneManager.LoadScene("Title_B");
            }
        }
        else
        {
            gameObject.GetComponent<Image>().color += plus_color * Time.deltaTime;
        }
	}
}
