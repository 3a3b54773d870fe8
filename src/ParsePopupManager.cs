/*
 * Keeps one manager object holding a pool of pop-ups, creating it on first access to Instance and
 * keeping it across scene loads. AddPopup turns a frequency string into a type and interval,
 * builds a ParsePopUpMsg, initialises it and adds it to the pool. Update checks the pool roughly
 * every ten seconds and hands each due pop-up to UIParsePopupPanel.ShowPopup. SaveKeys stores the
 * IDs of the pooled pop-ups as a JSON table in PlayerPrefs and deletes the stored due-time keys of
 * IDs that were in the previous table but are no longer pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ParsePopupManager : MonoBehaviour 
{
    private const string PARSE_POPUP_TABLE = "PARSE_POPUP_OBJECT_TABLE";
    /// <summary>
    /// Counts seconds since the last pool check; Update clears it once it passes 10.
    /// </summary>
    public float Ticks = 0; //timer for update
	
    //------------------------------
    //Singleton
    private static ParsePopupManager instance = null;
    public static ParsePopupManager Instance
    {
        get
        {
            // Creates an unnamed GameObject carrying this component on first access;
            // DontDestroyOnLoad keeps it when scenes change.
            if (instance == null)
            {
                //first init
                var go = new GameObject();
                instance = go.AddComponent<ParsePopupManager>();
                instance.popupsPool.Clear();
                DontDestroyOnLoad(go);
                //----
            }
            return instance;
        }
    }

    //------------------------------


    /// <summary>
    /// Add new popup window with key "_next_time" for showFrequency for save last use time of window.
    /// </summary>
    /// <param name="oID">Unique popup ID</param>
    /// <param name="hText">Head text!</param>
    /// <param name="bText">Body Text</param>
    /// <param name="wName">Window design name</param>
    /// <param name="frequency">Frequency type</param>
    public static  void AddPopup(string oID, string hText, string bText, string wName, string frequency)
    {
        if (Instance != null)
        {
            ParsePopUpMsg.PopupFrequency frequencyType;

            TimeSpan timeInterval;
            ParsePopUpMsg popup = new ParsePopUpMsg();
            // The string match is exact and case-sensitive. For example, "15minutes" gives a
            // 15-minute interval, so Init makes the pop-up due 15 minutes from now. Unknown text
            // such as "Once_day", and null, falls to the daily case.
            switch (frequency)
            {
                case ("At_startup"):
                    frequencyType = ParsePopUpMsg.PopupFrequency.AT_START;
                    timeInterval = new TimeSpan(0, 0, 0);
                    break;
                case ("5minutes"):
                    frequencyType = ParsePopUpMsg.PopupFrequency.AFTER_5MIN_IN_GAME;
                    timeInterval = new TimeSpan(0, 5, 0);
                    break;
                case ("15minutes"):
                    frequencyType = ParsePopUpMsg.PopupFrequency.AFTER_15MIN_IN_GAME;
                    timeInterval = new TimeSpan(0, 15, 0);
                    break;
                case ("once_week"):
                    frequencyType = ParsePopUpMsg.PopupFrequency.ONCE_IN_WEEK;
                    timeInterval = new TimeSpan(7, 0, 0,0);
                    break;
                case ("once_day"):
                    frequencyType = ParsePopUpMsg.PopupFrequency.ONCE_IN_DAY;
                    timeInterval = new TimeSpan(1, 0, 0, 0);
                    break;
                default:
                    frequencyType = ParsePopUpMsg.PopupFrequency.ONCE_IN_DAY;
                    timeInterval = new TimeSpan(1, 0, 0, 0);
                    break;
            }
            
            popup.Init(oID, hText, bText, wName, frequencyType, timeInterval);
            // IDs are not checked here, so adding the same ID twice gives two pool entries, each
            // checked and shown on its own.
            Instance.popupsPool.Add(popup);
            // The logged time is now plus the interval. For daily and weekly pop-ups this can
            // differ from the due time Init loaded from storage.
            UnityEngine.Debug.LogWarning("Was added in pool  " + frequencyType.ToString() + "   " + new DateTime(DateTime.Now.Ticks + timeInterval.Ticks));
        }
        else
        {
            UnityEngine.Debug.LogError("ParsePopupManager null");
        }
    }
    
    /// <summary>
    /// Optimization of memory! for decreasing memory count KEY,
    /// We use this KEY for  ParsePopUpMsg - saving in PlayerPrefs our data for next use and data of showing _last_time.
    /// 
    /// </summary>
    public static void SaveKeys()
    {
        //get before info from prefs
        string jsonOldUsingPopups = PlayerPrefs.GetString(PARSE_POPUP_TABLE, string.Empty);
        // Starts as the IDs saved last time; IDs still in the pool are removed from it, leaving
        // only those whose keys must be deleted.
        Hashtable unusedObjects = new Hashtable();

        if (jsonOldUsingPopups != string.Empty)
        {
            unusedObjects = (Hashtable)GA_MiniJSON.JsonDecode(jsonOldUsingPopups);
        }

        Hashtable usedObjects = new Hashtable();
        for (int i = 0; i < Instance.popupsPool.Count; i++)
        {
            // Two pool entries that share an ID give one table entry.
            usedObjects[Instance.popupsPool[i].ID] = Instance.popupsPool[i].ShowFrequency.ToString();
            unusedObjects.Remove(Instance.popupsPool[i].ID);
        }

        // Example: previous table {a, b} and pool {b, c} delete only the stored due time of a,
        // then save the table {b, c}.
        foreach (string id in unusedObjects.Keys)
        {
            ParsePopUpMsg.DeleteObject(id);
        }

       

        // Values are frequency names; only the keys are read back on the next call.
        string json = GA_MiniJSON.JsonEncode(usedObjects);
        PlayerPrefs.SetString(PARSE_POPUP_TABLE, json);
    }

    /// <summary>
    /// AddPopup fills this list, and Update and SaveKeys read it; no method here removes entries.
    /// </summary>
    private List<ParsePopUpMsg> popupsPool = new List<ParsePopUpMsg>();

    private static Dictionary<string, int> vq;

    void Awake()
    {

    }

    void Update()
    {

        if (Ticks > 10)
        {

            for (int i = 0; i < this.popupsPool.Count; i++)
            {
                // Update does not call WasShown, so a pop-up keeps passing IsItTime on each check
                // until something marks it shown.
                if (this.popupsPool[i].IsItTime())
                    UIParsePopupPanel.ShowPopup(this.popupsPool[i]);
            }
            Ticks = 0;
        }

        // The time is added after the check, so the first check runs once more than 10 seconds
        // have built up.
        Ticks = Ticks + RealTime.deltaTime;
    }
}
