/*
 * Fires oncallback at most once per calendar day, on the first NetWorkTime timer tick at or after
 * `hour`. The "already fired" flag is kept in PlayerPrefs under a key built from this object's
 * transform path. After every tick, the current network time is saved under the same key so the
 * next tick can tell whether the day has changed.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class FixedTimeCallback : MonoBehaviour
{
    public int hour;

    public UnityEvent oncallback;
    string key
    {
        get { return "FixedTimeCallback" + YP.getGameObjectPath(transform); }
    }

    bool isoncallbacked
    {
        get
        {
            // Defaults to true when nothing is stored, so the first tick fires only if isSameDay
            // reports a different day from the saved time.
            return PlayerPrefs.GetInt(key + "isoncallbacked", 1) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(key + "isoncallbacked", value ? 1 : 0);
        }
    }

    bool isSameDay
    {
        get
        {
            // Compares the date of the current network time with the date saved under key at the
            // previous tick.
            return FindObjectOfType<NetWorkTime>().time.Date == NetWorkTime.getTime(key).Date;
        }
    }

    UnityAction ontimer;

    // Start is called before the first frame update
    void Start()
    {

        FindObjectOfType<NetWorkTime>().onTimer.AddListener(ontimer = () =>
        {
            if (!isSameDay)
                isoncallbacked = false;

            // With hour 8, a tick at 07:59 does nothing; the first tick at 08:00 or later invokes
            // the event and sets the flag, so later ticks that day are skipped.
            if (FindObjectOfType<NetWorkTime>().time.Hour >= hour && !isoncallbacked)
            {
                oncallback.Invoke();
                isoncallbacked = true;
            }


            // Saved after the check, so the next tick compares against this tick's day; without it
            // the day change would never be seen.
            NetWorkTime.saveTime(key, FindObjectOfType<NetWorkTime>().time);


        });
    }

    void OnDestroy()
    {
        var networktime = FindObjectOfType<NetWorkTime>();
        if (networktime) networktime.onTimer.RemoveListener(ontimer);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
