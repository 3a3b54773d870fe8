/*
 * Tracks when one pop-up message is due and keeps that due time in PlayerPrefs, stored as a tick
 * count under the pop-up's ID plus a fixed suffix. Init stores the texts, frequency and interval
 * and picks the first due time, either from now or from storage. IsItTime reports a pop-up that is
 * past due and not yet shown. WasShown marks it shown and moves the due time one interval ahead.
 * DeleteObject removes the stored key for an ID without needing an instance.
 */
using UnityEngine;
using System;

public class ParsePopUpMsg
{
    private const string NEXT_TIME_KEY = "_next_time";

    public enum PopupFrequency
    {
        AT_START = 0,
        AFTER_5MIN_IN_GAME,
        AFTER_15MIN_IN_GAME,
        ONCE_IN_DAY,
        ONCE_IN_WEEK
    }

    private PopupFrequency showFrequency;

    private string objectId = string.Empty;

    private string headText = "HEAD_TEXT";

    private string bodyText = "BODY_TEXT";

    private string wndName = "TEST_1";

    public bool isWasShown = false;

    public DateTime nextShowTime = DateTime.Now;

    public TimeSpan showInterval = new TimeSpan(0, 1, 0);

    public string ID
    {
        get { return objectId; }
    }

    public PopupFrequency ShowFrequency
    {
        get { return showFrequency; }
    }

    public string HeadText
    {
        get { return headText; }
    }

    public string BodyText
    {
        get { return bodyText; }
    }

    public bool IsItTime()
    {
        // Every check rewrites the stored value, so storage follows nextShowTime even when Init or
        // ReInitTime set it without saving.
        SaveDate();
        // The tick difference is positive only when now is strictly later than the due time; while
        // isWasShown stays true this returns false whatever the time.
        if (DateTime.Now.Ticks - nextShowTime.Ticks > 0 && !isWasShown)
            return true;

        return false;
    }

    public void WasShown()
    {
        isWasShown = true;
        // Example: with a one-day interval, showing at noon sets the next due time to noon the
        // following day, which a later daily or weekly Init restores through LoadDate.
        nextShowTime = new DateTime(DateTime.Now.Ticks + showInterval.Ticks);
        PlayerPrefs.SetString(objectId + NEXT_TIME_KEY, nextShowTime.Ticks.ToString());
        SaveDate();
    }

    public void Init(string oID, string hText, string bText, string wName, PopupFrequency frequency, TimeSpan timeInterval)
    {
        objectId = oID;
        headText = hText;
        bodyText = bText;
        wndName = wName;
        showFrequency = frequency;
        showInterval = timeInterval;

        // Weekly and daily pop-ups take their due time from storage, so the others restart their
        // schedule each launch.
        if (showFrequency == PopupFrequency.ONCE_IN_WEEK)
        {
            LoadDate();
        }
        else
        {
            switch (showFrequency)
            {
                case PopupFrequency.AFTER_5MIN_IN_GAME:
                    nextShowTime = new DateTime(DateTime.Now.Ticks + timeInterval.Ticks);
                    break;
                case PopupFrequency.AFTER_15MIN_IN_GAME:
                    nextShowTime = new DateTime(DateTime.Now.Ticks + timeInterval.Ticks);
                    break;
                case PopupFrequency.AT_START:
                    nextShowTime = DateTime.Now;
                    break;
                case PopupFrequency.ONCE_IN_DAY:
                    LoadDate();
                    break;
                default:
                    nextShowTime = DateTime.Now;
                    break;
            }
        }
    }

    public void ReInitTime()
    {
        // Puts the due time one interval in the past, so the time test in IsItTime passes at once;
        // isWasShown is left as it is.
        nextShowTime = new DateTime(DateTime.Now.Ticks - showInterval.Ticks);
    }


    private void SaveDate()
    {
        PlayerPrefs.SetString(objectId + NEXT_TIME_KEY, nextShowTime.Ticks.ToString());
    }

    private long LoadDate()
    {
        long ticks = 0;
        // A missing key reads as "0"; that value, any other non-positive number and unparsable
        // text all make the pop-up due now.
        if (Int64.TryParse(PlayerPrefs.GetString(objectId + NEXT_TIME_KEY, "0"), out ticks))
        {
            if (ticks > 0)
            {
                Debug.Log("Loading time key for:" + objectId + "   " + new DateTime(ticks));
                nextShowTime = new DateTime(ticks);
            }
            else
            {
                Debug.Log("Creating time key for:" + objectId);
                nextShowTime = DateTime.Now;
            }
        }
        else
        {
            Debug.Log("Creating time key for:" + objectId);
            nextShowTime = DateTime.Now;
        }


        // Returns the ticks of the due time just set, whichever branch set it.
        return nextShowTime.Ticks;
    }

    public static void DeleteObject(string key)
    {
        // The caller passes the bare ID; the suffix is appended here so the key matches the one
        // SaveDate writes.
        PlayerPrefs.DeleteKey(key + NEXT_TIME_KEY);
    }

}
