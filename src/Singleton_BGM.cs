/*
 * Keeps one background-music player alive across scenes. The instance found first is kept with
 * DontDestroyOnLoad, and any later copy destroys itself in Awake. Each frame the player applies
 * the configured volume. When the active scene name changes, it stops the music in stop_scene
 * scenes, or starts it if it is not playing and the scene is not Item.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Singleton_BGM : MonoBehaviour
{
    /*
        色々な画面で流す音がもしあった場合用
    */

    private static Singleton_BGM my_instance = null;             //インスタンスにアクセし

    private AudioSource source;         //AudioSource

    private string scene;
    private string old_scene;           //シーンが変わったら止める

    /// <summary>
    /// 音を停止したいシーンのリスト
    /// ここにあるシーンでは音を止める
    /// </summary>
    public  string[]    stop_scene;

    ConfigData  config_data = new ConfigData();

    /// <summary>
    /// GetのみのgameObjectプロパティ
    /// </summary>
    public static Singleton_BGM instance
    {
        get
        {
            //だいぶ簡潔にした
            if (my_instance == null)
            {
                // Caches whatever object the scene search returns; after the cached one is
                // destroyed, Unity treats the reference as null and the search runs again.
                my_instance = (Singleton_BGM)FindObjectOfType(typeof(Singleton_BGM));     //ヒエラルキー上から探し出す

                //無かったらエラーを出力
                if (my_instance == null)
                {
                    Debug.Log("オブジェクトがありません");
                    return null;
                }
            }

            return my_instance;
        }
    }
    


    void Awake()
    {
        //インスタンスが強くなった処理
        if (this != instance)
        {
            //消す
            GameObject obj = gameObject;
            Destroy(this);
            Destroy(obj);
            obj = null;
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start ()
    {
        source = GetComponent<AudioSource>();

        // Unless a scene is named None, the first Update counts as a scene change and decides
        // whether to play.
        old_scene = "None";     //初めは空
    }

	// Update is called once per frame
	void Update ()
    {
        //コンフィグで調整されたBgmを取得
        config_data = DataManager.ConfigData;
        // Divided by 100, so a setting of 80 gives an AudioSource volume of 0.8.
        source.volume = config_data.GetBgmVolume() / 100f;

        //今どこのシーンにいるか
        scene = SceneManager.GetActiveScene().name;

        Debug.Log("Scene: " + scene + "  Old: " + old_scene);

        //止めるシーンの二回目以降だったら
        if(old_scene != scene)
        {
            //止める必要があるか
            bool   islike = stop_scene.Any(s => s == scene);

            //止めるシーンだったらストップさせる
            if(islike)
            {
                source.Stop();
            }
            else if(scene != "Item" && !source.isPlaying)
            {
                source.Play();
            }
        }

        //シーンをセットする
        old_scene = scene;
    }

    /// <summary>
    /// このインスタンスをなくす
    /// </summary>
    public void InstanceDestroy()
    {
        //シーン移行で消えるはずなのに無くならないので記載
        Destroy(my_instance);
    }

}
