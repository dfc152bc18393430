/*
 * Assembles a character from a body Image and six child part objects, positions and scales them
 * from NovelPartMgr.parts_data, and swaps part textures loaded from Resources. Awake indexes the
 * parts so that a Parts value is also its array index. SetId lays out every part for a data entry,
 * and SetSize rescales the body for a size slot; each reuses the id or size the other stored. Hide
 * and Apear only set flags, which Update applies on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boy : MonoBehaviour {
	private Image image;
	public string file_path;
	public string none = "none";

	public enum Parts
    {
        body,
        arm,
        eye,
        mouth,
        brow,
		effect_A,
		effect_B,
    };

	private Color color;

	private float alpha;
	private float old_alpha;

	bool appear;
	bool hide;

	RectTransform rectra;
	ChangeImage change_image;

	private int size;
	private int id;

	GameObject[] boy;

	void Awake () {
		change_image = GetComponent<ChangeImage>();
		image = GetComponent<Image>();
		boy = new GameObject[7];
		boy[0] = gameObject;
		for(int i = 0; i < boy.Length - 1; i++) {
			// Index 0 is this object, and i+1 runs from 1 to 6, finding the children named arm,
			// eye, mouth, brow, effect_A and effect_B, so each of them must exist under this
			// transform.
			boy[i + 1] = gameObject.transform.Find(((Parts)(i + 1)).ToString()).gameObject;
		}
		size = 1;
		id = 0;
		alpha = image.color.a;
		appear = false;
		hide = false;
	}
	
	// Update is called once per frame
	void Update () {
		old_alpha = alpha;

		if (appear) {
			image.color = new Vector4(1, 1, 1, 1);
			appear = false;
		}
		else if(hide) {
			image.color = new Vector4(1f, 1, 1, 0f);
			hide = false;
		}

		alpha = image.color.a;

		// Logs only on the frame the body goes from fully transparent to fully opaque.
		if(old_alpha == 0 && alpha == 1)
		{
			Debug.Log("Body_Appear");
		}
	}

	public void Hide() {
		hide = true;
	}

	public void Apear() {
		appear = true;
	}

	// 体のサイズの調整
	public void SetSize(int boy_size) {
		size = boy_size;
		rectra = GetComponent<RectTransform>();
		rectra.localScale = new Vector3(
			NovelPartMgr.parts_data[id].scale[boy_size],
			NovelPartMgr.parts_data[id].scale[boy_size],
			NovelPartMgr.parts_data[id].scale[boy_size]
		);
		rectra.localPosition = NovelPartMgr.parts_data[id].body[boy_size].pos;
    }

	// 体の大きさ・位置の調整
	public void SetId(int boy_id) {
		// Body size and position come from slot 0 at scale 1. The eye, mouth, brow and both
		// effects share the face rect, and the arm gets its own rect. Finally the current size's
		// scale and position are applied.
		id = boy_id;

		rectra = GetComponent<RectTransform>();
		rectra.localScale = new Vector3(1f, 1f, 1f);
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].body[0].size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].body[0].pos;

		rectra = boy[3].GetComponent<RectTransform>();
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].face.size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].face.pos;
		rectra = boy[2].GetComponent<RectTransform>();
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].face.size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].face.pos;
		rectra = boy[4].GetComponent<RectTransform>();
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].face.size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].face.pos;

		rectra = boy[1].GetComponent<RectTransform>();
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].arm.size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].arm.pos;

		rectra = boy[5].GetComponent<RectTransform>();
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].face.size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].face.pos;

		rectra = boy[6].GetComponent<RectTransform>();
		rectra.sizeDelta = NovelPartMgr.parts_data[boy_id].face.size;
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].face.pos;

		rectra = GetComponent<RectTransform>();
		rectra.localScale = new Vector3(
			NovelPartMgr.parts_data[boy_id].scale[size],
			NovelPartMgr.parts_data[boy_id].scale[size],
			NovelPartMgr.parts_data[boy_id].scale[size]
		);
		rectra.localPosition = NovelPartMgr.parts_data[boy_id].body[size].pos;
	}

	public void ChangeImage(Parts parts, string file_name)
    {
        change_image = boy[(int)parts].GetComponent<ChangeImage>();
        // The second argument is true only when file_name equals the none field.
        change_image.Change(Resources.Load(file_path + file_name) as Texture2D, file_name == none);
    }
}
