/*
 * Runs a tappable character sprite in the salon tutorial as a state machine over SLEEP, WAIT and
 * TAP. Start loads three sprite sequences from Resources and reads the captured character. Each
 * Update reads the heart count from HeartTime.salon_data and picks a state. Only when the state
 * changes does it swap the frames, speed and tap blocking. A tap while hearts are ready plays a
 * one-shot animation, after which the hearts are collected, added to HeartNum.item_data and shown
 * in a dialog that closes on OK.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;


public class Tutorial_BoyAnim : MonoBehaviour {
	public GameObject obj_dialog;
	public Image heart_1;
	public Image heart_2;

	private enum BoyState {
		NONE,
		SLEEP,
		WAIT,
		TAP
	};

	private TextureAnimation anim;
	private TapDetection tap;
	private IgnoreTap ignore;
	private GetHeartDialog dialog;

	private BoyState state;
	private BoyState old_state;
	private SaveDataConstNumber.CharacterName character;

	//ダイアログの出現フラグ
	private bool appear;

	private Sprite[] sd_A;
	private Sprite[] sd_B;
	private Sprite[] sd_C;


	// Use this for initialization
	void Start () {
		//画像の読み込み
		Load.LoadImage();

		//タッチ検出コンポーネントの取得
		tap = this.GetComponent<TapDetection>();
		//無視タッチコンポーネントの取得
		ignore = this.GetComponent<IgnoreTap>();
		//ダイアログコンポーネントの取得
		dialog = obj_dialog.GetComponent<GetHeartDialog>();

		//アニメーションコンポーネントの取得
		anim = this.GetComponent<TextureAnimation>();

		//状態を初期化
		state = BoyState.NONE;
		ignore.SetIgnore(true);
		appear = false;

		CharacterData cd = DataManager.CharacterData;
		character = cd.GetCaptureCharacter();

		//表示するキャラクター画像を取得
		Vector2 pivot = new Vector2(0.5f, 0.5f);

		//スチルの読み込み
		sd_A = new Sprite[8];
		// Each frame path is SalonMgr.file_path, the folder and a four-digit 1-based suffix, so
		// index 0 loads the file ending _0001.
		for(int n = 0; n < sd_A.Length; n++){
			//スチルの取得
			string name = SalonMgr.file_path + "N_SD_A/" + "N_SD_A_" + (n + 1).ToString().PadLeft(4,'0');
			Texture2D sdTexture = Resources.Load(name) as Texture2D;
			sd_A[n] = Sprite.Create(
				sdTexture,
				new Rect(0.0f, 0.0f, sdTexture.width, sdTexture.height),
				pivot
			);
		}

		sd_B = new Sprite[10];
		for(int n = 0; n < sd_B.Length; n++){
			//スチルの取得
			string name = SalonMgr.file_path + "N_SD_B/" + "N_SD_B_" + (n + 1).ToString().PadLeft(4,'0');
			Texture2D sdTexture = Resources.Load(name) as Texture2D;
			sd_B[n] = Sprite.Create(
				sdTexture,
				new Rect(0.0f, 0.0f, sdTexture.width, sdTexture.height),
				pivot
			);
		}

		sd_C = new Sprite[24];
		for(int n = 0; n < sd_C.Length; n++){
			//スチルの取得
			string name = SalonMgr.file_path + "N_SD_C/" + "N_SD_C_" + (n + 1).ToString().PadLeft(4,'0');
			Texture2D sdTexture = Resources.Load(name) as Texture2D;
			sd_C[n] = Sprite.Create(
				sdTexture,
				new Rect(0.0f, 0.0f, sdTexture.width, sdTexture.height),
				pivot
			);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Holds the state from before this frame's decisions, so the switch below reacts only to
		// transitions.
		old_state = state;

		//ハートの数の取得
		int heart = HeartTime.salon_data.GetNowHeartNum();

		//アニメーションが再生中の時にはアニメーションの終了判定を行う
		if(state == BoyState.TAP) {
			// Collection waits for the non-looping tap animation to finish. ResetHeartTime returns
			// the number of hearts that were ready, and that number goes to both the dialog and
			// the item store.
			if(anim.IsFinished()) {
				Debug.Log("Geeeeeeeeet!!");
				int num = HeartTime.salon_data.ResetHeartTime();
				dialog.Appear(num);
				HeartNum.item_data.PlusItem(SaveDataConstNumber.Itemname.heart, num);
				appear = true;
				state = BoyState.SLEEP;
			}
		}
		//ここから先はstateがTAP出なかったとき
		//ハートが1以上のとき
		else if(heart > 0) {
			// heart_1 lights from two hearts and heart_2 from three. With a single heart the
			// character waits, but neither image is changed here.
			state = BoyState.WAIT;
			//ハートが２つのとき
			if(heart > 1) {
				//ハートを１つ目を点灯
				heart_1.color = new Color(1, 1, 1, 1);
			}
			//ハートが３つのとき
			if(heart > 2) {
				//ハート２を点灯
				heart_2.color = new Color(1, 1, 1, 1);
			}
		} 
		//ここから先はハート０のとき
		else {
			state = BoyState.SLEEP;
			//ハートを非表示
			heart_1.color = new Color(1, 1, 1, 0);
			heart_2.color = new Color(1, 1, 1, 0);
		}

		///////WAIT状態のときだけタッチを受け付ける/////////
		if(state == BoyState.WAIT && tap.IsTapped()) {
			state = BoyState.TAP;
		}

		//状態が変化したとき　変化後の処理
		if(old_state != state) {
			// SLEEP and WAIT loop their frames, while TAP plays once so that IsFinished can end
			// it. NONE has no case.
			switch(state) {
				case BoyState.SLEEP:
					//画像切り替え
					ignore.SetIgnore(true);
					anim.SetTexure(sd_C);
					anim.PlayAnim(3.0f, true);
					break;
				case BoyState.WAIT:
					//画像切り替え
					ignore.SetIgnore(false);
					anim.SetTexure(sd_A);
					anim.PlayAnim(1.0f, true);
					break;
				case BoyState.TAP:
					//画像切り替え
					ignore.SetIgnore(false);
					anim.SetTexure(sd_B);
					anim.PlayAnim(0.5f, false);
					break;
			}
		}


		//ダイアログが出ているとき
		if(appear) {
			//ダイアログの反応があったら
			Dialog.DialogResult result = dialog.GetState();
			// Only an OK result hides the dialog; any other result leaves it shown and appear
			// stays true.
			if( result == Dialog.DialogResult.OK ) {
				appear = false;
				dialog.Hide();
				state = BoyState.SLEEP;
			}
		}
	}
}
