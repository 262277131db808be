/*
 * Serializable container that holds a list of LocalizedText entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocalizationjsonText {
    public List <LocalizedText> Data = new List<LocalizedText> ();
}
