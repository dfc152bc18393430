/*
 * Logs ten Random.value samples drawn from a fixed seed, then the name of a Test enum value.
 */
using UnityEngine;

/// <summary>
/// ランダムのテストをするところやで
/// </summary>
public class RandomTest : MonoBehaviour {

    /// <summary>
    /// エディタのオブジェクトで呼べないから予約申請
    /// </summary>
    public enum Test
    {
        Setsuna,
        Tayuta
    }


    float[] noiseValues; //ランダムを作る
    
    Test test;

	// Use this for initialization
	void Start () {
        // Seed 42 makes the same ten values appear on every run.
        Random.InitState(42);

        noiseValues = new float[10];

        for (int i = 0; i < noiseValues.Length; i++)
        {
            noiseValues[i] = Random.value; //0.0?1.0
            Debug.Log(noiseValues[i]);
        }


        test = Test.Setsuna;
        // ToString gives the member name, Setsuna.
        string str = test.ToString();

        Debug.Log(str);

    }
	


}
