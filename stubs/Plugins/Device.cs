// Stand-ins for the device plug-ins: NoodlePermissionGranter (a device that grants the storage
// permission when asked) and AndroidNative (a video player that shows nothing).
using System;
using UnityEngine;

public static class NoodlePermissionGranter
{
    public enum NoodleAndroidPermission { WRITE_EXTERNAL_STORAGE }

    /// <summary>The answer of the next request: granted, and not denied for good.</summary>
    public static bool NextGrant = true, NextAlwaysDeny;

    /// <summary>-1 granted (this device has granted it), 0 not yet granted, 1 denied for good.</summary>
    public static int Status = -1;

    public static event Action<bool, bool> PermissionRequestCallback;

    public static int GetPermissionStatus() { return Status; }

    public static void GrantPermission(NoodleAndroidPermission permission)
    {
        Debug.Log("NoodlePermissionGranter.GrantPermission: " + permission);
        Status = NextGrant ? -1 : NextAlwaysDeny ? 1 : 0;
        if (PermissionRequestCallback != null) PermissionRequestCallback(NextGrant, NextAlwaysDeny);
    }
}

public class AndroidNative
{
    public void PlayVideo(string title, string message, string path, bool canSkip)
    {
        Debug.Log("AndroidNative.PlayVideo: " + path);
    }
}
