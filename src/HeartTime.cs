/*
 * Every frame, copies DataManager.SalonData into the static salon_data read by other scripts and
 * shows the time to the next heart as mm:ss. A negative value shows "--:--".
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartTime : MonoBehaviour
{
    public static SalonData salon_data = new SalonData();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        salon_data = DataManager.SalonData;
        string text = "--:--";
        int second = salon_data.GetNextHearTime();
        if (-1 < second)
        {
            Debug.Log("HeartTime: " + second);
            // For example, 125 seconds gives 125 / 60 = 2 and 125 % 60 = 5, shown as "02:05".
            int time = second / 60;
            int min = second % 60;
            text = time.ToString().PadLeft(2, '0') + ":" + min.ToString().PadLeft(2, '0');
        }
        GetComponent<Text>().text = text;
    }
}
