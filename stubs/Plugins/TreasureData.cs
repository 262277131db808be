// Stand-in for the TreasureData analytics SDK: keeps the events it is given, sends nothing anywhere,
// and answers success.
using System.Collections.Generic;
using UnityEngine;

public delegate void OnSuccess();
public delegate void OnError(string errorCode, string errorMessage);

public class TreasureData
{
    /// <summary>Every event added, with its database and table, in order.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public TreasureData(string apiKey) { }

    public static void InitializeApiEndpoint(string apiEndpoint) { }
    public static void InitializeEncryptionKey(string encryptionKey) { }
    public static void StartSession() { Debug.Log("TreasureData.StartSession"); }
    public static void EndSession() { Debug.Log("TreasureData.EndSession"); }

    public void EnableAutoAppendAppInformation() { }
    public void EnableAutoAppendModelInformation() { }
    public void EnableAutoAppendLocaleInformation() { }
    public void EnableAutoAppendUniqId() { }

    public void AddEvent(string database, string table, Dictionary<string, object> record, OnSuccess onSuccess, OnError onError)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, object>>(database + "." + table, new Dictionary<string, object>(record)));
        Debug.Log("TreasureData.AddEvent " + database + "." + table + ": " + string.Join(", ", record));
        onSuccess();
    }

    /// <summary>
    /// Calls onSuccess at once and sends nothing, unlike the SDK, which uploads the events it has
    /// stored; onError is never called here.
    /// </summary>
    public void UploadEvents(OnSuccess onSuccess, OnError onError) { onSuccess(); }
}
