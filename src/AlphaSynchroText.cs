/*
 * Every LateUpdate this object's Text takes its alpha from synchro_obj. An Image there is
 * preferred and a Text is the fallback, and the Text's own RGB stays as it is.
 */
using UnityEngine;

public class AlphaSynchroText : MonoBehaviour
{
	public GameObject synchro_obj;

	private UnityEngine.UI.Image obj_img;

	private UnityEngine.UI.Text obj_text;

	private UnityEngine.UI.Text my_text;

	private Color color;

	// Use this for initialization
	void Start ()
	{
		my_text = this.gameObject.GetComponent<UnityEngine.UI.Text> ();
		obj_img = this.synchro_obj.GetComponent<UnityEngine.UI.Image> ();
		obj_text = this.synchro_obj.GetComponent<UnityEngine.UI.Text> ();

	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		color = my_text.color;

		// If synchro_obj has neither component, the alpha is left unchanged.
		if (obj_img) {
			color.a = obj_img.color.a;
		} else if (obj_text) {
			color.a = obj_text.color.a;
		}
		my_text.color = color;
	}
}
