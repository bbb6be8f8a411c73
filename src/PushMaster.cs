/*
 * Keeps one persistent object that schedules a reminder notification when the app is paused and
 * cancels pending ones on resume, choosing the message from saved progress.
 */
using UnityEngine;

public class PushMaster : MonoBehaviour
{
    private void Awake()
    {
        var objs = FindObjectsOfType<PushMaster>();
        // A duplicate made by reloading a scene destroys itself, so Initialize runs only on the
        // first surviving copy.
        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);

            UniLocalNotification.Initialize();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            string message = string.Empty;
            // Below 15 cleared stages one message is used, at 15 or more the other; the delay
            // passed is 60 * 30 = 1800.
            if (SavableSingleton<SaveData>.Instance.clearStageNumber < 15)
            {
                message = "激ムズゲームをまだ全クリしてないぽに！";
            }
            else
            {
                message = "最速クリアにもう一度トライぽに！";
            }
            UniLocalNotification.Register(60 * 30, message, "暇ぽに？");
        }
        else
        {
            UniLocalNotification.CancelAll();
        }
    }
}
