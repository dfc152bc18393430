/*
 * Drives a chapter marker on the story map. It opens when the character's current episode number
 * reaches its order, then pulses between its base scale and max_scale, and latches taps for a
 * caller to read through IsTapped. SetInfo places the copy and gives it its order and character;
 * until then order is 0 and the marker counts as open. On the first open frame it turns off tap
 * ignoring and swaps to the open sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoNextChapter : MonoBehaviour {
    //このコンポーネントは、コピー処理をとっているので、このSpriteを使う際はインスペクター上からSpriteを取得
    //GoNextChapterはgetに来る前のを示すマップからの開放状況
    //firstDepthからのように

    public Sprite 	image_closed;					//開いていないマップのチャプター
	public Sprite   image_open;						//開いたマップのチャプター
	
    //ものによっては、create時にsetしないとだめですね。
    private float   order;                          //何章かを示す
	private SaveDataConstNumber.CharacterName character;//誰のチャプター化
	private TapDetection tap;								//サイフォーか何かを用いての動作で使う
	private IgnoreTap ign_tap;								//任意のオブジェクトのタップを無視する
	private bool    is_open;							//開いているか閉じているか

    //scaleの計算と変更規定値
    private float   now_scale;
    public  float   max_scale;
    private float   plus_scale;
    public  float   second;                          //何秒間で拡縮をさせるか
    private bool    is_expansion;                   //拡大中か

    //タップイベントを化かす
    private bool    is_tapped;

    

	// Use this for initialization
	void Start () {
        tap = GetComponent<TapDetection>();
        ign_tap = GetComponent<IgnoreTap>();
        Debug.Log((ign_tap == null));
        //scaleを1.2から戻すためスケールはいじる。戻す
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        //scaleの上げ下げを行う規定地設定
        now_scale   = gameObject.GetComponent<RectTransform>().localScale.x;
        // Growth per second: with max_scale 1.2 and second 0.5, (1.2 - 1) / 0.5 = 0.4, so one grow
        // or shrink takes half a second.
        plus_scale  = (max_scale - now_scale) / second;

        // Recomputed every frame in Update from the story data.
        is_open = false;        //マップを解放させたらtrueにしてやる
        is_expansion = false;
    }
	
	// Update is called once per frame
	void Update () {

		//開いているとするフラグを確保
		bool before_open = is_open;
		// Compares with element [1], the episode number, not the chapter; is_open is never set
		// back to false, so an open marker stays open.
		if(order <= StoryMapMgr.story_data.GetCurrentStory(character)[1]) 
		{
			//開いているとフラグを
			is_open = true;
		}

		//開いているかどうかによって処理を変える
		if (is_open) 
		{
			// is_expansion starts false, so the first open frame finds the scale already at
			// now_scale, snaps it there and starts growing.
			if(is_expansion)
			{
				//拡大度合いにより、拡大率を上げる
				if(gameObject.GetComponent<RectTransform>().localScale.x < max_scale)
				{
					gameObject.GetComponent<RectTransform>().localScale += new Vector3(plus_scale, plus_scale, 0) * Time.deltaTime;
				}
				else
				{
					//定めた値より大きくなっちゃったら強制的に変更
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(max_scale, max_scale, 1);

                    //変更したらフラグを戻しておく
                    is_expansion = false;
                }
			}
			else
			{
                //縮小させます
                if (now_scale < gameObject.GetComponent<RectTransform>().localScale.x)
				{
					gameObject.GetComponent<RectTransform>().localScale -= new Vector3(plus_scale, plus_scale, 0) * Time.deltaTime;
				}
				else
				{
					//定めた値よりちっちゃくなっちゃったら戻す
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(now_scale, now_scale, 1);

                    //変更したらフラグを戻しておく
                    is_expansion = true;
                }
			}

			//もし初めて開いたなら
			if(!before_open)
			{
				//開いていなかった場合はタップの処理を許可する
				ign_tap.SetIgnore(false);
				GetComponent<Image>().sprite = image_open;			//絵を変更する
			}
		}

        //このコンポーネントはタップされたらオブジェクトを移動させるので
        //そんなことがあった場合にしていしていた行為を予約してもらう
        if(tap.IsTapped())
        {
            // Latched until IsTapped is called, so a tap seen in any frame is kept until the
            // reader polls.
            is_tapped = true;
        }
	}

	/// <summary>
	/// 泊を作成した場合に呼び出してあげてください
	/// </summary>
	/// <param name="pos">位置</param>
	/// <param name="story_order">何話か</param>
	/// <param name="now_character">誰のマップか</param>
	public void SetInfo(Vector2 pos, float story_order, SaveDataConstNumber.CharacterName now_character)
	{							//ここは何章かのこと
		//コピー方のオブジェクトなので座標空間を修正
		gameObject.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y, 0);
		this.order = story_order;
		this.character = now_character;		//誰のマップ化
	}

    /// <summary>
    /// これを使えるのは、タップコンポーネントを持っていて、それが反応した時だけです。
    /// </summary>
    public bool IsTapped()
    {
        // Read-and-clear: each tap is reported once, and a second call in the same frame returns
        // false.
        bool tap = this.is_tapped;
        this.is_tapped = false;

        return tap;
    }
}
