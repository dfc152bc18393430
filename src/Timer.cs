using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    // 経過時間
    private float time_elapsed;

    private float count_time;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

        // 経過時間計算.
        time_elapsed += Time.deltaTime;

	}

    /// <summary>
    /// 時間設定.
    /// </summary>
    public void Set(float second) {
        count_time = second;
    }

    /// <summary>
    /// 開始.
    /// </summary>
    public void CountStart() {
        time_elapsed = 0.0f;
    }

    /// <summary>
    /// 終了しているか.
    /// </summary>
    public bool IsTimeUp() {
        // Strictly greater. After Set(3) and CountStart, this turns true only once more than 3 s
        // have elapsed. Set alone does not restart the count.
        return count_time < time_elapsed; 
    }
}
