/*
 * Turns this object into a touch button that swaps between two prefab images and loads a scene.
 * Each frame Update reads the GodTouch phase. A touch that begins inside the current image's
 * PolygonCollider2D shows after_button and sets secne_flag. Sliding off the image, or moving past
 * LIMIT_TIME, clears the flag. On release the flag decides between restoring before_button and
 * asking the LoadIcon object's Load to open scene. obj holds the image child currently shown, and
 * its collider is the one tested.
 */
using UnityEngine;

public class ButtonTouch : MonoBehaviour
{
    GameObject obj;
    public GameObject before_button;
    public GameObject after_button;
    //移動先のシーン名
    public string scene;
    Vector2 touch_point;
   
    //シーン移動フラグ
    bool secne_flag;
    // Whether the current touch began on the button; sliding onto it from outside never sets the
    // move flag.
    bool touch_on_button;
    //移動フラグをオンにするまでに必
    const float LIMIT_TIME = 1f;
    //タッチ判定を制限する用の時間
    float limit_time = LIMIT_TIME;
    // Start is called before the first frame update
    void Start()
    {
        //ボタンobj読み込みと、子要素に追加
        obj = Instantiate(before_button, transform.position, Quaternion.identity);
        obj.transform.SetParent(gameObject.transform);
        // The z scale of 0 flattens the instance, while x and y of 1 keep the parent's scale.
        obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 0);

        Debug.Log(touch_point);
    }

    // Update is called once per frame
    void Update()
    {
        GodTouch.GodPhase phase = GodTouch.GodTouch.GetPhase();

        //タッチ判定
        if (phase == GodTouch.GodPhase.Began)
        {
            //移動猶予時間リセット
            limit_time = LIMIT_TIME;
            //タップしたポイント取得
            touch_point.x = GodTouch.GodTouch.GetPosition().x;
            touch_point.y = GodTouch.GodTouch.GetPosition().y;
            //ボタンの当たり判定処理
            touch_on_button = obj.gameObject.GetComponent<PolygonCollider2D>().OverlapPoint(touch_point);
            if (touch_on_button)
            {
                //移動フラグをオン
                secne_flag = true;             
                //一度ボタンを破棄
                Destroy(obj);
                //タッチ時に画像変更
                obj = Instantiate(after_button, transform.position, Quaternion.identity);
                obj.transform.SetParent(gameObject.transform);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 0);
            }
        }

        //スライド判定
        if (phase == GodTouch.GodPhase.Moved)
        {
            touch_point.x = GodTouch.GodTouch.GetPosition().x;
            touch_point.y = GodTouch.GodTouch.GetPosition().y;
            //移動猶予中にボタンから離れたら移動フラグオフ
            limit_time -= Time.deltaTime;
            Debug.Log(limit_time);
            // Only Moved frames count down, so holding still does not use up the time. Once
            // limit_time reaches 0, this branch wins on every later Moved frame of the touch, so a
            // drag longer than one second of movement cannot set the flag again.
            if (!obj.gameObject.GetComponent<PolygonCollider2D>().OverlapPoint(touch_point) || limit_time <= 0)
            {
                secne_flag = false;
            }
            //ボタン周辺で移動フラグオン
            else if(touch_on_button && obj.gameObject.GetComponent<PolygonCollider2D>().OverlapPoint(touch_point))             
            {
                secne_flag = true;
            }
        }

        //タッチ終了時の処理
        if (phase == GodTouch.GodPhase.Ended)
        {
            //シーン移動フラグがなかったらボタンはタッチ前の画像に変更
            if (!secne_flag)
            {
                // This also runs when the touch never hit the button, replacing the before image
                // with a fresh copy.
                Destroy(obj);
                obj = Instantiate(before_button, transform.position, Quaternion.identity);
                obj.transform.SetParent(gameObject.transform);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 0);
            }
            //シーン移動フラグがあったらシーン移動
            else
            {
                // An active object named LoadIcon with a Load component is needed here; the button
                // stays on the after image while loading.
                var load = GameObject.Find("LoadIcon").GetComponent<Load>();
                load.LoadNextScene(scene);
            }
        }
    }
}
