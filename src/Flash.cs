/*
 * Makes an Image blink by moving its colour linearly between dark_color and light_color. Each
 * half-cycle takes second seconds and snaps to its end colour before the direction reverses. When
 * limit is set, blinking stops for good and the image is held at dark_color once obj_scroll's
 * local position passes a threshold in that direction. Pause hides the image and freezes the
 * cycle, and Resume restores the saved alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flash : MonoBehaviour {
	public enum Limit {
		NONE = -1,
		RIGHT,
		LEFT,
		UP,
		DOWN
	};
	public Color light_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color dark_color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

	public float second = 0.5f;
	private Color plus_color;
	private float time_lapsed;
	public Limit limit = Limit.NONE;
	public int limit_pos;//シーン配置の座標分だけ右にスクロールした状態を決める（基本ゼロ）
	/// <summary>
	/// Margin added to the threshold built from limit_pos.
	/// </summary>
	private int blank = 10;
	public GameObject obj_scroll;
	private RectTransform rectra;
	public bool non_flash = false;

	#region Private変数
	private bool light;
	private Image image;
	private float save_alpha;
	private bool is_pause;
	#endregion
	// Use this for initialization
	void Start () {
		if (limit != Limit.NONE) {
			rectra = obj_scroll.GetComponent<RectTransform>();
		}

		image = GetComponent<Image>();
        
        // Change per second of each channel. With alpha going from 1 to 0 over 0.5 s, the alpha
        // rate is 2 per second.
        plus_color = new Color(
			(light_color.r - dark_color.r) / second,
			(light_color.g - dark_color.g) / second,
			(light_color.b - dark_color.b) / second,
			(light_color.a - dark_color.a) / second);

        light = false;
		time_lapsed = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (is_pause) {
			return;
		}

		// With limit_pos 0, RIGHT triggers at x <= 10 and LEFT at x >= -10. check_flash starts
		// from non_flash, so once it is set it is never cleared here.
		if (limit != Limit.NONE) {
			bool check_flash = non_flash;
			switch (limit) {
			case Limit.RIGHT:
				if (rectra.localPosition.x <= -(limit_pos - blank)) {
					check_flash = true;
				}
				break;
			case Limit.LEFT:
				if (-(limit_pos + blank) <= rectra.localPosition.x) {
					check_flash = true;
				}
				break;
			case Limit.UP:
				if (rectra.localPosition.y <= -(limit_pos - blank)) {
					check_flash = true;
				}
				break;
			case Limit.DOWN:
				if (-(limit_pos + blank) <= rectra.localPosition.y) {
					check_flash = true;
				}
				break;
			default:
				break;
			}
			this.non_flash = check_flash;
		}

		if (non_flash) {
			image.color = dark_color;
		}

		float deltatime = Time.deltaTime;
		time_lapsed += deltatime;
		// At the end of a half-cycle the colour snaps to the end it was heading for (light_color
		// while light is true), then the direction flips. light starts false, so the first
		// half-cycle dims.
		if (second < time_lapsed) {
			time_lapsed = 0.0f;
			if (!non_flash) {
				if (light) {
					image.color = light_color;
				}
				else {
					image.color = dark_color;
				}
			}
			light = !light;
		}
		else if (!non_flash) {
			if (light) {
				image.color += plus_color * deltatime;
			}
			else {
				image.color -= plus_color * deltatime;
			}
		}
	}
	/// <summary>
	/// Fetches the Image itself, so it also works before Start has run.
	/// </summary>
	public void Pause() {
		this.image = GetComponent<Image>();
		this.save_alpha = this.image.color.a;
		this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, 0.0f);
		this.is_pause = true;
	}
	public void Resume() {
		this.image = GetComponent<Image>();
		this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, this.save_alpha);
		this.is_pause = false;
	}
}
