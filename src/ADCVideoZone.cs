using UnityEngine;

//--------------------------------------------------------------------------------
// class ADCVideoZone
public class ADCVideoZone
{
	public ADCVideoZoneType zoneType;			// Video zone type.
	public string zoneId = string.Empty;		// Zone name ID.
	
	// Our constructor
	public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		// Values are stored as given; neither one is checked.
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
}
