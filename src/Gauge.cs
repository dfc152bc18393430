/*
 * Shows a character's gauge on a Slider with two percentage labels and two face images, and
 * animates changes one point at a time. For capture characters, Awake takes the character from the
 * shared CharacterData and starts the slider at the static old_gauge, so a gauge built later
 * begins at the last shown value. Each Update compares the stored gauge with old_gauge, waits
 * change_speed seconds, and moves old_gauge one step toward it until they match. Other characters
 * only get their stored value in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauge : MonoBehaviour {

    /// <summary>
    /// キャラクターが指定されていない場合は元町
    /// ゲージを動かす場合には、待ち時間を挟んで
    /// 一つずつ変化させます。
    /// </summary>

    private Slider           slider;                //キャラクターのゲージ

    /// <summary>
    /// Set from the Inspector only when non_chapture_chara is true; otherwise Awake replaces it
    /// with the capture character.
    /// </summary>
    public SaveDataConstNumber.CharacterName gauge_character;    //何か設定がなかった場合は、セツナがゲージにセットされます。あと、今の所、あの「四角い奴」の画像があるのはセツナのみです。

    private Text             dark;                  //文字を入れる
    private Text             light;

    private bool             wait;                  //動き始めるまで待つ
    private float            time_elapsed;          //経過時間
    /// <summary>
    /// Seconds to wait before each one-point step; with 0.3, a change from 40 to 43 takes about 0.9
    /// seconds plus a frame per step.
    /// </summary>
    public  float            change_speed = 0.3f;

    /// <summary>
    /// Static, so every Gauge shares it and it outlives the object; -1 marks that no value has been
    /// shown yet.
    /// </summary>
    public static   int      old_gauge = -1;        //前のゲージの値

    public  bool             non_chapture_chara;    //主人公達以外のキャラならtrue

    private Image            gauge_bad;             //ゲージが変化したらisActiveで切り替える
    private Image            gauge_happy;           //上に同じく

    public static CharacterData chara_data = new CharacterData();



    // Use this for initialization
    void Awake () {
        slider = GetComponent<Slider>();
        dark = gameObject.transform.Find("Dark").gameObject.GetComponent<Text>();
        light = gameObject.transform.Find("Light").gameObject.GetComponent<Text>();
        wait = false;
        time_elapsed = 0;

        //チャラクター情報を毎回取得だと重いけど、GameMgracのデータを使うとぷらくてぃすに反するので
        chara_data = DataManager.CharacterData;

        //オブジェクトの下にキャラクターゲージをはやして、それのスクリプトに
        //現在可能性があるのは、サクリラの話しをクリアした場合
        if (!non_chapture_chara)
        {
            //そばに捕まえられた主人公が居る場合に処理
            gauge_character = chara_data.GetCaptureCharacter();

            //前に表示していた数値を保存する。
            if (old_gauge < 0)
            {
                // Only the first gauge seeds it; later ones start from the last displayed value,
                // so the change is animated again.
                old_gauge = chara_data.Getgauge(gauge_character);
            }
            //ゲージをセットする場合
            slider.value = old_gauge;
        }
        else
        {
            //データからとってくる。指定して
            slider.value = chara_data.Getgauge(gauge_character);
        }

        gauge_bad = gameObject.transform.Find("bad").gameObject.GetComponent<Image>();
        gauge_happy = gameObject.transform.Find("happy").gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update ()
    {
        // Dark shows the value and Light shows the rest up to maxValue; a value of 30 out of 100
        // gives 30% and 70%.
        dark.text = (slider.value).ToString() + "%";
        light.text = (slider.maxValue - slider.value).ToString() +  "%";

        //ゲージが動く部分
        if (!non_chapture_chara)
        {
            //チャラクター情報を毎回取得だと重いけど、GameMgracのデータを使うとぷらくてぃすに反するので
            chara_data = DataManager.CharacterData;

            //ChapterのClearで選択している場合
            int now_gauge = chara_data.Getgauge(gauge_character);
            Debug.Log("Old_gauge_gauge: " + old_gauge);

            //動く前なのかどうか
            if (!wait)
            {
                //値が変わっていたら待ち開始
                if (now_gauge - old_gauge != 0)
                {
                    time_elapsed = 0;
                    wait = true;   //waitを解除
                }
                // The slider follows old_gauge only here, so a step taken in the wait branch shows
                // on the next frame.
                slider.value = old_gauge;
            }
            else
            {
                //待ち時間制御
                time_elapsed += Time.deltaTime;

                if (change_speed < time_elapsed)
                {
                    time_elapsed = 0;
                    wait = false;   //waitをかける

                    //変更する
                    if (now_gauge - old_gauge < 0)
                    {
                        old_gauge--;
                    }
                    else
                    {
                        old_gauge++;
                    }
                }
            }
        }

        //画像の切り替え
        Color f = new Color(1, 1, 1, 1);
        Color b = new Color(1, 1, 1, 0);

        // At 0 the happy image is shown and at 100 the bad one; any other value hides both by
        // setting alpha to 0.
        if (slider.value == 0)
        {
            gauge_happy.color = f;
            gauge_bad.color = b;
        }
        else if (slider.value == 100)
        {
            gauge_happy.color = b;
            gauge_bad.color = f;
        }
        else //100%じゃないなら両方オフ
        {
            gauge_happy.color = b;
            gauge_bad.color = b;
        }
    }
}
