/*
 * Runs the Item scene loaded on top of another. Start makes the Item scene active and shows the
 * dialog. Each frame, if one row has a nonzero use count, that row stays active and the others are
 * dimmed. When the dialog answers OK, the selected item changes the captured character's gauge and
 * the used items are removed. Any answer hides the rows and unloads the Item scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemMgr : MonoBehaviour {
	public Dialog dialog;
	public ItemItem[] have_item;
	public Text no_item;
	public int gauge_plus_num = 5;

	private bool go_next_scene;
	private int select_item = -1;

	// Use this for initialization
	void Start () {
		Scene scene = SceneManager.GetSceneByName("Item");
		SceneManager.SetActiveScene(scene);

		go_next_scene = false;

		dialog.Appear ();
	}
	
	// Update is called once per frame
	void Update () {
		int use = -1;
		bool none = true;
		
		if (go_next_scene == false) {
			for (int i = 0; i < have_item.Length; i++) {
				// If several rows have a nonzero count, the last one wins; -1 means nothing is
				// chosen, so every row is shown.
				if (have_item [i].GetUseNum () != 0) {
					use = i;
				}
				if (have_item [i].IsNone () == false) {
					none = false;
				}
			}
			select_item = use;

			if (none == true) {
				no_item.color = new Color (1, 1, 1, 1);
			}
			if (select_item != -1) {
				for (int i = 0; i < have_item.Length; i++) {
					if (select_item == i) {
						have_item [select_item].Appear ();
					} else {
						have_item [i].Hide ();
					}
				}
			} else {
				foreach (var item in have_item) {
					item.Appear ();
				}
			}
		}
		Dialog.DialogResult result = dialog.GetState();
		if ( result != Dialog.DialogResult.NONE ) {
			if (result == Dialog.DialogResult.OK) {
				if (use != -1) {
					SaveDataConstNumber.CharacterName chara = Gauge.chara_data.GetCaptureCharacter();
					int gauge = Gauge.chara_data.Getgauge(chara);
					switch (have_item [select_item].GetItemKind()) {
						case SaveDataConstNumber.Itemname.candy:
							if (gauge < 100) {
								// Each unit moves the gauge by gauge_plus_num, so 3 candies at 5
								// add 15, and a gauge of 90 is passed as 105. Candies act only
								// below 100 and capsules only above 0.
								Gauge.chara_data.ChangeGauge (chara, gauge + (gauge_plus_num * have_item [select_item].GetUseNum ()));
								HeartNum.item_data.PlusItem (have_item [select_item].GetItemKind (), -have_item [select_item].GetUseNum());
							}
							break;
						case SaveDataConstNumber.Itemname.capsule:
							if (0 < gauge) {
								Gauge.chara_data.ChangeGauge (chara, gauge - (gauge_plus_num * have_item [select_item].GetUseNum ()));
								HeartNum.item_data.PlusItem (have_item [select_item].GetItemKind (), -have_item [select_item].GetUseNum());
							}
							break;
					}
				}
			}
			// go_next_scene stops the row loop, so Appear does not undo Hide in frames before the
			// unload finishes.
			go_next_scene = true;
			foreach (var item in have_item) {
				item.Hide ();
			}
			dialog.Hide();
			SceneManager.UnloadSceneAsync("Item");
		}
	}
}
