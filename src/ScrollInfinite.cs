/*
 * Implements a horizontal swipe carousel that loops over ITEM_NUM child tiles named "0" onward.
 * Three tiles sit in view slots at -item_width, 0 and +item_width around the tile at index rotate,
 * and the rest are parked at -2 * item_width. Update drags the container with the finger and
 * decides on release whether the swipe was long enough. It then moves the container toward the
 * target by speed per second. On arrival it snaps the container back to 0 and, unless the swipe
 * was cancelled, shifts rotate by one and lays the tiles out again around the new centre.
 */
using UnityEngine;

// スクロールの無限ループ、先に作ったものをコピーし、修正したもの
public class ScrollInfinite : MonoBehaviour {
    private GameObject[] obj_scroll;
    private float[] tile_pos;
    private RectTransform rectra;
    private RectTransform[] tile_rectra;
	private int rotate;
	private bool tap_down;              //左クリックを維持するフラグ
    private int move;
    private float target_pos;
    private bool scroll;
    private float start_pos;
    private float tap_pos;
    private bool cancel;

	public int ITEM_NUM = 6;
    private int PARTS_NUM = 3;
    public int item_width = 720;
    public float speed = 0.5f;
    public float min_scroll_len = 240f;

	// Use this for initialization
	void Start () {
		rectra = GetComponent<RectTransform> ();
        obj_scroll = new GameObject[ITEM_NUM];
        tile_rectra = new RectTransform[obj_scroll.Length];

		tile_pos = new float[PARTS_NUM];

		move = 0;
		target_pos = 0f;

		// どのキャラクターが選ばれてるか取得
		SaveDataConstNumber.CharacterName character = DataManager.CharacterData.GetCaptureCharacter ();
		// 取得したキャラクターに対応した数に設定
        if (character != SaveDataConstNumber.CharacterName.None)
        {
            // Character n is centred on tile n + 1, and tile 0 is shown when no character is
            // captured, so ITEM_NUM must be larger than the highest character value plus one.
            rotate = (int)character + 1;
        }
        else
        {
            rotate = 0;
        }

		for (int i = 0; i < obj_scroll.Length; i++) {
			// 表示する画像の取得し、取得した情報をセットする
			obj_scroll [i] = gameObject.transform.Find ( i.ToString() ).gameObject;
            tile_rectra[i] = obj_scroll[i].GetComponent<RectTransform>();
            if (i != rotate) {
                tile_rectra[i].localPosition = new Vector3(-item_width * 2, 0, 0);
            }
		}

        for (int i = 0; i < tile_pos.Length; i++)
        {
            tile_pos[i] = -item_width + item_width * i;
            // With ITEM_NUM 6, rotate 2 and item_width 720, tiles 1, 2 and 3 go to -720, 0 and
            // 720.
            tile_rectra[(rotate + (obj_scroll.Length - 1) + i) % obj_scroll.Length].localPosition = new Vector3(tile_pos[i], 0, 0);
        }
        tap_down = false;
		cancel = false;
		tap_pos = 0;
		start_pos = 0;
	}

