/*
 * Steps the salon tutorial through a fixed sequence: a timed first text, a prompt to tap for
 * hearts, a timed second text, an offer to watch the TV ad, then a list of closing texts before
 * the Tutorial_Map scene loads. Each Update first detects whether the heart dialog or the TV
 * dialog closed since the last frame. It then runs the current state's check and applies entry
 * actions only on a state change. The SD and TV IgnoreTap components decide which object accepts
 * touches at each step.
 */
using UnityEngine;
using UnityEngine.UI;

//#####サロンのチュートリアルのクラス#####
public class Tutorial_Salon : MonoBehaviour {
	//状態
	enum State{
		TEXT_1,
		SD_TAP,
		TEXT_2,
		TEXT_3,
		TV_ADS,
		TEXT_4,
		GO_NEXT,
	};

	public float wait_second = 3.0f;

	//タッチ検出コンポーネント
	public IgnoreTap SD;
	public IgnoreTap TV;

	//ハート獲得時ダイアログ
	public GetHeartDialog heart_dialog;
	//テレビを見るかどうか聞くダイアログ
	public Dialog tv_dialog;

	//動かすの矢印のオブジェクト
	private Image arrow_1;
	private Image arrow_2;

	//チュートリアルメッセージを表示するオブジェクト
	public Text obj_text;

	public string text_1;
	public string text_2;
	public string text_3;
	public string[] text_4;

	//状態の取得の格納
	private State state;
	private State old_state;

	//タイマー
	private Timer timer;

	//アペアーフラグ
	private bool get_heart_appear;
	private bool get_tv_appear;

	private int text_count;


	/// <summary>
	/// Both touch targets are blocked in Awake, so neither accepts a tap before Start has set up
	/// the tutorial.
	/// </summary>
	void Awake() {
		//タッチを受け付けない
		SD.SetIgnore(true);
		TV.SetIgnore(true);
	}
	//はじめの一回だけ
	void Start () {
		//オブジェクト格納
		arrow_1 = GameObject.Find("Tutorial_Arrow_1").GetComponent<Image>();
		arrow_2 = GameObject.Find("Tutorial_Arrow_2").GetComponent<Image>();
		//タイマー格納
		timer = this.GetComponent<Timer>();


		//初期化
		text_count = 0;
		timer.Set(wait_second);
		SD.SetIgnore(true);
		TV.SetIgnore(true);
		arrow_1.color = new Color(1, 1, 1, 0);
		arrow_2.color = new Color(1, 1, 1, 0);
		obj_text.text = text_1;
		state = State.TEXT_1;
		get_heart_appear = false;
		timer.CountStart();
	}
	
	void Update () {
		//状態の格納
		old_state = state;

		//ダイアログがでているかのチェック
		bool get = false;
		// A close is detected by comparing IsAppear with last frame's value, so get is true only
		// on the frame the heart dialog disappears. next works the same way for the TV dialog.
		bool old_get = get_heart_appear;
		get_heart_appear = heart_dialog.IsAppear();
		//ダイアログが消えたとき
		if(old_get && !get_heart_appear)
		{
			get = true;
		}
		//"はい/いいえ"ダイアログがとじたかどうかのチェック	
		bool next = false;
		bool old_next = get_tv_appear;
		get_tv_appear = tv_dialog.IsAppear();
		//ダイアログが消えたとき
		if(old_next && !get_tv_appear)
		{
			next = true;
		}

		//状態に合ったチェック
		switch(state){
		//文章１を表示
		case State.TEXT_1:
			//どこも入力を受け付けない
			SD.SetIgnore(true);
			TV.SetIgnore(true);
			//時間でスルー
			if(timer.IsTimeUp()){
				state = State.SD_TAP;
			}
			break;
		//ハート取得の押下を促すのでスルー
		case State.SD_TAP:
			TV.SetIgnore(true);
			//ハートを取得したら
			if(get){
				state = State.TEXT_2;
			}
			break;
		case State.TEXT_2:
			//どこも入力を受け付けない
			SD.SetIgnore(true);
			TV.SetIgnore(true);
			//時間でスルー
			if(timer.IsTimeUp()){
				state = State.TEXT_3;
			}
			break;
		//広告を促し
		case State.TEXT_3:
			SD.SetIgnore(true);
			//プッシュされたら
			if(next){
				// Once the TV dialog closes, SHOW moves to TV_ADS and FAILD skips to TEXT_4. Any
				// other result stays in TEXT_3, and the check waits for the dialog's next close.
				ShowAds.Stage result = ShowAds.GetState();
				//広告が正しく再生されたら
				if (result == ShowAds.Stage.SHOW) {
					state = State.TV_ADS;
				}
				//再生中にとじられたら
				else if (result == ShowAds.Stage.FAILD) {
					state = State.TEXT_4;
				}
			}
			break;
		//広告
		case State.TV_ADS:
			SD.SetIgnore(true);
			TV.SetIgnore(true);
			//広告が終わったら
			if(get || next){
				// Either dialog closing ends the ad step.
				state = State.TEXT_4;
			}
			break;
		//文章３描写
		case State.TEXT_4:
			SD.SetIgnore(true);
			TV.SetIgnore(true);
			//テキストを一定時間描写したら
			if(timer.IsTimeUp()){
				// Entering TEXT_4 shows text_4[text_count], which is 0 unless a close advanced it.
				// Each timeout then advances one message. Past the last message the scene load
				// starts, and GO_NEXT has no case, so Update does nothing further.
				text_count++;
				//文章の描写が終わっていなかったら
				if(text_count < text_4.Length){
					obj_text.text = text_4[text_count];
					timer.CountStart();
				}
				//終わっていたら
				else{
					//ローディングアイコンオブジェクト格納
					Load Icon = GameObject.Find("LoadIcon").GetComponent<Load>();
					//マップへシーンを変更
					Icon.LoadNextScene("Tutorial_Map");
					state = State.GO_NEXT;
				}
			}
			break;
		}
		//状態が変化したとき
		if(old_state != state){
			switch(state){
			// Entry actions run once per transition. SD_TAP is the only state that unblocks SD,
			// and every later state blocks it again each frame.
			case State.SD_TAP:
				//ハートにタッチをあてる
				SD.SetIgnore(false);
				//矢印を表示
				arrow_1.color = new Color(1, 1, 1, 1);
				break;
			case State.TEXT_2:
				//矢印１を消して
				arrow_1.color = new Color(1, 1, 1, 0);
				//文章を書く
				obj_text.text = text_2;
				//時間計測（ハート描写が終わったら）
				timer.CountStart();
				break;
			case State.TEXT_3:
				//矢印**2**
				arrow_2.color = new Color(1, 1, 1, 1);
				//テキストを描写
				obj_text.text = text_3;
				//テレビのアイコンを表示
				TV.SetIgnore(false);
				break;
			case State.TV_ADS:
				//矢印２を消す
				arrow_2.color = new Color(1, 1, 1, 0);
				break;
			case State.TEXT_4:
				//矢印消し
				arrow_2.color = new Color(1, 1, 1, 0);
				//文章描写
				obj_text.text = text_4[text_count];
				//時間計測開始
				timer.CountStart();
				break;
			}
		}
	}
}
