// Stand-in for the Chartboost ad SDK: an ad service that shows nothing. It logs what it is asked; an
// interstitial never loads, so didFailToLoadInterstitial answers a show.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal = 0, NoAdFound = 6 }

    public class CBLocation
    {
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public static readonly CBLocation Default = new CBLocation("Default");

        public static CBLocation locationFromName(string name) { return new CBLocation(name); }

        public override string ToString() { return name; }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> willDisplayVideo;

        public static void setShouldPauseClickForConfirmation(bool shouldPause) { Debug.Log("Chartboost.setShouldPauseClickForConfirmation: " + shouldPause); }

        public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost.cacheInterstitial: " + location); }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost.showInterstitial: " + location);
            if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
        }

        public static void didPassAgeGate(bool pass) { Debug.Log("Chartboost.didPassAgeGate: " + pass); }

        /// <summary>For tests: what the SDK does when the player taps a shown ad, or closes it.</summary>
        public static void SimulateClick(CBLocation location) { if (didClickInterstitial != null) didClickInterstitial(location); }
        public static void SimulateClose(CBLocation location) { if (didCloseInterstitial != null) didCloseInterstitial(location); }
        public static void SimulateVideo(CBLocation location) { if (willDisplayVideo != null) willDisplayVideo(location); }
    }
}
