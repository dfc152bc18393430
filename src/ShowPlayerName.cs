using UnityEngine;

public class ShowPlayerName : MonoBehaviour
{
    TapDetection tap;
    // Use this for initialization
    public void Start()
    {
        tap = GetComponent<TapDetection>();

    }

    // Update is called once per frame
    void Update()
    {
        // Saves the reverse of the toggle state every frame.
        DataManager.ConfigData.ChangeShowPlayer(tap.IsOn() == false);
    }
}
