/*
 * Records gameplay analytics events and queues them through the TreasureData SDK. Callers use the
 * lazily created Instance, whose Awake runs init. init configures the SDK, starts its session and
 * logs a new_install event on the first launch. Every Addevent overload turns its input into a
 * string-keyed dictionary for Filterdata. Filterdata lowercases it, keeps only keys named in
 * EventColumns and passes the result to Addeventtodatabase, which queues the event and then
 * requests an upload. Uploads are also requested on pause and quit, and AddEnterEvent and
 * AddExitEvent pair with SessionManager timers to report navigation with time spent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;




public class Analytics : MonoBehaviour
{
    static Analytics _instance;
    TreasureData td;
    public EventColumns Allevents;

    string DBname = "ag_norvodor";
    string TableName = "all_events_live";
    int count = 3;

    /// <summary>
    /// Shared buffer for the filtered event, cleared at the start of every Filterdata call, so its
    /// contents reflect only the latest event.
    /// </summary>
    Dictionary<string, object> Tddata = new Dictionary<string, object>(); 

    Hashtable navigationEvent = new Hashtable();
    public static Analytics Instance
    {
        get
        {
            // Adding the component runs Awake and so init before the instance is returned, and
            // DontDestroyOnLoad keeps it across scene loads.
            if (_instance == null)
            {
                var go = new GameObject("Analytics");
                _instance = go.AddComponent<Analytics>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public void StartSession()
    {

    }

    void Awake()
    {
        init();
    }

    public void init()
    {
        TreasureData.InitializeApiEndpoint("https://in.treasuredata.com");
        td = new TreasureData("YOUR_TREASUREDATA_API_KEY");
        TreasureData.InitializeEncryptionKey("YOUR_ENCRYPTION_KEY");
        TreasureData.StartSession();

        td.EnableAutoAppendAppInformation();
        td.EnableAutoAppendModelInformation();
        td.EnableAutoAppendLocaleInformation();
        td.EnableAutoAppendUniqId();

        if (IsFirstRun())
        {
            Dictionary<string, object> ev = new Dictionary<string, object>();
            ev.Add("eventname", "new_install");
            Addevent(ev);
        }
    }
    /// <summary>
    /// Returns true only the first time on this device, because the presence of the PlayerPrefs key
    /// marks later runs and its stored value is never read.
    /// </summary>
    bool IsFirstRun()
    {
        if (!PlayerPrefs.HasKey("IsFirstRun"))
        {
            PlayerPrefs.SetInt("IsFirstRun", 0);
            return true;
        }
        else
        {
            return false;
        }
    }

   
	public void Addevent(string s)
	{
		Dictionary<string, object> ev = new Dictionary<string, object>();
		ev.Add("eventname", s);
		Addevent (ev);
	}
    public void Addevent(Hashtable Ht)
    {
        // Keys become strings via ToString, so an enum key such as EventColumns.eventname turns
        // into the name "eventname".
        Dictionary<string, object> ev = Ht.Cast<DictionaryEntry>().ToDictionary(d => d.Key.ToString(), d => d.Value);
        Addevent(ev);
    }
    public void Addevent(Dictionary<string, object> ev)
    {
        Filterdata(ev);
    }

    static Dictionary<string, object> ConvertKeysToLowerCase(Dictionary<string, object> dictionary)
    {
        var lowered = new Dictionary<string, object>();
        foreach (string key in dictionary.Keys)
        {
            // Values are also turned into lowercase strings, so {"EventName": "Level2"} becomes
            // {"eventname": "level2"}.
            lowered.Add(key.ToLower(), dictionary[key].ToString().ToLower());
        }

        return lowered;
    }


    void Addeventtodatabase(Dictionary<string, object> ev)
    {
        if (Application.isEditor && td == null)
        {
            return;
        }
        // Queues the event locally with callbacks that only log the outcome, and the following
        // Sendevent asks the SDK to upload what is queued.
        td.AddEvent(DBname, TableName, ev, delegate ()
        {
            print("AddEvent Success!!! : ");
        }, delegate (string errorCode, string errorMsg)
        {
            print("AddEvent Error!!! : , errorCode=" + errorCode + ", errorMsg=" + errorMsg);

        });
        count--;
        Sendevent();
    }

    void Filterdata(Dictionary<string, object> ev)
    {
        Tddata.Clear();
        ev = ConvertKeysToLowerCase(ev);
        // Enum names are compared exactly with the already lowercased keys, so only columns with
        // all-lowercase names can ever match.
        string[] columns = System.Enum.GetNames(typeof(EventColumns));
        for (int i = 0; i < columns.Length; i++)
        {
            if (ev.ContainsKey(columns[i]))
            {
                
                Tddata.Add(columns[i],ev[columns[i]]);
            }
        }
        Addeventtodatabase(Tddata);
    }
    public void Sendevent()
    {
        count = 3;

        if (td == null)
        {
            return;
        }
        td.UploadEvents(delegate ()
        {
            Debug.LogWarning("UploadEvents Success!!! ");
        }, delegate (string errorCode, string errorMsg)
        {
            Debug.LogWarning("UploadEvents Error!!! errorCode=" + errorCode + ", errorMsg=" + errorMsg);
           
        });
    }
  
    private void OnDestroy()
    {
       
    }



    /// <summary>
    /// Only the transition into pause (true) triggers an upload, so queued events are sent when the
    /// app goes to the background.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Sendevent();
        }
    }

    void OnApplicationQuit()
    {
        Sendevent();
        TreasureData.EndSession();
    }

	/// <summary>
	/// Starts or restarts a SessionManager timer under Sessionid, and an empty id records nothing.
	/// </summary>
	public void AddEnterEvent(string Sessionid="")
	{
		if (Sessionid.Length > 0) {
			SessionManager.StartSession (Sessionid);
		}
	}


	public void AddExitEvent(string locationfrom,string locationto,string Sessionid="",bool removesession =false,string charactername="")
	{
		navigationEvent.Clear ();
		navigationEvent.Add (EventColumns.eventname, "navigation");
		navigationEvent.Add (EventColumns.location_from.ToString (), locationfrom);
		navigationEvent.Add (EventColumns.location_to.ToString (), locationto);
		if (charactername.Length > 0) {
			navigationEvent.Add (EventColumns.character_name.ToString(), charactername);
		}
		if (Sessionid.Length > 0) {
			SessionTime sessiontime=null;
			if (removesession) {
				sessiontime = SessionManager.EndSessionAndRemove (Sessionid);
			} else {
				sessiontime = SessionManager.EndSession (Sessionid);
			}
			// time_spend is the session's accumulated TotalTime, not just the last interval, and
			// an unknown Sessionid yields a fresh SessionTime, so 0.
			navigationEvent.Add (EventColumns.time_spend.ToString (),sessiontime.TotalTime);
		} 
		Addevent (navigationEvent);
	}


}
