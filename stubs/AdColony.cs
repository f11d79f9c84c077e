// Plain stand-in for the AdColony ad network: a video in a configured zone counts as watched.
using System;
using UnityEngine;

public static class AdColony
{
    public static Action<bool, string, int> OnV4VCResult;
    static string[] zones = new string[0];

    public static void Configure(string version, string appId, string[] zoneIds)
    {
        zones = zoneIds;
        Debug.Log("AdColony: configured zones " + string.Join(", ", zoneIds));
    }

    public static void ShowV4VC(bool popup, string zoneId)
    {
        Debug.Log("AdColony: show video in zone " + zoneId);
        if (Array.IndexOf(zones, zoneId) >= 0)
            OnV4VCResult?.Invoke(true, "reward", 1);
        else
            OnV4VCResult?.Invoke(false, "", 0);
    }
}
