/*
 * Turns pointer presses on a UI Image into taps, sounds, scene loads and a two-state look: the A
 * look is the base sprite, scale 1 and white, and the B look is image_B, size_change and
 * color_change. OnPointerDown hit-tests the press, stamps its time and, with down_to_change, shows
 * the B look until OnPointerUp restores A. OnPointerClick counts as a tap only within invalid_time
 * of that stamp. A tap plays the SE, then either loads scene_change or, with each_tap_to_change,
 * flips between the A and B looks. Tap() runs the same tap steps without the time window. Each
 * pointer event latches a flag that other scripts poll through the IsTapped, IsTapDown and IsTapUp
 * calls, and each call clears its flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

/// <summary>
/// シーン移行/色変更
/// </summary>
public class TapDetection : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {

    /// <summary>
    /// Opaque white means no colour change: a color_change equal to it turns colour effects off,
    /// and the A look restores it.
    /// </summary>
    static Color def_color = new Color(1, 1, 1, 1);

    // 有効なタイマー
    const float invalid_time = 1.5f;

    // 経過時間
    private float time_elapsed = 0;

    /// <summary>
    /// image change
    /// </summary>
    public Sprite image_A = null;
    public Sprite image_B = null;

    // down_to_change = true で 状況発生時
    public bool down_to_change = false;
    // かわるごとに変更させたいか.
    public bool each_tap_to_change = false;

    // シーン
    public string scene_change = null;

    // 当たり判定
    public bool correct_collision = false;
    public Collider2D collider_A = null;
    public Collider2D collider_B = null;

    /// <summary>
    /// By default the colour change is off, because color_change equals def_color.
    /// </summary>
    public Color color_change = def_color;

    /// <summary>
    /// 1.0 turns scaling off. Any other value becomes the uniform x and y scale of the B look.
    /// </summary>
    public float size_change = 1.0f;

    /// SE
    public AudioController.SE_LIST SE;
    AudioController audio_ctrl = null;

    Image img = null;
    RectTransform rectra = null;

    /// <summary>
    /// Holds the two-state look for each_tap_to_change: false means the A look is showing and the
    /// next tap switches to B.
    /// </summary>
    bool tap_count = false;
    /// <summary>
    /// The three flags below are latches that are set by events and cleared when read.
    /// </summary>
    bool is_tapped = false;
    bool is_tap_down = false;
    bool is_tap_up = false;

    // Use this for initialization
    void Start ()
	{
		img 	= GetComponent<Image> ();
		rectra = GetComponent<RectTransform> ();

		// AudioController
		audio_ctrl = AudioController.instance;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnPointerClick (PointerEventData event_data)
	{
		// For example, a press at 10.0 s followed by a click at 11.2 s gives 1.2 < 1.5, so the
		// click counts, while a click at 11.6 s is ignored. Before any press, time_elapsed is 0,
		// so clicks count only while Time.time is under 1.5.
		if (Time.time - time_elapsed < invalid_time) {
            bool collision = false;	// インターフェースが重なっている.
            // When correct_collision is off, every click hits. When it is on, the collider that
            // matches the current sprite decides.
            if (!correct_collision) {
                collision = true;
            }
            else if(image_A != null && img.sprite == image_A){
                // Only x and y of the touch position are used, because OverlapPoint takes a 2D
                // point.
                Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
                collision = collider_A.OverlapPoint(pos);
            }
            else if (image_B != null && img.sprite == image_B) {
                Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
                collision = collider_B.OverlapPoint(pos);
            }
            else {
                // If the sprite is neither A nor B, the hit test falls back to collider_A.
                Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
                collision = collider_A.OverlapPoint(pos);
            }

            if(collision){

				is_tapped = true;

				// play SE.
				if (audio_ctrl) {
					audio_ctrl.PlaySE (SE);
				}

				// change the scene.
				if (!String.IsNullOrEmpty (scene_change)) {
					// Finds the loader by object name on each tap, so an object named LoadIcon
					// with a Load component must exist.
					Load load = GameObject.Find ("LoadIcon").GetComponent<Load> ();
					load.LoadNextScene (scene_change);

				}
				else if(each_tap_to_change) {

					// image change
					if (!tap_count) {
						if (image_B != null) {
							img.sprite = image_B;
						}
						if (size_change != 1.0f) {
							// z stays 1 so that only the 2D size changes.
							rectra.localScale = new Vector3 (size_change, size_change, 1.0f);
						}
						if (color_change != def_color) {
							img.color = color_change;
						}
					} else if (tap_count) {
						if (image_A != null) {
							img.sprite = image_A;
						}
						if (size_change != 1.0f) {
							rectra.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
						}
						if (color_change != def_color) {
							img.color = def_color;
						}
					}
					// The flip happens after the look is applied, so the next tap applies the
					// other look.
					tap_count = !tap_count;
				}
			}
		}
	}

    // タップ開始.
	public void OnPointerDown (PointerEventData event_data)
	{
        bool collision = false;	// インターフェースが重なっている.
        if (!correct_collision) {
            collision = true;
        }
        else if(image_A != null && img.sprite == image_A){
            Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
            collision = collider_A.OverlapPoint(pos);
        }
            else if(image_B != null && img.sprite == image_B) {
            Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
            collision = collider_B.OverlapPoint(pos);
        }
        else {
            Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
            collision = collider_A.OverlapPoint(pos);
        }
        // Only a press that hits starts the click window and shows the pressed look.
        if(collision){

            is_tap_down = true;
			// The stamp that OnPointerClick compares against invalid_time.
			time_elapsed = UnityEngine.Time.time;

			if (down_to_change) {
				if (image_B != null) {
					img.sprite = image_B;
				}
				if (size_change != 1.0f) {
					rectra.localScale = new Vector3 (size_change, size_change, 1.0f);
				}
				if (color_change != def_color) {
					Debug.Log (color_change);
					img.color = color_change;
				}
			}
		}
	}

    // タップ終了.
	public void OnPointerUp (PointerEventData event_data)
	{
        // Release runs with no hit test, so the up latch is set and the A look restored even when
        // the press missed.
        is_tap_down = false;
        is_tap_up = true;

        if (down_to_change) {
			if (image_A != null) {
				img.sprite = image_A;
			}
			if (size_change != 1.0f) {
				rectra.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			}
			if (color_change != def_color) {
				img.color = def_color;
			}
		}
	}

	/// <summary>
	/// 押されたか 押されていない間は false を返す.
	/// </summary>
	public bool IsTapped ()
	{
		// Read-and-clear: the first call after a tap returns true and later calls return false
		// until the next tap, so only one poller sees each tap.
		bool is_tapped_buff = is_tapped;
		is_tapped = false;
		return is_tapped_buff;
	}

	public bool IsTapDown ()
	{
		bool is_tap_down_buff = is_tap_down;
		is_tap_down = false;
		return is_tap_down_buff;
	}

	public bool IsTapUp ()
	{
		bool is_tap_up_buff = is_tap_up;
		is_tap_up = false;
		return is_tap_up_buff;
	}


    /// <summary>
    /// 現在のイメージ状況などを取得.
    /// </summary>
    public bool IsOn ()
	{
		// && binds tighter than ||, so the three checks are independent and any one is enough. For
		// example, with size_change 1.2 and localScale.x 1.2 this returns true even if the sprite
		// is still image_A.
		if (image_B != null && img.sprite == image_B ||
		    size_change != 1.0f && rectra.localScale.x == size_change ||
		    color_change != def_color && img.color == color_change) {

			return true;
		}

		return false;
	}

	/// <summary>
	/// 現在の状況が何であっても 強制的に反転させたい.
	/// </summary>
	public void Tap ()
	{
		// The same hit test and tap steps as OnPointerClick, but with no invalid_time window.
		bool collision = false;	// インターフェースが重なっている.
		if (!correct_collision) {
			collision = true;
		}
    else if(image_A != null && img.sprite == image_A){
      Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
      collision = collider_A.OverlapPoint(pos);
    }
        else if(image_B != null && img.sprite == image_B) {
      Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
      collision = collider_B.OverlapPoint(pos);
    }
    else {
      Vector2 pos = new Vector2(GodTouch.GodTouch.GetPosition().x, GodTouch.GodTouch.GetPosition().y);
      collision = collider_A.OverlapPoint(pos);
    }
    if(collision){

			is_tapped = true;

			// play SE.
			if (audio_ctrl) {
				audio_ctrl.PlaySE (SE);
			}

			// change the scene.
			if (!String.IsNullOrEmpty (scene_change)) {
				Load load = GameObject.Find ("LoadIcon").GetComponent<Load> ();
				load.LoadNextScene (scene_change);

			} else if (each_tap_to_change) {

				// image change
				if (!tap_count) {
					if (image_B != null) {
						img.sprite = image_B;
					}
					if (size_change != 1.0f) {
						rectra.localScale = new Vector3 (size_change, size_change, 1.0f);
					}
					if (color_change != def_color) {
						img.color = color_change;
					}
				} else if (tap_count) {
					if (image_A != null) {
						img.sprite = image_A;
					}
					if (size_change != 1.0f) {
						rectra.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					}
					if (color_change != def_color) {
						img.color = def_color;
					}
				}
				// Keeps the toggle shared with OnPointerClick, so taps from either path alternate
				// the same look.
				tap_count = !tap_count;
			}
		}
	}
}
