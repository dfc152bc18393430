using UnityEngine;
using UnityEngine.UI;

public class Textbox : MonoBehaviour
{
    public Vector3 up_pos;
    public Vector3 down_pos;
	Image img;
	// Use this for initialization
	void Start ()
	{
	    img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Moves the text box between the two positions set in the Inspector.
    /// </summary>
    public void SetPos(bool is_up)
    {
        if(is_up)
        {
            img.rectTransform.localPosition = up_pos;
        }else
        {
            img.rectTransform.localPosition = down_pos;
        }
    }
}
