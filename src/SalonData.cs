/*
 * Models heart regeneration as MAX_HEART_NUM timestamps in NextTime; a heart counts as available
 * once the current time passes its slot. GetNowHeartNum counts the passed slots, and
 * GetNextHearTime measures the wait to the first pending slot. ResetHeartTime collects the
 * available hearts, reschedules the freed slots from now, and saves under the salon_data key.
 */
using System;
using UnityEngine;

//####ハート回復制御用クラス####
[Serializable]
public class SalonData {

    //記録するのは，システム起動時，セットを解除した時間
	public DateTime Starttime;

    //ハート回復時間
    public DateTime[] NextTime;


    //####コンストラクタ####
    public SalonData() {
        // A fixed early timestamp, so every slot of a fresh object reads as already passed and all
        // hearts count as available.
        Starttime = new DateTime(2000, 1, 1);

        NextTime = new DateTime[SaveDataConstNumber.ConstList.MAX_HEART_NUM];
        for(int i = 0; i < SaveDataConstNumber.ConstList.MAX_HEART_NUM; i++) {
            NextTime[i] = new DateTime(2000, 1, 1);
        }

        Debug.Log("SalonDataのコンストラクタを呼びました");
    }

    /// <summary>
    /// 返り値に現在あるハートの数を表す数値が返ってくる
    /// </summary>
    public int ResetHeartTime() {

        //（取得したハート）＝（現在のハート数）
        int getNum = GetNowHeartNum();
        //現在時刻を格納
        Starttime = System.DateTime.Now;

        // Pending slots are moved to the front and the rest get new times an hour apart from now,
        // e.g. with 2 ready slots 1 and 2 become now+60 and now+120 minutes.
        int addNum = getNum;
        int setNum = 0;
        for (; addNum < SaveDataConstNumber.ConstList.MAX_HEART_NUM; addNum++) {
            NextTime[setNum] = NextTime[addNum];
            setNum++;
        }

        //時間計算
        int a = SaveDataConstNumber.ConstList.MAX_HEART_NUM - getNum;
        // a starts at the first freed slot. With MAX_HEART_NUM 3 and getNum 3, all three slots are
        // rescheduled. With getNum 0, no slot changes and only Starttime is updated.
        int b = 0;
        for (; a < SaveDataConstNumber.ConstList.MAX_HEART_NUM; a++) {
            NextTime[a] = Starttime.AddMinutes(SaveDataConstNumber.ConstList.HEAR_GET_TIME * (b + 1));
            b++;
        }

        DataManager.Save<SalonData>(SaveDataConstNumber.DataKeyName.salon_data,this);

        return (getNum);
    }

    /// <summary>
    /// 現在あるハートの数を数値で返す
    /// </summary>
    public System.Int32 GetNowHeartNum() {
        DateTime present = System.DateTime.Now;

        int heartNum = 0;
        for (int checkTime = 0; checkTime < SaveDataConstNumber.ConstList.MAX_HEART_NUM; checkTime++) {
            if (present > NextTime[checkTime]) {
                heartNum++;
            }
        }

        return heartNum;
    }

    /// <summary>
    /// ハートができるまでの時間を取得する
    /// </summary>
    public int GetNextHearTime() {
        DateTime present = System.DateTime.Now;

        for (int checkTime = 0; checkTime < SaveDataConstNumber.ConstList.MAX_HEART_NUM; checkTime++) {
            // Takes the first future slot in array order and converts only the Minutes and Seconds
            // parts of the difference to seconds. Returns -1 when every slot has passed.
            if (present < NextTime[checkTime])
            {
                TimeSpan diff = NextTime[checkTime] - present;
                return diff.Seconds + diff.Minutes*60;
            }
        }

        return (-1);
    }
}
