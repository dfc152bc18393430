/*
 * Drives the tappable salon character as a small state machine fed by the current heart count from
 * HeartTime.salon_data. With hearts waiting it is WAIT; a tap moves it to TAP. When the TAP
 * animation finishes, the heart timer is reset, the collected hearts are added to the items and
 * GetHeartDialog is shown until OK. With no hearts it is SLEEP, and a tap only nudges the sprite
 * up for a timed moment. Textures and animations are switched only on frames where the state
 * changed, by comparing against old_state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoyAnim : MonoBehaviour
{
    public float plus_pos = 10.0f;
    Vector3 def_pos;
    TextureAnimation anim;
    TapDetection tap;
    IgnoreTap ignore;
    public GameObject obj_dialog;
    GetHeartDialog dialog;
    public Image heart_1;
    public Image heart_2;
    public float second = 0.2f;
    private Timer timer;
    SaveDataConstNumber.CharacterName character;
    bool appear;

    // Use this for initialization
    void Start()
    {
        tap = GetComponent<TapDetection>();
        ignore = GetComponent<IgnoreTap>();
        dialog = obj_dialog.GetComponent<GetHeartDialog>();
        anim = GetComponent<TextureAnimation>();
        // Starting from NONE guarantees the first Update sees a change and loads the WAIT or SLEEP
        // textures.
        state = BoyState.NONE;
        ignore.SetIgnore(true);
        appear = false;

        character = DataManager.CharacterData.GetCaptureCharacter();

        string texture_path = "Texture/Salon/Dialog/";
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        Sprite[] sprite = new Sprite[3];
        for (int i = 0; i < sprite.Length; i++)
        {
            // For character index 0 this gives "Texture/Salon/Dialog/S_get001" through "S_get003".
            string path = texture_path + SalonMgr.boy_initial[(int)character] + "_get" + (i + 1).ToString().PadLeft(3, '0');
            Texture2D temp = Resources.Load(path) as Texture2D;

            if (temp != null)
            {
                sprite[i] = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), pivot);
            }
            else
            {
                // A missing texture still fills its slot, so the dialog always receives three
                // entries.
                sprite[i] = new Sprite();
            }
        }
        dialog.SetBackground(sprite);

        timer = GetComponent<Timer>();
        timer.Set(second);
        def_pos = GetComponent<RectTransform>().localPosition;
    }

    enum BoyState
    {
        NONE,
        SLEEP,
        WAIT,
        TAP
    }
    BoyState state;
    BoyState old_state;

    // Update is called once per frame
    void Update()
    {
        // Captured before any transition this frame, so the switch below runs only when the state
        // actually changed.
        old_state = state;
        int heart_num = HeartTime.salon_data.GetNowHeartNum();

        if (state == BoyState.TAP)
        {
            if (anim.IsFinished())
            {
                Debug.Log("Geeeeeeeeet!!");

                // The number returned here drives both the dialog image and the number of hearts
                // added to the items.
                int get_heart = HeartTime.salon_data.ResetHeartTime();
                dialog.Appear(get_heart);

                HeartNum.item_data.PlusItem(SaveDataConstNumber.Itemname.heart, get_heart);
                // Makes the block at the end of Update poll the dialog every frame until OK.
                appear = true;
                state = BoyState.SLEEP;
            }

        }
        else
        {
            if (0 < heart_num)
            {
                state = BoyState.WAIT;
                // heart_1 is shown from 2 hearts and heart_2 from 3; both are set transparent only
                // in the SLEEP branch below.
                if (1 < heart_num) heart_1.color = new Color(1, 1, 1, 1.0f);
                if (2 < heart_num) heart_2.color = new Color(1, 1, 1, 1.0f);
            }
            else
            {
                state = BoyState.SLEEP;
                heart_1.color = new Color(1, 1, 1, 0);
                heart_2.color = new Color(1, 1, 1, 0);
            }
        }

        if (tap.IsTapped())
        {
            if (state == BoyState.SLEEP)
            {
                // A tap while sleeping restarts the sleep animation and lifts the sprite by
                // plus_pos; the timer started here puts it back.
                anim.PlayAnim(3.0f, true);
                Vector3 pos = def_pos;
                pos.y += plus_pos;
                GetComponent<RectTransform>().localPosition = pos;
                timer.CountStart();
            }
            else if (state == BoyState.WAIT)
            {
                state = BoyState.TAP;
            }
        }

        // Once the sleep-tap timer is up, the sprite returns to its original position.
        if (state == BoyState.SLEEP && timer.IsTimeUp())
        {
            GetComponent<RectTransform>().localPosition = def_pos;
        }

        // Each state uses its own frame set for this character: SLEEP sd_C, WAIT sd_A and TAP
        // sd_B.
        if (old_state != state)
        {
            switch (state)
            {
                case BoyState.SLEEP:
                    ignore.SetIgnore(false);
                    anim.SetTexure(SalonMgr.resource.sd_C[(int)character]);
                    anim.PlayAnim(3.0f, true);
                    break;
                case BoyState.WAIT:
                    ignore.SetIgnore(false);
                    anim.SetTexure(SalonMgr.resource.sd_A[(int)character]);
                    anim.PlayAnim(1.0f, true);
                    break;
                case BoyState.TAP:
                    ignore.SetIgnore(true);
                    anim.SetTexure(SalonMgr.resource.sd_B[(int)character]);
                    anim.PlayAnim(1.0f / 2.0f, false);
                    break;
                default:
                    break;
            }
        }

        // OK on the reward dialog hides it and keeps the character asleep.
        if (appear)
        {
            Dialog.DialogResult result = dialog.GetState();
            if (result == Dialog.DialogResult.OK)
            {
                appear = false;
                dialog.Hide();
                state = BoyState.SLEEP;
            }
        }

    }
}
