/*
 * Keeps a UI slider and the stored BGM volume (0–100) in step: Start turns the setting into slider
 * units, and every frame Update writes the slider position back.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgmVolume : MonoBehaviour
{
    int bgm_volume;
    Slider slider;
    // Use this for initialization
    void Start()
    {
        bgm_volume = DataManager.ConfigData.GetBgmVolume();
        slider = GetComponent<Slider>();
        // With maxValue 10, a stored 75 gives 75 / 10 = 7.5, cut to 7; Update then saves 10 * 7 =
        // 70.
        slider.value = (int)(bgm_volume / (100.0f / slider.maxValue));
        Debug.Log("bgm: " + DataManager.ConfigData.GetBgmVolume());
    }

    // Update is called once per frame
    public void Update()
    {
        bgm_volume = (int)((100f / slider.maxValue) * slider.value);
        DataManager.ConfigData.ChangeBgmVolume(bgm_volume);
    }

    public void Change()
    {
        AudioController.instance.UpdateVolume();
    }
}
