/*
 * Drives the title screen as one coroutine. Awake sets up data, makes Setsuna the captured
 * character and loads resources. Start fades the logo in and out, then shows the title art if the
 * finish_story flag for 0, 1 is set and loads Movie otherwise. On the title path it plays the BGM,
 * sweeps a GradientAlpha offset to reveal the art, starts the looping Tap to Start blink and waits
 * on TAP, which ends on a touch or when the music stops. A touch grows the circle from the touch
 * point and then loads Home_B through the LoadIcon's Load.
 */
using static SaveDataConstNumber;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UiEffect
{
    //タイトル画面のエフェクト作成クラス
	public class TitleManager : MonoBehaviour
	{
		//透明になるスプライトを入れる
		[SerializeField]
		private GameObject main_object;
        private Image main_image;

		//切り替えるスプライト
		[SerializeField]
		private Sprite logo_sprite;
		[SerializeField]
		private Sprite title_sprite;

		private TapDetection tap;

		[SerializeField]
		private GameObject tap_to_start_object;
        private Image tap_to_start_image;

		private Vector3 touch_point;

		//透明になった時に出る円
		[SerializeField]
		private GameObject circle;
        private Image circle_image;

		//BGM
		private AudioSource audio;

		//一度透明になるタイムを調整
		[SerializeField]
		private float first_fade_per_second = 30;
		/// <summary>
		/// The fade durations are split across first_fade_per_second steps, and that count is
		/// truncated to an int for the loops.
		/// </summary>
		[SerializeField]
		private float first_fade_in = 0.5f;
		[SerializeField]
		private float first_fade_out = 0.5f;

		//一度透明になった時の後
		[SerializeField]
		private float wait_first_fade_in = 0.5f;

		//二回目のスプライトを透明にするタイムを調整
		[SerializeField]
		private float second_fade_per_second = 30;
		[SerializeField]
		private float second_fade_in = 1;
		/// <summary>
		/// The circle grows for this many seconds in 0.01 s waits, and its x and y scale is set to
		/// the step index times second_fade_out_speed.
		/// </summary>
		[SerializeField]
		private float second_fade_out_second = 3.5f;
		[SerializeField]
		private float second_fade_out_speed = 0.4f;


        //シーン開始時のデータ初期化
        void Awake()
        {
            //データの初期化
            DataManager.CheckStart();

            CharacterData character_data = DataManager.CharacterData;
            // The captured character is reset to Setsuna every time this scene wakes, before any
            // story check runs.
            character_data.ChangeCaptureCharacter(CharacterName.Setsuna);

            //BGM取得
    		audio = GameObject.Find("Title_BGM").GetComponent<AudioSource>();

            LoadThings.LoadResource();
        }

		private IEnumerator Start()
		{ 
			main_object.GetComponent<Image>().sprite = logo_sprite;
            main_image = main_object.GetComponent<Image>();
            tap_to_start_image = tap_to_start_object.GetComponent<Image>();
            circle_image = circle.GetComponent<Image>();
            tap_to_start_image.color = new Color(1, 1, 1, 0);
            circle_image.color = new Color(1, 1, 1, 0);
            // Alpha step and delay per step: with 30 steps and first_fade_in 0.5, alpha rises by
            // 1/30 every 0.5/30 ≈ 0.0167 s, and the last step leaves it at 29/30.
            float first_fade_in_pase = 1f / first_fade_per_second;
            float first_fade_in_wait = first_fade_in / first_fade_per_second;

            //ロゴを出してフェードアウト
            for (int i = 0; i < (int)first_fade_per_second; i++)
			{
                main_image.color = new Color(1, 1, 1, first_fade_in_pase * i);

                yield return new WaitForSeconds(first_fade_in_wait);
			}

            //一時間待つ
            yield return new WaitForSeconds(wait_first_fade_in);

            float first_fade_out_pase = 1f / first_fade_per_second;
            float first_fade_out_wait = first_fade_out / first_fade_per_second;

            //ロゴが消えてフェードイン
            for (int i = 0; i < (int)first_fade_per_second; i++)
            {
                // Alpha falls from 1 by the same step size and ends at 1/30 on the last step,
                // after which the sprite is swapped or Movie loads.
                main_image.color = new Color(1, 1, 1, (1 - first_fade_in_pase * i));

                yield return new WaitForSeconds(first_fade_out_wait);
            }

            StoryData story_data = DataManager.StoryData;

            //最初の修也からの電話を見ているか見ていないか
            if (story_data.IsStoryOnBit(0, 1, CharacterName.None, FlagName.finish_story))
            {
                //見ていたらタイトル画面
                main_object.GetComponent<Image>().sprite = title_sprite;
                main_image = main_object.GetComponent<Image>();
                main_image.color = new Color(1, 1, 1, 1);

                GradientAlpha second_fade_in_gradient_alpha = main_object.GetComponent<GradientAlpha>();
                // With alphaTop at zero, gradientOffsetVertical drops by 2 /
                // second_fade_per_second per step. With 30 steps it falls by 2 in total over
                // second_fade_in seconds.
                second_fade_in_gradient_alpha.alphaTop = 0;

				//1回目
				audio.Play ();
                for (int i = 0; i < (int)second_fade_per_second; i++)
                {
                    second_fade_in_gradient_alpha.gradientOffsetVertical -= (1 / second_fade_per_second) * 2;

                    if (second_fade_in_gradient_alpha.gradientOffsetVertical > 0.5f)
                    {
                        // Once set visible, Tap to Start stays at full alpha until TapToStart
                        // takes over its colour.
                        tap_to_start_image.color = new Color(1, 1, 1, 1f);
                    }

                    yield return new WaitForSeconds(second_fade_in / second_fade_per_second);
                }

                // TapToStart loops with no exit, so it runs until this component's GameObject is
                // destroyed or deactivated, as on a scene change.
                StartCoroutine(TapToStart());

                //画面押して円が大きくなって次の画面に切り替わるよう
                yield return new WaitUntil(TAP);
                // The music ended before a tap: the movie is loading, so the title stops here.
                if (!audio.isPlaying) {
                    yield break;
                }

                // TAP stores touch_point already shifted, so it is used directly as the circle's
                // local position.
                circle.GetComponent<RectTransform>().localPosition = touch_point;
                circle_image.color = new Color(1, 1, 1, 1);

                // Each step waits 0.01 s and sets the scale from the step index. The two-argument
                // Vector3 leaves z scale at zero.
                for (int i = 0; i < (int)(second_fade_out_second / 0.01f); i++)
                {
                    circle.GetComponent<RectTransform>().localScale = new Vector3(i * second_fade_out_speed, i * second_fade_out_speed);

                    yield return new WaitForSeconds(0.01f);
                }

                circle_image.color = new Color(1, 1, 1, 0);

                Load load = GameObject.Find("LoadIcon").GetComponent<Load>();
                load.LoadNextScene("Home_B");
            }
            else
            {
                //まだ見ていなかったら映像を再生する
                SceneManager.LoadSceneAsync("Movie");
            }
        }

		//画面を押したかつ、音がならなくなったかを調べる
		private bool TAP()
		{
			// If the title music ends before a tap, the movie scene is loaded once and the wait ends.
			if (!audio.isPlaying) {
                //ストーリー開始(スキップされてる)
                SceneManager.LoadSceneAsync("Movie");
                return true;
            }

			// Only the frame a touch begins counts. The position is read then and shifted by fixed
			// amounts before being kept for the circle.
			if (GodTouch.GodTouch.GetPhase () == GodTouch.GodPhase.Began) {
                touch_point.x = GodTouch.GodTouch.GetPosition().x;
                touch_point.y = GodTouch.GodTouch.GetPosition().y;

				touch_point.x -= 360;
				touch_point.y -= 640;

                Debug.Log(touch_point.x);
                Debug.Log(touch_point.y);

                return true;
            }

            return false;
		}

        //Tap to Start をアニメさせる--(00から)--1秒ごとに繰り返す
        private IEnumerator TapToStart()
        {
            // Each cycle fades alpha from 1 down to 0.02 over 50 steps, then up from 0 to 0.98,
            // with each step waiting 0.01 s. A cycle therefore lasts at least one second.
            while (true)
            {
                //フェードアウト 50*0.01秒
                for (int i = 0; i < 50; i++)
                {
                    tap_to_start_image.color = new Color(1, 1, 1, 1 - i * 0.02f);

                    yield return new WaitForSeconds(0.01f);
                }

                //フェードイン 50*0.01秒
                for (int i = 0; i < 50; i++)
                {
                    tap_to_start_image.color = new Color(1, 1, 1, i * 0.02f);

                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
    }
}
