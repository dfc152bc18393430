/*
 * Wraps a Dialog for the heart-reward popup. The object named "Rotate" spins every frame. Appear
 * picks the image that matches the heart count and plays the pickup sound, and the other methods
 * pass calls through to the Dialog.
 */
using UnityEngine;

public class GetHeartDialog : MonoBehaviour
{
    public int rotate_speed;
    RectTransform rotate;
    float angle;
    Dialog dialog;
    Dialog.DialogResult result;

    // Use this for initialization
    void Start()
    {
        dialog = GetComponent<Dialog>();
        rotate = GameObject.Find("Rotate").gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // angle grows by rotate_speed degrees per second and is applied as a Z rotation.
        angle += rotate_speed * Time.deltaTime;
        rotate.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

    }
    public void Appear(int heart_num)
    {
        // One heart shows image 0 and three hearts show image 2, so background needs one sprite
        // per count; BoyAnim supplies three.
        dialog.ChangeImage(heart_num - 1);
        AudioController.instance.PlaySE(AudioController.SE_LIST.heart_get);
        dialog.Appear();
    }

    public void Hide()
    {
        dialog.Hide();
    }

    public Dialog.DialogResult GetState()
    {
        Dialog.DialogResult result = dialog.GetState();
        Debug.Log("oooooooo-" + result);
        return result;
    }

    public bool IsAppear()
    {
        return dialog.IsAppear();
    }
    public void SetBackground(Sprite[] background)
    {
        GetComponent<Dialog>().background = new Sprite[background.Length];
        GetComponent<Dialog>().background = background;
    }
}
