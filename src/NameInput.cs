/*
 * The player's name input field shows the saved name, opens when a touch begins inside the
 * object's BoxCollider2D, and stores the checked name through ConfigData.
 */
using System.Linq;
using GodTouch;
using UnityEngine;
using UnityEngine.UI;

public class NameInput : MonoBehaviour {
    InputField inputField;

    Vector2 touch_point;

    void Start()
    {
        inputField = GetComponent<InputField>();
        inputField.text = DataManager.ConfigData.GetPlayerName();
    }

    void Update()
    {
        touch_point.x = GodTouch.GodTouch.GetPosition().x;
        touch_point.y = GodTouch.GodTouch.GetPosition().y;

        GodPhase godphase = GodTouch.GodTouch.GetPhase();
        switch (godphase)
        {
        case GodPhase.Began:
            Debug.Log(touch_point);

            var col = gameObject.GetComponent<BoxCollider2D>();
            // Only the began phase is tested, so a drag into the collider does not open the field.
            if (col.OverlapPoint(touch_point) == true)
            {
                inputField.ActivateInputField();
            }
            break;
        }
    }

    public void ChangeName() {
    }

    public void SaveName() {
        inputField.text = StringCut.Cut(inputField.text, 10);

        // Empty or taboo input falls back to the stored name.
        if(string.IsNullOrEmpty(inputField.text) || NameInputMgr.taboo_name.Any(c => c == inputField.text)) {
            inputField.text = DataManager.ConfigData.GetPlayerName();
        }

        DataManager.ConfigData.ChangeName(inputField.text);
    }
}
