using UnityEngine;

/// <summary>
/// ADC video zone type.
/// - None is the default ad video zone type undefined.
/// - Interstitial is the type for full screen video advertisements that appear in-between game scenes or content.
/// - V4VC is the type for video advertisements where user receives virtual goods after watching it.
/// </summary>
public enum ADCVideoZoneType
{
    None = 0,
    Interstitial,
    V4VC
}