	private void Update () {
        if (GodTouch.GodTouch.GetPhase() == GodTouch.GodPhase.Began)
        {
            tap_down = true;
            tap_pos = GodTouch.GodTouch.GetPosition().x;
            // start_pos keeps the press point for measuring the whole swipe on release, while
            // tap_pos follows each Moved frame.
            start_pos = tap_pos;
        }else  
        if (tap_down && GodTouch.GodTouch.GetPhase() == GodTouch.GodPhase.Moved)
        {
            // The step is the change since the last frame, so the container follows the finger
            // exactly.
            float diff = GodTouch.GodTouch.GetPosition().x - tap_pos;
            tap_pos = GodTouch.GodTouch.GetPosition().x;
            rectra.localPosition += new Vector3(diff, 0, 0);
            scroll = true;
        }else
        if (scroll && GodTouch.GodTouch.GetPhase() == GodTouch.GodPhase.Ended)
        {
            float diff = GodTouch.GodTouch.GetPosition().x - start_pos;
            Debug.Log("PosLen: " + diff);
            // A left swipe (negative diff) sets move to 1, which later moves the container left so
            // the tile on the right comes to the centre; a right swipe does the reverse.
            if (diff < 0)
            {
                move = 1;
            }
            else if (0 < diff)
            {
                move = -1;
            }
            else
            {
                move = 0;
            }
            // Swipes shorter than min_scroll_len keep move's direction but aim back at 0 with
            // cancel set.
            if (Mathf.Abs(diff) < min_scroll_len)
            {
                target_pos = 0;
                cancel = true;
                Debug.Log("Cancel");
            }
            else
            {
                target_pos = move * 720;
                Debug.Log(target_pos);
            }
            scroll = false;
            tap_down = false;
        }

        if (scroll == false && tap_down == false)
        {
            float itv = Time.deltaTime;
            float shortest = target_pos - rectra.localPosition.x;
            // pos is this frame's step: speed 1200 at 60 frames per second moves 20 units.
            float pos = speed * itv;

            // Cancel flips the direction. A cancelled left swipe (move 1) leaves the container
            // left of 0, so this branch moves it right until it reaches 0.
            if (cancel == false && move < 0 || cancel == true && 0 < move)
            {
                Debug.Log("Target: " + target_pos + ", Pos: " + rectra.localPosition.x);
                if (target_pos < -rectra.localPosition.x)
                {
                    rectra.localPosition += new Vector3(pos, 0, 0);
                }
                else
                {
                    // Snapping to 0 and laying out the tiles again around the new rotate leaves
                    // the view unchanged: the tile that slid into the centre is now in the 0 slot
                    // of a container that is back at 0.
                    rectra.localPosition = new Vector3(0, 0, 0);
                    if (cancel == false)
                    {
                        // Adding ITEM_NUM - 1 steps back one place without a negative modulo: with
                        // six tiles, rotate 0 becomes 5.
                        rotate = (rotate + (obj_scroll.Length - 1)) % obj_scroll.Length;
                        for (int i = 0; i < obj_scroll.Length; i++)
                        {
                            if (i != rotate)
                            {
                                tile_rectra[i].localPosition = new Vector3(-item_width * 2, 0, 0);
                            }
                        }
                        for (int i = 0; i < tile_pos.Length; i++)
                        {
                            tile_rectra[(rotate + (obj_scroll.Length - 1) + i) % obj_scroll.Length].localPosition = new Vector3(tile_pos[i], 0, 0);
                        }
                        Debug.Log("left");
                    }
                    else
                    {
                        cancel = false;
                    }
                    move = 0;
                    target_pos = 0;
                }
            }
            else if (cancel == false && 0 < move || cancel == true && move < 0)
            {
                Debug.Log("Target: " + target_pos + ", Pos: " + rectra.localPosition.x);
                if (-rectra.localPosition.x < target_pos)
                {
                    rectra.localPosition -= new Vector3(pos, 0, 0);
                    Debug.Log("Pos: " + rectra.localPosition.x);
                }
                else
                {
                    rectra.localPosition = new Vector3(0, 0, 0);
                    if (cancel == false)
                    {
                        // Stepping forward wraps around: with six tiles, rotate 5 becomes 0.
                        rotate = (rotate + 1) % obj_scroll.Length;
                        for (int i = 0; i < obj_scroll.Length; i++)
                        {
                            if (i != rotate)
                            {
                                tile_rectra[i].localPosition = new Vector3(-item_width * 2, 0, 0);
                            }
                        }
                        for (int i = 0; i < tile_pos.Length; i++)
                        {
                            tile_rectra[(rotate + (obj_scroll.Length - 1) + i) % obj_scroll.Length].localPosition = new Vector3(tile_pos[i], 0, 0);
                        }
                        Debug.Log("right");
                    }
                    else
                    {
                        cancel = false;
                    }
                    move = 0;
                    target_pos = 0;
                }
            }
            else
            {
                // With move 0, for example when there has been no swipe or a release with no
                // horizontal travel, the container is held at 0.
                rectra.localPosition = new Vector3(0, 0, 0);
            }
        }
	}

	// スクロール中かどうか
	public bool IsScroll () {
		return scroll;
	}

	public int GetRotate () {
		return rotate;
	}
}
