using UnityEngine;
using UnityEngine.SceneManagement;

//ショップへ移動するボタンのコンポーネント

public class GoShop : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //反応したらね
        if(gameObject.GetComponent<TapDetection>().IsTapped())
        {
            //今どこのシーンにいるか取得する
            string scene_name = SceneManager.GetActiveScene().name;

            //ショップから戻るボタンを押されたら戻る場所を設定しておく
            ShopMgr.scene = scene_name;

            //ロードで遷移を行う
            Load load_script = GameObject.Find("LoadIcon").GetComponent<Load>();
            // ShopMgr.scene is set before the load, so the shop's return button goes back to the
            // scene that opened it.
            load_script.LoadNextScene("Shop");
        }
    }
}
