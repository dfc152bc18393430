/*
 * Connects a UI slider to the stored sound-effect volume (0–100) the same way as BgmVolume. It
 * plays a tap sound on every frame the slider moved, so the new level can be heard.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeVolume : MonoBehaviour
{
    int se_volume;
    Slider slider;
    float old_value;
    // Use this for initialization
    void Start()
    {
        se_volume = DataManager.ConfigData.GetSeVolume();
        slider = GetComponent<Slider>();
        slider.value = (int)(se_volume / (100.0f / slider.maxValue));
        // Seeding old_value with the loaded position stops the first Update from playing a sound.
        old_value = slider.value;
    }

    // Update is called once per frame
    void Update()
    {
        if (old_value != slider.value)
        {
            AudioController.instance.PlaySE(AudioController.SE_LIST.tap_01);
        }

        se_volume = (int)((100f / slider.maxValue) * slider.value);
        DataManager.ConfigData.ChangeSeVolume(se_volume);
        old_value = slider.value;
    }

    public void Change()
    {

    }
}
