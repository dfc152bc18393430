/*
 * Each LateUpdate copies the alpha of the Image on synchro_obj onto this object's Image while
 * keeping the RGB read in Start, so this image fades along with the other one. With hide_no_image
 * set, a missing sprite forces alpha to zero instead.
 */
using UnityEngine;

public class AlphaSynchroImage : MonoBehaviour
{
	public GameObject synchro_obj;
	public bool synchro = true;
	public bool hide_no_image = true;

	private UnityEngine.UI.Image obj_img;

	private UnityEngine.UI.Image my_img;

	private float alpha;

	private float red;

	private float green;

	private float blue;

	private Color color;

	// Use this for initialization
	void Start ()
	{
		my_img = this.gameObject.GetComponent<UnityEngine.UI.Image> ();
		color = my_img.color;
		// The tint is read only once, so later RGB changes to this Image are overwritten every
		// frame while synchro is on.
		red = color.r;
		green = color.g;
		blue = color.b;
		obj_img = this.synchro_obj.GetComponent<UnityEngine.UI.Image> ();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		float now_alpha = alpha;
		if (synchro) {
			if (hide_no_image) {
				if (my_img.sprite == null) {
					alpha = 0;
					my_img.color = new Color (red, green, blue, alpha);
				}
				else
				{
					color = obj_img.color;
					alpha = color.a;
					my_img.color = new Color(red, green, blue, alpha);
				}
			}
			else
			{
				color = obj_img.color;
				alpha = color.a;
				my_img.color = new Color(red, green, blue, alpha);
			}
		}
	}
}
